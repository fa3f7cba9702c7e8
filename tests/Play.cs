using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a new game, once the frames that an earlier test left are run: empty
/// PlayerPrefs, the internet on, the store's catalogue and the objects that every screen calls.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Frames(2);
        PlayerPrefs.DeleteAll();
        Application.airplaneMode = false;
        for (GameObject popup; (popup = GameObject.Find("PopupNoInternet")) != null;) UnityEngine.Object.Destroy(popup);
        StoreCatalogue.products.Clear();
        var packs = new[] { "5gems", "45gems", "100gems", "2500coins", "4500coins", "10000coins", "juniorchefpack", "masterchefpack", "souschefpack", "beststarterpack", "upgradelifes" };
        for (int i = 0; i < packs.Length; i++)
            StoreCatalogue.products["com.renvevan.cookingrestaurantgames." + packs[i]] = (i + 1.49m, "EUR");
        Scenes.Common();
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.RunFrame();
    }

    /// <summary>What the action writes to standard output, as Debug.Log and Application.OpenURL do.</summary>
    protected static string Output(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
