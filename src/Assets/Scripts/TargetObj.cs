/*
 * Each frame, shows one level target as a sprite plus either its remaining count or a done marker,
 * reading the value from the in-game board when one is assigned and from the main board otherwise.
 */
using UnityEngine;

public class TargetObj : MonoBehaviour {
	public GameBoard gameBoard;
	public MainBoard mainBoard;
	public int targetNumber;
	public int levelNumber;
	public Sprite spriteActive;
	public Sprite spriteInactive;
	public GameObject targetText;
	public GameObject targetSprite;
	public GameObject targetDone;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		int targetValue = 0;
		// gameBoard takes priority, so mainBoard must be assigned whenever gameBoard is left
		// empty.
		if (gameBoard != null) {
			targetValue = gameBoard.getTarget (targetNumber);
		} else {
			targetValue = mainBoard.getGameTarget (targetNumber);
		}
		targetText.GetComponent<TextMesh> ().text = targetValue + "";
		// Both children are hidden first so that at most one of them ends up visible after the
		// branch below.
		targetDone.SetActive (false);
		targetText.SetActive (false);
		// A negative value uses the inactive sprite with both children hidden. Zero shows
		// targetDone. A positive value shows the number, e.g. 3 shows "3".
		if (targetValue >= 0) {
			targetSprite.GetComponent<SpriteRenderer> ().sprite = spriteActive;
			if (targetValue == 0) {
				targetDone.SetActive (true);
			} else {
				targetText.SetActive (true);
			}
		} else {
			targetSprite.GetComponent<SpriteRenderer> ().sprite = spriteInactive;
		}
	}
}
