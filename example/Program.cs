/*
 * Drives the game's screens without the engine. It fills the purchasing stub's catalogue, builds
 * the screens through Scenes, wakes them with SetActive(true) and steps frames with
 * Engine.RunFrame. It then taps tiles, clicks shop buttons and calls the rating, sound and
 * cross-promotion handlers directly, printing labels, PlayerPrefs values and mixer floats after
 * each step. Frames run between an action and its read-out because Start and the store and tween
 * stubs' replies only happen on later frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It builds the objects that the scenes would hold, wakes them,
/// runs frames, makes the clicks a player would and prints what each screen then shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// Prefix of every catalogue key below; the purchasing stub looks products up by this full id,
    /// so a product id built any other way gets no price and stays unavailable.
    /// </summary>
    const string Id = "com.renvevan.cookingrestaurantgames.";

    static void Show(string what, object value)
    {
        Console.WriteLine("== " + what + ": " + value);
    }

    static string Texts(Text[] labels)
    {
        // Joins the labels' texts with single spaces, so a shop's six price labels print on one
        // line.
        return string.Join(" ", labels.Select(label => label.text));
    }

    static void Wallet()
    {
        Show("coins, gems, hearts", PlayerPrefs.GetInt("Coin") + ", " + PlayerPrefs.GetInt("Gem") + ", " + PlayerPrefs.GetInt("Heart"));
    }

    static void Click(string button, Action<string> buyIAPs)
    {
        // GameObject.Find sees only objects active in the hierarchy and returns the earliest
        // created match, so the button's shop must already be awake; the selection stands in for
        // the pressed button before the handler runs.
        EventSystem.current.SetSelectedGameObject(GameObject.Find(button));
        buyIAPs("");
    }

    public static void Main()
    {
        // The store console's catalogue.
        StoreCatalogue.products[Id + "5gems"] = (1.09m, "EUR");
        StoreCatalogue.products[Id + "45gems"] = (5.49m, "EUR");
        StoreCatalogue.products[Id + "100gems"] = (10.99m, "EUR");
        StoreCatalogue.products[Id + "2500coins"] = (1.09m, "EUR");
        StoreCatalogue.products[Id + "4500coins"] = (3.29m, "EUR");
        StoreCatalogue.products[Id + "10000coins"] = (5.49m, "EUR");
        StoreCatalogue.products[Id + "juniorchefpack"] = (5.49m, "EUR");
        StoreCatalogue.products[Id + "masterchefpack"] = (10.99m, "EUR");
        StoreCatalogue.products[Id + "souschefpack"] = (21.99m, "EUR");
        StoreCatalogue.products[Id + "beststarterpack"] = (2.19m, "EUR");
        StoreCatalogue.products[Id + "upgradelifes"] = (3.29m, "EUR");

        // The scenes' objects, filled in while inactive.
        Scenes.Common();
        // Scenes.Tile reads this popup's labels by child index, so the popup is built before any
        // tile; it stays inactive here.
        var popup = Scenes.Popup();
        var pan = Scenes.Tile(Product_Type4.Pan_Burrito, 1, "Pan_BurritoLv", popup);
        var burrito = Scenes.Tile(Product_Type4.Burrito, 5, "BurritoLv", popup);
        var coinShop = Scenes.CoinShop();
        var gemShop = Scenes.GemShop();
        var lifeShop = Scenes.LifeShop();
        var starterPack = Scenes.StarterPack();
        var rate = Scenes.Rate();
        var mixer = new AudioMixer();
        var soundSwitch = Scenes.SoundSwitch(mixer);
        var crossPromote = Scenes.CrossPromote();

        // SetActive(true) runs each screen's Awake and OnEnable at once and queues its Start for
        // the next frame; the popup and the rate dialog stay inactive for now.
        pan.gameObject.SetActive(true);
        burrito.gameObject.SetActive(true);
        coinShop.gameObject.SetActive(true);
        gemShop.gameObject.SetActive(true);
        lifeShop.gameObject.SetActive(true);
        starterPack.gameObject.SetActive(true);
        soundSwitch.gameObject.SetActive(true);
        crossPromote.gameObject.SetActive(true);
        Engine.RunFrame();

        // Traced through Scenes.Tile: child 6 is the Lock object (0 to 4 are level pictures, 5 is
        // Upgrading), and PriceAll's children 0 and 1 are its coin and gem labels.
        Show("pan tile: locked, coin, gem", pan.transform.GetChild(6).gameObject.activeSelf + ", " + pan.objPriceAll.transform.GetChild(0).GetComponent<Text>().text + ", " + pan.objPriceAll.transform.GetChild(1).GetComponent<Text>().text);
        Show("burrito tile: locked, level unlock", burrito.transform.GetChild(6).gameObject.activeSelf + ", " + burrito.levelUnlock);
        Show("coin shop prices until the store answers", coinShop.arrayCurrencyText[0].text + " " + Texts(coinShop.arrayPriceText));
        Show("gem shop prices until the store answers", gemShop.arrayCurrencyText[0].text + " " + Texts(gemShop.arrayPriceText));

        // A callback queued with Engine.Later(2) during the first frame, as the store stub's
        // OnInitialized reply is, comes due on the second of these two frames, so prices are read
        // only after both.
        Engine.RunFrame();
        Engine.RunFrame();
        Show("coin shop prices from the store", coinShop.arrayCurrencyText[0].text + " " + Texts(coinShop.arrayPriceText));
        Show("gem shop prices from the store", gemShop.arrayCurrencyText[0].text + " " + Texts(gemShop.arrayPriceText));
        Show("life price", lifeShop.lifeCurrency.text + " " + lifeShop.lifePrice.text);
        Show("starter pack price", starterPack.startPackPrice.text);

        pan.OnPointerDown(null);
        Show("pan tap: popup price, gem price, item, name, next", popup._price + ", " + popup._priceGem + ", " + popup.idProductItem + ", " + popup.nameItem.text + ", " + popup.setNew);
        // Closing the popup first lets the burrito line show whether that tap opens it again.
        popup.gameObject.SetActive(false);
        burrito.OnPointerDown(null);
        Show("burrito tap: popup open", popup.gameObject.activeSelf);

        Click("6000Coins", coinShop.buyIAPs);
        Click("60Gems", gemShop.buyIAPs);
        Click("ButtonBuy", lifeShop.buyIAPs);
        starterPack.buyIAPs();
        // The store stub answers a purchase two frames after it starts, and with no Store.Approve
        // call it answers PaymentDeclined, so the wallet printed next shows what that left.
        Engine.RunFrame();
        Engine.RunFrame();
        Wallet();

        PlayerPrefs.SetString("rateText", "Enjoying the kitchen? Rate it for a reward!");
        PlayerPrefs.SetString("KEY_CONTENT_PLIST", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict><key>numberGemReward</key><integer>5</integer><key>numberCoinReward</key><integer>500</integer></dict></plist>");
        // Activation runs Awake and OnEnable at once, so the text read next is what they set;
        // Start waits for the frame after SendRate.
        rate.gameObject.SetActive(true);
        Show("rate dialog", rate.TextRate.text);
        rate.SendRate();
        // The LeanTween stub ends a scale tween on the next frame and runs its completion there,
        // so one frame is enough before activeSelf is read.
        Engine.RunFrame();
        Show("rate dialog open after rating", rate.gameObject.activeSelf);
        Wallet();

        RatingManager.showRateStand = true;
        PlayerPrefs.SetString("rateTextStand", "Rate us!");
        rate.gameObject.SetActive(true);
        Show("rate dialog from the stand", rate.TextRate.text);
        rate.closeRate();
        Engine.RunFrame();
        Show("rate dialog open after closing", rate.gameObject.activeSelf);

        soundSwitch.MuteSound();
        // GetFloat leaves 0 in the out value and returns false for a name never set, and its
        // return value is not checked here.
        mixer.GetFloat("isSound", out var muted);
        Show("muted isSound", muted);
        soundSwitch.UnmuteSound();
        mixer.GetFloat("isSound", out var unmuted);
        Show("unmuted isSound", unmuted);

        crossPromote.cross1();
    }
}
