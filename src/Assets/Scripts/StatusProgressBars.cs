/*
 * Draws the in-game status bars (timer with sand glass, moves, score with three stars) from values
 * other code passes in. At the end of a level, startBlowTimer turns on a drain in Update that
 * empties the timer or move bar at 0.2 of a full bar per second, turning each drained fraction
 * into score at the level's star target, and loops a score sound while it runs. PopupWonGame waits
 * for that bar to reach zero before giving stars.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;



using System;

public class StatusProgressBars : MonoBehaviour {

	public GameBoard gameBoard;

	public Image timerProgressBar;
	public Image moveProgressBar;
	public Image pointProgressBar;
	public Image timerSandTop;
	public Image timerSandBottom;
	public Image rankImage;

	public Image starImage1;
	public Image starImage2;
	public Image starImage3;
	
	public Text totalScore;
	public Text leftMove;
	public Text rankName;
	
	/// <summary>
	/// True only while the end-of-level drain runs; startBlowTimer sets it and blowTimerNow clears
	/// it once the bar is empty.
	/// </summary>
	private bool isBlowing;
	private float counterSec;
	
	// Use this for initialization
	void Start () {
	
		
	}
	
	// Update is called once per frame
	void Update () {

		blowTimerNow ();
	}

	public void startBlowTimer() {
		counterSec = 0;
		isBlowing = true;
	}

	private void blowTimerNow() {

		if(!isBlowing) return;

		if(gameBoard.gameMode.Equals ("timer")) {

			if(timerProgressBar.fillAmount > 0.05f) {
				// Drain rate of 0.2 per second, e.g. a bar left at 0.5 empties in about 2.5
				// seconds and adds about 0.5 times the target score.
				float l_progressAmount = 0.2f*Time.deltaTime;
				
				gameBoard.addScore(gameBoard.mainBoard.levelTargetStarScore[gameBoard.mainBoard.selectedLevel] * l_progressAmount);
				
				timerProgressBar.fillAmount -= l_progressAmount;
			} else {

				// A remainder of 0.05 or less is added in one step and the bar is zeroed, so the
				// drain ends in a single frame.
				gameBoard.addScore(gameBoard.mainBoard.levelTargetStarScore[gameBoard.mainBoard.selectedLevel] * timerProgressBar.fillAmount);
						
				timerProgressBar.fillAmount = 0f;
				
				isBlowing = false;
			}
		
		} else {
			
			if(moveProgressBar.fillAmount > 0.05f) {
				
				float l_progressAmount = 0.2f*Time.deltaTime;
				
				gameBoard.addScore(gameBoard.mainBoard.levelTargetStarScore[gameBoard.mainBoard.selectedLevel] * l_progressAmount);
				
				moveProgressBar.fillAmount -= l_progressAmount;
			} else {

				gameBoard.addScore(gameBoard.mainBoard.levelTargetStarScore[gameBoard.mainBoard.selectedLevel] * moveProgressBar.fillAmount);
						
				moveProgressBar.fillAmount = 0f;
				
				isBlowing = false;
			}
			
			
		}
		
		// Restarts the score sound when the counter is reset or 0.075s before the clip ends, so
		// the plays overlap slightly; this runs on the final frame too.
		if(counterSec == 0 || counterSec >= gameBoard.mainBoard.audioSfxScoreUp.length-0.075f) {
			counterSec = 0;
			gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxScoreUp);
		}
		
		counterSec += 1f*Time.deltaTime;
	}
	
	public void drawTimerNow(float p_timerEndAt, 
							 float p_timerSecond) {
		
		// Fill is the share of time left, e.g. 30 of 120 seconds gives 0.75, with the lower sand
		// at 0.25.
		float l_fillAmount = 1f - (p_timerSecond / p_timerEndAt);
		
		timerProgressBar.fillAmount = l_fillAmount;
		timerSandTop.fillAmount = l_fillAmount;
		timerSandBottom.fillAmount = (1f - l_fillAmount);
		
	}
	
	public void drawMovesNow(float p_totalMoves, 
							 float p_counterMove) {
		
		// Fill and label both use p_counterMove, so callers pass the number of moves left.
		float l_fillAmount = p_counterMove / p_totalMoves;
		
		moveProgressBar.fillAmount = l_fillAmount;
		
		leftMove.text = p_counterMove+string.Empty;
		
	}

	public void drawScoreNow(float p_score, float p_fillPoint) {
		
		pointProgressBar.fillAmount = p_fillPoint;
		totalScore.text = p_score.ToString ("n0");

		// Each star appears once; checking activeSelf stops repeated animation and sound, and
		// nothing here hides stars again.
		if(p_fillPoint >= 0.2 && !starImage1.gameObject.activeSelf) {
			starImage1.gameObject.SetActive(true);
			starImage1.GetComponent<Animation>().Play("animStarUp");
			gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxStarUp);
		}
		
		if(p_fillPoint >= 0.6 && !starImage2.gameObject.activeSelf) {
			starImage2.gameObject.SetActive(true);
			starImage2.GetComponent<Animation>().Play("animStarUp");
			gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxStarUp);
		}

		if(p_fillPoint >= 0.9 && !starImage3.gameObject.activeSelf) {
			starImage3.gameObject.SetActive(true);
			starImage3.GetComponent<Animation>().Play("animStarUp");
			gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxStarUp);
		}
		
	}
	
}
