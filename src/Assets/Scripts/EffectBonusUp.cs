/*
 * Once its fields are set, a bonus object flies to a counter on screen and credits that counter
 * when it arrives. Start adds the object to the main board's lists and picks a fly destination
 * from bonusType. Update waits startTimer seconds, then moves it toward that destination at
 * flySpeed units per second. On arrival, giveBonus adds one coin, health point or weapon, plays
 * the matching sound, removes the object from the board's lists and destroys it. mainBoard must be
 * assigned before Start runs.
 */
using UnityEngine;

public class EffectBonusUp : MonoBehaviour {
	public MainBoard mainBoard;
	public string bonusType;
	public float startTimer;
	public float flySpeed = 12f;
	private GameObject flyDestination;
	private float counterSec;
	private bool isGiven;
	
	// Use this for initialization
	void Start () {
		// Every bonus joins bonusList. Coin and heart bonuses also join their own list and show
		// their slide; weapon bonuses only pick a destination.
		mainBoard.bonusList.Add(gameObject);
		switch (bonusType) {
		case "coinUp":
			flyDestination = mainBoard.mainPopups.flyDestinationCoin;
			mainBoard.coinList.Add(gameObject);
			mainBoard.mainPopups.showSlide(mainBoard.mainPopups.slideCoinUp);
			break;
		case "heartUp":
			flyDestination = mainBoard.mainPopups.flyDestinationHeart;
			mainBoard.heartList.Add(gameObject);
			mainBoard.mainPopups.showSlide(mainBoard.mainPopups.slideHealthUp);
			break;
		case "bombUp":
			flyDestination = mainBoard.mainPopups.flyDestinationBombAround;
			break;
		case "bombSameUp":
			flyDestination = mainBoard.mainPopups.flyDestinationBombSame;
			break;
		case "bombAllUp":
			flyDestination = mainBoard.mainPopups.flyDestinationBombAll;
			break;
		case "swapSideUp":
			flyDestination = mainBoard.mainPopups.flyDestinationSideChanger;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		counterSec += Time.deltaTime;
		// Waits until the summed deltaTime reaches startTimer. It stops moving once the bonus is
		// given, because Destroy takes effect only after the current frame.
		if (isGiven || counterSec < startTimer) {
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, flyDestination.transform.position, flySpeed * Time.deltaTime);
		// MoveTowards returns the target itself once it is within one step, so this test is met on
		// arrival.
		if (transform.position == flyDestination.transform.position) {
			giveBonus();
		}
	}
	
	void giveBonus() {
		isGiven = true;
		switch (bonusType) {
		case "coinUp":
			mainBoard.addCoin(1);
			mainBoard.startPlaySfx(mainBoard.audioSfxCoinUp);
			break;
		case "heartUp":
			mainBoard.addHealth(1);
			mainBoard.startPlaySfx(mainBoard.audioSfxHealthUp);
			break;
		case "bombUp":
			mainBoard.playerData.weaponBomb++;
			mainBoard.startPlaySfx(mainBoard.audioSfxWeaponUp);
			break;
		case "bombSameUp":
			mainBoard.playerData.weaponBombSame++;
			mainBoard.startPlaySfx(mainBoard.audioSfxWeaponUp);
			break;
		case "bombAllUp":
			mainBoard.playerData.weaponBombAll++;
			mainBoard.startPlaySfx(mainBoard.audioSfxWeaponUp);
			break;
		case "swapSideUp":
			mainBoard.playerData.weaponSwapSide++;
			mainBoard.startPlaySfx(mainBoard.audioSfxWeaponUp);
			break;
		}
		// The object is removed from all three lists whatever its type; Remove on a list that
		// lacks it does nothing.
		mainBoard.bonusList.Remove(gameObject);
		mainBoard.coinList.Remove(gameObject);
		mainBoard.heartList.Remove(gameObject);
		Destroy(gameObject);
	}
}
