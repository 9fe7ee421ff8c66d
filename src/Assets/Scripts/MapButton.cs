/*
 * A level button on the map. Each time it starts or is re-enabled it reads unlock state and best
 * score from mainBoard.gameData, makes only unlocked levels clickable, shows zero to three stars,
 * and picks a sprite: current, unlocked, learned or locked. A learned tutorial level, one whose
 * next level is unlocked, also loses its stars and its click. Pressing it stores levelNumber as
 * mainBoard.selectedLevel.
 */
using UnityEngine;

public class MapButton : MonoBehaviour {
	public GameMap gameMap;
	public int levelNumber;
	public bool isUnLocked;
	public Sprite spriteUnlocked;
	public Sprite spritelocked;
	public Sprite spriteCurrent;
	public Sprite spriteLearned;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public TextMesh textLevelNumber;
	public float scorePercent;
	public GameObject lockSprites;
	public GameObject haloSprite;
	// Use this for initialization
	void Start () {
		if (gameMap == null) {
			return;
		}
		//check unLock
		if (gameMap.mainBoard.gameData.levelIsUnLocked.Count > levelNumber) {
			isUnLocked = gameMap.mainBoard.gameData.levelIsUnLocked[levelNumber];
		} else {
			isUnLocked = false;
		}
		GetComponent<CircleCollider2D>().enabled = isUnLocked;
		//text
		textLevelNumber.text = levelNumber + string.Empty;
		//score
		scorePercent = 0;
		if (gameMap.mainBoard.gameData.levelBestScore.Count > levelNumber) {
			// The ratio is best score over the level's target star score; stars appear at 0.2, 0.6
			// and 0.9. Example: best 1800 against target 2000 gives 0.9, so all three stars show.
			scorePercent = (int)gameMap.mainBoard.gameData.levelBestScore[levelNumber] * 1f / gameMap.mainBoard.levelTargetStarScore[levelNumber];
		}
		star1.SetActive(isUnLocked && scorePercent >= 0.20f);
		star2.SetActive(isUnLocked && scorePercent >= 0.60f);
		star3.SetActive(isUnLocked && scorePercent >= 0.90f);
		if (isUnLocked) {
			if (gameMap.currentMapButton == this) {
				GetComponent<SpriteRenderer>().sprite = spriteCurrent;
				haloSprite.SetActive(true);
				GetComponent<Animation>().enabled = true;
			} else {
				GetComponent<SpriteRenderer>().sprite = spriteUnlocked;
				if (levelNumber <= gameMap.mainBoard.totalTutorials) {
					if (gameMap.mainBoard.gameData.levelIsUnLocked[levelNumber + 1]) {
						GetComponent<SpriteRenderer>().sprite = spriteLearned;
						GetComponent<CircleCollider2D>().enabled = false;
						star1.SetActive(false);
						star2.SetActive(false);
						star3.SetActive(false);
					}
				}
			}
		} else {
			GetComponent<SpriteRenderer>().sprite = spritelocked;
		}
		lockSprites.SetActive(!isUnLocked);
	}
	void Update () {
	}

	/// <summary>
	/// Re-running Start on enable refreshes the button from the current game data each time the map
	/// is shown again.
	/// </summary>
	void OnEnable() {
		Start();
	}

	void OnMouseDown() {
		gameMap.mainBoard.selectedLevel = levelNumber; 
	}
}
