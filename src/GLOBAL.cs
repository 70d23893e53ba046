/*
 * Holds the static state that the lobby and the machines share, with starting defaults, and the
 * server addresses built once from an environment variable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Game state shared by the lobby and the machines; POSTReqest.ChangeParam fills most of it from
/// the server's replies.
/// </summary>
public class GLOBAL {

	/// <summary>
	/// Both addresses are built on first use of the class: SLOTS_SERVER if it is set, otherwise the
	/// local default. Trailing slashes are trimmed, so a base ending in / still gives a single
	/// slash before user/.
	/// </summary>
	public static string url_srv = ServerBase() + "/user/";
	public static string url_tournament = ServerBase() + "/tournament/";
	public static string nameGameScence = "machineHot7";
	public static string nameGameScence2 = "machineAmerican";

	public static double totalCredit;
	/// <summary>
	/// A single bet of 100 until something replaces the array.
	/// </summary>
	public static int[] bets = new int[]{100};
	public static int selectedbet;
	public static int selectedbetIndex;
	public static int selectedLine = 1;
	public static int selectedTheme;
	public static int autoSpin;
	public static int freeSpin;
	public static int lastFreeSpin;
	public static int CurrentWin;
	public static int bonusCoins;
	public static int ADcoins;
	public static int chipsInFreeSpin;
	public static int exp;
	public static string xpString = "";
	public static string xpBefore = "";
	public static string xpAfter = "";
	public static int betAmount;
	public static int winAmount;
	public static double coinsBefore;
	public static double coinsAfter;
	public static int prizePool;
	public static int tournamentWinCoins;
	public static int timer;
	public static bool in_tournament;
	/// <summary>
	/// Four places of three values each, matching the tournament board's twelve texts.
	/// </summary>
	public static long[,] tournament = new long[4, 3];
	/// <summary>
	/// These arrays start empty rather than null, so reading their length works before the first
	/// reply arrives.
	/// </summary>
	public static int[] win_combo = new int[0];
	public static int[] nedge = new int[0];
	public static int[] win_l = new int[0];
	public static int[] win_cards = new int[0];
	public static int reel1;
	public static int reel2;
	public static int reel3;
	public static int secBonus;
	public static bool bonus;
	public static bool isLvlUp;
	public static bool AllStopFlag;
	/// <summary>
	/// Starts true, so the reels count as stopped before any spin.
	/// </summary>
	public static bool machineSpinsStopped = true;
	public static bool startedDoAfterNedge;
	public static bool isFreeSpinRunning;
	public static bool isBigWinPopupRunning;
	public static bool isTournamentTimerConting;
	public static bool isSceneLoading;
	public static float loadProgress;
	public static int RollingGroupSound;
	public static int adCounter;
	public static int machineLoadVideoAdCounter;
	public static bool isVideoAdIsLoaded;
	public static bool isVideoADwasShowed;
	public static bool startingToShowVideoAdOnMachineLoad;
	public static int first_login;
	public static bool isFirstLogin = true;
	public static bool isFirstLoginPopupDisplaying;
	public static int firstLoginDailyBonusPurchaseTimer;
	public static int numberShop;
	public static string infoStringShop = "";
	public static Dictionary<string, int[]> item_shop = new Dictionary<string, int[]>();
	/// <summary>
	/// Six item slots; InAppManager buys the last one, shopItemsForPurchase[5].
	/// </summary>
	public static string[] shopItemsForPurchase = new string[6];
	public static string facebookID = "";
	public static string facebookName = "";
	public static string stringToShare = "";

	/// <summary>
	/// Starts at 1 and is reachable only through getLevelNumber and setLevelNumber.
	/// </summary>
	static int levelNumber = 1;
	static int chipsSlotEventNumber;

	static string ServerBase(){
		return (Environment.GetEnvironmentVariable("SLOTS_SERVER") ?? "http://127.0.0.1:8000").TrimEnd('/');
	}

	public static int getLevelNumber(){
		return levelNumber;
	}

	public static void setLevelNumber(int level){
		levelNumber = level;
	}

	/// <summary>
	/// Increments before returning, so the first call gives 1, the next 2, and so on; every call
	/// uses up a number.
	/// </summary>
	public static int getChipsSlotEventNumber(){
		return ++chipsSlotEventNumber;
	}
}
