// One short test for each thing the game does, from the start to the cube's roll, each through the example's
// scenes and input.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets its state from Play.start, Play.restart or Play.unlockTo: a new save folder, or
/// the current one read again, so values set in one test don't carry over to the next.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Runs the action while the standard error stream writes into a string buffer, and returns
	/// what was written so tests can check the game's messages; the finally block restores the old
	/// writer even when the action throws.
	/// </summary>
	static string log(Action p_action)
	{
		TextWriter l_error = Console.Error;
		StringWriter l_log = new StringWriter();
		Console.SetError(l_log);
		try {
			p_action();
		} finally {
			Console.SetError(l_error);
		}
		return l_log.ToString();
	}

	[Fact]
	public void startGoesThroughTheLoadingScreenToHomeWithTheSavedScore()
	{
		MainBoard l_mainBoard = Play.start();
		l_mainBoard.gameData.levelBestScore[1] = 1200;
		l_mainBoard.gameData.levelBestScore[2] = 300;
		l_mainBoard.saveGameData();

		// Starts the engine again on the save folder Play.start made, but without Play.start's
		// wait, so the first scene, the starter, can be checked before it moves on to home.
		Host.start(Play.dataPath);
		Assert.Equal("scene_starter", Application.loadedLevelName);
		Host.wait(1);
		string l_screen = Play.screen;
		Assert.Contains("loading 0% 15% 30% 45% 60% 75% 90%", l_screen);
		// The shown total is the sum of the two saved best scores, 1200 + 300 = 1500, written with
		// a thousands separator.
		Assert.Contains("totalScoreValue \"1,500\"", l_screen);
	}

	[Fact]
	public void theMainBoardPreparesEveryLevelFromTheTemplates()
	{
		MainBoard l_mainBoard = Play.start();

		// An array of 257 has indices up to 256, so levels 1 to 256 are each found at their own
		// number.
		Assert.Equal(257, l_mainBoard.levelGameMode.Length);
		Assert.Equal("move", (string)l_mainBoard.levelGameMode[1]);
		Assert.Equal("dice", (string)l_mainBoard.levelTargetType[1]);
		Assert.Equal(3, (int)l_mainBoard.levelTargetNumber2[1]);
		Assert.Equal(24, (int)l_mainBoard.levelMove2Complete[1]);
		// level 9, the first after the tutorials, is the template's first level: a timer level with four 2s
		Assert.Equal("timer", (string)l_mainBoard.levelGameMode[9]);
		Assert.Equal(4, (int)l_mainBoard.levelTargetNumber2[9]);
		Assert.Equal(24f, (float)l_mainBoard.levelTime2Complete[9]);
		// A new save unlocks only level 1.
		Assert.True(l_mainBoard.gameData.levelIsUnLocked[1]);
		Assert.False(l_mainBoard.gameData.levelIsUnLocked[2]);
	}

	[Fact]
	public void theMapShowsEachLevelsStateAndStarsAndScrolls()
	{
		MainBoard l_mainBoard = Play.start();
		// Unlocks levels 2 to 10 and gives level 9 a best score, then restarts so that the map
		// reads these values from the save.
		for (int i = 2; i <= 10; i++) l_mainBoard.gameData.levelIsUnLocked[i] = true;
		l_mainBoard.gameData.levelBestScore[9] = 250;
		l_mainBoard.saveGameData();
		Play.restart();

		Play.run("click btnOpenMap", "wait 1");
		Assert.Contains("1:learned, 2:learned", Play.screen);
		// Level 10, the highest unlocked level, is current; 9, which has a best score, shows two
		// stars; 11 stays locked.
		Assert.Contains("8:learned, 9:open **, 10:current, 11:locked", Play.screen);
		float l_cameraY = Camera.main.transform.position.y;
		// Swiping up moves the camera down the map, so its y must fall.
		Play.run("swipe 3 4 up");
		Assert.True(Camera.main.transform.position.y < l_cameraY);

		Play.unlockTo(32);
		Play.openLevel(32);
		Play.closeTutors();
		// Adding the level's target score wins level 32, the last level of the first rank, so
		// going on to level 33 shows the rank-up popup, which closes by itself within two seconds.
		Play.board.addScore((float)Play.mainBoard.levelTargetScore[32]);
		Play.run("wait 3", "click btnNextLevel", "wait 1");
		Assert.Contains("popup popupRankUp: textYouBecome \"You got new rank\" | textNewRank \"Dice Dropper\"", Play.screen);
		Play.run("wait 2");
		Assert.False(Play.isOpen("popupRankUp"));
		Assert.Contains("textLevelName \"Level 33\"", Play.screen);
	}

	[Fact]
	public void aMapButtonOpensTheLevelInfo()
	{
		Play.unlockTo(11);
		Play.run("click btnOpenMap", "wait 1", "click mapButton10");
		Assert.Contains("popup popupLevelInfo:", Play.screen);
		Assert.Contains("textLevelName \"Level 10\"", Play.screen);
		// Level 10 is a dice level, so it shows counts of 2s and 3s and hides the score target;
		// level 11 uses the score template, whose target is 500.
		Assert.Contains("target2Count \"4\" | target3Count \"3\"", Play.screen);
		Assert.False(Play.isOpen("targetScore"));

		Play.run("click backButton", "click mapButton11");
		Assert.Contains("textLevelName \"Level 11\"", Play.screen);
		Assert.True(Play.isOpen("targetScore"));
		Assert.False(Play.isOpen("targetDices"));
		Assert.Contains("targetScore \"500\"", Play.screen);
	}

	[Fact]
	public void startingALevelCostsALifeAndUnlocksItsWeapon()
	{
		// Level 6 unlocks the side swapper and gives three of it; the test then sets the count to
		// 6 and starts the level again, and the count stays 6 with no unlock popup, so the gift
		// comes only once.
		Play.unlockTo(6);
		Play.openLevel(6);
		Assert.Equal(3, (int)Play.mainBoard.playerData.weaponSwapSide);
		Assert.Contains("popup popupItemUnlock:", Play.screen);
		Play.mainBoard.playerData.weaponSwapSide = 6;
		Play.run("click backButton");
		Play.closeTutors();
		Play.run("key escape", "click btnEndGame", "wait 1", "click mapButton6", "click btnStartGame", "wait 1");
		Assert.Equal(6, (int)Play.mainBoard.playerData.weaponSwapSide);
		Assert.DoesNotContain("popup popupItemUnlock:", Play.screen);

		// Level 33 unlocks the bomb and gives three; starting the level takes a life, 8 to 7.
		Play.unlockTo(33);
		Play.openLevel(33);
		Assert.Equal("scene_game", Application.loadedLevelName);
		Assert.Equal(7, (int)Play.mainBoard.playerData.totalLife);
		Assert.Equal(3, (int)Play.mainBoard.playerData.weaponBomb);
		Assert.Contains("popup popupItemUnlock:", Play.screen);

		Play.run("click backButton", "key escape", "click btnEndGame", "wait 1");
		// With no lives, the start button keeps the player on the map and opens the out-of-life
		// popup with a shop for more lives.
		Play.mainBoard.playerData.totalLife = 0;
		Play.run("click mapButton33", "click btnStartGame", "wait 1");
		Assert.Equal("scene_map", Application.loadedLevelName);
		Assert.True(Play.isOpen("popupOutOfLife"));
		Assert.True(Play.isOpen("popupItemBuy"));
	}

	[Fact]
	public void diceArriveRollAndAreAddedByADoubleClick()
	{
		Play.unlockTo(10);
		Play.openLevel(10);
		GameBoard l_board = Play.board;
		int l_arrivalsBefore = l_board.dices.Count + l_board.items.Count;
		// After 10.5 seconds of play, at least one new dice or item has arrived on the board.
		Host.wait(10.5f);
		Assert.True(l_board.dices.Count + l_board.items.Count > l_arrivalsBefore);

		// Picks a dice that can roll left: not being removed, not frozen, and with an empty cell
		// on its left.
		DiceObj l_dice = l_board.dices.Find(d => !d.isDestroying && !d.isFrozen && d.activeGround.groundLeft != null
			&& d.activeGround.groundLeft.activeDice == null && d.activeGround.groundLeft.activeItem == null);
		Vector3 l_from = l_dice.transform.position;
		int l_moves = l_board.counterMove;
		// World positions become tap coordinates as column x + 4 and row 5 - y, the same mapping
		// the full-board test uses for Play.dice; a dice at x = -1, y = 1 is tapped as "3 4". The
		// roll moves it one cell left and uses one move.
		Play.run("tap " + (l_from.x + 4) + " " + (5 - l_from.y), "arrow left");
		Assert.Equal(l_from + Vector3.left, l_dice.transform.position);
		Assert.Equal(l_moves - 1, l_board.counterMove);
		// a slow frame (a fifth of a second) in the middle of a roll still ends it on the next cell
		EngineDriver.setAxis("Horizontal", 1);
		Host.frames(1);
		EngineDriver.step(0.2f);
		Host.frames(10);
		Assert.Equal(l_from, l_dice.transform.position);

		GroundObj l_empty = l_board.grounds.Find(g => g.activeDice == null && g.activeItem == null);
		Vector3 l_cell = l_empty.transform.position;
		// A double click on an empty cell puts a new dice on that cell.
		Play.run("double " + (l_cell.x + 4) + " " + (5 - l_cell.y));
		Assert.Contains(l_board.dices, d => d.transform.position == l_cell);
	}

	[Fact]
	public void level1IsWonWithOneSwipeAndTheNextLevelOpens()
	{
		Play.start();
		Play.openLevel(1);
		Play.closeTutors();
		// One left swipe at cell 3,4 wins level 1; after seven more seconds the result shows three
		// stars, the best score is above 300, and level 2 is unlocked.
		Play.run("swipe 3 4 left", "wait 3");
		Assert.Contains("popup popupWonGame:", Play.screen);
		Play.run("wait 7");
		Assert.Contains("stars 3", Play.screen);
		Assert.Equal(8, (int)Play.mainBoard.playerData.totalLife);
		Assert.True((float)Play.mainBoard.gameData.levelBestScore[1] > 300);
		Assert.True(Play.mainBoard.gameData.levelIsUnLocked[2]);

		Play.run("click btnNextLevel", "wait 3");
		// Level 2 is in the same rank as level 1, so no rank-up popup appears.
		Assert.Contains("2:current (unlocking)", Play.screen);
		Assert.DoesNotContain("popupRankUp", Play.screen);
		Assert.Contains("textLevelName \"Level 2\"", Play.screen);
	}

	[Fact]
	public void aFullBoardLosesAndRetryStartsAgain()
	{
		Play.unlockTo(2);
		Play.openLevel(2);
		Play.closeTutors();
		// Loops over a copy of the cells and puts a 1 on each; ones don't match (see the matching
		// rule test), so the board stays full and the game is lost within three frames.
		foreach (GroundObj l_ground in Play.board.grounds.ToArray()) {
			Vector3 l_cell = l_ground.transform.position;
			Play.dice((int)l_cell.x + 4, 5 - (int)l_cell.y, 1);
		}
		Host.frames(3);
		Assert.Contains("popup popupLostGame:", Play.screen);

		Play.run("click btnRestart", "wait 1");
		Assert.Equal("scene_game", Application.loadedLevelName);
		// Retry loads the game scene again with an empty board.
		Assert.Empty(Play.board.dices);
		Assert.False(Play.isOpen("popupLostGame"));
	}

	[Fact]
	public void escapePausesTheGameAndGoesBack()
	{
		Play.unlockTo(10);
		Play.openLevel(10);
		Play.run("key escape");
		Assert.Contains("popup popupEndGame:", Play.screen);
		// While the pause popup is open the timer stands still for a second; after resume it
		// counts up again.
		float l_timer = Play.board.timerSecond;
		Play.run("wait 1");
		Assert.Equal(l_timer, (float)Play.board.timerSecond);
		Play.run("click btnResume", "wait 1");
		Assert.True((float)Play.board.timerSecond > l_timer);

		// Escape steps back one screen at a time: from the game to the map, from the map to home,
		// and at home it asks whether to quit.
		Play.run("key escape", "click btnSaveAndExit", "wait 1");
		Assert.Equal("scene_map", Application.loadedLevelName);
		Play.run("key escape", "wait 1");
		Assert.Equal("scene_home", Application.loadedLevelName);
		Play.run("key escape");
		Assert.Contains("popup popupExitGame:", Play.screen);
		Play.run("click btnExitGame");
		Assert.True(EngineDriver.isQuit);
	}

	[Fact]
	public void aWeaponSetIsBoughtForCoinsAndFliesIn()
	{
		MainBoard l_mainBoard = Play.start();
		l_mainBoard.playerData.weaponBomb = 0;
		// With no bombs, this button only opens the locked-weapon popup; the bomb button itself
		// opens the shop for sets.
		Play.run("click btnOpenMap", "wait 1", "click mapButton1", "click weaponBombSame");
		Assert.True(Play.isOpen("popupWeaponLocked"));
		Play.run("click backButton", "click weaponBomb");
		Assert.Contains("popup popupItemBuySet:", Play.screen);
		Play.run("click btn_buyItemSet2", "wait 2");
		// The second set gives 3 bombs for 120 coins, leaving 180 of the 300, and the restart
		// shows the purchase was saved.
		Assert.Equal(180, (int)l_mainBoard.playerData.totalCoin);
		Assert.Equal(3, (int)l_mainBoard.playerData.weaponBomb);
		Assert.False(Play.isOpen("popupItemBuySet"));

		Assert.Equal(3, (int)Play.restart().playerData.weaponBomb);
	}

	[Fact]
	public void theBombAndTheSideSwapperWorkOnTheActiveDice()
	{
		Play.unlockTo(2);
		Play.openLevel(2);
		Play.closeTutors();
		Play.mainBoard.playerData.weaponBomb = 2;
		Play.mainBoard.playerData.weaponSwapSide = 1;
		// Places a 3 at column 3 row 4, a 5 on its left, a 6 on its right and a 4 two cells away.
		// The bomb on the tapped dice removes it and both side neighbours but not the far one.
		// Destroyed Unity objects compare equal to null, and the asserts rely on that.
		DiceObj l_center = Play.dice(3, 4, 3), l_left = Play.dice(2, 4, 5), l_right = Play.dice(4, 4, 6), l_far = Play.dice(5, 4, 4);
		Play.run("tap 3 4", "click weaponBomb");
		Assert.True(l_center == null && l_left == null && l_right == null);
		Assert.True(l_far != null);
		Assert.Equal(1, (int)Play.mainBoard.playerData.weaponBomb);

		// The swapper on the far dice opens a side picker; picking 6 turns that dice to 6, uses up
		// the only swapper and clears the active weapon.
		Play.run("tap 5 4", "click weaponSwapSide");
		Assert.Contains("popup popupChangeSide:", Play.screen);
		Play.run("click changeTo6");
		Assert.Equal(6, l_far.getActiveNumber());
		Assert.Equal(0, (int)Play.mainBoard.playerData.weaponSwapSide);
		Assert.False(Play.isOpen("popupChangeSide"));
		Assert.Null(Play.mainBoard.activeWeapon);
	}

	[Fact]
	public void settingsChangeTheLanguageAndSoundAndAreKept()
	{
		Play.start();
		// Language 2 puts Russian text on the home screen; the sound and language choices are then
		// checked again after a restart.
		Play.run("click btnSettings", "click btnLang2", "click btnMuteSound", "click btnSaveSettings", "wait 1");
		Assert.Contains("textTotalScore \"Всего оценки\"", Play.screen);

		Play.restart();
		Play.run("click btnSettings");
		Assert.Contains("textSound \"OFF\"", Play.screen);
		Assert.Contains("selected btnLang2", Play.screen);
	}

	[Fact]
	public void googlePlayFacebookAndTheAboutLinks()
	{
		Play.start();
		// The sign-in, leaderboard and achievements messages are read from the error stream that
		// log captures.
		string l_log = log(() => Play.run("click btnConnect2GPG", "click btnOpenAchiements"));
		Assert.Contains("signed in as the local player", l_log);
		Assert.Contains("score 0 to leaderboardTotalScore", l_log);
		Assert.Contains("GooglePlayGames achievements", l_log);
		Assert.Contains("popup popupGoogle:", Play.screen);

		Play.run("click backButton", "click btnConnect2FB");
		// Facebook connect stores a user id starting with "local-", and the id survives a restart.
		Assert.StartsWith("local-", (string)Play.mainBoard.playerData.fbUserId);
		l_log = log(() => Play.run("click btnAbout", "click btnOpenWebsite"));
		Assert.Contains("OpenURL: http://www.game.example", l_log);
		Assert.StartsWith("local-", (string)Play.restart().playerData.fbUserId);
	}

	[Fact]
	public void aWonLevelIsKeptAfterARestart()
	{
		Play.start();
		Play.openLevel(1);
		Play.closeTutors();
		// Ten seconds are enough for the win and its results to be saved.
		Play.run("swipe 3 4 left", "wait 10");
		float l_best = Play.mainBoard.gameData.levelBestScore[1];

		MainBoard l_mainBoard = Play.restart();
		Assert.Equal(l_best, (float)l_mainBoard.gameData.levelBestScore[1]);
		Play.run("click btnOpenMap", "wait 1");
		Assert.Contains("1:learned, 2:current", Play.screen);
	}

	[Fact]
	public void withNoLivesOnANewDayHomeGivesEightLives()
	{
		MainBoard l_mainBoard = Play.start();
		l_mainBoard.playerData.totalLife = 0;
		// No lives and a last gift dated the day before, so the restart on home gives eight lives
		// and shows a popup.
		l_mainBoard.playerData.dateGiven8Life = DateTime.Now.AddDays(-1);
		l_mainBoard.savePlayerData();

		Play.restart();
		Assert.Equal(8, (int)Play.mainBoard.playerData.totalLife);
		Assert.Contains("popup popupItemUp:", Play.screen);
	}

	[Fact]
	public void aVideoPaysCoinsAndAnInterstitialFollowsAGame()
	{
		Play.start();
		Play.run("click btnOpenMap", "wait 1", "click infoCoin");
		// The coin button starts a video; after 1.5 seconds it pays 50 coins, taking 300 to 350.
		Assert.True(Play.mainBoard.adManager.isWatchingVideo());
		Play.run("wait 1.5");
		Assert.Equal(350, (int)Play.mainBoard.playerData.totalCoin);
		Assert.Contains("popup popupItemUp:", Play.screen);

		Play.run("click backButton", "click mapButton1", "click btnStartGame", "wait 1");
		Play.closeTutors();
		// Ending a game requests an interstitial; the test reads this from the captured error
		// stream.
		Assert.Contains("interstitial requested", log(() => Play.run("key escape", "click btnEndGame")));
	}

	[Fact]
	public void aCubeRollsAQuarterTurnOntoItsEdge()
	{
		Play.start();
		GameObject l_go = new GameObject("cube");
		CubeObj l_cube = l_go.AddComponent<CubeObj>();
		Host.frames(1);
		// Rolling one cell along x for a second ends the cube at x = 1 with a quarter turn about
		// z, which Unity reports as 270 degrees rather than -90; the check allows three decimal
		// places.
		l_cube.startMoving(1, 0);
		Host.wait(1);
		Assert.Equal(new Vector3(1, 0, 0), l_go.transform.position);
		Assert.Equal(270f, l_go.transform.eulerAngles.z, 3);
	}
}
