/*
 * Holds game-wide constants, PlayerPrefs helpers and static shortcuts that forward sound, ad and
 * reward calls to the static instances of AudioPlay, Ads, RewardAds and AdmobRewardAds. CallReward
 * picks a reward provider from the parity of a stored reward count. RewardSuccess, which
 * AdmobRewardAds calls when a reward is earned, increments that count and passes 60 to
 * GameController's ExtraTime.
 */
using UnityEngine;

class INDEX
{
    public INDEX(int _i, int _j)
    {
        i = _i;
        j = _j;

    }

    public int i;
    public int j;
}

public class Common : MonoBehaviour
{

    public static int GetInt(string keyStr)
    {
        int val = 0;
        // A key that was never stored reads as 0, so every counter starts at zero.
        if (PlayerPrefs.HasKey(keyStr))
            val = PlayerPrefs.GetInt(keyStr);
        return val;
    }

    static public void SetInt(string keyStr, int val)
    {
        PlayerPrefs.SetInt(keyStr, val);
        // Saving right away keeps the value if the app quits before PlayerPrefs would write it.
        PlayerPrefs.Save();
    }


    public static int LETTER_ORDER = 22;
    public static float STD_SC = 0.8f;
    public static float C_SLIDE = 1.7f;

    public static string NUM_SUCCESS = "NUM_SUCCESS";
    public static string FIRST_PLAY = "FIRST_PLAY";
    public static string CURR_LEVEL = "CURR_LEVEL";
    public static int MAX_LEVEL = 136;
    public static float W_RATIO = 0.96f;
    public static float CENTER_R = 0.53f, CENTER_R2 = 0.57f;
    public static float TOPBAR_H = 80;

    public static string KEY_REWARD_COUNT = "REWARD_COUNT";
    public static string linkStr = "https://play.google.com/store/apps/details?id=com.example.wordsearch";

    public static Color32[] colors = new Color32[]{new Color32 (232, 74, 95, 240), new Color32 (255, 132, 124, 240),
        new Color32 (249, 212, 35, 240), new Color32 (167, 34, 110, 240), new Color32 (108, 91, 123, 240), new Color32 (53, 92, 125, 240),
        new Color32 (89, 79, 79, 255), new Color32 (84, 121, 128, 255), new Color32 (69, 173, 168, 255), new Color32 (157, 224, 173, 255),
        new Color32 (229, 252, 194, 255), new Color32 (252, 157, 154, 255), new Color32 (249, 205, 173, 255), new Color32 (200, 200, 169, 255),
        new Color32 (225, 245, 196, 255), new Color32 (237, 229, 116, 255), new Color32 (252, 145, 58, 255), new Color32 (47, 149, 153, 255)
    };

    public static Color32 colorBlur = new Color32(255, 255, 255, 119);
    public static void ClickSound()
    {
        // These sound shortcuts assume AudioPlay.instance already exists.
        AudioPlay.instance.PlayClick();
    }

    public static void RightSound()
    {
        AudioPlay.instance.PlayFound();
    }

    public static void FalseSound()
    {
        AudioPlay.instance.PlayTouch();
    }

    public static void Rate()
    {
        Application.OpenURL(linkStr);
    }

    public static void CreateAds()
    {
        // The ad shortcuts forward to Ads.instance, so each Show call needs its matching Create
        // call first.
        Ads.instance.RequestInterstitial();
    }
    public static void ShowAds()
    {
        Ads.instance.ShowInterstitial();
    }

    public static void CreateExtraAds()
    {
        Ads.instance.RequestExtraInterstitial();
    }
    public static void ShowExtraAds()
    {
        Ads.instance.ShowExtraInterstitial();
    }

    public static void CallReward()
    {
        int reward = GetInt(KEY_REWARD_COUNT);
        // With an even count, RewardAds is tried first and AdmobRewardAds only when it has nothing
        // available. With an odd count, AdmobRewardAds is used directly. For example, counts 0 and
        // 2 try RewardAds, while count 1 goes to AdmobRewardAds.
        if(reward % 2 == 0)
        {
            if (RewardAds.instance.IsUnityRewardAvailable())
            {
                RewardAds.instance.CallRewarded();
            }
            else
            {
                AdmobRewardAds.Inst.CallReward();
            }
        }
        else
        {
            AdmobRewardAds.Inst.CallReward();
        }
    }

    public static void RewardSuccess()
    {
        int reward = GetInt(KEY_REWARD_COUNT);
        // Read, increment and save: a stored 3 becomes 4, which flips the parity that the next
        // CallReward uses.
        reward++;
        SetInt(KEY_REWARD_COUNT, reward);
        GameController.Inst.ExtraTime(60);
    }
    public static void RewardFail()
    {

    }
}
