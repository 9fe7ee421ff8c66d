/*
 * Builds the level map as a vertical column of tiles at startup and then, frame by frame, acts on
 * unlock and level-info requests that MainBoard posts through its doUnlockLevel and
 * doShowLevelInfo fields. Awake rounds the unlocked level count up to whole ranks of 32. It then
 * stacks a rank header every four tiles and numbers each tile's buttons in sequence, taking each
 * lock state from the saved game data. It also records the scroll bounds and the last unlocked
 * button. Update runs unlockLevel first, so an unlock animation can start before the level-info
 * popup is opened.
 */
using UnityEngine;

public class GameMap : MonoBehaviour {
	public MainBoard mainBoard;
	public MapHeader prefabMapHeader;
	public MapTile prefabMapTile;
	public GameObject found_mapButton;
	public GameObject levelFooter;
	public float topBound;
	public float bottomBound;
	public MapButton currentMapButton;
	private float counterSec;
		
	void Awake () { 
		mainBoard = GameObject.Find("mainBoard").GetComponent<MainBoard>();
		int totalTilesPerRank = 32;
		
		float selectedTilesFloat = 8.0f;
		int totalLevels = mainBoard.getLevelsUnlocked();
		// Rounds the level count up to whole ranks of 32, plus one. For example, 40 unlocked
		// levels give quotient (39/32)=1 and 2*32+1=65 levels. At or below 32, the rank comes from
		// getRankIndex instead.
		if (totalLevels <= totalTilesPerRank) {
			totalLevels = (mainBoard.getRankIndex(totalLevels) + 1) * totalTilesPerRank + 1;
		} else {
			int quotient = Mathf.FloorToInt((totalLevels - 1) / totalTilesPerRank);
			totalLevels = (quotient + 1) * totalTilesPerRank + 1;
		}
		
		// The slide count assumes eight levels per tile, so 65 levels give ceil(8.125)=9 tiles.
		// currentSelectedTiles is then 4 tiles per rank.
		int totalSlides = Mathf.CeilToInt(totalLevels / selectedTilesFloat);
		int currentSelectedTiles = Mathf.FloorToInt(totalTilesPerRank / selectedTilesFloat );
	
	
		int currentRank = 1;
		int mapButtonNumber = 1;
		float yPosition = -2.5f;
		bottomBound = yPosition + 2.5f;
		int i = currentSelectedTiles;
		MapHeader curMapHeader = null;
		MapButton prevMapButton = null;
		for (int tile=0; tile<totalSlides; tile++ ) {
			if (i == currentSelectedTiles) {
				// Headers stop after rank 9. i then grows past the per-rank count and never
				// matches again, so every later tile keeps rank 9.
				if (currentRank <= 9) {
					yPosition -= 0.82f;
					Vector3 headerPosition = new Vector3(0.0f, yPosition, -0.5f);
					curMapHeader = Instantiate(prefabMapHeader, headerPosition, Quaternion.identity);
					curMapHeader.rankNumber = currentRank;
					yPosition+=2.08f;
					currentRank++;
					i = 0;				
				}
			}
			
			Vector3 tilePosition = new Vector3(0.0f, yPosition, -0.1f);
			MapTile mapTile = Instantiate(prefabMapTile, tilePosition, Quaternion.identity);
			mapTile.gameMap = this;
			mapTile.rankNumber = curMapHeader.rankNumber;
			for (int mapButtonIndex=0; mapButtonIndex<mapTile.mapButtons.Length; mapButtonIndex++ ) {
				MapButton mapButton = mapTile.mapButtons[mapButtonIndex];
				mapButton.name = "mapButton"+ mapButtonNumber;
				mapButton.gameMap = this;
				mapButton.levelNumber = mapButtonNumber;
				// Reading from the list is guarded by Count. Button numbers start at 1, so index 0
				// of the saved list is never read.
				if (mainBoard.gameData.levelIsUnLocked.Count >mapButtonNumber) {
					mapButton.isUnLocked = mainBoard.gameData.levelIsUnLocked[mapButtonNumber];	
				} else {
					mapButton.isUnLocked = false;
				}
				
				if (prevMapButton != null) {
					// The last button where unlocked turns into locked becomes currentMapButton;
					// if every button is unlocked, it stays unset.
					if (prevMapButton.isUnLocked && !mapButton.isUnLocked) {
						currentMapButton = prevMapButton;
					} 
				}
				prevMapButton = mapButton;
				
				mapButtonNumber++;	
			}
			i++;	
			yPosition+=5.0f;	
		}
		
		levelFooter.transform.position = new Vector3(0.0f, yPosition-2.5f, -0.1f);
		topBound = yPosition-5.5f;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		unlockLevel();
		if (mainBoard.doShowLevelInfo != -1) {
			// Shows the level info right away when unlockLevel found no button, or otherwise once
			// counterSec passes 2 seconds.
			if (found_mapButton == null || counterSec > 2.0f) {
				mainBoard.selectedLevel = mainBoard.doShowLevelInfo;
				mainBoard.mainPopups.clickButton("mapButton");
				mainBoard.doShowLevelInfo = -1;	
			}
		}
		counterSec+= (1.0f) * Time.deltaTime;
	}
	
	private void unlockLevel() {
		if (mainBoard.doUnlockLevel != -1) {
			found_mapButton = GameObject.Find ("mapButton" +mainBoard.doUnlockLevel);
			if (found_mapButton != null) {
				found_mapButton.GetComponent<MapButton>().lockSprites.SetActive(true);
				found_mapButton.GetComponent<MapButton>().lockSprites.GetComponent<Animator>().enabled = true;
				
				mainBoard.startPlaySfx(mainBoard.audioSfxLevelUnlock);
			}
			// Opens the new-rank popup when the unlocked level and the one before it fall in
			// different ranks.
			if (mainBoard.getRankIndex(mainBoard.doUnlockLevel) != mainBoard.getRankIndex(mainBoard.doUnlockLevel - 1)) {
				mainBoard.mainPopups.clickButton("newRank");
			}
			// Resetting the request to -1 makes each unlock run once.
			mainBoard.doUnlockLevel = -1;
		}
	}
}
