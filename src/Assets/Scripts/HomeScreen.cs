/*
 * Keeps the home screen's total score label and Facebook button in step with the game state. The
 * score is written once at start, and the button is re-checked every frame.
 */
using UnityEngine;

public class HomeScreen : MonoBehaviour {
	public MainBoard mainBoard;
	public TextMesh textTotalScore;
	public GameObject btnGoogleLeaderboard;
	public GameObject btnConnect2FB;
	public GameObject btnAbout;
	public GameObject btnSettings;
	public GameObject btnOpenMap;

	public Sprite spriteLogin2FB;
	public Sprite spriteInviteFB;
	public Sprite spriteInviteFB_inactive;

	void Awake () { 
		mainBoard = GameObject.Find("mainBoard").GetComponent<MainBoard>();
	}
	// Use this for initialization
	void Start () {
		// "n0" gives a grouped number with no decimals, so 12345 shows as "12,345" under a culture
		// that uses commas.
		textTotalScore.text = mainBoard.getTotalScore().ToString("n0");
	}
	
	// Update is called once per frame
	void Update () {
		//activate facebook button
		if (FB.IsInitialized && FB.IsLoggedIn) {
			btnConnect2FB.GetComponent<SpriteRenderer>().sprite = spriteInviteFB_inactive;
			btnConnect2FB.GetComponent<BoxCollider2D>().enabled = false;
		} else {
			btnConnect2FB.GetComponent<SpriteRenderer>().sprite = spriteLogin2FB;
			btnConnect2FB.GetComponent<BoxCollider2D>().enabled = true;
		}	
	}
}
