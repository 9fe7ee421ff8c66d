/*
 * Shows the combo goal for the selected level each frame: the required count as text and a sprite
 * for the dice number, read from gameBoard's mainBoard in play or directly from mainBoard
 * otherwise.
 */
using UnityEngine;

using UnityEngine.UI;

public class TargetCombo : MonoBehaviour {
	
	public GameBoard gameBoard;
	public MainBoard mainBoard;
	
	public TextMesh targetCombo;
	public SpriteRenderer targetComboSprite;
	public Sprite[] targetCombos = new Sprite[7];
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		int l_cachedComboNumber = -1; // get combo number
		
		// A gameBoard reference takes priority; mainBoard is used only when gameBoard is unset.
		if(gameBoard != null) {
			l_cachedComboNumber = gameBoard.mainBoard.levelTargetComboDiceNumber[gameBoard.mainBoard.selectedLevel];
			targetCombo.text = gameBoard.mainBoard.levelTargetComboDiceCount[gameBoard.mainBoard.selectedLevel]+string.Empty;
		} else {
			l_cachedComboNumber = mainBoard.levelTargetComboDiceNumber[mainBoard.selectedLevel];
			targetCombo.text = mainBoard.levelTargetComboDiceCount[mainBoard.selectedLevel]+string.Empty;
		}
		
		// Numbers 2 and up choose their own sprite; 1 or less, including the -1 default, show
		// sprite 1.
		if(l_cachedComboNumber > 1) { // if not pure combo
			targetComboSprite.sprite = targetCombos[l_cachedComboNumber];
		} else {
			targetComboSprite.sprite = targetCombos[1];
		}
		
	}
}
