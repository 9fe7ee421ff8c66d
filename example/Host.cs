// The host's player loop: it starts the engine on the scenes, runs 30 frames a second of game time, turns typed
// commands into mouse and key input, and reports what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Game time per frame, so frames(30) covers one second; wait(1.5) runs RoundToInt(45) = 45
	/// frames.
	/// </summary>
	public const float frameTime = 1f / 30f;
	/// <summary>
	/// Frames run after each input command so the game reacts before the screen is read; this is a
	/// third of a second of game time.
	/// </summary>
	const int settleFrames = 10;
	// the loading texts shown while the last command's frames ran
	static readonly List<string> s_loading = new List<string>();

	/// <summary>
	/// Returned by run for any unknown or malformed command, so the caller prints the syntax
	/// instead of an exception.
	/// </summary>
	public const string usage = "commands: click NAME | tap X Y | swipe X Y left|right|up|down | double X Y | arrow left|right|up|down | key escape | wait SECONDS | quit";

	/// <summary>
	/// Resets the engine and the loading record first, so calling start again begins a fresh game;
	/// the single frame afterwards means the first scene has stepped once before any command.
	/// </summary>
	public static void start(string p_dataPath = null)
	{
		EngineDriver.reset();
		s_loading.Clear();
		EngineDriver.persistentDataPath = p_dataPath;
		Scenes.register();
		EngineDriver.loadFirstScene("scene_intro");
		frames(1);
	}

	/// <summary>
	/// Stops early once the game quits, and a count of zero or less steps nothing. After each step
	/// the active panelLoading's progress text is recorded only when it differs from the last
	/// recorded one, so a text that stays for many frames appears once; screen() prints and clears
	/// this record.
	/// </summary>
	public static void frames(int p_count)
	{
		for (int i = 0; i < p_count && !EngineDriver.isQuit; i++) {
			EngineDriver.step(frameTime);
			GameObject l_loading = EngineDriver.liveObjects.FirstOrDefault(o => o.name == "panelLoading" && o.activeInHierarchy);
			string l_progress = l_loading != null ? l_loading.GetComponent<PanelLoading>().textProgress.text : null;
			if (!string.IsNullOrEmpty(l_progress) && (s_loading.Count == 0 || s_loading[s_loading.Count - 1] != l_progress)) s_loading.Add(l_progress);
		}
	}

	/// <summary>
	/// Rounds to the nearest whole frame, so a wait under half a frame (about 0.0167 s) runs none.
	/// </summary>
	public static void wait(float p_seconds) => frames(Mathf.RoundToInt(p_seconds / frameTime));

	// runs one command; its answer is empty when it was done, else what went wrong
	public static string run(string p_command)
	{
		// Empty entries are dropped, so extra spaces between arguments do no harm.
		string[] l_words = p_command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (l_words.Length == 0) return string.Empty;
		// A missing argument, a non-number, a number too large for int or an unknown direction
		// from direction() all end in the usage text below.
		try {
			switch (l_words[0]) {
			case "click":
				// click runs its own settle frames and its own answer, so it returns here instead
				// of reaching the settle step at the end.
				return click(l_words[1]);
			case "tap":
				press(cell(l_words[1], l_words[2]), 1);
				release(cell(l_words[1], l_words[2]));
				break;
			// Two press-release pairs on one point, the second press passing a click count of 2.
			case "double":
				Vector3 l_point = cell(l_words[1], l_words[2]);
				press(l_point, 1);
				release(l_point);
				press(l_point, 2);
				release(l_point);
				break;
			case "swipe":
				Vector3 l_from = cell(l_words[1], l_words[2]);
				// The end point is 100 screen pixels away in the given direction; the button stays
				// down at it for five frames before the release, so drag handlers see the move.
				Vector3 l_to = l_from + direction(l_words[3]) * 100f;
				press(l_from, 1);
				EngineDriver.setMouse(l_to, true);
				frames(5);
				release(l_to);
				break;
			case "arrow":
				Vector3 l_arrow = direction(l_words[1]);
				// Each direction has exactly one non-zero axis: left and right set Horizontal to
				// -1 or 1, up and down set Vertical to 1 or -1.
				if (l_arrow.x != 0) EngineDriver.setAxis("Horizontal", l_arrow.x);
				else EngineDriver.setAxis("Vertical", l_arrow.y);
				break;
			case "key":
				// Only escape is accepted; any other key name gets the usage text.
				if (l_words[1] != "escape") return usage;
				EngineDriver.setKeyUp(KeyCode.Escape);
				break;
			case "wait":
				// InvariantCulture makes "0.5" parse the same on any locale; wait returns before
				// the settle frames, so "wait 1" runs exactly 30 frames.
				wait(float.Parse(l_words[1], CultureInfo.InvariantCulture));
				return string.Empty;
			case "quit":
				// quit does nothing here and skips the settle frames; Program ends its loop on
				// this word.
				return string.Empty;
			default:
				return usage;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is OverflowException || e is ArgumentException) {
			return usage;
		}
		// Reached by tap, double, swipe, arrow and key.
		frames(settleFrames);
		return string.Empty;
	}

	// a press and a release on the active object of that name, where the mouse reaches it
	static string click(string p_name)
	{
		// With no main camera every object is skipped and the "nothing named" answer is returned.
		Camera l_camera = Camera.main;
		foreach (GameObject l_go in EngineDriver.liveObjects) {
			if (l_camera == null || l_go.name != p_name || !l_go.activeInHierarchy) continue;
			Vector3 l_point = l_camera.WorldToScreenPoint(l_go.transform.position);
			// The position in screen pixels must lie on the screen, edges included; an object off
			// screen is passed over so another object of the same name can still be tried.
			bool l_onScreen = l_point.x >= 0 && l_point.x <= Screen.width && l_point.y >= 0 && l_point.y <= Screen.height;
			// pick must return this very object at that point, so an object covered by another,
			// such as a button under a popup, is not clicked; the first object that passes every
			// test is used.
			if (!l_onScreen || EngineDriver.pick(l_point) != l_go) continue;
			press(l_point, 1);
			release(l_point);
			frames(settleFrames);
			return string.Empty;
		}
		return "nothing named " + p_name + " can be clicked now";
	}

	/// <summary>
	/// Holds the mouse down at the point for one frame; the click count goes to setMouse so a
	/// second press can count as a double click.
	/// </summary>
	static void press(Vector3 p_point, int p_clickCount)
	{
		EngineDriver.setMouse(p_point, true, p_clickCount);
		frames(1);
	}

	static void release(Vector3 p_point)
	{
		EngineDriver.setMouse(p_point, false);
		frames(1);
	}

	// board cell (column 1..6 from the left, row 1..8 from the top) on the screen
	static Vector3 cell(string p_column, string p_row) =>
		Camera.main.WorldToScreenPoint(Scenes.cellPosition(int.Parse(p_column), int.Parse(p_row)));

	/// <summary>
	/// Unit vectors in screen orientation, up being +y; any other word throws ArgumentException,
	/// which run turns into the usage text.
	/// </summary>
	static Vector3 direction(string p_direction)
	{
		switch (p_direction) {
		case "left": return Vector3.left;
		case "right": return Vector3.right;
		case "up": return Vector3.up;
		case "down": return Vector3.down;
		default: throw new ArgumentException(p_direction);
		}
	}

	// ---- what the screen shows ----
	public static string screen()
	{
		// Builds the scene name, the loading texts gathered since the last call, and, when a
		// mainBoard exists, the player's counters, a part for the current scene and each active
		// popup. Clearing the loading record means two calls in a row print the loading line only
		// once.
		StringBuilder l_screen = new StringBuilder();
		if (EngineDriver.isQuit) return "the game has quit\n";
		l_screen.AppendLine("[" + Application.loadedLevelName + "]");
		if (s_loading.Count > 0) l_screen.AppendLine("loading " + string.Join(" ", s_loading));
		s_loading.Clear();
		GameObject l_mainBoardGo = GameObject.Find("mainBoard");
		MainBoard l_mainBoard = l_mainBoardGo != null ? l_mainBoardGo.GetComponent<MainBoard>() : null;
		// A scene without a mainBoard object or without its MainBoard component shows only its
		// name and loading line.
		if (l_mainBoard == null) return l_screen.ToString();
		PlayerData l_player = l_mainBoard.playerData;
		l_screen.AppendLine("lives " + l_player.totalLife + " | coins " + l_player.totalCoin + " | weapons: swapSide " + l_player.weaponSwapSide
			+ ", bomb " + l_player.weaponBomb + ", bombSame " + l_player.weaponBombSame + ", bombAll " + l_player.weaponBombAll);
		switch (Application.loadedLevelName) {
		case "scene_home":
			// Reports the Facebook button's current sprite by name, or "nothing" when it has none.
			Sprite l_facebook = GameObject.Find("btnConnect2FB").GetComponent<SpriteRenderer>().sprite;
			l_screen.AppendLine("home: " + texts(GameObject.Find("homeScreen")) + " | btnConnect2FB shows " + (l_facebook != null ? l_facebook.name : "nothing"));
			break;
		case "scene_map":
			l_screen.AppendLine(map());
			break;
		case "scene_game":
			l_screen.Append(game(l_mainBoard));
			break;
		}
		MainPopups l_popups = l_mainBoard.mainPopups;
		// Every public MainPopups field whose name starts with "popup" and holds an active
		// GameObject is listed, so a new popup field is picked up with no change here; null and
		// other types are skipped.
		foreach (System.Reflection.FieldInfo l_field in typeof(MainPopups).GetFields()) {
			if (!l_field.Name.StartsWith("popup") || !(l_field.GetValue(l_popups) is GameObject l_popup) || !l_popup.activeInHierarchy) continue;
			l_screen.Append("popup " + l_popup.name + ": " + texts(l_popup));
			// Counts active bigStar objects at any depth, but the count is printed only for the
			// won-game and level-info popups.
			int l_stars = descendants(l_popup).Count(o => o.name.StartsWith("bigStar") && o.activeInHierarchy);
			if (l_popup.GetComponent<PopupWonGame>() != null || l_popup.GetComponent<PopupLevelInfo>() != null) l_screen.Append(" | stars " + l_stars);
			if (l_popup.GetComponent<PopupLevelInfo>() is PopupLevelInfo l_levelInfo) l_screen.Append(" | rankSprite shows " + l_levelInfo.rankSprite.sprite.name);
			if (l_popup == l_popups.popupTutor) l_screen.Append("shows " + l_popup.GetComponent<SpriteRenderer>().sprite.name);
			if (l_popup.GetComponent<PopupSettings>() is PopupSettings l_settings) {
				// The selected language is the button at the selector's position, compared with
				// Vector3 == (within 1e-5), or none.
				GameObject l_selected = l_settings.langButtons.FirstOrDefault(b => b.transform.position == l_settings.activeLangSelecter.transform.position);
				l_screen.Append(" | selected " + (l_selected != null ? l_selected.name : "none"));
			}
			l_screen.AppendLine();
		}
		return l_screen.ToString();
	}

	/// <summary>
	/// Depth first, each child before its own children; the object itself is not included.
	/// </summary>
	static IEnumerable<GameObject> descendants(GameObject p_go)
	{
		for (int i = 0; i < p_go.transform.childCount; i++) {
			GameObject l_child = p_go.transform.GetChild(i).gameObject;
			yield return l_child;
			foreach (GameObject l_grandChild in descendants(l_child)) yield return l_grandChild;
		}
	}

	// the texts shown under an object, with the names of their objects
	static string texts(GameObject p_go)
	{
		List<string> l_texts = new List<string>();
		foreach (GameObject l_go in descendants(p_go)) {
			TextMesh l_text = l_go.GetComponent<TextMesh>();
			// Only active objects with non-blank text count; e.g. "Tap\nhere" becomes Tap here,
			// while a run of spaces is only halved, not collapsed.
			if (l_text != null && l_go.activeInHierarchy && l_text.text.Trim().Length > 0) {
				l_texts.Add(l_go.name + " \"" + l_text.text.Replace("\n", " ").Replace("  ", " ").Trim() + "\"");
			}
		}
		return string.Join(" | ", l_texts);
	}

	// each level up to the first locked one, with its stars
	static string map()
	{
		StringBuilder l_map = new StringBuilder("map (camera y " + Camera.main.transform.position.y.ToString("F1", CultureInfo.InvariantCulture) + "):");
		// Buttons are looked up as mapButton1, mapButton2 and so on until a name is missing or the
		// first locked level has been printed, so later locked levels are never listed.
		for (int l_level = 1; ; l_level++) {
			GameObject l_go = GameObject.Find("mapButton" + l_level);
			if (l_go == null) break;
			MapButton l_button = l_go.GetComponent<MapButton>();
			Sprite l_sprite = l_go.GetComponent<SpriteRenderer>().sprite;
			// A locked button reads locked whatever its sprite; an unlocked one is current or
			// learned when its sprite is that same sprite object, else open.
			string l_state = !l_button.isUnLocked ? "locked" : l_sprite == l_button.spriteCurrent ? "current"
				: l_sprite == l_button.spriteLearned ? "learned" : "open";
			if (l_button.lockSprites.GetComponent<Animator>().enabled) l_state += " (unlocking)";
			// Counts the active star objects; e.g. level 3 with two stars prints " 3:learned **,".
			int l_stars = new[] { l_button.star1, l_button.star2, l_button.star3 }.Count(s => s.activeSelf);
			l_map.Append(" " + l_level + ":" + l_state + (l_stars > 0 ? " " + new string('*', l_stars) : string.Empty) + ",");
			if (!l_button.isUnLocked) break;
		}
		// Every entry ends in a comma, so only the trailing one is trimmed.
		return l_map.ToString().TrimEnd(',');
	}

	static string game(MainBoard p_mainBoard)
	{
		GameBoard l_board = p_mainBoard.gameBoard;
		StringBuilder l_game = new StringBuilder("game: level " + p_mainBoard.selectedLevel + " | mode " + l_board.gameMode);
		// Timer mode shows timerEndAt minus timerSecond, never below zero, as whole seconds: 60 -
		// 12.6 = 47.4 shows 47 s; every other mode shows counterMove.
		if (l_board.gameMode.Equals("timer")) {
			l_game.Append(" | time left " + Math.Max(0f, (float)l_board.timerEndAt - l_board.timerSecond).ToString("F0", CultureInfo.InvariantCulture) + " s");
		} else {
			l_game.Append(" | moves left " + l_board.counterMove);
		}
		l_game.Append(" | score " + ((float)p_mainBoard.lastScore).ToString("F0", CultureInfo.InvariantCulture) + " | target ");
		if (l_board.targetType.Equals("dice")) {
			// Range(2, 5) gives faces 2 to 6; a face with a negative target is left out, so only
			// faces with a target of zero or more are listed.
			l_game.Append(string.Join(", ", Enumerable.Range(2, 5).Where(n => l_board.getTarget(n) >= 0).Select(n => n + "s left " + l_board.getTarget(n))));
		} else if (l_board.targetType.Equals("score")) {
			l_game.Append("score left " + l_board.getTotalTarget());
		} else {
			// Otherwise a combo: count and number come from per-level arrays indexed by
			// selectedLevel; a number of 1 or less reads as any number, and a total target of 0 as
			// done.
			int l_comboNumber = p_mainBoard.levelTargetComboDiceNumber[p_mainBoard.selectedLevel];
			l_game.Append("combo of " + p_mainBoard.levelTargetComboDiceCount[p_mainBoard.selectedLevel] + " with "
				+ (l_comboNumber > 1 ? l_comboNumber + "s" : "any number") + ", " + (l_board.getTotalTarget() == 0 ? "done" : "to do"));
		}
		l_game.AppendLine();
		// Columns and rows count from 1, hence the extra slot; index 0 stays unused.
		string[,] l_cells = new string[Scenes.columns + 1, Scenes.rows + 1];
		foreach (DiceObj l_dice in l_board.dices) {
			// E.g. a frozen, active four reads ">4*".
			string l_text = l_dice.getActiveNumber() + (l_dice.isFrozen ? "*" : string.Empty) + (l_dice.isDestroying ? "!" : string.Empty);
			place(l_cells, l_dice.transform.position, l_board.activeDice == l_dice ? ">" + l_text : l_text);
		}
		foreach (ItemObj l_item in l_board.items) {
			// Items are placed after dice, so an item in a dice's cell overwrites its text; rocks
			// show R and their crack step, coins $, any other item S.
			place(l_cells, l_item.transform.position, l_item is ItemRock l_rock ? "R" + l_rock.crackStep : l_item is ItemCoin ? "$" : "S");
		}
		l_game.AppendLine("    " + string.Concat(Enumerable.Range(1, Scenes.columns).Select(c => c.ToString().PadLeft(4))));
		for (int l_row = 1; l_row <= Scenes.rows; l_row++) {
			l_game.Append(l_row.ToString().PadLeft(4));
			// Empty cells show a dot, each cell padded to four characters.
			for (int l_column = 1; l_column <= Scenes.columns; l_column++) l_game.Append((l_cells[l_column, l_row] ?? ".").PadLeft(4));
			l_game.AppendLine();
		}
		l_game.AppendLine("    (number: dice, *: frozen, !: about to fly off, >: active, R1-R3: rock, $: coin, S: star)");
		return l_game.ToString();
	}

	static void place(string[,] p_cells, Vector3 p_position, string p_text)
	{
		// Column is round(x) + 4 and row is 5 - round(y): x -3, y 4 gives column 1, row 1 at the
		// top left, and x 2, y -3 gives column 6, row 8. Positions off the board are dropped, and
		// a later text for the same cell replaces an earlier one.
		int l_column = Mathf.RoundToInt(p_position.x) + 4, l_row = 5 - Mathf.RoundToInt(p_position.y);
		if (l_column >= 1 && l_column <= Scenes.columns && l_row >= 1 && l_row <= Scenes.rows) p_cells[l_column, l_row] = p_text;
	}
}
