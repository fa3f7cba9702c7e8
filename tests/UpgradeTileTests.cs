/*
 * Checks how an upgrade tile shows an item's level, its next rank's prices and its lock, and how a
 * tap or a click fills the shared item popup. Each test stores the item's level under its
 * PlayerPrefs key, builds the tile with Scenes.Tile and activates it. GameSetting.Num_Levels
 * decides whether the tile is locked, and updateState redraws it after either value changes.
 * Prices come from the UpgradeRestaurant4 table of a SQLite database copied into
 * persistentDataPath on first run, or from the file PATH_DATABASE names while that file exists.
 */
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTileTests : Play
{
    /// <summary>
    /// Field initializers run before the Play constructor, so this popup is built before that
    /// constructor clears PlayerPrefs and calls Scenes.Common.
    /// </summary>
    readonly SetInfoProduct4 popup = Scenes.Popup();

    DragProductUpgrade4 Tile(Product_Type4 type, int idProduct, string levels, string levelKey, int level)
    {
        // The level is stored before the tile is built and activated, which is when these tests
        // find it shown.
        PlayerPrefs.SetInt(levelKey, level);
        var tile = Scenes.Tile(type, idProduct, levels, popup);
        tile.gameObject.SetActive(true);
        return tile;
    }

    static bool[] Pictures(DragProductUpgrade4 tile)
    {
        var shown = new bool[5];
        // Children 0 to 4 are the level pictures; the tests use child 5 as the busy marker and
        // child 6 as the lock.
        for (int i = 0; i < 5; i++) shown[i] = tile.transform.GetChild(i).gameObject.activeSelf;
        return shown;
    }

    static string Price(GameObject panel, int label) => panel.transform.GetChild(label).GetComponent<Text>().text;

    static bool Locked(DragProductUpgrade4 tile) => tile.transform.GetChild(6).gameObject.activeSelf;

    [Fact]
    public void TileShowsItsLevelTheNextRanksPricesAndTheLock()
    {
        GameSetting.Num_Levels = 1;
        var tile = Tile(Product_Type4.Burrito, 5, "BurritoLv", "R4_BurritoUp", 1);

        Assert.Equal(new[] { true, false, false, false, false }, Pictures(tile));
        Assert.True(tile.objPriceAll.activeSelf);
        Assert.False(tile.objPrice.activeSelf);
        // At level 1 the tile shows rank 2's prices, which the stored-path test confirms by
        // changing only rank 2's row.
        Assert.Equal("300", Price(tile.objPriceAll, 0));
        Assert.Equal("5", Price(tile.objPriceAll, 1));
        Assert.True(Locked(tile));
        Assert.Equal("Disabled", tile.objPriceAll.GetComponent<Image>().sprite.name);

        GameSetting.Num_Levels = 2;
        tile.updateState();
        Assert.False(Locked(tile));
        Assert.Equal("Enabled", tile.objPrice.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PansShowEachOwnedPanAndACoinOnlyPrice()
    {
        GameSetting.Num_Levels = 2;
        var tile = Tile(Product_Type4.Pan_Taco, 2, "Pan_TacoLv", "R4_Pan2Up", 1);

        Assert.Equal(new[] { true, false, false, false, false }, Pictures(tile));
        Assert.True(tile.objPrice.activeSelf);
        Assert.False(tile.objPriceAll.activeSelf);
        Assert.Equal("150", Price(tile.objPrice, 0));
        Assert.False(Locked(tile));

        PlayerPrefs.SetInt("R4_Pan2Up", 2);
        tile.updateState();
        // Pans keep each owned pan in view, so level 2 shows pictures 0 and 1, while the taco
        // below shows only its current one.
        Assert.Equal(new[] { true, true, false, false, false }, Pictures(tile));
    }

    [Fact]
    public void TacoShowsOnlyItsCurrentLevel()
    {
        var tile = Tile(Product_Type4.Taco, 6, "TacoLv", "R4_TacoUp", 2);

        Assert.Equal(new[] { false, true, false, false, false }, Pictures(tile));
    }

    [Fact]
    public void TopLevelHidesBothPrices()
    {
        var tile = Tile(Product_Type4.Burrito, 5, "BurritoLv", "R4_BurritoUp", 3);

        Assert.Equal(new[] { false, false, true, false, true }, Pictures(tile));
        Assert.False(tile.objPrice.activeSelf);
        Assert.False(tile.objPriceAll.activeSelf);
    }

    [Theory]
    [InlineData(Product_Type4.Pan_Burrito, 1, "Pan_BurritoLv", "R4_Pan1Up", 400, 30, "Burrito Pan")]
    [InlineData(Product_Type4.Burrito, 5, "BurritoLv", "R4_BurritoUp", 1200, 90, "Burrito")]
    [InlineData(Product_Type4.Coke, 11, "CokeLv", "R4_CokeUp", 2400, 180, "Coke")]
    [InlineData(Product_Type4.MachineNacho, 15, "MachineNachoLv", "R4_MachineNachoUp", 3200, 240, "Nacho Machine")]
    public void TapAndClickFillThePopupAlike(Product_Type4 type, int idProduct, string levels, string levelKey, int price, int next, string name)
    {
        // Every other item's level is 0, so a click that reads another item's level shows other values.
        foreach (var field in typeof(GameSetting).GetFields().Where(field => field.FieldType == typeof(int))) field.SetValue(null, 0);
        // Keeps the tile unlocked so both the tap and the click can reach the popup.
        GameSetting.Num_Levels = 17;
        var tile = Tile(type, idProduct, levels, levelKey, 2);
        string Labels() => string.Join(" ", new[] { 1, 2, 3, 4 }.Select(i => popup.transform.GetChild(i).GetComponent<Text>().text));

        tile.OnPointerDown(null);
        Assert.True(popup.gameObject.activeSelf);
        var tapped = (popup._price, popup._priceGem, popup.idProductItem, popup.setNew, popup.nameItem.text, popup._typeName, Labels());
        // Item7 is compared with itself, so the tap only records the label texts, which the click
        // must then match.
        Assert.Equal((price, 0, idProduct, next, name, type, tapped.Item7), tapped);

        // Setting these to -1 shows whether ClickItem writes them again instead of leaving the
        // tap's values in place.
        popup._priceGem = popup.setNew = -1;
        tile.ClickItem();
        Assert.Equal(tapped, (popup._price, popup._priceGem, popup.idProductItem, popup.setNew, popup.nameItem.text, popup._typeName, Labels()));
    }

    [Fact]
    public void LockedOrBusyTileOpensNothing()
    {
        GameSetting.Num_Levels = 1;
        var locked = Tile(Product_Type4.Burrito, 5, "BurritoLv", "R4_BurritoUp", 1);
        locked.OnPointerDown(null);
        locked.ClickItem();
        Assert.False(popup.gameObject.activeSelf);

        GameSetting.Num_Levels = 5;
        locked.updateState();
        // The tile is unlocked now, so child 5 alone must keep the tap from opening the popup.
        locked.transform.GetChild(5).gameObject.SetActive(true);
        locked.OnPointerDown(null);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void FirstRunCopiesTheDatabaseOutOfThePackage()
    {
        var copy = Path.Combine(Application.persistentDataPath, GameConstan.dataName);
        // With the copy deleted, building the next tile must copy the database out again before
        // reading its price.
        File.Delete(copy);

        var tile = Tile(Product_Type4.Burrito, 5, "BurritoLv", "R4_BurritoUp", 1);

        Assert.True(File.Exists(copy));
        Assert.Equal("300", Price(tile.objPriceAll, 0));
    }

    [Fact]
    public void StoredDatabasePathWinsWhileItsFileExists()
    {
        var tile = Tile(Product_Type4.Burrito, 5, "BurritoLv", "R4_BurritoUp", 1);
        var stored = Path.Combine(Path.GetTempPath(), "stored-" + GameConstan.dataName);
        File.Copy(Path.Combine(Application.persistentDataPath, GameConstan.dataName), stored, true);
        using (var db = new SqliteConnection("URI=file:" + stored))
        {
            db.Open();
            // Rank 2 is the row a level-1 burrito (IdProduct 5) shows, so 999 appears only if the
            // tile reads this stored copy.
            var update = new SqliteCommand("update UpgradeRestaurant4 set Price=@price where IdProduct=@id and Rank=@rank", db);
            update.Parameters.AddWithValue("@price", 999);
            update.Parameters.AddWithValue("@id", 5);
            update.Parameters.AddWithValue("@rank", 2);
            update.ExecuteNonQuery();
        }
        PlayerPrefs.SetString("PATH_DATABASE", stored);

        tile.updateState();
        Assert.Equal("999", Price(tile.objPriceAll, 0));

        // Once the stored file is gone the tile falls back to the copy in persistentDataPath and
        // shows 300 again.
        File.Delete(stored);
        tile.updateState();
        Assert.Equal("300", Price(tile.objPriceAll, 0));
    }
}
