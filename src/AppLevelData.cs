/*
 * Holds game-wide static state: a helicopter rank table, an enemy counter, key strings and the
 * chosen player helicopter. GetInstance creates the single instance lazily, and only that
 * constructor fills HelicoptersRank, so the table stays null until GetInstance is first called.
 * ResetGameData zeroes the counter that SoldiersScript uses to number its soldiers.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class AppLevelData
{
	[NonSerialized]
	private static AppLevelData instance ;
	[NonSerialized]
	public static Hashtable HelicoptersRank ;
	[NonSerialized]
	public static int EnemyCount ;
	
	private AppLevelData ()
	{
		HelicoptersRank = new Hashtable();
		HelicoptersRank.Add("Gunship", 1);
		HelicoptersRank.Add("Mi24", 2);
	}

	[NonSerialized]
	public static string FIRST_START_KEY = "first_start";
	[NonSerialized]
	public static string SHOW_LOADING_KEY = "showloading";
	[NonSerialized]
	public static string PLAYER_HELI_KEY = "player_helicopter";
	[NonSerialized]
	public static string GUNSHIP_HELI_KEY = "Gunship";
	[NonSerialized]
	public static string MI24_HELI_KEY = "Mi24";
	[NonSerialized]
	public static string F16_HELI_KEY = "F16";
	[NonSerialized]
	public static string F16_LOCKED_KEY = "F16_locked";
	[NonSerialized]
	public static string MI24_LOCKED_KEY = "mi24_locked";
	[NonSerialized]
	public static string PlayerHelicopter = string.Empty;
	public static AppLevelData GetInstance ()
	{
		if (instance == null) instance = new AppLevelData();
		return instance;
	}
	public static void ResetGameData ()
	{
		EnemyCount = 0;
	}
	public static int GetFontSize (int size)
	{
		// Integer division on the shorter screen side, e.g. a 1080x1920 screen with size 20 gives
		// 54.
		return Mathf.Min(Screen.width, Screen.height) / size;
	}
}
