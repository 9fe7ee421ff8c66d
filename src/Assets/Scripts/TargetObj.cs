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
		int getTargetValue = 0;
		if (gameBoard != null) {
			getTargetValue = gameBoard.getTarget (targetNumber);
		} else {
			getTargetValue = mainBoard.getGameTarget (targetNumber);
		}
		targetText.GetComponent<TextMesh> ().text = getTargetValue + "";
		targetDone.SetActive (false);
		targetText.SetActive (false);
		if (getTargetValue >= 0) {
			targetSprite.GetComponent<SpriteRenderer> ().sprite = spriteActive;
			if (getTargetValue == 0) {
				targetDone.SetActive (true);
			} else {
				targetText.SetActive (true);
			}
		} else {
			targetSprite.GetComponent<SpriteRenderer> ().sprite = spriteInactive;
		}
	}
}
