// The rules that the game rests on: level definitions, ranks, targets and combos, matching groups, scores,
// items, lives, the shop, the retry offers, translation and the saves.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTests
{
	// an empty board with no arrivals: tutorial level 2, whose pack is empty
	static GameBoard emptyBoard(int p_level = 2)
	{
		// Gives a new save with levels up to p_level unlocked, then opens the level and taps its
		// tutorials away.
		Play.unlockTo(p_level);
		Play.openLevel(p_level);
		Play.closeTutors();
		// The tests place their own dice, so they need the level to start with an empty board.
		Assert.Empty(Play.board.dices);
		return Play.board;
	}

	[Fact]
	public void levelDefinitionsFollowTutorialsTemplatesAndRanks()
	{
		MainBoard l_mainBoard = Play.start();
		// tutorials have their own targets and no dice targets beyond them
		Assert.Equal(2, (int)l_mainBoard.levelTargetNumber2[3]);
		Assert.Equal("timer", (string)l_mainBoard.levelGameMode[6]);
		Assert.Equal(6, (int)l_mainBoard.levelTargetNumber6[6]);
		Assert.Equal(-1, (int)l_mainBoard.levelTargetNumber2[6]);
		// Level 7 asks for a combo of 2s at a multiplier of 4.
		Assert.Equal("combo", (string)l_mainBoard.levelTargetType[7]);
		Assert.Equal(2, (int)l_mainBoard.levelTargetComboDiceNumber[7]);
		Assert.Equal(4, (int)l_mainBoard.levelTargetComboDiceCount[7]);
		// the score template level: its target score, and the star score twice it
		Assert.Equal("score", (string)l_mainBoard.levelTargetType[11]);
		Assert.Equal(500f, (float)l_mainBoard.levelTargetScore[11]);
		// The star score is twice the target score: 2 x 500 = 1000.
		Assert.Equal(1000f, (float)l_mainBoard.levelTargetStarScore[11]);
		// ice from level 33, rocks from level 65, and each new rank scales the targets up
		Assert.Equal(0, (int)l_mainBoard.levelItemIceCount[32]);
		Assert.Equal(2, (int)l_mainBoard.levelItemIceCount[33]);
		Assert.Equal(0, (int)l_mainBoard.levelItemRockCount[64]);
		Assert.Equal(2, (int)l_mainBoard.levelItemRockCount[65]);
		Assert.Equal(4, (int)l_mainBoard.levelTargetNumber2[33]);
		Assert.Equal(5, (int)l_mainBoard.levelTargetNumber2[65]);
		Assert.True((float)l_mainBoard.levelBonusSecond[65] < (float)l_mainBoard.levelBonusSecond[9]);
	}

	[Fact]
	public void unlockingBeyondTheLastLevelAddsALevel()
	{
		MainBoard l_mainBoard = Play.start();
		// Unlocking level 257, one past the 256 prepared levels, grows both the unlock list and
		// the level arrays to 258 entries and records 257 as the level being unlocked.
		l_mainBoard.unlockLevel(257);
		Assert.Equal(258, l_mainBoard.gameData.levelIsUnLocked.Count);
		Assert.Equal(258, l_mainBoard.levelGameMode.Length);
		Assert.True(l_mainBoard.gameData.levelIsUnLocked[257]);
		Assert.Equal(257, l_mainBoard.doUnlockLevel);
	}

	[Fact]
	public void ranksAre32LevelsEachUpToTheLast()
	{
		MainBoard l_mainBoard = Play.start();
		// Ranks run 32 levels each: 1 to 32 is rank 0, 33 starts rank 1, and 256 is rank 7; level
		// 400 is expected at rank 8, not 12, so ranks stop at 8.
		Assert.Equal(0, l_mainBoard.getRankIndex(1));
		Assert.Equal(0, l_mainBoard.getRankIndex(32));
		Assert.Equal(1, l_mainBoard.getRankIndex(33));
		Assert.Equal(7, l_mainBoard.getRankIndex(256));
		Assert.Equal(8, l_mainBoard.getRankIndex(400));
	}

	[Fact]
	public void diceTargetsCountDownToZeroAndGiveBonusTime()
	{
		GameBoard l_board = emptyBoard();
		// The timer counts up toward its end, so bonus time lowers timerSecond. Completing one 2
		// leaves 2 of the 3; completing five more stops the target at 0 and gives no more bonus.
		l_board.timerSecond = 5;
		l_board.completeTargetBy(2, 1);
		Assert.Equal(2, l_board.getTarget(2));
		Assert.True((float)l_board.timerSecond < 5);
		float l_timer = l_board.timerSecond;
		l_board.completeTargetBy(2, 5);
		Assert.Equal(0, l_board.getTarget(2));
		Assert.Equal(l_timer, (float)l_board.timerSecond);
		// a number that is no target stays no target
		l_board.completeTargetBy(3, 1);
		Assert.Equal(-1, l_board.getTarget(3));
		Assert.Equal(0, l_board.getTotalTarget());
	}

	[Fact]
	public void aComboTargetNeedsItsNumberAndItsMultiplier()
	{
		// Level 7 needs 2s at multiplier 4: a 3 at 5 and a 2 at 3 leave the total at 4, and a 2 at
		// 4 clears it.
		GameBoard l_board = emptyBoard(7);
		Assert.Equal(4, l_board.getTotalTarget());
		l_board.checkTargetCombo(3, 5);
		l_board.checkTargetCombo(2, 3);
		Assert.Equal(4, l_board.getTotalTarget());
		l_board.checkTargetCombo(2, 4);
		Assert.Equal(0, l_board.getTotalTarget());
	}

	[Fact]
	public void nTouchingDiceShowingNMatchButFewerDiagonalOrOnesDoNot()
	{
		GameBoard l_board = emptyBoard();
		// Three 3s in an L shape match. Three 4s are one short, two 2s meet only at a corner, and
		// three 1s don't match at all. Three frames give the board time to check the groups.
		DiceObj[] l_threes = { Play.dice(1, 1, 3), Play.dice(2, 1, 3), Play.dice(2, 2, 3) };
		DiceObj[] l_twoFours = { Play.dice(5, 1, 4), Play.dice(5, 2, 4), Play.dice(6, 2, 4) };
		DiceObj[] l_diagonalTwos = { Play.dice(1, 5, 2), Play.dice(2, 6, 2) };
		DiceObj[] l_ones = { Play.dice(4, 8, 1), Play.dice(5, 8, 1), Play.dice(6, 8, 1) };
		Host.frames(3);
		Assert.All(l_threes, d => Assert.True(d.isDestroying));
		Assert.All(l_twoFours, d => Assert.False(d.isDestroying));
		Assert.All(l_diagonalTwos, d => Assert.False(d.isDestroying));
		Assert.All(l_ones, d => Assert.False(d.isDestroying));
	}

	[Fact]
	public void aBiggerGroupScoresWithAMultiplierAndFliesOff()
	{
		GameBoard l_board = emptyBoard();
		// four 3s: a multiplier of 4 - 3 + 1, and each scores 50 x 2 x 3/4
		DiceObj[] l_threes = { Play.dice(1, 1, 3), Play.dice(2, 1, 3), Play.dice(3, 1, 3), Play.dice(4, 1, 3) };
		Host.frames(3);
		Assert.All(l_threes, d => Assert.Equal(2, d.scoreMultipler));
		Assert.All(l_threes, d => Assert.Equal(75f, d.destroyScore));
		// After eight seconds all four dice have flown off, and the level's last score is their
		// sum, 4 x 75 = 300.
		Host.wait(8);
		Assert.Empty(l_board.dices);
		Assert.Equal(300f, (float)Play.mainBoard.lastScore);
	}

	[Fact]
	public void aCoinPaysACoinForEachDestroyedDiceBesideItAndTheLastGroupWinsOnceTheCoinsHaveLanded()
	{
		GameBoard l_board = emptyBoard(5);
		// Puts the coin on the board by hand: it is given the board and added to the items list,
		// which must be empty at the end. Level 5 is won by this group.
		ItemCoin l_coin = UnityEngine.Object.Instantiate(l_board.prefabItemCoin, Scenes.cellPosition(3, 2), Quaternion.identity);
		l_coin.gameBoard = l_board;
		l_board.items.Add(l_coin);
		Play.dice(3, 1, 3);
		Play.dice(4, 1, 3);
		Play.dice(4, 2, 3);
		Host.wait(8);
		// The coin is at column 3 row 2. The dice sit above it, beside it and at its corner. The
		// new save's 300 coins grow by 3, one for each dice.
		Assert.Equal(303, (int)Play.mainBoard.playerData.totalCoin);
		Assert.Empty(l_board.items);
		Assert.True(Play.isOpen("popupWonGame"));
	}

	[Fact]
	public void aRockCracksInThreeHits()
	{
		GameBoard l_board = emptyBoard();
		l_board.addNewRock(Scenes.cellPosition(3, 3));
		ItemRock l_rock = (ItemRock)l_board.items[0];
		// The rock shows crack step 1 half a second after it is placed; each crackNow moves it on
		// one step, and the third removes it.
		for (int l_hit = 1; l_hit <= 3; l_hit++) {
			Host.wait(0.5f);
			Assert.Equal(l_hit, l_rock.crackStep);
			l_rock.crackNow();
		}
		Host.wait(0.5f);
		Assert.Empty(l_board.items);
		Assert.True(l_rock == null);
	}

	[Fact]
	public void aWinAfterTheTutorialsGivesALifeAndKeepsTheBestScore()
	{
		MainBoard l_mainBoard = Play.start();
		l_mainBoard.selectedLevel = 9;
		l_mainBoard.gameData.levelBestScore[9] = 800;
		// A win that scores 500 keeps the higher best of 800, adds a life (8 to 9) and unlocks
		// level 10.
		l_mainBoard.wonScore = 500;
		l_mainBoard.wonGame();
		Assert.Equal(9, (int)l_mainBoard.playerData.totalLife);
		Assert.Equal(800f, (float)l_mainBoard.gameData.levelBestScore[9]);
		Assert.True(l_mainBoard.gameData.levelIsUnLocked[10]);
	}

	[Fact]
	public void dailyLivesComeOnlyOnANewDayWithNoLivesLeft()
	{
		MainBoard l_mainBoard = Play.start();
		// Given at 23:00. Half an hour later is the same day, so nothing. A day later with 2 lives
		// left, nothing. At 01:00 the next day with no lives, eight lives are given and the date
		// moves on, so a new calendar day counts, not 24 hours.
		DateTime l_given = new DateTime(2026, 12, 10, 23, 0, 0);
		l_mainBoard.playerData.dateGiven8Life = l_given;
		l_mainBoard.playerData.totalLife = 0;
		l_mainBoard.checkAndGiveDailyLife(l_given.AddHours(0.5));
		Assert.Equal(0, (int)l_mainBoard.playerData.totalLife);
		l_mainBoard.playerData.totalLife = 2;
		l_mainBoard.checkAndGiveDailyLife(l_given.AddDays(1));
		Assert.Equal(2, (int)l_mainBoard.playerData.totalLife);
		l_mainBoard.playerData.totalLife = 0;
		l_mainBoard.checkAndGiveDailyLife(l_given.AddHours(2));
		Assert.Equal(8, (int)l_mainBoard.playerData.totalLife);
		Assert.Equal(l_given.AddHours(2), l_mainBoard.playerData.dateGiven8Life);
	}

	[Fact]
	public void tooFewCoinsOpenTheOutOfCoinPopupAndBuyNothing()
	{
		MainBoard l_mainBoard = Play.start();
		l_mainBoard.playerData.weaponBomb = 0;
		// The set costs 120 coins, more than 100, so nothing is bought and the coins are left as
		// they were.
		l_mainBoard.playerData.totalCoin = 100;
		Play.run("click btnOpenMap", "wait 1", "click mapButton1", "click weaponBomb", "click btn_buyItemSet2", "wait 2");
		Assert.True(Play.isOpen("popupOutOfCoin"));
		Assert.Equal(100, (int)l_mainBoard.playerData.totalCoin);
		Assert.Equal(0, (int)l_mainBoard.playerData.weaponBomb);
	}

	[Fact]
	public void noLivesLeftOpenTheHeartShopFromTheLivesCounter()
	{
		MainBoard l_mainBoard = Play.start();
		l_mainBoard.playerData.totalLife = 0;
		// The heart set gives 3 lives and costs all 300 coins a new save holds.
		Play.run("click btnOpenMap", "wait 1", "click infoHealth");
		Assert.Contains("textItemName \"Extra life\"", Play.screen);
		Play.run("click btn_buyItemSet2", "wait 3");
		Assert.Equal(3, (int)l_mainBoard.playerData.totalLife);
		Assert.Equal(0, (int)l_mainBoard.playerData.totalCoin);
	}

	[Fact]
	public void outOfMovesOffersMoreMovesForCoinsAndTheSecondOfferCostsMore()
	{
		GameBoard l_board = emptyBoard();
		// With no moves left, the offer opens within three frames. The first purchase costs 50
		// (300 to 250) and sets the moves to the extra-move count; the second costs 75.
		l_board.counterMove = 0;
		Host.frames(3);
		Assert.True(Play.isOpen("popupOutOfMove"));
		Play.run("click btn_buyItem_byCoin");
		Assert.Equal(250, (int)Play.mainBoard.playerData.totalCoin);
		Assert.Equal(l_board.counterExtraMove, l_board.counterMove);
		Assert.Contains("popup popupItemUp:", Play.screen);

		Play.run("click backButton");
		l_board.counterMove = 0;
		Host.frames(3);
		Play.run("click btn_buyItem_byCoin");
		Assert.Equal(250 - 75, (int)Play.mainBoard.playerData.totalCoin);
	}

	[Fact]
	public void timeUpOffersMoreTimeForAVideo()
	{
		GameBoard l_board = emptyBoard(6);
		// Level 6 is a timer level; two seconds past the end opens the time-up offer, and the
		// video sets the timer back below its end without paying coins.
		Host.wait((float)l_board.timerEndAt + 2);
		Assert.True(Play.isOpen("popupTimeUpGame"));
		Play.run("click btn_buyItem_byAd", "wait 1.5");
		Assert.False(Play.mainBoard.isTimeUp);
		Assert.True((float)l_board.timerSecond < (float)l_board.timerEndAt);
		Assert.Equal(300, (int)Play.mainBoard.playerData.totalCoin);
	}

	[Fact]
	public void translationFallsBackToTheGivenText()
	{
		MainBoard l_mainBoard = Play.start();
		TextDictionary l_dictionary = l_mainBoard.GetComponent<TextDictionary>();
		// A known key is translated into the current language, an unknown key returns the given
		// text, and setting langIndex to 2 changes the language at once.
		Assert.Equal("Resume", l_dictionary.translateNow("textResume", "?"));
		Assert.Equal("Not a key", l_dictionary.translateNow("noSuchText", "Not a key"));
		l_mainBoard.gameSettings.langIndex = 2;
		Assert.Equal("Продолжит", l_dictionary.translateNow("textResume", "?"));
	}

	[Fact]
	public void aBrokenSaveFileLeavesTheDefaults()
	{
		MainBoard l_mainBoard = Play.start();
		l_mainBoard.playerData.totalCoin = 5;
		l_mainBoard.savePlayerData();
		Assert.Equal(5, (int)Play.restart().playerData.totalCoin);
		// A file that can't be read as a save leaves the new-save default of 300 coins, not the 5
		// saved before.
		File.WriteAllText(Path.Combine(Play.dataPath, "playerData.dat"), "not a save");
		Assert.Equal(300, (int)Play.restart().playerData.totalCoin);
	}
}
