/*
 * Turns an object with a collider into a popup button: it grows 10% while pressed, goes back to
 * its size on release, plays the click sound and passes its GameObject name to
 * MainPopups.clickButton as the button name.
 */
using UnityEngine;

public class PopupButton : MonoBehaviour {
	public MainPopups mainPopups;	
	//oldScale
	private Vector3 oldScale;
	void Awake() {
		oldScale = transform.localScale;
		if (mainPopups == null) {
			// When no reference is assigned, it looks for the object named "mainPopups".
			mainPopups = GameObject.Find("mainPopups").GetComponent<MainPopups>();
		}
	}
	// Use this for initialization
	void Start () {
	}	
	// Update is called once per frame
	void Update () {
		
	}
	void OnMouseUp() {
		// The press scaling is skipped while the basic tutor is the main popup. The click sound
		// plays even if clickButton then ignores the press.
		if (mainPopups.activePopup != mainPopups.popupBasicTutor) {
			transform.localScale = new Vector3(oldScale.x, oldScale.y, oldScale.z);
		}
		mainPopups.mainBoard.startPlaySfx(mainPopups.mainBoard.audioSfxButtonClick, false);
		mainPopups.clickButton(name);
	}
	void OnMouseDown() {
		if (mainPopups.activePopup != mainPopups.popupBasicTutor) {
			transform.localScale *= 1.1f;
		}
	}
}
