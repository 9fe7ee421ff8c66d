/*
 * Manages the game's popup dialogs in three layers: a main activePopup, a frontPopup layer over
 * it, and a frontPopup2 layer on top, with at most one popup open per layer. Named button presses
 * go through clickButton, which chooses among closing, opening, scene loads and board calls.
 * openDialog puts a popup in a layer chosen by which popup it is, turns on that layer's backdrop
 * and pauses mainBoard; closeDialog closes only the topmost open layer and resumes the board once
 * nothing below it is open. Update works out, every frame, the special-weapons panel's visibility
 * and position and whether popupItemBuy is shown.
 */
using UnityEngine;

public class MainPopups : MonoBehaviour {
	public MainBoard mainBoard;
	public GameObject popupRankUp;
	public GameObject popupEndGame;
	public GameObject popupExitGame;
	public GameObject popupTimeUpGame;
	public GameObject popupOutOfMove;
	public GameObject popupLostGame;
	public GameObject popupWonGame;
	public GameObject popupChangeSide;
	public GameObject popupItemBuySet;
	public GameObject popupItemBuy;
	public GameObject popupItemUp;
	public GameObject popupItemUnlock;
	public GameObject popupLevelInfo;
	public GameObject popupOutOfLife;
	public GameObject popupOutOfCoin;
	public GameObject popupWeaponLocked;
	public GameObject popupSettings;
	public GameObject popupAbout;
	public GameObject popupTutor;
	public GameObject popupBasicTutor;
	public int basicTutorNumber;
	public GameObject popupWarning;
	public GameObject popupGoogle;
	public BonusSlide slideCoinUp;
	public BonusSlide slideHealthUp;
	public GameObject blackScreen;
	public GameObject redScreen;
	public GameObject frontBackScreen;
	public GameObject panelSpecWeapons;
	public GameObject panelPlayerInfo;
	public GameObject panelLoading;
	public GameObject cloneDice3D;
	public GameObject flyDestinationCoin;
	public GameObject flyDestinationHeart;
	public GameObject flyDestinationBombAround;
	public GameObject flyDestinationBombSame;
	public GameObject flyDestinationBombAll;
	public GameObject flyDestinationSideChanger;
	public GameObject activePopup;
	public GameObject frontPopup;
	public GameObject frontPopup2;
	/// <summary>
	/// Panel position captured in Start; Update restores it whenever the panel is not being shifted
	/// down for the level-info or item-buy-set popup.
	/// </summary>
	private Vector3 oldSpecWeaponPosition;

	void Awake() {
	}
	// Use this for initialization
	void Start() {
		oldSpecWeaponPosition = panelSpecWeapons.transform.position;
	}
	void OnLevelWasLoaded(int level) {
        // Runs on each scene load, so the player info panel is visible only in "scene_map".
        panelPlayerInfo.SetActive(Application.loadedLevelName.Equals("scene_map"));
	}
    // Update is called once per frame
	void Update() {
		// The panel also shows outside the game scene while level info or the item set purchase is
		// the main or front popup; for those two it sits 4.45 units below this object's y and z
		// but keeps its own x.
		if (Application.loadedLevelName.Equals("scene_game") || activePopup == popupLevelInfo || activePopup == popupItemBuySet) {
			panelSpecWeapons.SetActive(true);
			if (activePopup == popupItemBuySet || activePopup == popupLevelInfo) {
				panelSpecWeapons.transform.position = new Vector3(oldSpecWeaponPosition.x, transform.position.y - 4.45f, transform.position.z);
			} else {
				panelSpecWeapons.transform.position = oldSpecWeaponPosition;
			}
		} else {
			panelSpecWeapons.SetActive(false);
		}
		// popupItemBuy is driven only from here, checked in order: time-up, then out-of-move in
		// the main layer, then out-of-life in the front layer, each with its own buyItemName.
		// Since this runs every frame, showing popupItemBuy any other way is undone on the next
		// frame.
		if (activePopup == popupTimeUpGame) {
			popupItemBuy.GetComponent<PopupItemBuy>().buyItemName = "extraTimeUp";
			popupItemBuy.SetActive(true);
		} else if (activePopup == popupOutOfMove) {
			popupItemBuy.GetComponent<PopupItemBuy>().buyItemName = "extraMoveUp";
			popupItemBuy.SetActive(true);
		} else if (frontPopup == popupOutOfLife) {
			popupItemBuy.GetComponent<PopupItemBuy>().buyItemName = "extraHeartUp";
			popupItemBuy.SetActive(true);
		} else {
			popupItemBuy.SetActive(false);
		}
	}
	/// <summary>
	/// Called at the end of every openDialog, so the rank-up animation starts each time that popup
	/// becomes the active one.
	/// </summary>
	void updateInfo() {
		if (activePopup == popupRankUp) {
			activePopup.GetComponent<Animation>().Play("animRankUp");
		}
	}
	/// <summary>
	/// Example: opening popupOutOfCoin while popupLevelInfo is active leaves level info open and
	/// puts the coin popup in frontPopup2; opening a second frontPopup2-layer popup first hides the
	/// one already there.
	/// </summary>
	void openDialog(GameObject p_popup) {
		p_popup.SetActive(true);
		// Only the frontPopup layer uses frontBackScreen; frontPopup2 popups get no backdrop of
		// their own.
		if (p_popup == popupOutOfLife || p_popup == popupWeaponLocked || p_popup == popupItemBuySet) {
			if (frontPopup != null) {
				frontPopup.SetActive(false);
			}
			frontPopup = p_popup;
			frontBackScreen.SetActive(true);
		} else if (p_popup == popupItemUp || p_popup == popupItemUnlock || p_popup == popupOutOfCoin || p_popup == popupWarning) {
			if (frontPopup2 != null) {
				frontPopup2.SetActive(false);
			}
			frontPopup2 = p_popup;
		} else {
			if (activePopup != null) {
				activePopup.SetActive(false);
			}
			activePopup = p_popup;
			// Loss popups get the red backdrop, the basic tutor none, and other main popups the
			// black one; openDialog never turns a backdrop off, only closeDialog's main-layer
			// branch does.
			if (p_popup == popupLostGame || p_popup == popupTimeUpGame || p_popup == popupOutOfMove) {
				redScreen.SetActive(true);
			} else if (p_popup != popupBasicTutor) {
				blackScreen.SetActive(true);
			}
		}
		updateInfo();
		// The board is paused on every open, whatever the layer.
		mainBoard.pause();
	}
	/// <summary>
	/// Closes one layer per call, topmost first; p_popup is used only in the main-layer branch, to
	/// hide that object as well. So closeDialog(activePopup) while a front popup is open closes the
	/// front popup and leaves the main one. With nothing open it does nothing and the board stays
	/// paused.
	/// </summary>
	void closeDialog(GameObject p_popup) {
		if (frontPopup2 != null) {
			frontPopup2.SetActive(false);
			frontPopup2 = null;
			if (activePopup == null && frontPopup == null) {
				mainBoard.resume();
			}
		} else if (frontPopup != null) {
			frontPopup.SetActive(false);
			frontPopup = null;
			frontBackScreen.SetActive(false);
			if (activePopup == null) {
				mainBoard.resume();
			}
		} else if (activePopup != null) {
			blackScreen.SetActive(false);
			redScreen.SetActive(false);
			if (p_popup != null) {
				p_popup.SetActive(false);
			}
			if (activePopup != null) {
				activePopup.SetActive(false);
				activePopup = null;
            }
            // Dismissing the main popup while the active weapon is of type "swapSide" finishes the
            // side change, for example after the change-side popup is closed.
            if (mainBoard.activeWeapon != null && mainBoard.activeWeapon.weaponType.Equals("swapSide")) {
			    mainBoard.activeWeapon.doneChangeSide();
            }
			// The main layer is the lowest one, so closing it always resumes the board.
			mainBoard.resume();
		}
	}
	public void clickButton(string p_buttonName) {
		// Every press is ignored while the board still has bonus, coin or heart entries in its
		// lists.
		if(mainBoard.bonusList.Count > 0 || mainBoard.coinList.Count > 0 || mainBoard.heartList.Count > 0)
		return;
	
		// Presses are also ignored while an open popup's Animation is playing, so an animated
		// popup can't be dismissed until its animation ends.
		if (activePopup != null && (activePopup.GetComponent<Animation>() != null && activePopup.GetComponent<Animation>().isPlaying) || (frontPopup != null && frontPopup.GetComponent<Animation>() != null && frontPopup.GetComponent<Animation>().isPlaying) || (frontPopup2 != null && frontPopup2.GetComponent<Animation>() != null && frontPopup2.GetComponent<Animation>().isPlaying)) {
			return;
		}
		switch(p_buttonName) {
		case "btnOpenLeaderboard":
			mainBoard.gpgManager.showLeaderboardGPG();
			break;
		case "btnOpenAchiements":
			mainBoard.gpgManager.showAchievementsGPG();
			break;
		case "btnConnect2FB":
			mainBoard.fbManager.openFBLogin();
			break;
		case "btnConnect2GPG":
			if (!(mainBoard.gpgManager.isSignedInGPG())) {
				mainBoard.gpgManager.signInGPG();
			}
			// The total score is floored to an int and widened to long for sendScore2GPG.
			long score = Mathf.FloorToInt(mainBoard.getTotalScore());
			mainBoard.gpgManager.sendScore2GPG(score);
			mainBoard.gpgManager.showLeaderboardGPG();
			openDialog(popupGoogle);
			break;
		case "outOfLife":
			openDialog(popupOutOfLife);
			mainBoard.startPlaySfx(mainBoard.audioSfxFailed, true);
			break;
		case "outOfCoin":
			openDialog(popupOutOfCoin);
			mainBoard.startPlaySfx(mainBoard.audioSfxFailed, true);
			break;
		case "openWarning":
			openDialog(popupWarning);
			mainBoard.startPlaySfx(mainBoard.audioSfxFailed, true);
			break;
		case "openItemUnlock":
			openDialog(popupItemUnlock);
			mainBoard.startPlaySfx(mainBoard.audioSfxHealthUp, true);
			break;
		case "wonGame":
			mainBoard.wonGame();
			closeDialog(activePopup);
			openDialog(popupWonGame);
			mainBoard.gpgManager.sendEvent2GPG("WonGame");
			break;
		case "timeUpGame":
			closeDialog(activePopup);
			openDialog(popupTimeUpGame);
			mainBoard.startPlaySfx(mainBoard.audioSfxFailed, true);
			mainBoard.gpgManager.sendEvent2GPG("LostTimeUp");
			break;
		case "outOfMove":
			closeDialog(activePopup);
			openDialog(popupOutOfMove);
			mainBoard.startPlaySfx(mainBoard.audioSfxFailed, true);
			mainBoard.gpgManager.sendEvent2GPG("LostOutOfMove");
			break;
		case "lostGame":
			closeDialog(activePopup);
			openDialog(popupLostGame);
			mainBoard.startPlaySfx(mainBoard.audioSfxFailed, true);
			mainBoard.gpgManager.sendEvent2GPG("LostGame");
			break;
		case "btnNextLevel":
			closeDialog(activePopup);
			// Example: finishing level 7 sets doShowLevelInfo to 8 before the map loads.
			mainBoard.doShowLevelInfo = mainBoard.selectedLevel + 1;
			mainBoard.loadScene("scene_map");
			break;
		// Priority: the front layers close first, then the basic tutor steps through its pages,
		// then the main popup closes, and only with nothing open does the scene decide. On the
		// leaderboard scene the jump to the start scene happens and the checks below still run.
		case "backButton":
            if (Application.loadedLevelName.Equals("scene_leaderboard")) {
                clickButton("btnGotoStart");
            }
			if (frontPopup2 != null) {
				closeDialog(frontPopup);
			} else if (frontPopup != null) {
				closeDialog(frontPopup);
			} else if (activePopup == popupBasicTutor && basicTutorNumber >= 1 && basicTutorNumber <= 5) {
				closeDialog(activePopup);
				basicTutorNumber++;
				if (basicTutorNumber <= 4) {
					openDialog(popupBasicTutor);
				} else if (mainBoard.selectedLevel == mainBoard.totalTutorials + 1) {
					basicTutorNumber = 6;
					openDialog(popupBasicTutor);
				} else {
					showTutor(1);
				}
			} else if (activePopup != null) {
				// Backing out of a result popup returns to the map and shows an interstitial.
				if (activePopup == popupWonGame || activePopup == popupLostGame || activePopup == popupTimeUpGame || activePopup == popupOutOfMove) {
					closeDialog(activePopup);
					mainBoard.loadScene("scene_map");
					mainBoard.adManager.showInterstitial();
				} else {
					closeDialog(activePopup);
				}
			} else {
				// With no popup open: in the game scene back asks to end the game, on the map it
				// goes to the home scene, and on home it asks to exit.
				if (Application.loadedLevelName.Equals("scene_game")) {
					openDialog(popupEndGame);
				}
				if (Application.loadedLevelName.Equals("scene_map")) {
					clickButton("btnGotoStart");
				}
				if (Application.loadedLevelName.Equals("scene_home")) {
					openDialog(popupExitGame);
				}
			}
			break;
		case "newRank":
			closeDialog(activePopup);
			openDialog(popupRankUp);
			break;
		case "changeDiceSide":
			closeDialog(activePopup);
			openDialog(popupChangeSide);
			break;
		case "weaponLocked":
			openDialog(popupWeaponLocked);
			mainBoard.startPlaySfx(mainBoard.audioSfxFailed, true);
			break;
		case "buyItemSet":
			openDialog(popupItemBuySet);
			break;
		case "showItemUp":
			closeDialog(activePopup);
			openDialog(popupItemUp);
			break;
		case "btnSaveAndExit":
			closeDialog(activePopup);
			mainBoard.loadScene("scene_map");
			break;
		case "btnOpenMap":
			mainBoard.loadScene("scene_map");
			break;
		case "btnStartGame":
			mainBoard.startGame();
			break;
		case "btnExitGame":
			Application.Quit();
			break;
		case "btnEndGame":
			closeDialog(activePopup);
			mainBoard.loadScene("scene_map");
			mainBoard.adManager.showInterstitial();
			break;
		case "btnResume":
			closeDialog(activePopup);
			break;
		case "btnRestart":
			// Goes to the map when no lives are left or when the level is an already won tutorial
			// level; otherwise the game restarts. The interstitial and the retry event happen in
			// both cases.
			if (mainBoard.playerData.totalLife <= 0 || (mainBoard.selectedLevel <= mainBoard.totalTutorials && mainBoard.isWon == true)) {
				hideAllPopups();
				clickButton("btnOpenMap");
			} else {
				clickButton("btnStartGame");
			}
			mainBoard.adManager.showInterstitial();
			mainBoard.gpgManager.sendEvent2GPG("GameRetry");
			break;
		case "btnGotoStart":
			mainBoard.loadScene("scene_home");
			break;
		case "openLevelInfo":
			closeDialog(activePopup);
			openDialog(popupLevelInfo);
			break;
		case "popupBasicTutor":
			// Tapping a tutorial popup itself acts like the back button, so it steps or closes the
			// tutorial.
			clickButton("backButton");
			break;
		case "popupTutor":
			clickButton("backButton");
			break;
		case "openBasicTutor":
			openDialog(popupBasicTutor);
			break;
		case "openTutor":
			openDialog(popupTutor);
			break;
		case "btnSettings":
			closeDialog(activePopup);
			openDialog(popupSettings);
			break;
		case "btnAbout":
			closeDialog(activePopup);
			openDialog(popupAbout);
			break;
		case "btnMuteSound":
			popupSettings.GetComponent<PopupSettings>().muteSound = !popupSettings.GetComponent<PopupSettings>().muteSound;
			break;
		case "btnMuteVibration":
			popupSettings.GetComponent<PopupSettings>().muteVibration = !popupSettings.GetComponent<PopupSettings>().muteVibration;
			break;
		case "btnSaveSettings":
			popupSettings.GetComponent<PopupSettings>().saveSettings();
			break;
		case "btnMail2Us":
			closeDialog(activePopup);
			Application.OpenURL("mailto:support@game.example");
			break;
		case "btnOpenFBPage":
			closeDialog(activePopup);
			Application.OpenURL("https://www.facebook.com/examplegamepage");
			break;
		case "btnOpenWebsite":
			closeDialog(activePopup);
			Application.OpenURL("http://www.game.example");
			break;
		default:
			// These name patterns are not exclusive. A name containing "changeTo" is passed whole
			// to the active weapon. "btnLang" followed by digits sets the language index, so
			// "btnLang2" gives 2; a non-numeric suffix makes int.Parse throw FormatException. Any
			// "mapButton" name opens level info.
			if (p_buttonName.Contains("changeTo")) {
				mainBoard.activeWeapon.startChangeSide(p_buttonName);
			}
			if (p_buttonName.StartsWith("btnLang")) {
				popupSettings.GetComponent<PopupSettings>().langIndex = int.Parse(p_buttonName.Replace("btnLang", string.Empty));
			}
			if (p_buttonName.StartsWith("mapButton")) {
				clickButton("openLevelInfo");
			}
			break;
			
		}
	}
	/// <summary>
	/// The slide is activated before its animation starts; on hide it is deactivated before endAnim
	/// is called.
	/// </summary>
	public void showSlide(BonusSlide p_slide) {
		p_slide.gameObject.SetActive(true);
		p_slide.startAnim();
	}
	public void hideSlide(BonusSlide p_slide) {
		p_slide.gameObject.SetActive(false);
		p_slide.endAnim();
	}
	/// <summary>
	/// The item name is set before the click, so it stays changed even when clickButton returns
	/// early and no popup opens.
	/// </summary>
	public void buyItemSet(string p_itemName) {
		popupItemBuySet.GetComponent<PopupItemBuySet>().buyItemName = p_itemName;
		clickButton("buyItemSet");
	}
	public void showUnlockItem(string p_itemName) {
		popupItemUnlock.GetComponent<PopupItemUnlock>().itemName = p_itemName;
		clickButton("openItemUnlock");
        print("=================" + p_itemName);
	}
	public void showBasicTutor() {
		basicTutorNumber = 1;
		clickButton("openBasicTutor");
	}
	/// <summary>
	/// Tutorial numbers above totalTutorials are ignored. Tutorial n loads the sprite
	/// "Sprites/tutors/tutor" plus n, so 1 gives "Sprites/tutors/tutor1".
	/// </summary>
	public void showTutor(int p_tutorNumber) {
		if (p_tutorNumber > mainBoard.totalTutorials) {
			return;
		}
		popupTutor.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/tutors/tutor"+p_tutorNumber);
		clickButton("openTutor");
	}
	/// <summary>
	/// An empty title becomes the translated "textWarning", with "Warning" as fallback. The
	/// description is both key and fallback, so text with no translation shows as given.
	/// </summary>
	public void showWarning(string p_title, string p_description) {
		if (p_title.Equals(string.Empty)) {
			p_title = mainBoard.GetComponent<TextDictionary>().translateNow("textWarning", "Warning");
		}
		p_description = mainBoard.GetComponent<TextDictionary>().translateNow(p_description, p_description);		
		popupWarning.GetComponent<PopupWarning>().textTitle.text = p_title;
		popupWarning.GetComponent<PopupWarning>().textDescription.text = p_description;
		clickButton("openWarning");
	}
	/// <summary>
	/// Each call closes the topmost remaining layer whatever its argument, so three calls clear all
	/// three layers, and the board resumes once the last one closes.
	/// </summary>
	public void hideAllPopups() {
		closeDialog(frontPopup2);
		closeDialog(frontPopup);
		closeDialog(activePopup);
	}
}
