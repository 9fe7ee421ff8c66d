/*
 * Shows the details for mainBoard.selectedLevel before it is played: its name, best score, earned
 * stars, rank sprite and which goal type applies. Everything is recomputed in Start, which
 * OnEnable calls again so the popup is current each time it opens.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;



using System;

public class PopupLevelInfo : MonoBehaviour {


	public MainPopups mainPopups;

	public GameObject bigStar1;
	public GameObject bigStar2;
	public GameObject bigStar3;
	public TextMesh textLevelName;
	public TextMesh textScore;

	[NonSerialized]
	public float scorePercent;
	
	public GameObject targetDices;
	public GameObject targetScore;
	public GameObject targetCombo;
	
	public SpriteRenderer rankSprite;
	
	// Use this for initialization
	void Start () {
		
		int l_levelIndex = mainPopups.mainBoard.selectedLevel;
		
		textLevelName.text =  mainPopups.mainBoard.gameObject.GetComponent<TextDictionary>().translateNow("textLevelName","Level") +
								" "+ l_levelIndex + string.Empty;
		
		// "n0" formats with group separators and no decimals, in the current culture.
		textScore.text = mainPopups.mainBoard.gameData.levelBestScore[l_levelIndex].ToString("n0");
		
		// Ratio of best score to the level's star target; 0.2, 0.6 and 0.9 light one, two or three
		// stars, e.g. 0.65 lights stars 1 and 2.
		scorePercent = mainPopups.mainBoard.gameData.levelBestScore[l_levelIndex]/mainPopups.mainBoard.levelTargetStarScore[l_levelIndex];
		bigStar1.SetActive(scorePercent >= 0.2f);
		bigStar2.SetActive(scorePercent >= 0.6f);
		bigStar3.SetActive(scorePercent >= 0.9f);
		
		// getRankIndex's result is used directly as an index into rankSprites, so it has to fall
		// within that array.
		rankSprite.sprite = mainPopups.mainBoard.rankSprites[mainPopups.mainBoard.getRankIndex(l_levelIndex)];
		
		// dice
		if(mainPopups.mainBoard.levelTargetType[l_levelIndex].Equals ("dice")) {
			targetDices.SetActive(true);
		} else {
			targetDices.SetActive(false);
		}
		
		// Each goal marker is switched on its own; a target type matching none of the three names
		// hides all of them.
		if(mainPopups.mainBoard.levelTargetType[l_levelIndex].Equals ("score")) {
			targetScore.SetActive(true);
		} else {
			targetScore.SetActive(false);
		}
		
		if(mainPopups.mainBoard.levelTargetType[l_levelIndex].Equals ("combo")) {
			targetCombo.SetActive(true);
		} else {
			targetCombo.SetActive(false);
		}
		
	}
	
	void Update () {
		
	}
	
	void OnEnable() {
		Start ();
	}


}
