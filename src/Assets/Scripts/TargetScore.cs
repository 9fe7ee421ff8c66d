/*
 * Each frame, writes the selected level's target score into a text mesh and rescales the progress
 * bar to it. In a game the bar fills with the last score; on the main board it fills with zero.
 */
using UnityEngine;

public class TargetScore : MonoBehaviour {
	public GameBoard gameBoard;
	public MainBoard mainBoard;
	public TextMesh targetScore;
	public ProgressBar progressBar;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (gameBoard != null) {
			// "n0" adds group separators and no decimals, so 12500 prints as 12,500 under an
			// English culture.
			targetScore.text = gameBoard.mainBoard.levelTargetScore[gameBoard.mainBoard.selectedLevel].ToString("n0");
			progressBar.redefineProgress (gameBoard.mainBoard.levelTargetScore[gameBoard.mainBoard.selectedLevel]);
			progressBar.drawProgress (gameBoard.mainBoard.lastScore);
		} else {
			targetScore.text = mainBoard.levelTargetScore[mainBoard.selectedLevel].ToString ("n0");
			progressBar.redefineProgress (mainBoard.levelTargetScore[mainBoard.selectedLevel]);
			progressBar.drawProgress (0);
		}
	}
}
