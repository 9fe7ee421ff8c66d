/*
 * Handles a click on a weapon button: the player's stock for weaponType, read from the board's
 * PlayerData, chooses between the locked popup (below zero), a buy offer (zero) and firing at the
 * board's active die. Bomb types explode their dice at once, then spend one charge and save.
 * swapSide opens a side-choice popup, and startChangeSide then turns the previous die and spends
 * the charge. While a weapon is in use mainBoard.activeWeapon points to it, and afterwards
 * prevWeapon does.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponObj : MonoBehaviour {
	public MainPopups mainPopups;
	public string weaponType;
	
	// Use this for initialization
	void Awake () {
		if (mainPopups == null) {
			mainPopups = GameObject.Find("mainPopups").GetComponent<MainPopups>();
		}
	}
	
	int getWeaponCount() {
		PlayerData l_playerData = mainPopups.mainBoard.playerData;
		switch (weaponType) {
		case "swapSide":
			return l_playerData.weaponSwapSide;
		case "bomb":
			return l_playerData.weaponBomb;
		case "bombSame":
			return l_playerData.weaponBombSame;
		default:
			// Any other type, unknown names included, reads the bombAll count.
			return l_playerData.weaponBombAll;
		}
	}
	
	void useWeapon() {
		PlayerData l_playerData = mainPopups.mainBoard.playerData;
		switch (weaponType) {
		case "swapSide":
			l_playerData.weaponSwapSide--;
			break;
		case "bomb":
			l_playerData.weaponBomb--;
			break;
		case "bombSame":
			l_playerData.weaponBombSame--;
			break;
		case "bombAll":
			l_playerData.weaponBombAll--;
			break;
		}
		mainPopups.mainBoard.savePlayerData();
	}
	
	void OnMouseUp() {
		MainBoard l_mainBoard = mainPopups.mainBoard;
		int l_count = getWeaponCount();
		if (l_count < 0) {
			mainPopups.clickButton("weaponLocked");
			return;
		}
		if (l_count == 0) {
			mainPopups.buyItemSet(weaponType + "Up");
			return;
		}
		if (l_mainBoard.gameBoard == null || l_mainBoard.gameBoard.activeDice == null) {
			return;
		}
		DiceObj l_activeDice = l_mainBoard.gameBoard.activeDice;
		l_mainBoard.activeWeapon = this;
		List<DiceObj> l_dices = new List<DiceObj>();
		switch (weaponType) {
		case "swapSide":
			// Only opens the side choice and leaves activeWeapon set; the charge is spent in
			// startChangeSide once a side is picked.
			mainPopups.clickButton("changeDiceSide");
			return;
		case "bomb":
			l_dices.Add(l_activeDice);
			l_dices.AddRange(l_activeDice.aroundDices);
			break;
		case "bombSame":
			foreach (DiceObj l_dice in l_mainBoard.gameBoard.dices) {
				if (l_dice.getActiveNumber() == l_activeDice.getActiveNumber()) {
					l_dices.Add(l_dice);
				}
			}
			break;
		case "bombAll":
			l_dices.AddRange(l_mainBoard.gameBoard.dices);
			break;
		}
		foreach (DiceObj l_dice in l_dices) {
			if (!l_dice.markAsDestroy) {
				l_dice.explodeNow();
			}
		}
		useWeapon();
		l_mainBoard.prevWeapon = this;
		l_mainBoard.activeWeapon = null;
	}
	
	public void startChangeSide(string p_buttonName) {
		// A button named "changeTo4" gives side 4; a name whose rest is not a number makes
		// int.Parse throw.
		int l_sideNumber = int.Parse(p_buttonName.Replace("changeTo", string.Empty));
		mainPopups.mainBoard.gameBoard.prevDice.changeSide(l_sideNumber);
		useWeapon();
		mainPopups.clickButton("btnResume");
	}
	
	public void doneChangeSide() {
		mainPopups.mainBoard.prevWeapon = this;
		mainPopups.mainBoard.activeWeapon = null;
		mainPopups.mainBoard.savePlayerData();
	}
}
