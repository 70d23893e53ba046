/*
 * Runs a non-skippable Appodeal video reward flow and shares its state with the rest of the game
 * through GLOBAL. Start initializes and caches the video, and Update raises
 * GLOBAL.isVideoAdIsLoaded once the video is ready. The popup buttons lead to
 * ShowVideoADAfterDelay, which hides the prompt, shows the video and registers this component as
 * the listener. When the video finishes, req builds a server request, and
 * GLOBAL.startingToShowVideoAdOnMachineLoad decides which one. Its reply is parsed, and on the
 * regular path the reward popup opens and the active machine's credit display is refreshed. A load
 * failure turns the prompt popup into an error notice.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;

public class AdvertisingExtention : MonoBehaviour, INonSkippableVideoAdListener {

    public GameObject popUp;
    public GameObject videoADText;
    public GameObject btnADText;
    public GameObject btn;
    public GameObject rewardPopup;

    /// <summary>
    /// Builds the query strings for both reward requests and parses the server replies, so the two
    /// server coroutines share one instance.
    /// </summary>
    POSTReqest req = new POSTReqest();

    private void OnEnable()
    {
        // Hiding both popups on every enable means the component always starts with neither the
        // prompt nor the reward visible.
        popUp.SetActive(false);
        rewardPopup.SetActive(false);
    }

    void Start ()
    {
        // Auto caching is off, so a video is cached only by the explicit cache calls here and
        // after each finished video.
        Appodeal.setAutoCache(1, false);
        string appKey = "YOUR_APPODEAL_APP_KEY";
        Appodeal.disableLocationPermissionCheck();
        Appodeal.initialize(appKey, Appodeal.NON_SKIPPABLE_VIDEO);
        Appodeal.cache(Appodeal.NON_SKIPPABLE_VIDEO);
        Appodeal.setLogging(true);
	}

	void Update ()
    {
        // Checking the flag first keeps the log to the moment the video becomes ready rather than
        // every frame.
        if (!GLOBAL.isVideoAdIsLoaded && Appodeal.isLoaded(Appodeal.NON_SKIPPABLE_VIDEO))
        {
            GLOBAL.isVideoAdIsLoaded = true;

            Debug.Log("Video Loaded");
        }
    }

    public void ShowVideoAdPopup()
    {
        //send analytics for free credits (ad) button click
        var analytics = "FreeCreditsButtonClicked";
        var analyticsData = new Dictionary<string, object>
                {
                    { "UserID", SystemInfo.deviceUniqueIdentifier },
                };

        Analytics.CustomEvent(analytics, analyticsData);

        // The text is reset on every prompt because the failure handler writes its error message
        // into the same label.
        videoADText.GetComponent<TextMeshPro>().text = "Would you like to watch a video\n and earn coins?";
        popUp.SetActive(true);
    }

    public void ShowVideoAd()
    {
        //send analytics to server for show video ad button click
        var analytics = "ShowVideoADButtonClicked";
        var analyticsData = new Dictionary<string, object>
                {
                    { "UserID", SystemInfo.deviceUniqueIdentifier },
                };

        Analytics.CustomEvent(analytics, analyticsData);

        // The 0.2 second delay in the coroutine runs before the prompt is hidden and the video is
        // shown.
        StartCoroutine(ShowVideoADAfterDelay());

        Debug.Log("Video showing");
    }

    /// <summary>
    /// Skips analytics; which reward request follows depends on
    /// GLOBAL.startingToShowVideoAdOnMachineLoad as set outside this class.
    /// </summary>
    public void ShowVideoAdOnMachineLoads()
    {
        StartCoroutine(ShowVideoADAfterDelay());
    }

    public void ClosePopUp()
    {
        // Restores the label and collider that onNonSkippableVideoFailedToLoad changed, so the
        // prompt works again next time.
        btnADText.GetComponent<TextMeshPro>().text = "Watch now";

        btn.GetComponent<BoxCollider>().enabled = true;
        
        popUp.SetActive(false);

        rewardPopup.SetActive(false);
    }

    IEnumerator ShowVideoADAfterDelay()
    {
        yield return new WaitForSeconds(0.2f);
        popUp.SetActive(false);
        Appodeal.show(Appodeal.NON_SKIPPABLE_VIDEO);
        // Registers this component for the video callbacks, including onNonSkippableVideoFinished,
        // which starts the reward request.
        Appodeal.setNonSkippableVideoCallbacks(this);
    }

    public void onNonSkippableVideoLoaded()
    {
    }

    public void onNonSkippableVideoFailedToLoad()
    {
        var analytics = "VideoAd";
        var analyticsData = new Dictionary<string, object>()
                {
                    { "Showed", false }
                };
        Analytics.CustomEvent(analytics, analyticsData);

        // Clearing the flag after a failure sends a later manual watch down the regular reward
        // path.
        GLOBAL.startingToShowVideoAdOnMachineLoad = false;

        videoADText.GetComponent<TextMeshPro>().text = "Failed to load video.\n Try again later.";
        btnADText.GetComponent<TextMeshPro>().text = "OK";
        // The button stays unclickable until ClosePopUp turns its collider back on.
        btn.GetComponent<BoxCollider>().enabled = false;
       
        popUp.SetActive(true);
    }

    public void onNonSkippableVideoShown()
    {
    }

    public void onNonSkippableVideoFinished()
    {
        //send analytics to server for from when to show ad
        var analytics = "VideoAd";
        var analyticsData = new Dictionary<string, object>
                {
                    { "Showed", true }
                };

        Analytics.CustomEvent(analytics, analyticsData);

        // Zeroing ADcoins means the reward popup shows 0 unless parsing the reply changes it, and
        // coinsBefore records the credit total before the reward.
        GLOBAL.ADcoins = 0;
        GLOBAL.coinsBefore = GLOBAL.totalCredit;
        if (GLOBAL.startingToShowVideoAdOnMachineLoad == true)
        {
            StartCoroutine(SendToServerMachineVideoShowed(req.SerGetReq(req.UserOnMachineAdshow())));
            GLOBAL.startingToShowVideoAdOnMachineLoad = false;
        }
        else
            StartCoroutine(WaitReward(req.SerGetReq(req.UserAdshow())));

        // Because auto caching is off, the next video has to be cached here for a later show.
        Appodeal.cache(Appodeal.NON_SKIPPABLE_VIDEO);
    }

    public void onNonSkippableVideoClosed()
    {
    }

    IEnumerator WaitReward(string data)
    {
        // The request is a GET to GLOBAL.url_srv plus the query string, and a null error after the
        // yield counts as success.
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            rewardPopup.transform.GetChild(0).GetComponent<TextMeshPro>().text = GLOBAL.ADcoins + string.Empty;

            rewardPopup.SetActive(true);

            GLOBAL.isVideoADwasShowed = true;

            //display coins for video
            ShowCoins();
        }
        else
        {
            // On a network error only the NoConnect notice appears, with no reward popup and no
            // coin refresh.
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
        }

    }

    /// <summary>
    /// Same request pattern as WaitReward, but the reply is only parsed, with no popup or coin
    /// display.
    /// </summary>
    IEnumerator SendToServerMachineVideoShowed(string data)
    {
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
        }
        else
        {
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
        }

    }


    void ShowCoins()
    {
        // For example, theme 3 refreshes SlotMachine7 and theme 0 uses ThemeManager's bonus
        // display, while 6, 7 or any unlisted value does nothing.
        switch (GLOBAL.selectedTheme)
        {
            case 1:
                SlotMachine1.instance.DisplayCreditLvlUp();
                break;
            case 2:
                SlotMachine5.instance.DisplayCreditLvlUp();
                break;
            case 3:
                SlotMachine7.instance.DisplayCreditLvlUp();
                break;
            case 4:
                SlotMachine4.instance.DisplayCreditLvlUp();
                break;
            case 5:
                SlotMachine2.instance.DisplayCreditLvlUp();
                break;
            case 8:
                SlotMachineFruit.instance.DisplayCreditLvlUp();
                break;
            case 0:
                ThemeManager.instance.DisplayCreditBonus();
                break;
        }
    }
}
