/*
 * Fills the rank-up popup with the player's current rank sprite and name, chosen by getRankIndex
 * from the number of unlocked levels.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;




public class PopupRankUp : MonoBehaviour {


	public MainPopups mainPopups;

	public GameObject rankSprite;

	public TextMesh textNewRank;

	void Start () {
		
		
	}
	
	void Update () {
		
	}
	
	// Animation Call
	void startAnimation() {
		
		int l_rankIndex = mainPopups.mainBoard.getRankIndex(mainPopups.mainBoard.getLevelsUnlocked());
		// A negative rank index falls back to the first rank, so the sprite and name lookups use
		// entry 0.
		if(l_rankIndex < 0) l_rankIndex = 0;
		
		rankSprite.GetComponent<SpriteRenderer>().sprite = mainPopups.mainBoard.rankSprites[l_rankIndex];
		
		textNewRank.text = mainPopups.mainBoard.rankNames[l_rankIndex];
	}

	void finishAnimation() {

	}
}
