/*
 * Every frame, shows the leaderboard and achievement buttons with inactive sprites and turns off
 * their colliders while gpgManager reports loading or signing, and makes them active again
 * otherwise.
 */
using UnityEngine;

public class PopupGoogle : MonoBehaviour {

	public MainPopups mainPopup;
	public GameObject buttonLeaderboard;
	public GameObject buttonAchiements;
	public Sprite spriteLeaderboard_active;
	public Sprite spriteLeaderboard_inactive;
	public Sprite spriteAchievement_active;
	public Sprite spriteAchievement_inactive;
	// Use this for initialization
	void Start () {
	}	
	// Update is called once per frame
	void Update () {
		if (!enabled) {
			return;
		}
		// With the BoxCollider2D off, the object gets no mouse events, so neither button can be
		// pressed until loading and signing have both ended.
		if (mainPopup.mainBoard.gpgManager.isLoading || mainPopup.mainBoard.gpgManager.isSigning) {
			buttonLeaderboard.GetComponent<SpriteRenderer>().sprite = spriteLeaderboard_inactive;
			buttonAchiements.GetComponent<SpriteRenderer>().sprite = spriteAchievement_inactive;
			buttonLeaderboard.GetComponent<BoxCollider2D>().enabled = false;
			buttonAchiements.GetComponent<BoxCollider2D>().enabled = false;
		} else {
			buttonLeaderboard.GetComponent<SpriteRenderer>().sprite = spriteLeaderboard_active;
			buttonAchiements.GetComponent<SpriteRenderer>().sprite= spriteAchievement_active;
			buttonLeaderboard.GetComponent<BoxCollider2D>().enabled = true;
			buttonAchiements.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
