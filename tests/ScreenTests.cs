/*
 * Drives the rate, sound-switch and cross-promotion screens through their public methods and
 * checks the PlayerPrefs, mixer values, audio clips and console output they leave behind. Each
 * test builds its screen through Scenes on a freshly reset game and activates it before calling
 * it.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class ScreenTests : Play
{
    /// <summary>
    /// Reward plist the rate screen reads from KEY_CONTENT_PLIST: 5 gems as an integer and 100
    /// coins written as a string, and the first test expects both to reach the wallet.
    /// </summary>
    const string Rewards = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict>"
        + "<key>numberGemReward</key><integer>5</integer><key>numberCoinReward</key><string>100</string></dict></plist>";

    static RatingManager OpenRate(bool fromStand)
    {
        // The stand flag and both texts are set before Scenes.Rate builds the screen and it is
        // activated, and the tests then find TextRate filled from rateText or rateTextStand.
        RatingManager.showRateStand = fromStand;
        PlayerPrefs.SetString("rateText", "Enjoying the game? Rate it for a reward!");
        PlayerPrefs.SetString("rateTextStand", "Rate us!");
        PlayerPrefs.SetString("KEY_CONTENT_PLIST", Rewards);
        var rate = Scenes.Rate();
        rate.gameObject.SetActive(true);
        return rate;
    }

    [Fact]
    public void RatingAfterAGameGrantsThePlistRewards()
    {
        var rate = OpenRate(false);
        Assert.Equal("Enjoying the game? Rate it for a reward!", rate.TextRate.text);

        var output = Output(rate.SendRate);
        Assert.Equal((100, 5), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Gem")));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.restaurantgame", output);
        Assert.Equal(1, PlayerPrefs.GetInt("isAlreadyRateGame"));
        Assert.Same(SoundManager.instance.buttonClosed, SoundManager.instance.audioSource.clip);
        Assert.True(rate.gameObject.activeSelf);

        // SendRate leaves the screen active, and it is hidden and scaled to zero only once the
        // next frame runs.
        Frames(1);
        Assert.False(rate.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, rate.transform.localScale);
    }

    [Fact]
    public void RatingFromTheStandGrantsNothing()
    {
        var rate = OpenRate(true);
        Assert.Equal("Rate us!", rate.TextRate.text);

        rate.SendRate();
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Gem")));
        Assert.Equal(1, PlayerPrefs.GetInt("isAlreadyRateGame"));
    }

    [Fact]
    public void ClosingTheRateOverTheWinScreenGoesOnWithTheWin()
    {
        GameManage.instance._gameWin.SetActive(true);
        var rate = OpenRate(false);

        rate.closeRate();
        Frames(1);
        Assert.False(rate.gameObject.activeSelf);
        Assert.True(GameManage.instance._gameWin.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("isAlreadyRateGame"));
    }

    [Fact]
    public void SoundSwitchSetsTheMixer()
    {
        var mixer = new AudioMixer();
        // The mixer starts muted at -80, so reading 0 right after activation shows the switch
        // applied its setting when enabled.
        mixer.SetFloat("isSound", -80f);
        var sound = Scenes.SoundSwitch(mixer);
        sound.gameObject.SetActive(true);
        Assert.True(mixer.GetFloat("isSound", out var on) && on == 0f);

        sound.MuteSound();
        Assert.True(mixer.GetFloat("isSound", out var muted) && muted == -80f);
        sound.UnmuteSound();
        Assert.True(mixer.GetFloat("isSound", out var unmuted) && unmuted == 0f);
    }

    [Fact]
    public void CrossPromotionOpensItsStorePages()
    {
        // With airplaneMode on, one frame after activation is enough for this screen to raise
        // PopupNoInternet.
        Application.airplaneMode = true;
        var cross = Scenes.CrossPromote();
        cross.gameObject.SetActive(true);
        Frames(1);
        Assert.NotNull(GameObject.Find("PopupNoInternet"));

        // Each cross call writes one line, and the text after id= is the store id it opens; cross2
        // and cross3 open the same one.
        var output = Output(() => { cross.cross1(); cross.cross2(); cross.cross3(); });
        Assert.Equal(new[] { "com.renvevan.kitchenchefcookinggamescraze", "com.renvevan.cookingkitchenchef", "com.renvevan.cookingkitchenchef" },
            System.Array.ConvertAll(output.Trim().Split('\n'), line => line.Substring(line.IndexOf("id=") + 3)));
    }
}
