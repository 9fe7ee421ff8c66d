/*
 * A persistent controller for a dice puzzle game that loads and saves settings, level progress and
 * player data as binary files and derives every level's rules from a template list. Awake loads
 * the saved data first, because prepareGameLevels sizes its per-level arrays from the loaded
 * unlock list and then calls defineGameLevel for each level in ascending order. defineGameLevel
 * compounds two shared difficulty factors, so it is only correct inside that loop. Other scripts
 * read the per-level arrays through selectedLevel and report the outcome through startGame,
 * wonGame and the extra time or move calls, which change lives, best scores and unlocked levels
 * and write them back to disk.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class MainBoard : MonoBehaviour
{
	
	//dice color
	public Color diceFrozenColor;
	public Color rockColor;
	/// <summary>
	/// Not read anywhere in this class; other scripts may set or read it.
	/// </summary>
	public int userLevel;
	private Vector3 origPosition;
	public MainPopups mainPopups;
	public bool isLoading;
	public AdManager adManager;
	public GPGManager gpgManager;
	public GAManager gaManager;
	public FBManager fbManager;
	public GameStarter gameStarter;
	public LevelTemplate prefabLevelTemplate;
	private LevelTemplate levelTemplate;
	//SAVED-SETTINGS
	public GameSettings gameSettings;
	public GameData gameData;
	public PlayerData playerData;
	//Save-Load
	public string gameProgressSavePath;
	public string gameSettingsSavePath;
	public string gameDataSavePath;
	public string playerDataSavePath;
	//Sound
	public SoundObj prefabSoundObj;
	public AudioClip audioSfxMove;
	public AudioClip audioSfxMoveFail;
	public AudioClip audioSfxMatch;
	public AudioClip audioSfxDestroy;
	public AudioClip audioSfxIceFreeze;
	public AudioClip audioSfxIceCrack;
	public AudioClip audioSfxLevelUp;
	public AudioClip audioSfxLevelUnlock;
	public AudioClip audioSfxRankUp;
	public AudioClip audioSfxStarUp;
	public AudioClip audioSfxFailed;
	public AudioClip audioSfxCoinUp;
	public AudioClip audioSfxHealthUp;
	public AudioClip audioSfxWeaponUp;
	public AudioClip audioSfxScoreUp;
	public AudioClip audioSfxButtonClick;
	public AudioClip audioSfxItemBuy;
	public AudioClip audioSfxTimeTick;
	public AudioClip audioSfxAlarmClock;
	public AudioClip audioSfxRockCrack1;
	public AudioClip audioSfxRockCrack2;
	public AudioClip audioSfxRockCrack3;
	
	/// <summary>
	/// Die face used as the combo target on template slot 31 of ranks above the first; it persists
	/// between defineGameLevel calls and is reset to 0 in prepareGameLevels.
	/// </summary>
	public int l_levelComboDiceNumber;
	
	public bool isInternetReady;
	public bool isConnectedGoogle;
	public bool isConnectedFB;
	public bool isVideoReady;
	public bool isInterstitialReady;
	public bool isBannerReady;
	public bool isOfferWallReady;
	
	//GAMEPLAY-RULES-1
	public string[] rankNames = new string[]{"Dice Grabber",
		"Dice Dropper",
		"Dice Swapper",
		"Dice Solver",
		"Dice Puzzler",
		"Dice Master",
		"Dice King",
		"Dice God",
		"Beyond the Infinite" };
	public Sprite[] rankSprites = new Sprite[8];
	public Sprite[] rankProgressSprites = new Sprite[9];
	public Color[] diceSideColors = new Color[7];
	public Material[] diceTrailMaterial = new Material[7];
	public Material[] itemTrailMaterial = new Material[7];

	[HideInInspector]
	public ObscuredFloat lastScore = 0;
	[HideInInspector]
	public ObscuredFloat wonScore = 0;
	/// <summary>
	/// Points per die: turns a score target into a die count and gives the fallback score of a
	/// level (count × 50).
	/// </summary>
	private float oneDiceScore = 50;
	public int userLifePrice = 100;
	/// <summary>
	/// Min/max pairs used as Mathf.Clamp bounds in defineGameLevel; min_ices and min_rocks are
	/// rewritten on every call depending on the level number.
	/// </summary>
	private ObscuredFloat min_bonusSecond = 0.3f;
	private ObscuredFloat max_bonusSecond = 1.5f;
	private ObscuredFloat min_diceSeconds = 3;
	private ObscuredFloat max_diceSeconds = 6;
	private ObscuredFloat min_diceMoves = 3;
	private ObscuredFloat max_diceMoves = 8;
	private ObscuredInt min_combo = 0;
	private ObscuredInt max_combo = 40;
	private ObscuredInt min_startDices = 10;
	private ObscuredInt max_startDices = 20;
	private ObscuredInt min_ices = 2;
	private ObscuredInt max_ices = 10;
	private ObscuredInt min_rocks = 2;
	private ObscuredInt max_rocks = 12;
	/// <summary>
	/// Holds the last "pause", "resume" or "play" request for getState to return; empty until one
	/// of those is called.
	/// </summary>
	private string newState = string.Empty;
	
	//GAMEPLAY-RULES-2
	public ObscuredInt totalTutorials = 8;
	private string displayError = string.Empty;
	[HideInInspector]
	public int doUnlockLevel = -1;
	[HideInInspector]
	public int doShowLevelInfo = -1;
	//GAMEPLAY-CURRENT-LEVEL
	public int selectedLevel = 1;
	/// <summary>
	/// Running difficulty factors: the multiplier grows targets, the divider shrinks time, moves
	/// and bonus seconds; both start at 1 in prepareGameLevels and change at each rank boundary.
	/// </summary>
	public float l_levelMultiplier = 1;
	public float l_levelDivider = 1;
	//GAMEPLAY-CURRENT-LEVEL-TARGETS
	public ObscuredString[] levelGameMode = new ObscuredString[257];
	public ObscuredString[] levelTargetType = new ObscuredString[257];
	public ObscuredFloat[] levelTargetStarScore = new ObscuredFloat[257];
	public ObscuredFloat[] levelTargetScore = new ObscuredFloat[257];
	public ObscuredInt[] levelTargetComboDiceNumber = new ObscuredInt[257];
	public ObscuredInt[] levelTargetComboDiceCount = new ObscuredInt[257];
	// SMART-BONUS-BEFORE-COMPLETE-SECONDS
	public ObscuredFloat[] levelBonusSecond = new ObscuredFloat[257];
	// PLAY-TIME-AVAILABLE-FOR-LEVEL
	public ObscuredFloat[] levelTime2Complete = new ObscuredFloat[257];
	public ObscuredInt[] levelMove2Complete = new ObscuredInt[257];
	// WHAT-DICE-NUMBERS-TO-REMOVE
	public ObscuredInt[] levelTargetNumber2 = new ObscuredInt[257];
	public ObscuredInt[] levelTargetNumber3 = new ObscuredInt[257];
	public ObscuredInt[] levelTargetNumber4 = new ObscuredInt[257];
	public ObscuredInt[] levelTargetNumber5 = new ObscuredInt[257];
	public ObscuredInt[] levelTargetNumber6 = new ObscuredInt[257];
	public ObscuredInt[] levelItemRockCount = new ObscuredInt[257];
	public ObscuredInt[] levelItemIceCount = new ObscuredInt[257];
	public ObscuredInt[] levelStartDiceAmount = new ObscuredInt[257];
	public ObscuredFloat gameRetry_piceMultiplier = 1;
	//
	private ObscuredInt[] gameTotalTarget = new ObscuredInt[7];
	[HideInInspector]
	public ObscuredBool isTimeUp = false;
	[HideInInspector]
	public ObscuredBool isWon = false;
	[HideInInspector]
	public ObscuredBool isLost = false;
	[HideInInspector]
	public ObscuredBool isOutOfMove = false;
	public ObscuredInt extraHeartCount = 3;
	public ObscuredFloat extraTimePercent = 30;
	public ObscuredFloat extraMovePercent = 30;
	//ANIMATIONS
	public List<GameObject> coinList = new List<GameObject>();
	public List<GameObject> heartList = new List<GameObject>();
	public List<GameObject> bonusList = new List<GameObject>();
	public WeaponObj activeWeapon;
	public WeaponObj prevWeapon;
	public EffectBonusUp prefabEffectBonusUp;
	//BOARD_INSTANCE
	public GameBoard gameBoard;
	//--GAME-ITEMS-As-Weapons
	public ObscuredInt priceHeart = 0;
	public ObscuredInt priceSideChanger = 0;
	public ObscuredInt priceBombAround = 0;
	public ObscuredInt priceBombSame = 0;
	public ObscuredInt priceBombAll = 0;
	public ObscuredInt priceExtraTime = 0;
	public ObscuredInt priceExtraMove = 0;
	public ObscuredFloat discountSet1 = 0.6f;
	public ObscuredFloat discountSet2 = 0.8f;
	public ObscuredFloat discountSet3 = 1.0f;
	/// <summary>
	/// Item unlocks are tested with equality in checkAndUnlockItem, so an item unlocks only while
	/// the selected level is exactly this number.
	/// </summary>
	public ObscuredInt unlockAt_sideChanger = 6;
	public ObscuredInt unlockAt_bombAround = 33;
	public ObscuredInt unlockAt_bombSame = 65;
	public ObscuredInt unlockAt_bombAll = 97;
	
	//INIT
	private void Awake()
	{
		// Later resets in OnLevelWasLoaded and the map camera follow in LateUpdate both rely on
		// this starting position.
		origPosition 			= transform.position;
		DontDestroyOnLoad (this);
		InjectionDetector.StartDetection(OnInjectionDetected);
		ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);

		//GET-Save-File-Names
		gameProgressSavePath = Application.persistentDataPath + "/gameProgress.dat";
		gameSettingsSavePath = Application.persistentDataPath + "/gameSettings.dat";
		gameDataSavePath = Application.persistentDataPath + "/gameData.dat";
		playerDataSavePath = Application.persistentDataPath + "/playerData.dat";
		//LOAD-SAVED-DATA
		loadGameSettings();
		loadGameData();
		loadPlayerData();
		levelTemplate = Instantiate(prefabLevelTemplate);
		prepareGameLevels();
	}
	private void OnLevelWasLoaded(int level)
	{
		// This object survives scene loads, so it is moved back to its starting position after the
		// map scene has shifted it.
		if (transform.position != origPosition) {
			transform.position = origPosition;
		}
		// Each return to the home scene re-checks the daily life gift against the current local
		// time.
		if(Application.loadedLevelName.Equals("scene_home")){
			checkAndGiveDailyLife(DateTime.Now);
		}
	}
	private void OnInjectionDetected()
	{
		Debug.Log("Gotcha!");
	}

	private void OnObscuredTypeCheatingDetected()
	{
		Debug.Log("Gotcha, nasty cheater!");
	}
	private void Start()
	{
	}
	
	//GAMEPLAY-LEVELS
	public void unlockLevel (int p_levelNumber)
	{
		// Unlocking past the end appends one entry to both lists and rebuilds all level tables so
		// the new index has rules; the new entry starts locked.
		if (p_levelNumber >= gameData.levelIsUnLocked.Count) {
			gameData.levelBestScore.Add(0);
			gameData.levelIsUnLocked.Add(false);
			prepareGameLevels();
		}
		//
		if(gameData.levelIsUnLocked[p_levelNumber]){ return; }
		//
		doUnlockLevel = p_levelNumber;
		gameData.levelIsUnLocked[p_levelNumber] = true;
		// Rank changes every 32 levels: e.g. unlocking level 33 gives old rank getRankIndex(32)=0
		// and new rank 1, so the old rank's achievement is unlocked and the next is revealed.
		int oldLevel = p_levelNumber - 1;
		int oldRankIndex = getRankIndex(oldLevel);
		int newRankIndex = getRankIndex(p_levelNumber);
		if(oldRankIndex != newRankIndex){
			gpgManager.unlockAchievment(rankNames[oldRankIndex]);
			gpgManager.revealAchievment(rankNames[newRankIndex]);
		}
		// Every unlock also adds one step to the current rank's progress and sends a count event.
		gpgManager.incrementProgress2GPG(rankNames[newRankIndex], 1);
		gpgManager.sendEvent2GPG("LevelsUnlocked");
	}
	private void prepareGameLevels()
	{
		// The level count comes from the unlock list, but the loop below walks levelBestScore, so
		// the two lists are expected to be the same length.
		int totalLevels = gameData.levelIsUnLocked.Count;
		levelGameMode = new ObscuredString[totalLevels];
		levelTargetType = new ObscuredString[totalLevels];
		levelTargetStarScore = new ObscuredFloat[totalLevels];
		levelTargetScore = new ObscuredFloat[totalLevels];
		levelTargetComboDiceNumber = new ObscuredInt[totalLevels];
		levelTargetComboDiceCount = new ObscuredInt[totalLevels];
		levelBonusSecond = new ObscuredFloat[totalLevels];
		levelTime2Complete = new ObscuredFloat[totalLevels];
		levelMove2Complete = new ObscuredInt[totalLevels];
		levelTargetComboDiceNumber = new ObscuredInt[totalLevels];
		levelTargetComboDiceCount = new ObscuredInt[totalLevels];
		levelTargetNumber2 = new ObscuredInt[totalLevels];
		levelTargetNumber3 = new ObscuredInt[totalLevels];
		levelTargetNumber4 = new ObscuredInt[totalLevels];
		levelTargetNumber5 = new ObscuredInt[totalLevels];
		levelTargetNumber6 = new ObscuredInt[totalLevels];
		levelItemRockCount = new ObscuredInt[totalLevels];
		levelItemIceCount = new ObscuredInt[totalLevels];
		levelStartDiceAmount = new ObscuredInt[totalLevels];

		print("started at: "+Time.deltaTime);
		// Difficulty factors are reset here because defineGameLevel multiplies them as it walks
		// levels; a partial re-run would compound from the wrong starting point.
		l_levelDivider = 1;
		l_levelMultiplier = 1;
		l_levelComboDiceNumber = 0;
		// Index 0 gets a definition too; level numbers used in play start at 1.
		for(int i=0;i<gameData.levelBestScore.Count;i++){
			defineGameLevel(i);
		}
		print("finished at: "+Time.deltaTime+"="+levelGameMode.Length);
		//chance for first level
		gameData.levelIsUnLocked[1] = true;
	}
	/// <summary>
	/// Builds one level's rules from a template row: picks a template slot, scales its targets by
	/// the running multiplier, overrides the tutorial levels, then derives the score, star score,
	/// bonus seconds, time limit and move limit from the total number of dice the level asks for.
	/// </summary>
	private void defineGameLevel(int p_levelNumber)
	{
		int rankIndex = getRankIndex (p_levelNumber);
		int fixedLevel = 0;
		// Ice appears from level 33 and rock from level 65; below those, the minimum of 0 makes
		// the clamped counts below come out as 0.
		if (p_levelNumber < 33) {
			min_ices = 0;
		} else {
			min_ices = 2;
		}
		if (p_levelNumber < 65) {
			min_rocks = 0;
		} else {
			min_rocks = 2;
		}
		//
		if (rankIndex == 0) {
			//easy to learn
			fixedLevel =  Mathf.Clamp(p_levelNumber - 1 - totalTutorials, 0, 31);
		} else {
			// Past the first rank the template slot wraps around the template list: fixedLevel is
			// (level−1) mod the list length, and each wrap back to slot 0 raises the multiplier by
			// 10% and cuts the divider by 10%, so the effect compounds across ranks.
			int step = Mathf.FloorToInt((p_levelNumber - 1) / levelTemplate.levelTemplates.Count);
			fixedLevel = (p_levelNumber - 1) - (step * levelTemplate.levelTemplates.Count);
			//when new rank started
			if(fixedLevel == 0){
				//scale down hardness
				l_levelDivider *= 0.9f;
				l_levelMultiplier *= 1.1f;
			}
			//
			if(fixedLevel == 31){
				// The first time slot 31 is hit the counter goes 0→1 and is clamped up to 2; later
				// hits give 3, 4, 5, then it stays at 6.
				l_levelComboDiceNumber ++;
				l_levelComboDiceNumber = Mathf.Clamp(l_levelComboDiceNumber, 2, 6);
			}
		}
		// Template layout: [0] mode, [1] target type, [2..6] dice to clear of faces 2 to 6, [7]
		// score, [8] combo count, [9] combo face.
		int[] ilevelTemplate = levelTemplate.levelTemplates[fixedLevel];
		//
		if (ilevelTemplate[0] == 0) {
			// Template value 0 means timer mode; any other value means move mode.
			levelGameMode[p_levelNumber] = "timer";
		}else {
			levelGameMode[p_levelNumber] = "move";
		}
		//
		if (ilevelTemplate[1] == 0) {
			// 0 = dice target, 1 = score target, any other value = combo target.
			levelTargetType[p_levelNumber] = "dice";
		}else if (ilevelTemplate[1] == 1) {
			levelTargetType[p_levelNumber] = "score";
		}else {
			levelTargetType[p_levelNumber] = "combo";
		}
		//
		levelTargetNumber2 [p_levelNumber] = ilevelTemplate [2];
		levelTargetNumber3 [p_levelNumber] = ilevelTemplate [3];
		levelTargetNumber4 [p_levelNumber] = ilevelTemplate [4];
		levelTargetNumber5 [p_levelNumber] = ilevelTemplate [5];
		levelTargetNumber6 [p_levelNumber] = ilevelTemplate [6];
		//
		if(levelTargetNumber2[p_levelNumber] > 0) {levelTargetNumber2 [p_levelNumber] = Mathf.RoundToInt (levelTargetNumber2 [p_levelNumber] * l_levelMultiplier);}
		if(levelTargetNumber3[p_levelNumber] > 0) {levelTargetNumber3 [p_levelNumber] = Mathf.RoundToInt (levelTargetNumber3 [p_levelNumber] * l_levelMultiplier);}
		if(levelTargetNumber4[p_levelNumber] > 0) {levelTargetNumber4 [p_levelNumber] = Mathf.RoundToInt (levelTargetNumber4 [p_levelNumber] * l_levelMultiplier);}
		if(levelTargetNumber5[p_levelNumber] > 0) {levelTargetNumber5 [p_levelNumber] = Mathf.RoundToInt (levelTargetNumber5 [p_levelNumber] * l_levelMultiplier);}
		if(levelTargetNumber6[p_levelNumber] > 0) {levelTargetNumber6 [p_levelNumber] = Mathf.RoundToInt (levelTargetNumber6 [p_levelNumber] * l_levelMultiplier);}
		//
		levelTargetScore [p_levelNumber] = Mathf.Round (ilevelTemplate [7] * l_levelMultiplier);
		// The combo count is clamped to 0..40 before rounding.
		levelTargetComboDiceCount [p_levelNumber] = Mathf.RoundToInt (Mathf.Clamp (ilevelTemplate [8] * l_levelMultiplier, min_combo, max_combo));
		levelTargetComboDiceNumber [p_levelNumber] = ilevelTemplate [9];
		//
		if (fixedLevel == 31) {
			levelTargetComboDiceNumber[p_levelNumber] = l_levelComboDiceNumber;
		}

		// Start dice: 10 × multiplier clamped to 10..20; the multiplier must reach 2 before the
		// cap is hit.
		levelStartDiceAmount[p_levelNumber] = Mathf.RoundToInt (Mathf.Clamp (min_startDices * l_levelMultiplier, min_startDices, max_startDices));
		//
		levelItemRockCount [p_levelNumber] = Mathf.RoundToInt (Mathf.Clamp (min_rocks* l_levelMultiplier, min_rocks, max_rocks));
		levelItemIceCount [p_levelNumber] = Mathf.RoundToInt (Mathf.Clamp (min_ices * l_levelMultiplier, min_ices, max_ices));
		// Tutorial levels (1 to totalTutorials) start with no face targets and no rock; the fixed
		// blocks below then set each tutorial's exact goal.
		if(p_levelNumber <= totalTutorials){
			levelTargetNumber2 [p_levelNumber] = -1;
			levelTargetNumber3 [p_levelNumber] = -1;
			levelTargetNumber4 [p_levelNumber] = -1;
			levelTargetNumber5 [p_levelNumber] = -1;
			levelTargetNumber6 [p_levelNumber] = -1;
			levelItemRockCount [p_levelNumber] = 0;
		}
		// Levels 1 and 2 override rock to 0 again; levels 3 to 5 leave the count computed above,
		// which is 0 at that level range.
		if (p_levelNumber == 1 || p_levelNumber == 2) {
			levelGameMode[p_levelNumber] = "move";
			//
			levelTargetType [p_levelNumber] = "dice";
			levelTargetNumber2 [p_levelNumber] = 3;
			levelTargetNumber3 [p_levelNumber] = -1;
			levelTargetNumber4 [p_levelNumber] = -1;
			levelTargetNumber5 [p_levelNumber] = -1;
			levelTargetNumber6 [p_levelNumber] = -1;
			levelItemRockCount [p_levelNumber] = 0;
		}
		if (p_levelNumber == 3 || p_levelNumber == 4) {
			levelGameMode[p_levelNumber] = "move";
			//
			levelTargetType [p_levelNumber] = "dice";
			levelTargetNumber2 [p_levelNumber] = 2;
			levelTargetNumber3 [p_levelNumber] = -1;
			levelTargetNumber4 [p_levelNumber] = -1;
			levelTargetNumber5 [p_levelNumber] = -1;
			levelTargetNumber6 [p_levelNumber] = -1;
		}
		if (p_levelNumber == 5) {
			levelGameMode[p_levelNumber] = "move";
			//
			levelTargetType [p_levelNumber] = "dice";
			levelTargetNumber2 [p_levelNumber] = -1;
			levelTargetNumber3 [p_levelNumber] = 3;
			levelTargetNumber4 [p_levelNumber] = -1;
			levelTargetNumber5 [p_levelNumber] = -1;
			levelTargetNumber6 [p_levelNumber] = -1;
		}
		if (p_levelNumber == 6) {
			levelGameMode[p_levelNumber] = "timer";
			//
			levelTargetType [p_levelNumber] = "dice";
			levelTargetNumber2 [p_levelNumber] = -1;
			levelTargetNumber3 [p_levelNumber] = -1;
			levelTargetNumber4 [p_levelNumber] = -1;
			levelTargetNumber5 [p_levelNumber] = -1;
			levelTargetNumber6 [p_levelNumber] = 6;
		}
		if (p_levelNumber == 7) {
			levelGameMode[p_levelNumber] = "timer";
			//
			levelTargetType [p_levelNumber] = "combo";
			levelTargetComboDiceNumber [p_levelNumber] = 2;
			levelTargetComboDiceCount [p_levelNumber] = 4;
		}
		if (p_levelNumber == 8) {
			levelGameMode[p_levelNumber] = "timer";
			//
			levelTargetType [p_levelNumber] = "combo";
			levelTargetComboDiceNumber [p_levelNumber] = 1;
			levelTargetComboDiceCount [p_levelNumber] = 2;
		}
		// Copies of the face targets with −1 treated as 0, so unused faces add nothing to the dice
		// total.
		int levelTargetDiceNumber2 = levelTargetNumber2 [p_levelNumber];
		int levelTargetDiceNumber3 = levelTargetNumber3 [p_levelNumber];
		int levelTargetDiceNumber4 = levelTargetNumber4 [p_levelNumber];
		int levelTargetDiceNumber5 = levelTargetNumber5 [p_levelNumber];
		int levelTargetDiceNumber6 = levelTargetNumber6 [p_levelNumber];
		// Each type contributes its own share: dice targets sum the faces, score targets divide by
		// 50 per die, and combo targets use count + face − 1; rock and ice counts are added on
		// top.
		int totalTargetDiceCount = 0;
		int totalTargetDiceCount2 = 0;
		int totalTargetDiceCount3 = 0;
		int totalTargetDiceCount4 = 0;
		int totalTargetDiceCount5 = 0;
		if (levelTargetDiceNumber2 < 0)
			levelTargetDiceNumber2 = 0;
		if (levelTargetDiceNumber3 < 0)
			levelTargetDiceNumber3 = 0;
		if (levelTargetDiceNumber4 < 0)
			levelTargetDiceNumber4 = 0;
		if (levelTargetDiceNumber5 < 0)
			levelTargetDiceNumber5 = 0;
		if (levelTargetDiceNumber6 < 0)
			levelTargetDiceNumber6 = 0;
		//
		if (levelTargetType [p_levelNumber].Equals ("dice")) {
			// E.g. level 1 (face 2 = 3, others −1) gives a total of 3 dice.
			totalTargetDiceCount = levelTargetDiceNumber2 + levelTargetDiceNumber3 + levelTargetDiceNumber4 + levelTargetDiceNumber5 + levelTargetDiceNumber6;
		} else if (levelTargetType [p_levelNumber].Equals ("score")) {
			totalTargetDiceCount2 = Mathf.RoundToInt (levelTargetScore [p_levelNumber] / oneDiceScore);
		} else {
			totalTargetDiceCount3 = levelTargetComboDiceCount [p_levelNumber] + levelTargetComboDiceNumber [p_levelNumber] - 1;
		}
		// Rock and ice pieces count as extra dice the player must deal with, so they extend time
		// and moves.
		if(levelItemRockCount[p_levelNumber] > 0){
			totalTargetDiceCount4 = levelItemRockCount [p_levelNumber];
		}
		if(levelItemIceCount[p_levelNumber] > 0){
			totalTargetDiceCount5 = levelItemIceCount [p_levelNumber];
		}
		int totalTargetDice = totalTargetDiceCount + totalTargetDiceCount2 + totalTargetDiceCount3 + totalTargetDiceCount4 + totalTargetDiceCount5;
		//KISMET->REWARD-SCORE-MINUMUM-1x50
		if (levelTargetScore [p_levelNumber] <= 0) {
			// A non-positive score falls back to 50 per die: 3 dice give 150, and a star score of
			// 300 below.
			levelTargetScore [p_levelNumber] = totalTargetDice * oneDiceScore;
		}
		// The star score is always twice the target. Bonus seconds below are 1.5 × divider clamped
		// to 0.3..1.5, so they fall as the divider shrinks rank by rank.
		levelTargetStarScore [p_levelNumber] = levelTargetScore [p_levelNumber] * 2;
		//SMART-BONUS-BEFORE-COMPLETE-SECONDS
		levelBonusSecond [p_levelNumber] = Mathf.Clamp (max_bonusSecond * l_levelDivider, min_bonusSecond, max_bonusSecond);
		//PLAY-TIME-AVAILABLE-FOR-LEVEL
		levelTime2Complete [p_levelNumber] = Mathf.Clamp (totalTargetDice * max_diceSeconds * l_levelDivider, min_diceSeconds * totalTargetDice, max_diceSeconds * totalTargetDice);
		// Time is 6 s per die and moves 8 per die, both times the divider and kept between 3 and 6
		// s and 3 and 8 moves per die: 3 dice with divider 1 give 18 s and 24 moves; with divider
		// 0.9, 16.2 s and 21.6 moves, which rounds to 22.
		levelMove2Complete [p_levelNumber] = Mathf.RoundToInt (Mathf.Clamp (totalTargetDice * max_diceMoves * l_levelDivider, min_diceMoves * totalTargetDice, max_diceMoves * totalTargetDice));
	}

	//GAMESETTINGS
	private void loadGameSettings() {
		// Any read or cast failure is caught and kept only in displayError, leaving gameSettings
		// as it was before the call.
		try{
			if (File.Exists(gameSettingsSavePath)){
				BinaryFormatter bf = new BinaryFormatter();using FileStream file = File.Open(gameSettingsSavePath, FileMode.Open);
				gameSettings = (GameSettings)bf.Deserialize(file);file.Close();
			}else{string letLanguage = Application.systemLanguage.ToString();
				// Without a saved file the language is picked from the system language name; this
				// default is not written to disk here.
				if(letLanguage.ToLower().Contains("mongol")){
					gameSettings.langIndex = 1; 
				}else if(letLanguage.ToLower().Contains("russian")){
					gameSettings.langIndex = 2; 
				}else{
					gameSettings.langIndex = 0; 
				}
			}
		}catch(Exception e){
			displayError = e.ToString();
		}
	}
	/// <summary>
	/// File.Create replaces the whole file on each save.
	/// </summary>
	public void saveGameSettings() {
		try{
			BinaryFormatter bf = new BinaryFormatter();using FileStream file = File.Create(gameSettingsSavePath);
			bf.Serialize(file, gameSettings);file.Close();
		}catch(Exception e){
			displayError = e.ToString();
		}
	}
	//GAME-PROGRESS-SAVE-LOAD
	private void loadGameData() {
		// With no file the serialized gameData from the scene stays in use.
		try{
				if (File.Exists(gameDataSavePath)){ 
				BinaryFormatter bf = new BinaryFormatter();using FileStream file = File.Open(gameDataSavePath, FileMode.Open);
					gameData = (GameData)bf.Deserialize(file);
					file.Close();
			}
		}catch(Exception e){
			displayError = e.ToString();
		}
	}
	
	/// <summary>
	/// Called after wins and level unlocks so best scores and unlock flags persist.
	/// </summary>
	public void saveGameData() {
		try{
			BinaryFormatter bf = new BinaryFormatter();using FileStream file = File.Create(gameDataSavePath);
			bf.Serialize(file, gameData);
			file.Close();
		}catch(Exception e){
			displayError = e.ToString();
		}
	}
	/// <summary>
	/// Same pattern as loadGameData: a missing or unreadable file keeps the scene's playerData.
	/// </summary>
	private void loadPlayerData() {
		try{
			if (File.Exists(playerDataSavePath)){ 
				BinaryFormatter bf = new BinaryFormatter();using FileStream file = File.Open(playerDataSavePath, FileMode.Open);
				playerData = (PlayerData)bf.Deserialize(file);
				file.Close();
			}
		}catch(Exception e){
			displayError = e.ToString();
		}
	}
	/// <summary>
	/// Player data is saved at many points (game start, win, item unlock, daily life, end of bonus
	/// effects), each time overwriting the file.
	/// </summary>
	public void savePlayerData() {
		try{
			BinaryFormatter bf = new BinaryFormatter();using FileStream file = File.Create(playerDataSavePath);
			bf.Serialize(file, playerData);
			file.Close();
		}catch(Exception e){
			displayError = e.ToString();
		}
	}
	/// <summary>
	/// Only the back key is polled each frame.
	/// </summary>
	private void Update()
	{
		checkInput();
	}
	private void LateUpdate()
	{
		// After addEffectBonusUp starts effects, the save waits until the bonus list is empty and
		// then runs once.
		if(isBonusGiving && bonusList.Count == 0){
			savePlayerData();
			isBonusGiving = false;
		}
		//
		if(Application.loadedLevelName.Equals("scene_map")){
			// On the map scene this object keeps its x and original z but follows the main
			// camera's y.
			Vector3 lPosition = new Vector3(transform.position.x, Camera.main.transform.position.y, origPosition.z);
			transform.position = lPosition;
		}
	}
	private void checkInput()
	{
		// The Escape key (the Android back button) is routed to the popups' back action.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			mainPopups.clickButton("backButton");
		}
	}
	/// <summary>
	/// Returns how many dice of face p_targetNumber the selected level asks for; valid faces are 2
	/// to 6, −1 marks an unused face, and 0 or 1 return the buffer's unfilled value.
	/// </summary>
	public int getGameTarget(int p_targetNumber){
		gameTotalTarget [2] = levelTargetNumber2 [selectedLevel];
		gameTotalTarget [3] = levelTargetNumber3 [selectedLevel];
		gameTotalTarget [4] = levelTargetNumber4 [selectedLevel];
		gameTotalTarget [5] = levelTargetNumber5 [selectedLevel];
		gameTotalTarget [6] = levelTargetNumber6 [selectedLevel];
		return gameTotalTarget [p_targetNumber];
	}
	/// <summary>
	/// These only record a request string; the state is acted on by whoever polls getState.
	/// </summary>
	public void pause(){
		newState = "pause";
	}
	public void resume(){
		newState = "resume";
	}
	public void play()
	{
		newState = "play";
	}
	public string getState(){
		return newState;
	}
	public float getOneDiceScore(){
		return oneDiceScore;
	}
	/// <summary>
	/// Integer division puts 32 levels in each rank: levels 1–32 → 0, 33–64 → 1, and so on; the
	/// clamp keeps the index within the 9 rank names.
	/// </summary>
	public int getRankIndex (int p_levelNumber)
	{
		int rankInd = Mathf.FloorToInt ((p_levelNumber - 1) / 32);
		return Mathf.Clamp(rankInd, 0, 8);
	}
	public float getRankFillValue (int p_level)
	{
		// p_level/10 is integer division, so the rounding has nothing left to do; e.g. 45 gives
		// step 4.
		int rankStep = Mathf.RoundToInt(p_level/10);
		float rankfill = 0;
		// Levels 100 and above fill fully; 60 to 99 fill over a 40-level span (70 → 0.25); below
		// 60 each band of 10 fills separately (45 → 0.5).
		if (rankStep >= 10) {
			rankfill = 1;
		} else if (rankStep >= 6) {
			rankfill = ((float)p_level - 60) / 40;
		} else {
			rankfill = ((float)p_level - (rankStep * 10)) / 10;
		}
		return rankfill;
	}
	/// <summary>
	/// Returns 20 for any level.
	/// </summary>
	public int getRankScore(int p_level){
		return 20;
	}
	public void startPlaySfx(AudioClip p_audioClip, bool isSingle = false)
	{
		// Sound objects are named after their clip, so a single-instance request is dropped while
		// an object with that name exists.
		if(isSingle){
			if(GameObject.Find(p_audioClip.name) != null){
				return;
			}
		}
		// Each call creates a new sound object and passes the mute setting along with the clip.
		SoundObj sfx = Instantiate(prefabSoundObj);
		sfx.LoadAndPlay(p_audioClip, gameSettings.muteSound);
		sfx.name = p_audioClip.name;
		// Only the failure and failed-move sounds vibrate, and only on Android or iOS with
		// vibration enabled.
		if(p_audioClip == audioSfxFailed || p_audioClip == audioSfxMoveFail){
			if(!gameSettings.muteVibration){
				if(UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer){
					Handheld.Vibrate();
				}
			}
		}
	}
	//USER
	public void addCoin(int p_coin = 1){
		// No bounds check; negative amounts lower the coin total.
		playerData.totalCoin += p_coin;
	}

	public void addHealth(int p_health = 1){
		// A decrease is skipped when life is already zero or less; otherwise the amount is added
		// as is, so a decrease larger than the current life can go below zero.
		if (p_health < 0 && playerData.totalLife <= 0) {
			return;
		}
		playerData.totalLife += p_health;
	}

	//CONTROL

	public void startGame(){
		// With no life left the out-of-life popup opens and the level does not start.
		if (playerData.totalLife <= 0) {
			mainPopups.clickButton("outOfLife");return;
		}
		// Tutorial levels are free; later levels cost one life up front, which wonGame gives back.
		if (selectedLevel > totalTutorials) {
			addHealth(-1);
		}
		savePlayerData(); //user exited without finishing a level
		// Result flags and the retry price multiplier are cleared so the new round starts fresh.
		isWon = false;
		isLost = false;
		isTimeUp = false;
		isOutOfMove = false;
		gameRetry_piceMultiplier = 1;
		loadScene ("scene_game");
	
	}
	/// <summary>
	/// Goes through the loading coroutine so the loading panel shows progress.
	/// </summary>
	public void loadScene(string p_sceneName)
	{
		StartCoroutine(showLoadingScreen(p_sceneName));
	}
	public IEnumerator showLoadingScreen(string p_sceneName)
	{
		// A load already in progress makes new requests end at once, so overlapping scene loads
		// are ignored.
		if(isLoading){yield break;}
		isLoading = true;
		// The bar is set to a range of 1 and drawn empty, matching the 0..1 progress value of the
		// async load.
		mainPopups.panelLoading.GetComponent<PanelLoading>().progressBar.redefineProgress(1);
		mainPopups.panelLoading.GetComponent<PanelLoading>().progressBar.drawProgress(0);
		mainPopups.panelLoading.SetActive(true);
		mainPopups.hideAllPopups();
		// The loading panel is shown and other popups hidden before the scene switch starts.
		AsyncOperation async = Application.LoadLevelAsync(p_sceneName);
		while (!async.isDone)
		{
			// Progress is redrawn every frame; e.g. 0.45 is shown as 45%.
			mainPopups.panelLoading.GetComponent<PanelLoading>().progressBar.drawProgress(async.progress);
			mainPopups.panelLoading.GetComponent<PanelLoading>().textProgress.text = Mathf.FloorToInt(async.progress*100)+"%";
			yield return null;
		}
		// The panel is hidden and the guard is released only after the load finishes.
		mainPopups.panelLoading.SetActive(false);
		isLoading = false;
	}
	/// <summary>
	/// Counts unlocked levels from level 1 up to the first locked one; index 0 is not counted, and
	/// any unlocked levels after a gap are ignored.
	/// </summary>
	public ObscuredInt getLevelsUnlocked(){
		ObscuredInt unlockCount = 0;
		for (int i=1;i<gameData.levelBestScore.Count;i++) {
			if (!gameData.levelIsUnLocked[i]){break;}
			unlockCount ++;
		}
		return unlockCount;
	}
	/// <summary>
	/// Sums best scores of all levels, index 0 included.
	/// </summary>
	public ObscuredFloat getTotalScore(){
		ObscuredFloat unlockScore = 0;
		for (int i=0;i<gameData.levelBestScore.Count;i++) {
			unlockScore += gameData.levelBestScore[i];
		}
		return unlockScore;
	}
	/// <summary>
	/// Both continue actions do nothing outside a game, where gameBoard is unset.
	/// </summary>
	public void addExtraTime(){
		if(gameBoard == null){
			return;
		}
		// Moves the timer to timerExtra short of timerEndAt and clears the lost and time-up flags
		// here and on the board.
		gameBoard.timerSecond = gameBoard.timerEndAt - gameBoard.timerExtra;
		isLost = false;
		isTimeUp = false;
		gameBoard.isShownLost = false;
		gameBoard.isShownTimeUp = false;
	}
	public void addExtraMove(){
		if(gameBoard == null){
			return;
		}
		// Sets the move counter to the board's extra-move value and clears the lost and
		// out-of-move flags on both sides.
		gameBoard.counterMove = gameBoard.counterExtraMove;
		isLost = false;
		isOutOfMove = false;
		gameBoard.isShownLost = false;
		gameBoard.isShownOutOfMove = false;
	}
	/// <summary>
	/// −1 means an item is still locked; reaching its exact unlock level grants 3 uses and shows a
	/// popup, and the player data is saved whether or not anything unlocked.
	/// </summary>
	public void checkAndUnlockItem(){
		if(selectedLevel == unlockAt_sideChanger && playerData.weaponSwapSide == -1){
			playerData.weaponSwapSide = 3;
			mainPopups.showUnlockItem("swapSideUp");
		}
		if(selectedLevel == unlockAt_bombAround && playerData.weaponBomb == -1){
			playerData.weaponBomb = 3;
			mainPopups.showUnlockItem("bombUp");
		}
		if(selectedLevel == unlockAt_bombSame && playerData.weaponBombSame == -1){
			playerData.weaponBombSame = 3;
			mainPopups.showUnlockItem("bombSameUp");
		}
		if(selectedLevel == unlockAt_bombAll && playerData.weaponBombAll == -1){
			playerData.weaponBombAll = 3;
			mainPopups.showUnlockItem("bombAllUp");
		}
		savePlayerData();
	}
	/// <summary>
	/// Gives 8 lives once per calendar day, and only when the player has none left.
	/// </summary>
	public void checkAndGiveDailyLife(DateTime p_date){
		// Both dates are written as eight-digit yyyyMMdd numbers, so comparing them as integers
		// tells whether today is a later day than the last gift.
		string todayDate = String.Format("{0:yyyyMMdd}", p_date);
		string lastDate = String.Format("{0:yyyyMMdd}", playerData.dateGiven8Life);
		print("check:"+todayDate+", given: "+lastDate);
		if(Int32.Parse(todayDate) > Int32.Parse(lastDate)) {
			// When the player still has lives nothing is given and the gift date is left
			// unchanged, so the check repeats on later visits to the home scene.
			if(playerData.totalLife <= 0){
				playerData.totalLife = 8;
				playerData.dateGiven8Life = p_date;
				savePlayerData();
				string theName = gameObject.GetComponent<TextDictionary>().translateNow("textItemUpDaily8Life", "Item name");
				mainPopups.popupItemUp.GetComponent<PopupItemUp>().showCongrat(theName, "extraHeartUp", "+8");
			}
		}
	}
	/// <summary>
	/// Set while bonus effects are running; LateUpdate clears it after saving.
	/// </summary>
	private bool isBonusGiving;
	/// <summary>
	/// Spawns one bonus effect at the given x and y, keeping the prefab's own depth, and passes it
	/// this board, the bonus type and its start delay.
	/// </summary>
	public void addEffectBonusUp(Vector3 p_position, string p_bonusType, float p_coinStartTimer){
		isBonusGiving = true;
		Vector3 newPosition = new Vector3 (p_position.x, p_position.y, prefabEffectBonusUp.transform.position.z);
		EffectBonusUp effectItem = Instantiate(prefabEffectBonusUp, newPosition, Quaternion.identity);
		effectItem.mainBoard = this;
		effectItem.bonusType = p_bonusType;
		effectItem.startTimer = p_coinStartTimer;
	}
	/// <summary>
	/// Winning a level past the tutorials refunds the life spent in startGame.
	/// </summary>
	public void wonGame(){
		if (selectedLevel > totalTutorials) {
			addHealth(1);
		}
		savePlayerData();
		//PASS-LEVEL
		if(wonScore > gameData.levelBestScore[selectedLevel]){
			gameData.levelBestScore[selectedLevel] = wonScore;
		}
		// Unlocking the next level may add a new level entry and rebuild the tables before the
		// game data is saved.
		int nextLevelNumber = selectedLevel + 1;
		unlockLevel(nextLevelNumber);
		saveGameData();
	}
}
