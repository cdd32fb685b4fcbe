/*
 * Holds game-wide constants, PlayerPrefs helpers and static forwarders to the sound and ad
 * singletons. Levels and counters are saved as ints under the KEY_ strings. CallReward alternates
 * between two rewarded ad providers using a saved counter, and RewardSuccess passes the reward on
 * to GameScene.
 */
using UnityEngine;

public class Common : MonoBehaviour
{
    public static int MAX_LEVEL = 118;

    public static string KEY_CURR_LEVEL = "CURR_LEVEL";
    public static string KEY_MAX_REACH_LEVEL = "MAX_REACH_LEVEL";
    public static string KEY_ADS_SHOW_COUNT = "ADS_SHOW_COUNT";
    public static string KEY_REWARD_COUNT = "REWARD_COUNT";

    public static int CELL_ZORDER = 10;
    public static int EXTRA_TIME = 30;

    public static int ADS_SHOW_COUNT = 0;

    public static void SetInt(string keyStr, int val)
    {
        PlayerPrefs.SetInt(keyStr, val);
        // Save writes to disk on each set rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public static int GetInt(string keyStr)
    {
        // Keys never saved read as 0, so a fresh install starts at level 0 with zero counts.
        int ret = 0;

        if (PlayerPrefs.HasKey(keyStr))
        {
            ret = PlayerPrefs.GetInt(keyStr);
        }

        return ret;
    }

    public static string androidURL = "https://play.google.com/store/apps/details?id=com.example.wordgame";

    public static void Rate()
    {
        Application.OpenURL(androidURL);
    }

    #region audio
    public static void ClickSound()
    {
        AudioPlay.Inst.PlayClick();
    }


    public static void AlertSound()
    {
        AudioPlay.Inst.PlayAlert();
    }

    public static void AlertDisappearSound()
    {
        AudioPlay.Inst.PlayDisappear();
    }

    #endregion

    #region admob
    // reward related


    public static void CallReward()
    {
        int rewardCount = GetInt(KEY_REWARD_COUNT);

        // Even counts go to RewardAds and odd ones to AdmobRewardedAds; for example counts 0, 1, 2
        // pick RewardAds, AdMob, RewardAds.
        if (rewardCount % 2 == 0)
        {
            RewardAds.instance.CallRewarded();
        }
        else
        {
            AdmobRewardedAds.Inst.CallAdmobReward();
        }

        // The counter is saved after each call, so the alternation carries on across restarts.
        SetInt(KEY_REWARD_COUNT, rewardCount + 1);
    }

    public static void RewardSuccess()
    {
        GameScene.Inst.RewardSuccess();
    }

    public static void RewardFail()
    {
    }

    //inter ADS
    public static void ShowAds()
    {
        Ads.Inst.ShowInter0();
    }

    #endregion


    #region Banner
    public static void HideBanner()
    {
        Ads.Inst.HideBanner();
    }

    public static void ShowBanner()
    {
        Ads.Inst.ShowBanner();
    }

    public static void CreateAds()
    {
        Ads.Inst.RequestInter0();
    }

    #endregion



    /// <summary>
    /// Six fully opaque RGB colors, alpha 255 each.
    /// </summary>
    public static Color32[] lrColors = new Color32[]
    {
        new Color32(161,190,149,255),
        new Color32(226,223,162,255),
        new Color32(146,170,199,255),
        new Color32(237,87,82,255),
        new Color32(175,68,37,255),
        new Color32(102,46,28,255)
    };














}
