/*
 * Shows Unity Ads rewarded videos. One instance survives scene loads, Start initializes Unity Ads,
 * and CallRewarded passes a video's result to Common: Finished counts as a reward, and Skipped or
 * Failed count as a failure.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardAds : MonoBehaviour
{
    private string gameId = "YOUR_UNITY_GAME_ID";
    private bool testMode = true;
    private string placementId = "rewardedVideo";
    public static RewardAds instance;
    void Awake()
    {
        // The first instance is kept across scene loads; a copy made by a later load destroys its
        // own object.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        Advertisement.Initialize(gameId, testMode);
    }

    public bool IsUnityRewardAvailable()
    {
        return Advertisement.IsReady(placementId);
    }

    public void CallRewarded()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = result =>
        {
            if (result == ShowResult.Finished)
                Common.RewardSuccess();
            else
                Common.RewardFail();
        };
        Advertisement.Show(placementId, options);
    }
}
