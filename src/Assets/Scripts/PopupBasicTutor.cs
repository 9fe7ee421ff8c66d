/*
 * Shows the basic tutorial page given by mainPopup.basicTutorNumber: it picks that page's sprite
 * and activates only that page's text. It runs on Start and again on every enable, which is how
 * MainPopups changes pages by closing and reopening the popup. Pages 1 to 4 and 6 have assets; any
 * other number leaves the sprite as it was and hides all texts.
 */
using UnityEngine;

public class PopupBasicTutor : MonoBehaviour {
	public MainPopups mainPopup;
	public SpriteRenderer activeTutor;
	public Sprite spriteTutor1;
	public Sprite spriteTutor2;
	public Sprite spriteTutor3;
	public Sprite spriteTutor4;
	public Sprite spriteTutor6;
	public GameObject textTutor1;
	public GameObject textTutor2;
	public GameObject textTutor3;
	public GameObject textTutor4;
	public GameObject textTutor6;
	// Use this for initialization
	void Start () {
		if (mainPopup.basicTutorNumber == 1) {
			activeTutor.sprite = spriteTutor1;
		}
		if (mainPopup.basicTutorNumber == 2) {
			activeTutor.sprite = spriteTutor2;
		}
		if (mainPopup.basicTutorNumber == 3) {
			activeTutor.sprite = spriteTutor3;
		}
		if (mainPopup.basicTutorNumber == 4) {
			activeTutor.sprite = spriteTutor4;
		}
		if (mainPopup.basicTutorNumber == 6) {
			activeTutor.sprite = spriteTutor6;
		}
		textTutor1.SetActive(mainPopup.basicTutorNumber == 1);
		textTutor2.SetActive(mainPopup.basicTutorNumber == 2);
		textTutor3.SetActive(mainPopup.basicTutorNumber == 3);
		textTutor4.SetActive(mainPopup.basicTutorNumber == 4);
		textTutor6.SetActive(mainPopup.basicTutorNumber == 6);
	}	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Makes each re-enable redraw the page for the current basicTutorNumber.
	/// </summary>
	void OnEnable() {
		Start();
	}
}
