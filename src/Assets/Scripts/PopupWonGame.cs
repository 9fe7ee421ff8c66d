/*
 * Runs the level-won popup. Each OnEnable resets the stars, shows the level name and score, and
 * starts StatusProgressBars' blow-down, which turns the leftover timer or move bar into score.
 * Update keeps the score text live while that happens. Once the mode's bar reaches zero and the
 * opening animation has stopped, it starts the star animation once, and openBigStar then reveals
 * each star whose threshold the final score ratio meets.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;



using System;

public class PopupWonGame : MonoBehaviour {

	public GameBoard gameBoard;
	public MainPopups mainPopups;
	
	public GameObject bigStar1;
	public GameObject bigStar2;
	public GameObject bigStar3;
	public TextMesh textScore;
	public TextMesh textLevelName;

	[NonSerialized]
	public float scorePercent;
	
	/// <summary>
	/// Guards Update so the star animation starts only once per showing; startPopup clears it.
	/// </summary>
	private bool isGivenStars;
	
	// Use this for initialization
	void startPopup () {

		isGivenStars = false;

		// Looked up by object name on every showing, so a GameObject called "gameBoard" with a
		// GameBoard component must exist.
		gameBoard = GameObject.Find("gameBoard").GetComponent<GameBoard>();
		
		textLevelName.text = mainPopups.mainBoard.GetComponent<TextDictionary>().translateNow("textLevelName","Level")+" "+mainPopups.mainBoard.selectedLevel;
		textScore.text = mainPopups.mainBoard.lastScore.ToString ("n0");
		
		mainPopups.mainBoard.startPlaySfx(mainPopups.mainBoard.audioSfxLevelUp, true);

		gameBoard.statusProgressBars.startBlowTimer();

		bigStar1.SetActive(false);
		bigStar2.SetActive(false);
		bigStar3.SetActive(false);

		GetComponent<Animation>().Play ("animPopupWon");

	}
	
	// Update is called once per frame
	void Update () {
		
		// Re-read each frame because the blow-down keeps adding score after the popup opens.
		textScore.text = mainPopups.mainBoard.lastScore.ToString ("n0");

		if(gameBoard.gameMode.Equals ("timer")) {

			// Stars wait until the bar is fully drained and animPopupWon has finished, so the
			// ratio below includes the bonus from the leftover time.
			if(!isGivenStars && gameBoard.statusProgressBars.timerProgressBar.fillAmount == 0f && !GetComponent<Animation>().isPlaying) {
				startStarAnimation();

				isGivenStars = true;
			}

		} else {

			if(!isGivenStars && gameBoard.statusProgressBars.moveProgressBar.fillAmount == 0f && !GetComponent<Animation>().isPlaying) {
				startStarAnimation();
				isGivenStars = true;
			}

		}


	}
	
	void OnEnable() {
		startPopup ();
	}

	public void startStarAnimation() {
		// Computed here, not in startPopup, so it uses the score after the blow-down has finished.
		scorePercent = mainPopups.mainBoard.lastScore/mainPopups.mainBoard.levelTargetStarScore[mainPopups.mainBoard.selectedLevel];

		GetComponent<Animation>().Play("animGiveBigStars");
	}

	/// <summary>
	/// Only 1, 2 and 3 act, each on its own threshold, e.g. a ratio of 0.7 shows stars 1 and 2;
	/// other numbers do nothing.
	/// </summary>
	public void openBigStar(int p_starNum) {

		switch (p_starNum) {
			case 1:
			
				if(scorePercent >= 0.2f) {
					bigStar1.SetActive(true);
					bigStar1.GetComponent<Animation>().Play("animBigStarUp");

					mainPopups.mainBoard.startPlaySfx(mainPopups.mainBoard.audioSfxStarUp);
				}

				break;
			case 2:
			
				if(scorePercent >= 0.6f) {
					bigStar2.SetActive(true);
					bigStar2.GetComponent<Animation>().Play("animBigStarUp");

					mainPopups.mainBoard.startPlaySfx(mainPopups.mainBoard.audioSfxStarUp);
				}

				break;
			case 3:
			
				if(scorePercent >= 0.9f) {
					bigStar3.SetActive(true);
					bigStar3.GetComponent<Animation>().Play("animBigStarUp");

					mainPopups.mainBoard.startPlaySfx(mainPopups.mainBoard.audioSfxStarUp);
				}

				break;
		}

	}


}
