/*
 * Buys products through the coin, gem, life and starter-pack shops against the test store, and
 * checks the prices they show and what each purchase adds to PlayerPrefs. A shop shows default USD
 * prices once opened and the catalogue's EUR prices one frame later. The selected button picks the
 * product, buyIAPs starts the purchase, and it is paid only after Store.Approve names that
 * product; otherwise it ends in PaymentDeclined and changes nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests : Play
{
    /// <summary>
    /// Prefix that turns a catalogue name such as souschefpack into the product id the store knows.
    /// </summary>
    const string Id = "com.renvevan.cookingrestaurantgames.";

    static T Open<T>(T shop) where T : Component
    {
        shop.gameObject.SetActive(true);
        Frames(1);
        return shop;
    }

    static string[] Texts(UnityEngine.UI.Text[] labels) => labels.Select(label => label.text).ToArray();

    /// <summary>A click on the named button, which then calls the shop's buyIAPs.</summary>
    static string Click(string button, System.Action<string> buyIAPs) => Output(() =>
    {
        // buyIAPs gets an empty string, so the product the assertions expect comes from the button
        // selected here.
        EventSystem.current.SetSelectedGameObject(GameObject.Find(button));
        buyIAPs("");
        // Two frames let the store's answer reach the shop before the wallet is read.
        Frames(2);
    });

    static (int coins, int gems) Wallet() => (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Gem"));

    [Fact]
    public void CoinShopShowsPricesAndSellsOnlyWhatIsPaid()
    {
        var shop = Open(Scenes.CoinShop());
        Assert.Equal(Enumerable.Repeat("USD", 6), Texts(shop.arrayCurrencyText));
        Assert.Equal(new[] { "0.99", "2.99", "4.99", "4.99", "9.99", "19.99" }, Texts(shop.arrayPriceText));

        Frames(1);
        // The catalogue prices item i at i + 1.49 EUR, so these six labels are items 3 to 8, from
        // 2500coins through souschefpack.
        Assert.Equal(Enumerable.Repeat("EUR", 6), Texts(shop.arrayCurrencyText));
        Assert.Equal(new[] { "4.49", "5.49", "6.49", "7.49", "8.49", "9.49" }, Texts(shop.arrayPriceText));

        var declined = Click("sounspack", shop.buyIAPs);
        Assert.Contains("Purchasing product id : '" + Id + "souschefpack'", declined);
        Assert.Contains("PaymentDeclined", declined);
        Assert.Equal((0, 0), Wallet());
        Assert.False(PlayerPrefs.HasKey("buyAnyThing"));

        Store.Approve(Id + "souschefpack");
        Click("sounspack", shop.buyIAPs);
        Assert.Equal((250000, 2500), Wallet());
        Assert.Equal(1, PlayerPrefs.GetInt("buyAnyThing"));
        Assert.Same(SoundManager.instance.buyIAP, SoundManager.instance.audioSource.clip);

        // Together these two add 100000 coins and 1000 gems on top of the sous chef pack.
        shop.special();
        shop.special2();
        Assert.Equal((350000, 3500), Wallet());
    }

    [Fact]
    public void GemShopShowsPricesAndSellsOnlyWhatIsPaid()
    {
        var shop = Open(Scenes.GemShop());
        Assert.Equal(new[] { "0.99", "4.99", "9.99", "4.99", "9.99", "19.99" }, Texts(shop.arrayPriceText));

        Frames(1);
        Assert.Equal(Enumerable.Repeat("EUR", 6), Texts(shop.arrayCurrencyText));
        // Items 0 to 2 and 6 to 8 of the catalogue: the three gem packs, then the junior, master
        // and sous chef packs.
        Assert.Equal(new[] { "1.49", "2.49", "3.49", "7.49", "8.49", "9.49" }, Texts(shop.arrayPriceText));

        Assert.Contains("PaymentDeclined", Click("30Gems", shop.buyIAPs));
        Assert.Equal((0, 0), Wallet());

        // The 30Gems button buys the 45gems product and grants 45 gems.
        Store.Approve(Id + "45gems");
        Click("30Gems", shop.buyIAPs);
        Assert.Equal((0, 45), Wallet());
        Assert.Equal(1, PlayerPrefs.GetInt("buyAnyThing"));
    }

    [Fact]
    public void ProductTheStoreLacksIsNotBought()
    {
        // Removed before the shop opens, so approving it later still ends in the not-found
        // message.
        StoreCatalogue.products.Remove(Id + "masterchefpack");
        var shop = Open(Scenes.CoinShop());
        Frames(1);

        Store.Approve(Id + "masterchefpack");
        Assert.Contains("not found or is not available", Click("masterpack", shop.buyIAPs));
        Assert.Equal((0, 0), Wallet());
    }

    [Fact]
    public void WithNoInternetTheLifeShopAsksTheStoreForNothing()
    {
        Application.airplaneMode = true;
        var shop = Open(Scenes.LifeShop());
        // Without internet the life price label is still null after opening, and a click logs no
        // Purchasing line.
        Assert.Null(shop.lifePrice.text);
        Frames(1);

        Store.Approve(Id + "upgradelifes");
        Assert.DoesNotContain("Purchasing", Click("ButtonBuy", shop.buyIAPs));
        Assert.NotNull(GameObject.Find("PopupNoInternet"));
        Assert.Equal(0, PlayerPrefs.GetInt("Heart"));
    }

    [Fact]
    public void PaidLifeUpgradeGivesFiveLives()
    {
        var shop = Open(Scenes.LifeShop());
        Assert.Equal("2.99", shop.lifePrice.text);
        Assert.Equal("USD 1.99", shop.startPackPrice.text);
        Frames(1);
        // upgradelifes is catalogue item 10 (11.49) and beststarterpack item 9 (10.49); only the
        // starter label carries the currency code.
        Assert.Equal("11.49", shop.lifePrice.text);
        Assert.Equal("EUR 10.49", shop.startPackPrice.text);

        Store.Approve(Id + "upgradelifes");
        Click("ButtonBuy", shop.buyIAPs);
        Assert.Equal("5", shop.numberLife.text);
        Assert.False(shop.buttonBuy.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("Heart"));
        Assert.Equal("5", TopBarMap.instance.txtHeart.text);
    }

    [Fact]
    public void StarterPackFromTheLoseScreenGoesBackToTheMap()
    {
        GameManage.instance._gameLose.SetActive(true);
        var shop = Open(Scenes.LifeShop());
        Frames(1);

        Store.Approve(Id + "beststarterpack");
        Click("btnBuyStarterPack", shop.buyIAPs);
        Assert.Equal((4000, 25), Wallet());
        Assert.Equal(1, PlayerPrefs.GetInt("is_buy_starter_pack"));
        // Unity's bool conversion of a destroyed object is false, so this checks the shop was
        // destroyed before Map loaded.
        Assert.False(shop);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StarterPackShowsItsPriceAndGrantsOnce()
    {
        var pack = Open(Scenes.StarterPack());
        Assert.Equal("USD 1.99", pack.startPackPrice.text);
        Frames(1);
        Assert.Equal("EUR 10.49", pack.startPackPrice.text);

        // Unapproved, the pack declines and stays; only the approved buy below grants and destroys
        // it.
        Assert.Contains("PaymentDeclined", Output(() => { pack.buyIAPs(); Frames(2); }));
        Assert.Equal((0, 0), Wallet());

        Store.Approve(Id + "beststarterpack");
        pack.buyIAPs();
        Frames(2);
        Assert.Equal((4000, 25), Wallet());
        Assert.Equal(1, PlayerPrefs.GetInt("is_buy_starter_pack"));
        Assert.False(pack);
    }

    [Fact]
    public void RestoreIsNotSupportedOnAndroid()
    {
        var shop = Open(Scenes.GemShop());
        Frames(1);

        Assert.Contains("Not supported on this platform. Current = Android", Output(shop.RestorePurchases));
    }
}
