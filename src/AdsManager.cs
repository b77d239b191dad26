/*
 * Wraps Unity Ads and keeps the first instance in the static Instance. It shows plain ads or
 * "rewardedVideo" ads. Callers set CompletionHandler before calling ShowRewardedAd;
 * HandleShowResult invokes it and leaves it set. WaitForAd counts games in PlayerPrefs
 * "inGameAdCounter" and shows a rewarded ad when the count reaches gamesAdLimit, unless "noads" is
 * 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using GalleNo;

public class AdsManager : MonoBehaviour
{
    [SerializeField]
    private int gamesAdLimit;

    public static AdsManager Instance;

    public Action CompletionHandler;

    private void Awake()
    {
        // A later copy destroys its own GameObject, so Instance keeps pointing at the first one.
        if (AdsManager.Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void ShowRandomAd()
    {
            // The int range gives 0 to 4, so only a roll of 4 shows an ad, a one-in-five chance.
            int pom = UnityEngine.Random.Range(0, 5);
            if (pom > 3)
            {
                ShowAd();
            }
    }
    // Reklama nagrade
    public void ShowRewardedAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }
    //Nagrada ad u menu
    public void ShowRewardedAdInMenu()
    {
        // The menu reward handler only clears itself.
        CompletionHandler = HandleRewardedAdInMenu;
        ShowRewardedAd();
    }
    void HandleShowResult(ShowResult result)
    {
        // Finished and Failed both run the handler; Skipped runs nothing.
        if (result == ShowResult.Finished)
        {
            CompletionHandler();
        }
        else if (result == ShowResult.Failed)
        {
            CompletionHandler();
        }
    }
    public void HandleRewardedAdInMenu()
    {
        CompletionHandler = null;
    }

    public bool RewardedAdsIsReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public void AdCounterAndPlayer()
    {
        StartCoroutine(WaitForAd(4f));
    }

    IEnumerator WaitForAd(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        int gamesPlayedWithoutAd = PlayerPrefs.GetInt("inGameAdCounter");
        Debug.Log("Games without ad: " + gamesPlayedWithoutAd);
        // Example: limit 5 with 4 stored becomes 5, an ad is shown and 5 is saved; the handler
        // resets the counter to 0 when the ad reports back.
        gamesPlayedWithoutAd++;
        if (gamesPlayedWithoutAd >= gamesAdLimit && PlayerPrefs.GetInt("noads") == 0)
        {
            CompletionHandler = () => { PlayerPrefs.SetInt("inGameAdCounter", 0); };
            ShowRewardedAd();
        }
        PlayerPrefs.SetInt("inGameAdCounter", gamesPlayedWithoutAd);
        if(PlayerPrefs.GetInt("noads") == 1)
        {
            // With "noads" set, the counter is held at 0.
            PlayerPrefs.SetInt("inGameAdCounter", 0);
        }
    }
}
