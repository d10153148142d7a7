/*
 * Starts Unity Ads and Google Mobile Ads and serves three kinds of ads. Interstitials are loaded
 * by request_inter, armed by show_inter when the session count is a multiple of ad_frequency, and
 * shown from Update once loaded. A saved "no_interstitial_ad" preference turns interstitials off
 * across launches. Rewarded videos on the "rewardedVideo" placement either revive the player
 * through GameManager or add the saved free-coin reward and log an analytics event. RequestBanner
 * loads a bottom banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour {

	/// <summary>
	/// show_inter divides by this value, so it must not be zero; with 3, sessions 3, 6 and 9 arm an
	/// ad.
	/// </summary>
	public int ad_frequency;
    public GameManager gm;
    public bool no_interstitial_ad = false;
	private InterstitialAd interstitial;
	public bool showing = false;
    /// <summary>
    /// A value of 1 means an interstitial is waiting to be shown, and 0 means idle.
    /// </summary>
    public int state;
    private string admobInterstitialID;
    private string UnityAd;
    private string admobAppID;
    public BannerView bannerView;

	void Start () {
        if (PlayerPrefs.GetInt("no_interstitial_ad", 0) == 1) {
            no_interstitial_ad = true;
            log("ADS : Interstitial ad disabled");
        }
        admobAppID = "YOUR_ADMOB_APP_ID";
        admobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        UnityAd = "YOUR_UNITY_ADS_GAME_ID";
        // The true argument starts Unity Ads in test mode.
        Advertisement.Initialize(UnityAd, true);
        MobileAds.Initialize(admobAppID);
	}

    void Update() {
		// Polls every frame while armed. inter_routine reads the interstitial, so request_inter
		// must run before show_inter.
		if (state == 1) {
			StartCoroutine(inter_routine());
		}
    }
    
    public void request_inter() {
        if (!no_interstitial_ad) {
            AdRequest request = new AdRequest.Builder().Build();
            // Only one InterstitialAd is ever created; later calls just load a new ad into it.
            if (interstitial == null) {
                interstitial = new InterstitialAd(admobInterstitialID);
            }
            interstitial.LoadAd(request);
        }
    }

    public void show_inter(int gamesession) {
        if (gamesession % ad_frequency == 0 && !no_interstitial_ad) {
            state = 1;
        }
    }

    public void stop_inter() {
        state = 0;
        StopCoroutine(inter_routine());
    }

    public IEnumerator inter_routine() {
        // If the ad has not loaded, the routine waits and ends with state still 1, so Update tries
        // again.
        if(!interstitial.IsLoaded()) {
            log("inter wait for sec");
            yield return new WaitForSeconds(1);
        }
        else {
            interstitial.Show();
            state = 0;
        }
    }

    public void disable_interstitial() {
        no_interstitial_ad = true;
        PlayerPrefs.SetInt("no_interstitial_ad", 1);
        PlayerPrefs.Save();
        log("ADS : Interstitial ad disabled");
    }

    public bool isReviveAdReady() {
        // This checks the placement that showReviveAd plays.
        return Advertisement.IsReady("rewardedVideo");
    }

    public void showReviveAd() {
        if (Advertisement.IsReady("rewardedVideo")) {
            ShowOptions options = new ShowOptions();
            options.resultCallback += ReviveAdResultCallback;
            Advertisement.Show("rewardedVideo", options);
        }
        // This is set even when no video was shown; only the result callback clears it.
        showing = true;
    }

    private void ReviveAdResultCallback(ShowResult result) {
        log("ReviveCallback:" + result);
        showing = false;
        // A skipped video still revives the player; only other results, such as Failed, end the
        // game.
        if (result == ShowResult.Finished || result == ShowResult.Skipped) {
            gm.reviveAfterAds();
        }
        else {
            Debug.Log("Somethings bad happened. Abort revive");
            gm.LoadGameOver();
        }
    }

    public void showRewardedAd() {
        if (Advertisement.IsReady("rewardedVideo")) {
            ShowOptions options = new ShowOptions();
            options.resultCallback += RewardedAdResultCallback;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void RewardedAdResultCallback(ShowResult result) {
        if (result == ShowResult.Finished || result == ShowResult.Skipped) {
            // The reward is read from preferences and is 0 when unset.
            gm.coins += PlayerPrefs.GetInt("freecoins_reward", 0);
            gm.ev.throwevent("Watch_Free_Coins");
        }
        else {
            Debug.Log("No award given. Result was :: " + result);
        }
    }

    public void log(string s) {
        Debug.Log(s);
    }

    public void RequestBanner() {
        string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
        // Each call creates a new standard-size banner anchored at the bottom.
        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
}
