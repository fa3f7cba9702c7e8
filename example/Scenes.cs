/*
 * Builds in code the object trees that a scene would load, using the engine stub. Each screen's
 * GameObject is made inactive before its component is added, so no Awake runs until the caller
 * activates it. Its fields are then set directly, or through reflection where they are not public.
 * Children are added in a fixed order because Tile and Program read them back by index. Tile also
 * takes the popup that Popup returned.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the game's scenes hold. Each screen is made inactive first and
/// filled in as a scene is; the caller wakes it with SetActive(true).
/// </summary>
public static class Scenes
{
    /// <summary>Sets a serialized field, as the engine does when it loads a scene.</summary>
    static void Fill(object component, string field, object value)
    {
        // Looks the field up by name among the component type's public and non-public instance
        // fields; a name that matches none makes GetField return null, and SetValue then throws
        // NullReferenceException.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Setting parent appends to the parent's children list, so GetChild indices follow
        // creation order.
        child.transform.parent = parent.transform;
        return child;
    }

    static Text Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    static T Inactive<T>(string name) where T : Component, new()
    {
        var screen = new GameObject(name);
        // Deactivating before AddComponent keeps the engine stub from running Awake and OnEnable
        // now; they run when the caller calls SetActive(true).
        screen.SetActive(false);
        return screen.AddComponent<T>();
    }

    /// <summary>The objects that the screens call: sounds, event system, map top bar, end screens.</summary>
    public static void Common()
    {
        // These objects are active from creation, so each AddComponent runs Awake at once, before
        // the fields below are set; the EventSystem's OnEnable sets EventSystem.current, which
        // Program's clicks use.
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.buttonClick = new AudioClip { name = "ButtonClick" };
        sound.buttonClosed = new AudioClip { name = "ButtonClosed" };
        sound.buyIAP = new AudioClip { name = "BuyIAP" };
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var topBar = new GameObject("TopBarMap").AddComponent<TopBarMap>();
        topBar.txtHeart = Label(topBar.gameObject, "Heart");
        var manage = new GameObject("GameManage").AddComponent<GameManage>();
        manage._gameWin = Child(manage.gameObject, "GameWin");
        manage._gameWin.SetActive(false);
        manage._gameLose = Child(manage.gameObject, "GameLose");
        manage._gameLose.SetActive(false);
        // GameLost sits on the inactive GameLose child, so its Awake, and with it
        // GameLost.intance, waits until that child is activated.
        manage._gameLose.AddComponent<GameLost>();
    }

    public static SetInfoProduct4 Popup()
    {
        var popup = Inactive<SetInfoProduct4>("PopupInfo");
        popup.nameItem = Label(popup.gameObject, "Name");
        // Name is child 0 and txt1 to txt4 are children 1 to 4; Tile reads the latter by those
        // indices.
        for (int i = 1; i <= 4; i++) Label(popup.gameObject, "txt" + i);
        return popup;
    }

    /// <summary>An upgrade tile; levels names its field of level pictures, such as "BurritoLv".</summary>
    public static DragProductUpgrade4 Tile(Product_Type4 type, int idProduct, string levels, SetInfoProduct4 popup)
    {
        // The children end up as 0 to 4 level pictures, 5 Upgrading, 6 Lock, 7 Price and 8
        // PriceAll.
        var tile = Inactive<DragProductUpgrade4>(type.ToString());
        var pictures = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            pictures[i] = Child(tile.gameObject, levels + i);
            pictures[i].SetActive(false);
        }
        Child(tile.gameObject, "Upgrading").SetActive(false);
        Fill(tile, levels, pictures);
        Fill(tile, "iconLock", Child(tile.gameObject, "Lock"));
        tile.objPrice = Child(tile.gameObject, "Price");
        tile.objPrice.AddComponent<Image>();
        Fill(tile, "txtPrice", Label(tile.objPrice, "Coin"));
        tile.objPriceAll = Child(tile.gameObject, "PriceAll");
        tile.objPriceAll.AddComponent<Image>();
        Fill(tile, "txtPriceCoin", Label(tile.objPriceAll, "Coin"));
        Fill(tile, "txtPriceGem", Label(tile.objPriceAll, "Gem"));
        // Every tile gets the same four popup labels, so all tiles write to one shared set of
        // popup texts.
        for (int i = 1; i <= 4; i++) Fill(tile, "txt" + i, popup.transform.GetChild(i).GetComponent<Text>());
        tile.enalbe = new Sprite { name = "Enabled" };
        tile.disable = new Sprite { name = "Disabled" };
        tile.popupInfo = popup.gameObject;
        tile.idProduct = idProduct;
        tile._type4 = type;
        return tile;
    }

    /// <summary>
    /// Needs at least six button names, one per price slot; with fewer, buttons[i] throws
    /// IndexOutOfRangeException, and names past the sixth are ignored.
    /// </summary>
    static T Shop<T>(params string[] buttons) where T : Component, new()
    {
        var shop = Inactive<T>(typeof(T).Name);
        var currencies = new Text[6];
        var prices = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            var button = Child(shop.gameObject, buttons[i]);
            currencies[i] = Label(button, "Currency");
            prices[i] = Label(button, "Price");
        }
        // LifeShop also makes a btnBuyStarterPack child, so GameObject.Find by that name returns
        // the earliest created one that is active.
        Child(shop.gameObject, "btnBuyStarterPack");
        Fill(shop, "arrayCurrencyText", currencies);
        Fill(shop, "arrayPriceText", prices);
        return shop;
    }

    public static IAPManager CoinShop()
    {
        // juniorpack, masterpack and sounspack are also gem-shop names, so GameObject.Find on them
        // returns this shop's button while both shops are active, as it was created first.
        return Shop<IAPManager>("500Coins", "3000Coins", "6000Coins", "juniorpack", "masterpack", "sounspack");
    }

    public static IAPManagerGem GemShop()
    {
        return Shop<IAPManagerGem>("5Gems", "30Gems", "60Gems", "juniorpack", "masterpack", "sounspack");
    }

    /// <summary>The extra-lives shop, with the starter-pack offer of the lose screen.</summary>
    public static IAPManagerBuyLife LifeShop()
    {
        var shop = Inactive<IAPManagerBuyLife>("LifeShop");
        shop.buttonBuy = Child(shop.gameObject, "ButtonBuy");
        shop.lifePrice = Label(shop.buttonBuy, "Price");
        shop.lifeCurrency = Label(shop.buttonBuy, "Currency");
        shop.numberLife = Label(shop.gameObject, "Lives");
        shop.startPackPrice = Label(Child(shop.gameObject, "btnBuyStarterPack"), "Price");
        return shop;
    }

    public static IAPManagerStarterPack StarterPack()
    {
        var pack = Inactive<IAPManagerStarterPack>("StarterPack");
        pack.startPackPrice = Label(pack.gameObject, "Price");
        return pack;
    }

    public static RatingManager Rate()
    {
        var rate = Inactive<RatingManager>("Rate");
        rate.TextRate = Label(rate.gameObject, "Text");
        return rate;
    }

    public static Immortal SoundSwitch(AudioMixer mixer)
    {
        var sound = Inactive<Immortal>("Immortal");
        // The caller's mixer goes into the private field, so the caller can read back whatever
        // floats are set on it.
        Fill(sound, "_audioMixed", mixer);
        return sound;
    }

    public static MyCrossPromote CrossPromote()
    {
        var cross = Inactive<MyCrossPromote>("CrossPromote");
        cross.Cross1 = Child(cross.gameObject, "Cross1");
        cross.Cross2 = Child(cross.gameObject, "Cross2");
        cross.Cross3 = Child(cross.gameObject, "Cross3");
        cross.Butt2 = Child(cross.gameObject, "Butt2");
        cross.Butt3 = Child(cross.gameObject, "Butt3");
        return cross;
    }
}
