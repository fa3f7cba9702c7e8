/*
 * Drives a rating popup. Each time it is enabled, it picks the prompt text from PlayerPrefs and,
 * unless the static showRateStand flag is set, reads gem and coin rewards from a plist stored in
 * PlayerPrefs. Closing or sending shrinks the popup, then deactivates it, and re-runs GameWin if
 * the win screen is active. Sending also grants the rewards, opens the store page and records that
 * the game was rated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PlistCS;

public class RatingManager : MonoBehaviour
{
    /// <summary>
    /// Static, so set it before the popup is enabled; true shows the alternate text and zero
    /// rewards.
    /// </summary>
    public static bool showRateStand = false;
    public Text TextRate;
    public int numberAddCoin = 0;
    public int NumberAddGem = 0;
    // Use this for initialization
    void OnEnable()
    {
        if (showRateStand == true)
        {
            TextRate.text = PlayerPrefs.GetString("rateTextStand");
            NumberAddGem = 0;
            numberAddCoin = 0;
        }
        else
        {
            TextRate.text = PlayerPrefs.GetString("rateText");
            // The stored plist must parse to a dictionary holding numberGemReward and
            // numberCoinReward, or the cast or int.Parse throws.
            Dictionary<string, object> dic = (Dictionary<string, object>)Plist.readPlistSource(PlayerPrefs.GetString("KEY_CONTENT_PLIST"));
            NumberAddGem = int.Parse(dic["numberGemReward"].ToString());
            numberAddCoin = int.Parse(dic["numberCoinReward"].ToString());
        }
    }

    void Start()
    {

    }
  
    void Update()
    {

    }
    public void closeRate()
    {
        // Estimated time keeps the 0.2 s shrink running even when timeScale is zero; deactivation
        // waits for it to finish.
        LeanTween.scale(gameObject, Vector3.zero, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
        if (GameManage.instance != null && GameManage.instance._gameWin.activeInHierarchy)
        {
            GameManage.instance.GameWin();
        }
        
    }
    public void SendRate()
    {
        GameConstan.AddGem(NumberAddGem);
        GameConstan.AddCoin(numberAddCoin);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.restaurantgame");
        PlayerPrefs.SetInt("isAlreadyRateGame", 1);
        LeanTween.scale(gameObject, Vector3.zero, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
        SoundManager.instance.SoundButtonClosed();
        if (GameManage.instance != null && GameManage.instance._gameWin.activeInHierarchy)
        {
            GameManage.instance.GameWin();
        }
    }

}
