using UnityEngine;

/// <summary>
/// Shared constants and the player's wallet: coins, gems and hearts, kept in PlayerPrefs.
/// </summary>
public class GameConstan
{
    /// <summary>The bundled database among the StreamingAssets.</summary>
    public static string dataName = "restaurant.db";

    public static void AddCoin(int number)
    {
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + number);
    }

    public static void AddGem(int number)
    {
        PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem") + number);
    }

    public static void AddHeart(int number)
    {
        PlayerPrefs.SetInt("Heart", PlayerPrefs.GetInt("Heart") + number);
    }
}
