/*
 * Keeps a single ad object alive across scene loads, sets up Unity Ads on start and shows rewarded
 * videos on request. Show results are passed on to Common as reward success or failure.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityEngine.Advertisements;

public class RewardAds : MonoBehaviour
{
    private bool testMode = false;
    private string androidRewardGameId = "YOUR_ANDROID_GAME_ID";
    private string iOSRewardGameId = "YOUR_IOS_GAME_ID";
    private string rewardGameId;

    public static RewardAds instance = null;

    /// <summary>
    /// The first instance becomes the shared one and survives scene changes; any later copy
    /// destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start always takes the Android game ID.
        rewardGameId = androidRewardGameId;
        InitUnityRewardAds();
    }

    /// <summary>
    /// Checks run in order: a missing ID, then an unsupported platform, then an existing
    /// initialization; only when all pass is Initialize called.
    /// </summary>
    private void InitUnityRewardAds()
    {
        if (string.IsNullOrEmpty(rewardGameId))
        {
            Debug.LogError("Failed to initialize Unity Reward Ads. Game ID is null or empty.");
        }
        else if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Reward Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Reward Ads is already initialized.");
        }
        else
        {
            Debug.Log(string.Format("Initialize Unity Reward Ads using Game ID {0} with Test Mode {1}.", rewardGameId, (testMode ? "enabled" : "disabled")));
            Advertisement.Initialize(rewardGameId, testMode);
        }
    }

    public void CallRewarded()
    {
        string zone = "rewardedVideo";
        ShowOptions options = new ShowOptions();

        options.resultCallback = HandleShowResult;


        // When the placement is not ready, nothing is shown and neither reward callback runs.
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
        else
        {
            Debug.Log("Unity Ads not ready !");
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched video grants the reward; skipped and failed shows both report
            // failure.
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded.");
                Common.RewardSuccess();
                break;

            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                Common.RewardFail();
                break;

            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                Common.RewardFail();
                break;
        }
    }
}
