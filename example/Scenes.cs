// The host's part: what Unity's scene and asset files would give. The five scenes and the prefabs are built in code
// with the wiring and serialized values that the scenes hold; art and sound are blank placeholders; the clips carry
// their lengths and animation events.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder follows one pattern: it creates objects with obj and the helpers below, sets the
/// references the scripts read, then calls fillBlanks so no public reference stays null. Prefabs go
/// through prefab() instead, which fills them and also marks them for EngineDriver.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The board is columns × rows = 6 × 8 = 48 ground cells, indexed from 1 in buildGame.
	/// </summary>
	public const int columns = 6;
	public const int rows = 8;

	// the fields that the scripts set while running: a scene leaves them empty
	static readonly HashSet<string> s_runtimeFields = new HashSet<string> { "activePopup", "frontPopup", "frontPopup2", "found_mapButton" };

	/// <summary>
	/// Gives EngineDriver the clips and one builder per scene name; the builders are only passed
	/// here as delegates, not run.
	/// </summary>
	public static void register()
	{
		registerClips();
		EngineDriver.registerScene("scene_intro", buildIntro);
		EngineDriver.registerScene("scene_starter", buildStarter);
		EngineDriver.registerScene("scene_home", buildHome);
		EngineDriver.registerScene("scene_map", buildMap);
		EngineDriver.registerScene("scene_game", buildGame);
	}

	static void registerClips()
	{
		// These ten clips last 0.3 s and carry no events.
		foreach (string l_name in new[] { "animBigStarUp", "animItemCreate", "animItemMatch", "animProgressBarBlink", "animStarUp",
			"diceCrackIce", "slideCoinUpShow", "slideCoinUpHide", "slideHealthUpShow", "slideHealthUpHide" }) {
			EngineDriver.registerClip(l_name, 0.3f);
		}
		EngineDriver.registerClip("animPopupWon", 0.5f);
		EngineDriver.registerClip("animIceFreeze", 0.5f);
		EngineDriver.registerClip("animItemIdle", 0.5f);
		EngineDriver.registerClip("animMoveTick", 0.5f);
		EngineDriver.registerClip("animTimeTick", 1f);
		EngineDriver.registerClip("animTimeUp", 1f);
		// Each tuple after the length is an event: a time within the clip, the method it calls and
		// its argument. Here destroySelf fires at 0.3 s, the clip's very end.
		EngineDriver.registerClip("animItemDestroy", 0.3f, null, (0.3f, "destroySelf", null));
		EngineDriver.registerClip("animItemRockCrack1", 0.3f, null, (0.3f, "setCrackStep", 1));
		EngineDriver.registerClip("animItemRockCrack2", 0.3f, null, (0.3f, "setCrackStep", 2));
		// Three events open the stars one at a time: star 1 at 0.3 s, star 2 at 0.6 s and star 3
		// at 0.9 s, all before the clip ends at 1.2 s.
		EngineDriver.registerClip("animGiveBigStars", 1.2f, null, (0.3f, "openBigStar", 1), (0.6f, "openBigStar", 2), (0.9f, "openBigStar", 3));
		EngineDriver.registerClip("animRankUp", 1f, null, (0.1f, "startAnimation", null));
		EngineDriver.registerClip("diceExplode", 0.4f, null, (0.4f, "endExplode", null));
		// The event time equals the clip length, so flyToDestroyPoint runs just as the shake ends.
		EngineDriver.registerClip("diceShakeStart", 1f, "isDestroy", (1f, "flyToDestroyPoint", null));
	}

	// ---- building blocks ----
	static GameObject obj(string p_name, GameObject p_parent = null, float p_x = 0, float p_y = 0, float p_z = 0)
	{
		GameObject l_go = new GameObject(p_name);
		// With worldPositionStays false, the position set next is relative to the parent; a root
		// object takes it as its world position.
		if (p_parent != null) l_go.transform.SetParent(p_parent.transform, false);
		l_go.transform.localPosition = new Vector3(p_x, p_y, p_z);
		return l_go;
	}

	static T add<T>(GameObject p_go) where T : Component => p_go.AddComponent<T>();

	/// <summary>
	/// Returns the same object so it can wrap obj(...) inline; children of an inactive object are
	/// inactive in the hierarchy too.
	/// </summary>
	static GameObject inactive(GameObject p_go)
	{
		p_go.SetActive(false);
		return p_go;
	}

	static GameObject withAnimation(GameObject p_go)
	{
		add<Animation>(p_go);
		return p_go;
	}

	static GameObject camera(float p_x, float p_y)
	{
		// The camera sits at z -10, and objects given a more negative z are nearer to it; popups
		// are stacked in front of the board this way.
		GameObject l_camera = obj("Main Camera", null, p_x, p_y, -10);
		l_camera.tag = "MainCamera";
		// Orthographic size is half the view height in world units, so it follows the screen: a
		// 1600-pixel-tall screen gives 8, a view 16 units tall.
		add<Camera>(l_camera).orthographicSize = Screen.height / 200f;
		return l_camera;
	}

	/// <summary>
	/// Adds what a click needs, a renderer and a collider of the requested kind; the scale changes
	/// only x and y.
	/// </summary>
	static GameObject clickable<T>(GameObject p_go, float p_scale = 1) where T : Collider
	{
		add<SpriteRenderer>(p_go);
		add<T>(p_go);
		p_go.transform.localScale = new Vector3(p_scale, p_scale, 1);
		return p_go;
	}

	static GameObject button(GameObject p_parent, string p_name, float p_x, float p_y)
	{
		// Buttons sit 0.1 nearer the camera than their parent, in front of what the parent shows.
		GameObject l_button = clickable<BoxCollider2D>(obj(p_name, p_parent, p_x, p_y, -0.1f));
		add<PopupButton>(l_button);
		return l_button;
	}

	// a row of buttons, centred
	static void buttons(GameObject p_parent, float p_y, params string[] p_names)
	{
		// Buttons are spaced 1.2 apart around x 0: three names get x -1.2, 0 and 1.2; two get -0.6
		// and 0.6; one gets 0.
		for (int i = 0; i < p_names.Length; i++) button(p_parent, p_names[i], (i - (p_names.Length - 1) / 2f) * 1.2f, p_y);
	}

	// a text that TextLanguage translates: its object is named by the dictionary key
	static TextMesh label(GameObject p_parent, string p_key, string p_text, float p_x = 0, float p_y = 2.5f)
	{
		// p_text is set before TextLanguage is added, so it is what the object shows until
		// translation replaces it.
		GameObject l_go = obj(p_key, p_parent, p_x, p_y, -0.1f);
		TextMesh l_text = add<TextMesh>(l_go);
		l_text.text = p_text;
		add<TextLanguage>(l_go);
		return l_text;
	}

	static ProgressBar progressBar(GameObject p_parent, string p_name)
	{
		GameObject l_go = obj(p_name, p_parent);
		ProgressBar l_bar = add<ProgressBar>(l_go);
		// newProgress is a bare child; fillBlanks later supplies any other reference the bar
		// leaves empty.
		l_bar.newProgress = obj("newProgress", l_go);
		return l_bar;
	}

	// the intro's panel shows before the dictionary exists: its text is not translated
	static PanelLoading loadingPanel(GameObject p_parent, bool p_translated)
	{
		GameObject l_go = obj("panelLoading", p_parent, 0, 0, -4.5f);
		PanelLoading l_panel = add<PanelLoading>(l_go);
		// The translated kind is a label keyed textLoading with TextLanguage; the untranslated
		// kind is a plain TextMesh on a child named textLoading.
		l_panel.textLoading = p_translated ? label(l_go, "textLoading", "Loading", 0, 0) : add<TextMesh>(obj("textLoading", l_go));
		// Set in both cases, because the untranslated TextMesh starts with no text.
		l_panel.textLoading.text = "Loading";
		l_panel.progressBar = progressBar(l_go, "progressBar");
		return l_panel;
	}

	static GameObject prefab(GameObject p_go)
	{
		// Blanks are filled before marking, so the marked object already carries its placeholders.
		fillBlanks(p_go);
		EngineDriver.markPrefab(p_go);
		return p_go;
	}

	// gives every still-empty public reference field a blank object, as an unset scene reference would show nothing:
	// a child object, a child with the needed engine component, or a blank sprite, material or clip named by the field
	static void fillBlanks(GameObject p_root)
	{
		// The component list is copied first, because blank() adds objects while the loop runs.
		foreach (Component l_component in new List<Component>(EngineDriver.componentsOf(p_root))) {
			if (!(l_component is MonoBehaviour)) continue;
			// Walks from the component's own class up to MonoBehaviour, which is excluded.
			// DeclaredOnly lists each class's own fields once, so fields inherited from a script
			// base class are reached too.
			for (Type l_type = l_component.GetType(); l_type != typeof(MonoBehaviour); l_type = l_type.BaseType) {
				foreach (FieldInfo l_field in l_type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					// Skipped so that references the scripts assign while running get no
					// placeholder at build time.
					if (s_runtimeFields.Contains(l_field.Name)) continue;
					object l_value = l_field.GetValue(l_component);
					// A null string becomes empty rather than a blank object.
					if (l_field.FieldType == typeof(string) && l_value == null) {
						l_field.SetValue(l_component, string.Empty);
					} else if (l_value == null) {
						// blank() returns null for types it cannot make, such as the game's own
						// scripts, plain data classes or arrays, so those stay null.
						l_field.SetValue(l_component, blank(l_field.FieldType, l_field.Name, p_root));
					} else if (l_value is Array l_array) {
						for (int i = 0; i < l_array.Length; i++) {
							if (l_array.GetValue(i) == null) l_array.SetValue(blank(l_field.FieldType.GetElementType(), l_field.Name + i, p_root), i);
						}
					}
				}
			}
		}
		// Children are listed after the fields are filled, so the placeholders just added are
		// visited as well.
		foreach (Transform l_child in new List<Transform>(childrenOf(p_root))) fillBlanks(l_child.gameObject);
	}

	static IEnumerable<Transform> childrenOf(GameObject p_go)
	{
		// Yields direct children only, in index order.
		for (int i = 0; i < p_go.transform.childCount; i++) yield return p_go.transform.GetChild(i);
	}

	static object blank(Type p_type, string p_name, GameObject p_owner)
	{
		// A GameObject reference gets a child of the owner, named after the field.
		if (p_type == typeof(GameObject)) return obj(p_name, p_owner);
		// An engine component type gets a new child carrying that component. The assembly test
		// leaves out the game's own scripts, which fall through to null below.
		if (typeof(Component).IsAssignableFrom(p_type) && p_type.Assembly == typeof(GameObject).Assembly) return obj(p_name, p_owner).AddComponent(p_type);
		// Asset types are created on their own, attached to no object, and take the field's name.
		if (p_type == typeof(Sprite) || p_type == typeof(Material) || p_type == typeof(AudioClip)) {
			UnityEngine.Object l_asset = (UnityEngine.Object)Activator.CreateInstance(p_type);
			l_asset.name = p_name;
			return l_asset;
		}
		return null;
	}

	// ---- scene_intro ----
	static void buildIntro()
	{
		// Camera at the origin; the intro uses the untranslated loading panel.
		camera(0, 0);
		GameObject l_intro = obj("introScreen");
		add<IntroScreen>(l_intro).panelLoading = loadingPanel(l_intro, false);
		fillBlanks(l_intro);
	}

	// ---- scene_starter: the main board, kept across scenes, with its popups ----
	static void buildStarter()
	{
		// One root object carries MainBoard, the dictionary and the managers; each one that needs
		// the board is pointed back at it.
		GameObject l_go = obj("mainBoard");
		MainBoard l_mainBoard = add<MainBoard>(l_go);
		add<TextDictionary>(l_go).mainBoard = l_mainBoard;
		l_mainBoard.adManager = add<AdManager>(l_go);
		l_mainBoard.adManager.mainBoard = l_mainBoard;
		l_mainBoard.gpgManager = add<GPGManager>(l_go);
		l_mainBoard.fbManager = add<FBManager>(l_go);
		l_mainBoard.fbManager.mainBoard = l_mainBoard;
		l_mainBoard.gaManager = add<GAManager>(l_go);

		// These data objects are plain classes, not components, so fillBlanks would leave them
		// null; they are created here instead.
		l_mainBoard.gameSettings = new GameSettings();
		l_mainBoard.playerData = new PlayerData();
		l_mainBoard.gameData = new GameData();
		// Makes 257 entries, indices 0 through 256, each starting at score 0 and locked.
		for (int i = 0; i <= 256; i++) {
			l_mainBoard.gameData.levelBestScore.Add(0f);
			l_mainBoard.gameData.levelIsUnLocked.Add(false);
		}
		// The chained assignment gives both prices 100.
		l_mainBoard.priceHeart = l_mainBoard.userLifePrice = 100;
		l_mainBoard.priceSideChanger = 30;
		l_mainBoard.priceBombAround = 40;
		l_mainBoard.priceBombSame = 60;
		l_mainBoard.priceBombAll = 100;
		l_mainBoard.priceExtraTime = 50;
		l_mainBoard.priceExtraMove = 50;
		// Nine empty slots, which fillBlanks turns into blank sprites.
		l_mainBoard.rankSprites = new Sprite[9];
		l_mainBoard.diceFrozenColor = new Color(0.6f, 0.8f, 1f);
		l_mainBoard.rockColor = new Color(0.5f, 0.5f, 0.5f);
		// Colours are a gradient over the slot index: slot 0 is (0, 1, 0.5) and slot 3 is (0.5,
		// 0.5, 0.5). The array's length comes from MainBoard.
		for (int i = 0; i < l_mainBoard.diceSideColors.Length; i++) l_mainBoard.diceSideColors[i] = new Color(i / 6f, 1 - i / 6f, 0.5f);

		// Prefabs are built as root objects and only referenced by MainBoard, not parented to it.
		GameObject l_template = obj("levelTemplate");
		l_mainBoard.prefabLevelTemplate = add<LevelTemplate>(l_template);
		prefab(l_template);
		GameObject l_sound = obj("soundObj");
		add<AudioSource>(l_sound);
		l_mainBoard.prefabSoundObj = add<SoundObj>(l_sound);
		prefab(l_sound);
		GameObject l_bonus = obj("effectBonusUp", null, 0, 0, -6);
		add<SpriteRenderer>(l_bonus);
		l_mainBoard.prefabEffectBonusUp = add<EffectBonusUp>(l_bonus);
		prefab(l_bonus);

		// Popups are built as a child of the board's root object.
		l_mainBoard.mainPopups = buildPopups(l_go, l_mainBoard);
		// The game starter is a separate root object that points back at the board.
		GameObject l_starter = obj("gameStarter");
		l_mainBoard.gameStarter = add<GameStarter>(l_starter);
		l_mainBoard.gameStarter.mainBoard = l_mainBoard;
		// Both roots are filled after all the wiring above, so only references that are still
		// empty get placeholders.
		fillBlanks(l_starter);
		fillBlanks(l_go);
		// Each non-null AudioClip field of MainBoard, which is a blank after fillBlanks, gets a
		// 0.5 s length; arrays of clips are not touched.
		foreach (FieldInfo l_field in typeof(MainBoard).GetFields()) {
			if (l_field.GetValue(l_mainBoard) is AudioClip l_clip) l_clip.length = 0.5f;
		}
	}

	static MainPopups buildPopups(GameObject p_mainBoard, MainBoard p_board)
	{
		// At z -5 the popup layer sits in front of the board; each popup's own z stacks it within
		// the layer.
		GameObject l_go = obj("mainPopups", p_mainBoard, 0, 0, -5);
		MainPopups l_popups = add<MainPopups>(l_go);
		l_popups.mainBoard = p_board;

		// screens behind the popups take the clicks that miss them
		foreach (string l_name in new[] { "blackScreen", "redScreen", "frontBackScreen" }) {
			// frontBackScreen at -2 lies in front of the popups at -1 and behind those at -3 and
			// -4; the other two screens share the layer's own depth.
			GameObject l_screen = inactive(obj(l_name, l_go, 0, 0, l_name == "frontBackScreen" ? -2 : 0));
			add<BoxCollider2D>(l_screen);
			// Scaled 12 by 14 units, so its collider spans that area.
			l_screen.transform.localScale = new Vector3(12, 14, 1);
			// The object's name is also the MainPopups field name. GetField returns null for a
			// name with no such public field, and SetValue would then throw.
			typeof(MainPopups).GetField(l_name).SetValue(l_popups, l_screen);
		}

		// Each popup is inactive, with a title label and a centred row of buttons. -1 is the
		// common depth; -3 and -4 put later popups in front of it.
		l_popups.popupEndGame = popup(l_go, "popupEndGame", -1, "textGamePause", "Pause", "btnResume", "btnSaveAndExit", "btnEndGame");
		l_popups.popupExitGame = popup(l_go, "popupExitGame", -1, "textGameExitConfirmation", "Exit?", "btnExitGame", "btnResume");
		l_popups.popupTimeUpGame = popup(l_go, "popupTimeUpGame", -1, "textTimeIsUp", "Time is up", "btnRestart", "btnEndGame");
		l_popups.popupOutOfMove = popup(l_go, "popupOutOfMove", -1, "textOutOfMove", "Out of moves", "btnRestart", "btnEndGame");
		l_popups.popupLostGame = popup(l_go, "popupLostGame", -1, "textLostGame", "You Lose", "btnRestart", "btnEndGame");
		l_popups.popupChangeSide = popup(l_go, "popupChangeSide", -1, "textChooseSide", "Choose a side", "backButton");
		// Six side buttons at y 0, x from -3 to 3 in steps of 1.2, between the title and the back
		// button.
		buttons(l_popups.popupChangeSide, 0, "changeTo1", "changeTo2", "changeTo3", "changeTo4", "changeTo5", "changeTo6");
		// A null title key skips the label.
		l_popups.popupAbout = popup(l_go, "popupAbout", -1, null, null, "btnMail2Us", "btnOpenFBPage", "btnOpenWebsite", "backButton");
		l_popups.popupOutOfLife = popup(l_go, "popupOutOfLife", -3, "textOutOfLife", "Out of life", "backButton");
		l_popups.popupWeaponLocked = popup(l_go, "popupWeaponLocked", -3, "textWeaponLocked", "Weapon locked", "backButton");
		l_popups.popupOutOfCoin = popup(l_go, "popupOutOfCoin", -4, "textOutOfCoin", "Out of coins", "backButton");

		// The object returned by popup() gets the Animation and then its own script, both on the
		// same object.
		GameObject l_rankUp = withAnimation(popup(l_go, "popupRankUp", -1, "textYouBecome", "You got new rank", "backButton"));
		PopupRankUp l_popupRankUp = add<PopupRankUp>(l_rankUp);
		l_popupRankUp.mainPopups = l_popups;
		l_popupRankUp.rankSprite = obj("rankSprite", l_rankUp);
		add<SpriteRenderer>(l_popupRankUp.rankSprite);
		l_popupRankUp.textNewRank = add<TextMesh>(obj("textNewRank", l_rankUp, 0, 1f, -0.1f));
		l_popups.popupRankUp = l_rankUp;

		GameObject l_won = withAnimation(popup(l_go, "popupWonGame", -1, "textLevelCompleted", "Level completed", "btnNextLevel", "btnRestart"));
		PopupWonGame l_popupWon = add<PopupWonGame>(l_won);
		l_popupWon.mainPopups = l_popups;
		// out writes straight into the popup script's public star fields.
		bigStars(l_won, out l_popupWon.bigStar1, out l_popupWon.bigStar2, out l_popupWon.bigStar3);
		l_popups.popupWonGame = l_won;

		GameObject l_levelInfo = popup(l_go, "popupLevelInfo", -1, "textPlayLevel", "Play", "btnStartGame", "backButton");
		PopupLevelInfo l_popupLevelInfo = add<PopupLevelInfo>(l_levelInfo);
		l_popupLevelInfo.mainPopups = l_popups;
		bigStars(l_levelInfo, out l_popupLevelInfo.bigStar1, out l_popupLevelInfo.bigStar2, out l_popupLevelInfo.bigStar3);
		// On the level info popup the targets know only the main board; buildGame calls the same
		// builders with the game board and a null main board.
		l_popupLevelInfo.targetDices = targetDices(l_levelInfo, null, p_board);
		l_popupLevelInfo.targetScore = targetScore(l_levelInfo, null, p_board);
		l_popupLevelInfo.targetCombo = targetCombo(l_levelInfo, null, p_board);
		l_popups.popupLevelInfo = l_levelInfo;

		GameObject l_buySet = popup(l_go, "popupItemBuySet", -3, null, null, "backButton");
		PopupItemBuySet l_popupBuySet = add<PopupItemBuySet>(l_buySet);
		l_popupBuySet.mainPopups = l_popups;
		// Three buy buttons, btn_buyItemSet1 to btn_buyItemSet3, at x -2, 0 and 2, each pointing
		// back at the popup.
		for (int i = 1; i <= 3; i++) {
			GameObject l_button = clickable<BoxCollider2D>(obj("btn_buyItemSet" + i, l_buySet, (i - 2) * 2f, 0, -0.1f));
			add<ItemBuyButton>(l_button).popupItemBuySet = l_popupBuySet;
		}
		l_popups.popupItemBuySet = l_buySet;

		// Built directly rather than through popup(): no title and no back button, at depth -3.5,
		// between the -3 and -4 popups.
		GameObject l_buy = inactive(obj("popupItemBuy", l_go, 0, 0, -3.5f));
		PopupItemBuy l_popupBuy = add<PopupItemBuy>(l_buy);
		l_popupBuy.mainPopups = l_popups;
		// Coin and ad buttons side by side at x -1.2 and 1.2, above the centre.
		foreach ((string name, float x) l_button in new[] { ("btn_buyItem_byCoin", -1.2f), ("btn_buyItem_byAd", 1.2f) }) {
			GameObject l_buttonGo = clickable<BoxCollider2D>(obj(l_button.name, l_buy, l_button.x, 1.5f, -0.1f));
			add<ItemBuyButton2>(l_buttonGo).popupItemBuy = l_popupBuy;
		}
		l_popups.popupItemBuy = l_buy;

		GameObject l_itemUp = popup(l_go, "popupItemUp", -4, null, null, "backButton");
		add<PopupItemUp>(l_itemUp).mainPopups = l_popups;
		l_popups.popupItemUp = l_itemUp;
		GameObject l_unlock = popup(l_go, "popupItemUnlock", -4, "textItemUnlockedCongratulations", "New item unlocked", "backButton");
		add<PopupItemUnlock>(l_unlock).mainPopups = l_popups;
		l_popups.popupItemUnlock = l_unlock;
		GameObject l_warning = popup(l_go, "popupWarning", -4, null, null, "backButton");
		add<PopupWarning>(l_warning);
		l_popups.popupWarning = l_warning;

		GameObject l_settings = popup(l_go, "popupSettings", -1, "textSettings", "Settings", "btnSaveSettings", "backButton");
		PopupSettings l_popupSettings = add<PopupSettings>(l_settings);
		l_popupSettings.mainPopups = l_popups;
		// Eight language buttons in two rows of four: i = 5 gives x (1 - 1.5) × 1.2 = -0.6 on the
		// lower row, at y 0.6.
		for (int i = 0; i < 8; i++) l_popupSettings.langButtons[i] = button(l_settings, "btnLang" + i, (i % 4 - 1.5f) * 1.2f, i < 4 ? 1.8f : 0.6f);
		// The mute buttons are not kept in fields; only their labels below are.
		button(l_settings, "btnMuteSound", -1.2f, -0.8f);
		button(l_settings, "btnMuteVibration", 1.2f, -0.8f);
		l_popupSettings.textMuteSound = label(l_settings, "textSound", "Sound", -1.2f, -1.4f);
		l_popupSettings.textMuteVibration = label(l_settings, "textVibration", "Vibration", 1.2f, -1.4f);
		l_popupSettings.colorActive = new Color(0, 1, 0);
		l_popupSettings.colorInactive = new Color(1, 0, 0);
		l_popups.popupSettings = l_settings;

		GameObject l_google = popup(l_go, "popupGoogle", -1, "textLeaderboard", "Leaderboard", "btnOpenLeaderboard", "btnOpenAchiements", "backButton");
		PopupGoogle l_popupGoogle = add<PopupGoogle>(l_google);
		l_popupGoogle.mainPopup = l_popups;
		// Found by name among the buttons popup() just made; childNamed returns null if no name
		// matches.
		l_popupGoogle.buttonLeaderboard = childNamed(l_google, "btnOpenLeaderboard");
		l_popupGoogle.buttonAchiements = childNamed(l_google, "btnOpenAchiements");
		l_popups.popupGoogle = l_google;

		// the tutorial pictures are buttons themselves: a tap goes on
		GameObject l_tutor = inactive(clickable<BoxCollider2D>(obj("popupTutor", l_go, 0, 0, -1), 7));
		// Taps are handled by PopupButton on the picture itself, which is scaled 7.
		add<PopupButton>(l_tutor);
		l_popups.popupTutor = l_tutor;
		GameObject l_basicTutor = inactive(clickable<BoxCollider2D>(obj("popupBasicTutor", l_go, 0, 0, -1), 7));
		add<PopupButton>(l_basicTutor);
		// The basic tutorial also carries PopupBasicTutor, whose text objects are the labels
		// below.
		PopupBasicTutor l_popupBasicTutor = add<PopupBasicTutor>(l_basicTutor);
		l_popupBasicTutor.mainPopup = l_popups;
		l_popupBasicTutor.textTutor1 = label(l_basicTutor, "textBasicTutorMode", "Timer or moves").gameObject;
		l_popupBasicTutor.textTutor2 = label(l_basicTutor, "textBasicTutorScore", "Score meter").gameObject;
		l_popupBasicTutor.textTutor3 = label(l_basicTutor, "textBasicTutorTarget", "Level target").gameObject;
		l_popupBasicTutor.textTutor4 = label(l_basicTutor, "textBasicTutorWeapon", "Special weapons").gameObject;
		l_popupBasicTutor.textTutor6 = label(l_basicTutor, "textBasicTutorCompleted", "Tutorials passed").gameObject;
		l_popups.popupBasicTutor = l_basicTutor;

		// Two inactive slides above the board, each given its type string and stored in the
		// MainPopups field of the same name.
		foreach (string l_name in new[] { "slideCoinUp", "slideHealthUp" }) {
			BonusSlide l_slide = add<BonusSlide>(withAnimation(inactive(obj(l_name, l_go, 0, 4.5f, -0.5f))));
			l_slide.mainPopups = l_popups;
			l_slide.slideType = l_name;
			typeof(MainPopups).GetField(l_name).SetValue(l_popups, l_slide);
		}

		// weapons below the board, each with the place its bonuses fly to
		l_popups.panelSpecWeapons = obj("panelSpecWeapons", l_go, 0, -5.2f, -0.5f);
		// Four weapons at x -1.8, -0.6, 0.6 and 1.8, each with weaponType taken from the tuple.
		foreach ((string name, string type, string destination, float x) l_weapon in new[] {
			("weaponSwapSide", "swapSide", "flyDestinationSideChanger", -1.8f), ("weaponBomb", "bomb", "flyDestinationBombAround", -0.6f),
			("weaponBombSame", "bombSame", "flyDestinationBombSame", 0.6f), ("weaponBombAll", "bombAll", "flyDestinationBombAll", 1.8f) }) {
			GameObject l_button = clickable<BoxCollider2D>(obj(l_weapon.name, l_popups.panelSpecWeapons, l_weapon.x, 0, -0.1f));
			WeaponObj l_weaponObj = add<WeaponObj>(l_button);
			l_weaponObj.mainPopups = l_popups;
			l_weaponObj.weaponType = l_weapon.type;
			// The destination object is a child of its weapon button and is stored under its own
			// name; EffectBonusUp reads these fields as its fly targets.
			typeof(MainPopups).GetField(l_weapon.destination).SetValue(l_popups, obj(l_weapon.destination, l_button));
		}

		l_popups.panelPlayerInfo = inactive(obj("panelPlayerInfo", l_go, 0, 5.5f, -0.5f));
		// Health at x -2 and coins at x 2, each with its destination as a child; EffectBonusUp
		// flies heart and coin bonuses to them.
		foreach ((string name, string destination, float x) l_info in new[] { ("infoHealth", "flyDestinationHeart", -2f), ("infoCoin", "flyDestinationCoin", 2f) }) {
			GameObject l_button = clickable<CircleCollider2D>(obj(l_info.name, l_popups.panelPlayerInfo, l_info.x, 0, -0.1f));
			add<AddItemButton>(l_button).mainPopups = l_popups;
			typeof(MainPopups).GetField(l_info.destination).SetValue(l_popups, obj(l_info.destination, l_button));
		}
		// The popups' own loading panel is the translated kind and starts inactive.
		l_popups.panelLoading = inactive(loadingPanel(l_go, true).gameObject);
		return l_popups;
	}

	static GameObject childNamed(GameObject p_parent, string p_name)
	{
		// Only direct children are searched, and the first match wins.
		foreach (Transform l_child in childrenOf(p_parent)) {
			if (l_child.name == p_name) return l_child.gameObject;
		}
		return null;
	}

	// an inactive popup with its title and its row of buttons; p_z sets it before or behind the others
	static GameObject popup(GameObject p_parent, string p_name, float p_z, string p_titleKey, string p_title, params string[] p_buttons)
	{
		// Every popup starts inactive; its title sits at y 2.5 and its buttons at y -2.5.
		GameObject l_popup = inactive(obj(p_name, p_parent, 0, 0, p_z));
		if (p_titleKey != null) label(l_popup, p_titleKey, p_title);
		buttons(l_popup, -2.5f, p_buttons);
		return l_popup;
	}

	static void bigStars(GameObject p_popup, out GameObject p_star1, out GameObject p_star2, out GameObject p_star3)
	{
		// Stars at x -1, 0 and 1, at y 1.5, each with an Animation.
		p_star1 = withAnimation(obj("bigStar1", p_popup, -1, 1.5f));
		p_star2 = withAnimation(obj("bigStar2", p_popup, 0, 1.5f));
		p_star3 = withAnimation(obj("bigStar3", p_popup, 1, 1.5f));
	}

	static GameObject targetDices(GameObject p_parent, GameBoard p_gameBoard, MainBoard p_mainBoard)
	{
		// Callers pass one board and leave the other null.
		GameObject l_go = obj("targetDices", p_parent, 0, 0.3f);
		// One target per number from 2 to 6, at x (i - 4) × 1.1, running from -2.2 to 2.2, each
		// with count, sprite and done children named after its number.
		for (int i = 2; i <= 6; i++) {
			GameObject l_targetGo = obj("target" + i, l_go, (i - 4) * 1.1f, 0);
			TargetObj l_target = add<TargetObj>(l_targetGo);
			l_target.gameBoard = p_gameBoard;
			l_target.mainBoard = p_mainBoard;
			l_target.targetNumber = i;
			l_target.targetText = obj("target" + i + "Count", l_targetGo);
			add<TextMesh>(l_target.targetText);
			l_target.targetSprite = obj("target" + i + "Sprite", l_targetGo);
			add<SpriteRenderer>(l_target.targetSprite);
			l_target.targetDone = obj("target" + i + "Done", l_targetGo);
		}
		return l_go;
	}

	static GameObject targetScore(GameObject p_parent, GameBoard p_gameBoard, MainBoard p_mainBoard)
	{
		GameObject l_go = obj("targetScore", p_parent, 0, 0.3f);
		TargetScore l_target = add<TargetScore>(l_go);
		l_target.gameBoard = p_gameBoard;
		l_target.mainBoard = p_mainBoard;
		l_target.progressBar = progressBar(l_go, "targetScoreBar");
		return l_go;
	}

	static GameObject targetCombo(GameObject p_parent, GameBoard p_gameBoard, MainBoard p_mainBoard)
	{
		GameObject l_go = obj("targetCombo", p_parent, 0, 0.3f);
		TargetCombo l_target = add<TargetCombo>(l_go);
		l_target.gameBoard = p_gameBoard;
		l_target.mainBoard = p_mainBoard;
		return l_go;
	}

	// ---- scene_home ----
	static void buildHome()
	{
		// Camera at the origin; the home screen's labels and buttons sit at fixed positions.
		camera(0, 0);
		GameObject l_go = obj("homeScreen");
		HomeScreen l_home = add<HomeScreen>(l_go);
		label(l_go, "textTotalScore", "Total Score", 0, 3);
		l_home.textTotalScore = add<TextMesh>(obj("totalScoreValue", l_go, 0, 2.4f));
		label(l_go, "textTap2Play", "Tap to play", 0, 0);
		l_home.btnOpenMap = button(l_go, "btnOpenMap", 0, -1);
		l_home.btnSettings = button(l_go, "btnSettings", -2, -3);
		l_home.btnAbout = button(l_go, "btnAbout", 0, -3);
		l_home.btnConnect2FB = button(l_go, "btnConnect2FB", 2, -3);
		l_home.btnGoogleLeaderboard = button(l_go, "btnConnect2GPG", 0, -4.5f);
		fillBlanks(l_go);
	}

	// ---- scene_map ----
	static void buildMap()
	{
		// The map is made before the camera so CameraDrag can be pointed at it.
		GameObject l_go = obj("gameMap");
		GameMap l_map = add<GameMap>(l_go);
		GameObject l_camera = camera(0, 0);
		add<CameraDrag>(l_camera).gameMap = l_map;

		GameObject l_header = obj("mapHeader");
		// Header and tile are prefabs: built at the root, filled and marked, and reachable only
		// through GameMap.
		l_map.prefabMapHeader = add<MapHeader>(l_header);
		prefab(l_header);

		GameObject l_tile = obj("mapTile");
		MapTile l_mapTile = l_map.prefabMapTile = add<MapTile>(l_tile);
		// Eight map buttons zigzag up the tile: x alternates between -1.5 and 1.5, and y rises by
		// 0.6 from -2.1 to 2.1.
		for (int i = 0; i < 8; i++) {
			GameObject l_buttonGo = withAnimation(clickable<CircleCollider2D>(obj("mapButton", l_tile, i % 2 == 0 ? -1.5f : 1.5f, -2.1f + 0.6f * i, -0.1f)));
			add<PopupButton>(l_buttonGo);
			MapButton l_button = add<MapButton>(l_buttonGo);
			l_button.star1 = obj("star1", l_buttonGo);
			l_button.star2 = obj("star2", l_buttonGo);
			l_button.star3 = obj("star3", l_buttonGo);
			l_button.lockSprites = obj("lockSprites", l_buttonGo);
			// The lock's Animator is added disabled.
			add<Animator>(l_button.lockSprites).enabled = false;
			l_mapTile.mapButtons[i] = l_button;
		}
		// Six fly objects down each edge, at x -2.5 and 2.5, y from -2.5 to 2.5.
		for (int i = 0; i < 6; i++) {
			l_mapTile.flyObjects1[i] = obj("flyObject1", l_tile, -2.5f, i - 2.5f);
			l_mapTile.flyObjects2[i] = obj("flyObject2", l_tile, 2.5f, i - 2.5f);
			add<SpriteRenderer>(l_mapTile.flyObjects1[i]);
			add<SpriteRenderer>(l_mapTile.flyObjects2[i]);
		}
		prefab(l_tile);
		// The prefabs are root objects, not children of the map, so this fills only the map's own
		// object and the camera-free hierarchy under it.
		fillBlanks(l_go);
	}

	// ---- scene_game ----
	// board cell (column 1..6 from the left, row 1..8 from the top) to its world position
	public static Vector3 cellPosition(int p_column, int p_row) => new Vector3(p_column - 4, 5 - p_row, 0);

	/// <summary>
	/// Cells are placed by cellPosition: column 1 goes to x -3 and column 6 to x 2; row 1 goes to y
	/// 4 and row 8 to y -3. The board's centre, column 3.5 and row 4.5, lands at (-0.5, 0.5), where
	/// the camera is placed.
	/// </summary>
	static void buildGame()
	{
		camera(-0.5f, 0.5f);
		GameObject l_go = obj("gameBoard");
		GameBoard l_board = add<GameBoard>(l_go);

		// Sized one larger in each direction so cells can be indexed from 1; index 0 stays null.
		GroundObj[,] l_grounds = new GroundObj[columns + 1, rows + 1];
		for (int l_row = 1; l_row <= rows; l_row++) {
			for (int l_column = 1; l_column <= columns; l_column++) {
				Vector3 l_position = cellPosition(l_column, l_row);
				GameObject l_groundGo = obj("ground" + l_column + "_" + l_row, l_go, l_position.x, l_position.y, 0);
				add<BoxCollider>(l_groundGo);
				GroundObj l_ground = add<GroundObj>(l_groundGo);
				l_ground.gameBoard = l_board;
				l_grounds[l_column, l_row] = l_ground;
			}
		}
		// Neighbours are linked in a second pass, once every cell exists. A missing neighbour is
		// null, so column 1 has no groundLeft and row 8 has no groundBottom.
		for (int l_row = 1; l_row <= rows; l_row++) {
			for (int l_column = 1; l_column <= columns; l_column++) {
				GroundObj l_ground = l_grounds[l_column, l_row];
				l_ground.groundLeft = l_column > 1 ? l_grounds[l_column - 1, l_row] : null;
				l_ground.groundRight = l_column < columns ? l_grounds[l_column + 1, l_row] : null;
				l_ground.groundTop = l_row > 1 ? l_grounds[l_column, l_row - 1] : null;
				l_ground.groundBottom = l_row < rows ? l_grounds[l_column, l_row + 1] : null;
			}
		}

		// The dice prefab is built at the root, at the origin and with no rotation.
		l_board.prefabDice = buildDice(null, "dice", Vector3.zero, Quaternion.identity);
		prefab(l_board.prefabDice.gameObject);
		l_board.prefabItemCoin = item<ItemCoin>("itemCoin");
		l_board.prefabItemStar = item<ItemStar>("itemStar");
		l_board.prefabItemRock = item<ItemRock>("itemRock");
		l_board.prefabEffectExplode = effect("effectExplode");
		l_board.prefabEffectExplode.particleExplode = add<ParticleSystem>(obj("particleExplode", l_board.prefabEffectExplode.gameObject));
		l_board.prefabEffectFadeCircle = effect("effectFadeCircle");
		add<SpriteRenderer>(l_board.prefabEffectFadeCircle.gameObject);
		l_board.prefabEffectScoreMultiply = effect("effectScoreMultiply");
		add<TextMesh>(l_board.prefabEffectScoreMultiply.gameObject);
		l_board.prefabEffectCoinUp = effect("effectCoinUp");
		l_board.prefabEffectCoinPop = effect("effectCoinPop");
		l_board.prefabEffectSnow = effect("effectSnow");
		// All six effects share the EffectExplode script, so one loop marks them as prefabs after
		// their extra components are added.
		foreach (EffectExplode l_effect in new[] { l_board.prefabEffectExplode, l_board.prefabEffectFadeCircle, l_board.prefabEffectScoreMultiply,
			l_board.prefabEffectCoinUp, l_board.prefabEffectCoinPop, l_board.prefabEffectSnow }) {
			prefab(l_effect.gameObject);
		}
		l_board.prefabTutorPack1 = tutorPack1();

		// These three effects and the fly destination are children of the board in the scene, not
		// marked prefabs; only the time tick starts inactive.
		l_board.prefabEffectTimeUp = withAnimation(obj("effectTimeUp", l_go, 0, 0, -2));
		l_board.prefabEffectTimeTick = withAnimation(inactive(obj("effectTimeTick", l_go, 0, 0, -2)));
		l_board.prefabEffectMoveTick = withAnimation(obj("effectMoveTick", l_go, 0, 0, -2));
		// The fly destination sits above the board at (-0.5, 6), in line with the camera's x.
		l_board.flyDestination = obj("flyDestination", l_go, -0.5f, 6f, 0);
		add<MeshRenderer>(l_board.flyDestination);

		GameObject l_info = l_board.panelGameInfo = obj("panelGameInfo", l_go, 0, 0, -1);
		l_board.progress2NextDice = progressBar(l_info, "progress2NextDice");
		l_board.progress2NextDice2 = progressBar(l_info, "progress2NextDice2");
		add<Animation>(l_board.progress2NextDice.gameObject);
		add<Animation>(l_board.progress2NextDice2.gameObject);
		StatusProgressBars l_status = l_board.statusProgressBars = add<StatusProgressBars>(obj("statusProgressBars", l_info));
		l_status.gameBoard = l_board;
		// Three inactive star images, each an Image stored in the StatusProgressBars field of the
		// same name.
		foreach (string l_star in new[] { "starImage1", "starImage2", "starImage3" }) {
			GameObject l_starGo = withAnimation(inactive(obj(l_star, l_status.gameObject)));
			typeof(StatusProgressBars).GetField(l_star).SetValue(l_status, add<Image>(l_starGo));
		}
		// In the game the targets get the game board and no main board, the reverse of the level
		// info popup.
		l_board.targetBarDices = targetDices(l_info, l_board, null);
		l_board.targetBarScores = targetScore(l_info, l_board, null);
		l_board.targetBarCombo = targetCombo(l_info, l_board, null);
		// Filled last, so the cells, panels and effects get placeholders only for what is still
		// empty.
		fillBlanks(l_go);
	}

	// the dice: six sides half a unit from its centre, each tagged with the number it shows towards the camera
	static DiceObj buildDice(GameObject p_parent, string p_name, Vector3 p_position, Quaternion p_rotation)
	{
		GameObject l_go = obj(p_name, p_parent, p_position.x, p_position.y, p_position.z);
		l_go.transform.localRotation = p_rotation;
		DiceObj l_dice = add<DiceObj>(l_go);
		add<Animator>(l_go);
		add<BoxCollider>(l_go);
		add<SpriteRenderer>(l_go).enabled = false;
		add<TrailRenderer>(l_go).enabled = false;
		// Sides in number order: 1 left, 2 forward, 3 down, 4 up, 5 back and 6 right, so opposite
		// sides add up to 7.
		Vector3[] l_sides = { Vector3.left, Vector3.forward, Vector3.down, Vector3.up, Vector3.back, Vector3.right };
		l_dice.sideNumbers = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			Vector3 l_side = l_sides[i] * 0.5f;
			// Each side is a child placed half a unit out along its axis; its tag is its number as
			// text, "1" to "6".
			l_dice.sideNumbers[i] = obj("side" + (i + 1), l_go, l_side.x, l_side.y, l_side.z);
			l_dice.sideNumbers[i].tag = (i + 1).ToString();
		}
		l_dice.textInfo = obj("textInfo", l_go);
		add<TextMesh>(l_dice.textInfo);
		l_dice.dice3D = obj("dice3D", l_go);
		add<MeshRenderer>(l_dice.dice3D);
		l_dice.spriteIce = withAnimation(inactive(obj("spriteIce", l_go)));
		add<SpriteRenderer>(l_dice.spriteIce);
		GameObject l_animSprite = obj("animSprite", l_go);
		add<Animator>(l_animSprite);
		l_dice.animSprite = add<AnimSprite>(l_animSprite);
		l_dice.animSprite.diceObj = l_dice;
		// Each die is filled here, so the tutorial dice are already complete when their pack is
		// passed to prefab.
		fillBlanks(l_go);
		return l_dice;
	}

	// the rotation that shows a number towards the camera, as DiceObj.changeSide turns it
	static readonly Vector3[] s_sideRotations = { Vector3.zero, new Vector3(0, 270, 0), new Vector3(0, 180, 0), new Vector3(90, 0, 0),
		new Vector3(270, 0, 0), Vector3.zero, new Vector3(0, 90, 0) };

	// tutorial 1: rolling the 6 left shows a 2 beside the other two
	static GameObject tutorPack1()
	{
		GameObject l_pack = obj("tutorPack1");
		foreach ((int column, int row, int number) l_dice in new[] { (3, 4, 6), (1, 4, 2), (2, 5, 2), (5, 2, 5), (4, 7, 3), (6, 6, 4) }) {
			// Each tuple places a die on a cell and turns it to show a number, using the rotation
			// indexed by that number (slot 0 is unused). For 6 the rotation is (0, 90, 0), which
			// swings side 6 from the right to the back face, the one facing the camera at z -10.
			// Number 5 needs no rotation, since side 5 is built on the back.
			buildDice(l_pack, "dice", cellPosition(l_dice.column, l_dice.row), Quaternion.Euler(s_sideRotations[l_dice.number]));
		}
		return prefab(l_pack);
	}

	static T item<T>(string p_tag) where T : ItemObj
	{
		// The tag is the same string as the name, for example itemCoin.
		GameObject l_go = withAnimation(obj(p_tag));
		l_go.tag = p_tag;
		add<SpriteRenderer>(l_go);
		T l_item = add<T>(l_go);
		// A rock's spriteRock is its own SpriteRenderer, set here so fillBlanks leaves it alone.
		if (l_item is ItemRock l_rock) l_rock.spriteRock = l_go.GetComponent<SpriteRenderer>();
		prefab(l_go);
		return l_item;
	}

	static EffectExplode effect(string p_name)
	{
		// Effects sit at z -1, in front of the board, carry an Animation and get startTimer 0.5.
		EffectExplode l_effect = add<EffectExplode>(withAnimation(obj(p_name, null, 0, 0, -1)));
		l_effect.startTimer = 0.5f;
		return l_effect;
	}
}
