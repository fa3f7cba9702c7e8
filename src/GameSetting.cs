using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-wide values that the screens share, starting at a new game's values: the fourth
/// restaurant's kitchen levels, the player's level count and the store prices cached for the shops.
/// </summary>
public class GameSetting
{
    // Restaurant 4: pans and dishes are counts, the other items levels; a new game owns one of each.
    public static int Round_Pan_Num = 1;
    public static int Square_Pan_Num = 1;
    public static int Dish_Bugger_Num = 1;
    public static int Dish_Hotdog_Num = 1;
    public static int R4_BurritoUp = 1;
    public static int R4_TacoUp = 1;
    public static int R4_Meat2Up = 1;
    public static int R4_Cheese2Up = 1;
    public static int R4_GuacaoleUp = 1;
    public static int R4_ChilliUp = 1;
    public static int CokeUp = 1;
    public static int R4_Soda2Up = 1;
    public static int R4_YorgurtUp = 1;
    public static int R4_SaladUp = 1;
    public static int R4_MachineNachoUp = 1;
    public static int R4_NachoUp = 1;

    public static int Num_Levels = 1;
    public static string IAP_Currency = "USD";

    /// <summary>
    /// Store prices shown until the store answers: [0-2] the 5/45/100 gem packs, [3-5] the three
    /// coin packs, [6-8] the junior, master and sous chef packs, [9] the starter pack, [10] the
    /// life upgrade.
    /// </summary>
    public static string[] localPriceArray = { "0.99", "4.99", "9.99", "0.99", "2.99", "4.99", "4.99", "9.99", "19.99", "1.99", "2.99" };

    public static void showNoInternetPopup()
    {
        new GameObject("PopupNoInternet").AddComponent<Text>().text = "No internet connection";
    }
}
