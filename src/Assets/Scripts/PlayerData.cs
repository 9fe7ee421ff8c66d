/*
 * Serializable save models for settings, per-level progress and player resources, using the
 * Anti-Cheat Toolkit's obscured types in place of plain values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class GameSettings
{
	public ObscuredInt langIndex = 0;
	public ObscuredBool muteSound = false;
	public ObscuredBool muteVibration = false;
}

[Serializable]
public class GameData
{
	/// <summary>
	/// 257 only sets the capacity, so both lists start with Count 0. Readers such as GameMap must
	/// check Count before indexing.
	/// </summary>
	public List<ObscuredFloat> levelBestScore = new List<ObscuredFloat> (257);
	public List<ObscuredBool> levelIsUnLocked = new List<ObscuredBool> (257);
}

[Serializable]
public class PlayerData
{
	public ObscuredString fbUserId;
	public ObscuredInt totalLife = 8;
	public ObscuredInt totalCoin = 300;
	/// <summary>
	/// -1 is the starting value for each weapon. ItemStar turns any negative weapon into a coin
	/// bonus.
	/// </summary>
	public ObscuredInt weaponBomb = -1;
	public ObscuredInt weaponBombSame = -1;
	public ObscuredInt weaponBombAll = -1;
	public ObscuredInt weaponSwapSide = -1;
	/// <summary>
	/// DateTime.Now is read each time a PlayerData is constructed.
	/// </summary>
	public DateTime dateGiven8Life = DateTime.Now;
}
