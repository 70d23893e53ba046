/*
 * Shared static values: diamond and theme price tables, object type codes, a spin time, a free
 * spin count and string keys.
 */
using UnityEngine;

public class CONSTANT
{
    #region copied from GLOBAL
    /// <summary>
    /// Four rows of three ascending prices; CURRENT_DIAMOND_STRING likewise holds four keys.
    /// </summary>
    public static int[][] DIAMOND_PRICES = new int[][]{new int[]{10000,20000,50000},
                                                          new int[]{20000,50000,75000},
                                                          new int[]{50000,75000,100000},
                                                          new int[]{75000,100000,150000}};

    public static int[] THEME_PRICES = new int[] { 1, 5, 10, 15, 20, 25, 250000 };

    /// <summary>
    /// BONUS is 0, and OBJECT1 through OBJECT6 take 1 to 6 in order.
    /// </summary>
    public enum OBJECT_TYPE { OBJECT1 = 1, OBJECT2, OBJECT3, OBJECT4, OBJECT5, OBJECT6, BONUS = 0 };

    #endregion

    public const float SPIN_SLOT_TIME = .5f;
    public const int TOTAL_FREE_SPIN = 5;
    public const string GAME_MONEY_STRING = "GameMoneyForSlot";
    public const string GAME_LEVEL_STRING = "GameLevelForSlot";
    public const string UNLOCKE_THEME_STRING = "UnlockedThemesForSlot";
    public const string IS_SOUND_FOR_SLOT_STRING = "IsSoundOnForSlot";
    public static string[] CURRENT_DIAMOND_STRING = new string[]{"CurrentDiamondForTheme1","CurrentDiamondForTheme2","CurrentDiamondForTheme3","CurrentDiamondForTheme4"};
    public static string CURRENT_DIAMOND_SCALE_STRING = "CurrentDiamondScale";
}
