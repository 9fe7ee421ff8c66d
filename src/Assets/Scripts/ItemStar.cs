/*
 * A star item that picks a random bonus type in Awake and falls back to coins in Start. giveABonus
 * or giveAHeart then marks it for destruction, which LateUpdate carries out.
 */
using UnityEngine;
using System.Collections.Generic;
public class ItemStar : ItemObj {
	private bool isGivenBonus;
	public List<Vector3> coinPositions = new List<Vector3>();
	public List<Vector3> heartPositions = new List<Vector3>();
	private string bonusType = string.Empty;
	void Awake() {
		// Random.Range with ints excludes the maximum, so the value is 80 to 95. Values 80 to 90
		// (11 of 16) give coinUp, and 91 to 95 each give one other bonus.
		int randStar = Random.Range (80,96);
		bonusType = "coinUp";
		if (randStar >= 0 && randStar <= 90) {
			bonusType = "coinUp";
		} 
		
		if (randStar == 91) {
			bonusType = "heartUp";
		}
		if (randStar == 92) {
			bonusType = "bombUp";
		}
		if (randStar == 93) {
			bonusType = "bombAllUp";
		}
		if (randStar == 94) {
			bonusType = "bombSameUp";
		}
		if (randStar == 95) {
			bonusType = "swapSideUp";
		}
	}
	
	// Use this for initialization
	void Start () {
		// A star that registers itself with the board always becomes coinUp, overriding Awake's
		// pick.
		if (gameBoard == null) {
			gameBoard = GameObject.Find("gameBoard").GetComponent<GameBoard>();
			if (gameBoard.items.IndexOf(this) < 0) {
				gameBoard.items.Add (this);
				bonusType = "coinUp";
			}
		}
		
		//check available weapon
		if (bonusType.Equals ("swapSideUp") && gameBoard.mainBoard.playerData.weaponSwapSide < 0
		    || bonusType.Equals("bombUp") && gameBoard.mainBoard.playerData.weaponBomb < 0
		    || bonusType.Equals("bombSameUp") && gameBoard.mainBoard.playerData.weaponBombSame < 0
		    || bonusType.Equals("bombAllUp") && gameBoard.mainBoard.playerData.weaponBombAll < 0) {
			bonusType = "coinUp";
		}
		
		GetComponent<Animation>().Play("animItemCreate");
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
	}
	
	void LateUpdate() {
		if (isDestroy) {
			isDestroy = false;
			Vector3 position = new Vector3(transform.position.x, transform.position.y, (-5.0f));
			transform.position = position;
			GetComponent<Animation>().Play("animItemDestroy");
		}
	}
	
	public void giveABonus(Vector3 p_position) {
		// isGivenBonus makes a bonus pay out only once, even if it is called again.
		if (isGivenBonus) return;
		if (bonusType.Equals("coinUp")) {
			float i = 0.5f;
			// coinUp spawns ten effects, with delays from 0.5 to 1.85 s in steps of 0.15. Other
			// types spawn one effect at 0.8 s.
			for (int index = 0; index < 10; index ++) {
				gameBoard.mainBoard.addEffectBonusUp(transform.position, bonusType, i);
				i+=0.15f;
			}
		} else {
			if (!isGivenBonus) {
				gameBoard.mainBoard.addEffectBonusUp(transform.position, bonusType, 0.8f);
			}
		}
		isGivenBonus = true;
		isDestroy = true;
	}
	
	public void giveAHeart(Vector3 p_position) {
		// Marks the star as used and destroyed without spawning any effect.
		if (isGivenBonus) return;
		isGivenBonus = true;
		isDestroy = true;
	}
}
