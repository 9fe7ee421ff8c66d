/*
 * Shows the coin or life total on a sliding panel chosen by slideType, refreshing the text each
 * frame. Clips are named after the GameObject plus "Show" or "Hide", such as "slideCoinUpShow".
 * While isOn is set, the panel hides once mainBoard's coin or heart list is empty.
 */
using UnityEngine;

public class BonusSlide : MonoBehaviour {
	public MainPopups mainPopups;
	
	public string slideType;
	public TextMesh textValue;
	
	int curValue;
	int prevValue;
	bool isPrev;
	
	public bool isOn;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (slideType.Equals ("slideCoinUp")) {
			textValue.text = mainPopups.mainBoard.playerData.totalCoin + string.Empty;
		}
		
		if (slideType.Equals ("slideHealthUp")) {
			textValue.text = mainPopups.mainBoard.playerData.totalLife + string.Empty;
		}
		
		if (slideType.Equals ("slideCoinUp") && isOn && mainPopups.mainBoard.coinList.Count == 0) 
		{
			endAnim ();
		}
		
		if (slideType.Equals ("slideHealthUp") && isOn && mainPopups.mainBoard.heartList.Count == 0) 
		{
			endAnim ();
		}
	}
	
	public void startAnim ()
	{
		Animation anim = GetComponent<Animation> ();
		
		// Show plays only when the panel is off and no clip is running, so repeated calls don't
		// restart it.
		if (!isOn && !anim.isPlaying) {
			anim.Play (name+"Show");
		}
	}
	
	public void endAnim ()
	{
		Animation anim = GetComponent<Animation> ();
		
		anim.Play (name+"Hide");
	}
}
