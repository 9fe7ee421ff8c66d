// The tests' way into the game: the example's scenes and input, each test on a fresh save folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared static state (dataPath and the one running engine) is why the assembly turns off parallel
/// test runs.
/// </summary>
public static class Play
{
	public static string dataPath;

	// a new engine on the example's scenes, up to the home screen
	public static MainBoard start(string p_dataPath = null)
	{
		// A new GUID folder per test keeps saves from leaking between tests. restart reuses it.
		dataPath = p_dataPath ?? Path.Combine(Path.GetTempPath(), "diceking-tests", Guid.NewGuid().ToString("N"));
		// Seeded before the engine starts, so random rolls repeat the same way in every run.
		UnityEngine.Random.InitState(7);
		Host.start(dataPath);
		Host.wait(1);
		Assert.Equal("scene_home", Application.loadedLevelName);
		return mainBoard;
	}

	// the game started again on the same saves
	public static MainBoard restart() => start(dataPath);

	// a player who has unlocked every level up to this one
	public static MainBoard unlockTo(int p_level)
	{
		MainBoard l_mainBoard = start();
		for (int i = 2; i <= p_level; i++) l_mainBoard.gameData.levelIsUnLocked[i] = true;
		l_mainBoard.saveGameData();
		// Restarted so the unlocks are read back from the save.
		return restart();
	}

	public static MainBoard mainBoard => GameObject.Find("mainBoard").GetComponent<MainBoard>();
	public static GameBoard board => mainBoard.gameBoard;
	public static string screen => Host.screen();

	public static void run(params string[] p_commands)
	{
		// Any non-empty result from a command fails the test, and so does any exception the engine
		// recorded.
		foreach (string l_command in p_commands) Assert.Equal(string.Empty, Host.run(l_command));
		Assert.Empty(EngineDriver.exceptions);
	}

	// from home: the map, the level's button, its start button
	public static void openLevel(int p_level) => run("click btnOpenMap", "wait 1", "click mapButton" + p_level, "click btnStartGame", "wait 1");

	public static bool isOpen(string p_name) => GameObject.Find(p_name) != null;

	// taps through the tutorial pictures
	public static void closeTutors()
	{
		while (isOpen("popupBasicTutor") || isOpen("popupTutor")) run("click " + (isOpen("popupTutor") ? "popupTutor" : "popupBasicTutor"));
	}

	// a dice showing this number on a board cell (column from the left, row from the top), as a double click adds one
	public static DiceObj dice(int p_column, int p_row, int p_number)
	{
		// Column and row are turned into a board position by Scenes.cellPosition.
		DiceObj l_dice = board.addNewDice(Scenes.cellPosition(p_column, p_row));
		l_dice.changeSide(p_number);
		return l_dice;
	}
}
