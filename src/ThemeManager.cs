/*
 * Drives the theme-selection lobby. On enable it requests login and shop data from the main
 * server, and on start it requests tournament standings; each reply is handled by a coroutine that
 * parses it with the shared req object and then redraws coins, level, popups or standings. Every
 * frame it sets each theme tile's lock state from the player's level, and it turns a fast
 * horizontal swipe into a slide of the six tiles between two pages. A four-hour bonus countdown is
 * kept in PlayerPrefs as DateTime.ToBinary text and redrawn once a second by a coroutine that
 * restarts itself. Tapping an open theme sets GLOBAL.selectedTheme and loads the machine scene,
 * after a video ad when the machine-load ad counter is positive.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Analytics;
using AppodealAds.Unity.Api;
/// <summary>
/// Handles main menu screen functionalities and interactions.
/// </summary>
public class ThemeManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to this component, assigned in OnEnable rather than Awake, so it stays unset
    /// until the object is first enabled.
    /// </summary>
    public static ThemeManager instance;
    /// <summary>
    /// Indexes 0 to 5 are moved by the slide coroutines and recoloured by unlockThemes, and the x
    /// position of index 3 decides in OnEnable which page is showing.
    /// </summary>
    public GameObject[] Themes;
    /// <summary>
    /// Lock overlays matched by index to Themes; overlay i is shown when i is not below the count
    /// from GetUnlockedTheme.
    /// </summary>
    public GameObject[] LockTheme;
    public GameObject ThemesGroup;
    
    public tk2dTextMesh txtUnLockThememsg;
    public tk2dTextMesh txtBonusTimerMsg;
    public GameObject bButton;
    public GameObject ProgressBg;
    public GameObject BonusManagerObjectPopup;
    public GameObject bNextTheme;
    public GameObject bPrevTheme;
    public GameObject settingsPanel;
    public GameObject FirstLoginDailyBonusPurchase;
    public GameObject PromoShopSalePopup;
    public tk2dTextMesh displayLvl;
    public tk2dTextMesh displayCoins;
	public GameObject PurchasePopUp;
	public GameObject PurchaseSucses;
	public GameObject LoaderWithProgress;
    public GameObject LobbyVideoADButton;
    /// <summary>
    /// Set while a slide coroutine runs; NextTheme and PrevTheme ignore input while it is true, and
    /// the first coroutine to finish clears it.
    /// </summary>
    public bool isThemesAnim = false;
    /// <summary>
    /// Which of the two pages is showing: true after PrevTheme and false after NextTheme, so swipes
    /// only toggle between the two.
    /// </summary>
    public bool isThemesOnFirst = false;
    private float fingerStartTime;
    private bool isSwipe;
    private Vector2 fingerStartPos = Vector2.zero;
    /// <summary>
    /// A touch counts as a swipe only if it travels more than 50 pixels and ends less than half a
    /// second after it began.
    /// </summary>
    private float minSwipeDist = 50.0f;
    private float maxSwipeTime = 0.5f;
    /// <summary>
    /// Amount already added on top of GLOBAL.coinsBefore by the count-up in IncreaseCreditBonus.
    /// </summary>
    private float scoreToDisplay;
    private float hour, min, sec;
    private string Reset;
    private string remainingtime;
    private DateTime oldDate;
    private int unlockedTheme = 1;
    /// <summary>
    /// Shared request builder and parser; every Wait coroutine parses its reply through this
    /// instance, even when the request was built elsewhere.
    /// </summary>
    private POSTReqest req = new POSTReqest();
    void Start()
    {
		// Snapshot of the credit that IncreaseCreditBonus counts up from.
		GLOBAL.coinsBefore = GLOBAL.totalCredit;
		SoundManager.instance.PlayThemeSelectionSceneSound();
		
		//Checks if the bonus isnt given it will save the system time
		//so we can later get the exact timeing and exact remaining time 
		if (PlayerPrefs.GetInt ("StartTimer") != 1) {
			// The StartTimer flag makes this happen only on the first run; the stored text is
			// rebuilt with DateTime.FromBinary in takeStringForBonusTimer.
			PlayerPrefs.SetString ("sysString1", DateTime.Now.ToBinary ().ToString ());
			PlayerPrefs.SetInt ("StartTimer", 1);
		}
		
		//This call is needed to initialize it otherwise it would
		//slow down the action when the method is called.
		PlayerPrefs.SetString ("sysString", PlayerPrefs.GetString ("sysString1"));
        // Standings come from the separate tournament URL; a failed request is only logged and
        // shows no popup.
        StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(0, 0))));
        // IsBonusGiven 0 means the bonus is ready, so the button shows the collect label and its
        // collider is enabled a second later; otherwise the countdown takes over.
        if (PlayerPrefs.GetInt("IsBonusGiven") == 0)
        {
            txtBonusTimerMsg.text = "COLLECT\nBONUS";
            StartCoroutine(WaitForBonusCollider());
        }
        else
        {
            // Started by name so the coroutine can start a fresh copy of itself under the same
            // name each second.
            StartCoroutine("takeStringForBonusTimer");
        }
	}//End of Start method

    void Update()
    {
        // Called every frame, so tile lock state follows any level change that a server reply
        // writes into GLOBAL.
        unlockThemes();
        CheckToShowVideoAD();
        // Screen swiping or scrolling - each time we touch the screen we measure first position
        // After that we measure when we stopped touching (Release). Difference is the distance we see
        // Horizontal move = theme scrolll to left or right
        if (Input.touchCount > 0)
        {
            // All touches share one start time and position, so with two fingers the later Began
            // overwrites the earlier finger's start.
            foreach (Touch t in Input.touches)
            {
                switch (t.phase)
                {
                    case TouchPhase.Began:
                        // Gesture start
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = t.position;
                        break;

                    case TouchPhase.Canceled:
                        // Gesture cancel
                        isSwipe = false;
                        break;
                    // Check if gesture succeeded
                    case TouchPhase.Ended:
                        // Calculate gesture time
                        float gestureTime = Time.time - fingerStartTime;
                        // Calculate gesture distance
                        float gestureDist = (t.position - fingerStartPos).magnitude;
                        // Example: a touch that moves 120 px in 0.3 s passes, while 120 px in 0.7
                        // s or 40 px in 0.2 s does not.
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            Vector2 direction = (t.position - fingerStartPos);

                            // Detect direction
                            Vector2 swipeType = Vector2.zero;
                            // The larger axis wins; a mostly vertical swipe leaves swipeType.x at
                            // zero and is ignored below.
                            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                            {
                                // Swipe on the horizontal axis (more sensitive)
                                swipeType = Vector2.right * Mathf.Sign(direction.x);
                            }
                            else
                            {
                                // Swipe on the vertical axis
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            }
                            // Check for horizontal swiping
                            if (swipeType.x != 0.0f)
                            {
                                // A finger moving right (positive x) brings back the first page,
                                // and moving left shows the second.
                                if (swipeType.x > 0.0f)
                                {
                                    // Right swipe - change theme to prev
                                    PrevTheme();
                                }
                                else
                                {
                                    // Left swipe - change theme to next
                                    NextTheme();
                                }
                            }
                        }
                        break;
                }
            }
        }
    } // End of Update method

    /// <summary>
    /// Sends the login request to the main server; after ParseReq, the coin and level labels, the
    /// first-login popup, the credit display and the ad button are redrawn from GLOBAL.
    /// </summary>
    IEnumerator WaitForLogin(string data)
    {
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            // The {0:#,0} format inserts the current culture's group separators, e.g. 1234567 as
            // 1,234,567 under an English culture.
            displayCoins.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
            displayLvl.text = "" + GLOBAL.getLevelNumber();
            GetFirstBonus();
            DisplayCreditBonus();
            CheckToShowVideoAD();
            // Clearing isFirstLogin after the event means the Login analytics event is sent only
            // once until something sets the flag again.
            if (GLOBAL.isFirstLogin)
            {
                string eventName = "Login";
                Dictionary<string, object> eventTraces = new Dictionary<string, object>();
                eventTraces.Add("UserID", SystemInfo.deviceUniqueIdentifier);
                eventTraces.Add("coins", Convert.ToString(GLOBAL.totalCredit));
                eventTraces.Add("level", Convert.ToString(GLOBAL.getLevelNumber()));
                Analytics.CustomEvent(eventName, eventTraces);
                GLOBAL.isFirstLogin = false;
            }
        }
        else
        {
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
        }
    }
    /// <summary>
    /// Claims the timed bonus on the server; on success it redraws the credit, with the count-up
    /// when GLOBAL.CurrentWin is positive.
    /// </summary>
    IEnumerator WaitForBonus(string data)
    {
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            DisplayCreditBonus();
        }
        else
        {
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
        }
    }
    /// <summary>
    /// On success it hands over to IAPComboUI.InitialRequest(2) once the reply is parsed.
    /// </summary>
    IEnumerator WaitForShop(string data)
    {
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            IAPComboUI.instance.InitialRequest(2);
        }
        else
        {
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
        }
    }
    IEnumerator WaitForTournament(string data)
    {
        WWW www = new WWW(GLOBAL.url_tournament + data);
        Debug.Log("" + GLOBAL.url_tournament + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    void OnEnable()
    {
        // Zeroed so that DisplayCreditBonus shows the plain total unless something later sets a
        // win.
        GLOBAL.CurrentWin = 0;
//When user Refreshes the browser. the total credit becomes Zero. 
//To fix this, the saved money is retrieved here.
        if (GLOBAL.totalCredit == 0 && PlayerPrefs.GetInt("GameMoneyForSlot") != 0)
        {
            GLOBAL.totalCredit = PlayerPrefs.GetInt("GameMoneyForSlot");
            Debug.Log("OnEnable total credit = " + GLOBAL.totalCredit);
        }
        // Login and shop requests run at the same time, so their replies can arrive in either
        // order and both are parsed by the same req.
        StartCoroutine(WaitForLogin(req.SerGetReq(req.UserLogin())));
        StartCoroutine(WaitForShop(req.SerGetReq(req.UserShops())));
        Debug.Log("OnEnable");
        GLOBAL.selectedTheme = 0;
        GLOBAL.coinsBefore = GLOBAL.totalCredit;
        instance = this;
        isThemesAnim = false;
      // Tile 3 lying right of world x 0 is read as the first page showing; otherwise
      // isThemesOnFirst and the arrow buttons keep their current state.
      if (Themes[3].transform.position.x > 0.0f)
        {
            isThemesOnFirst = true;
            bPrevTheme.SetActive(false);
            bNextTheme.SetActive(true);
        }
        StartCoroutine(IncreseProgress());
    }

    IEnumerator IncreseProgress()
    {
        yield return new WaitForSeconds(0.1f);
        // GLOBAL.exp is read as a percentage: 50 gives 0.5, and the loop below adds 0.01 to the
        // bar's x scale about fifty times.
        float progress = GLOBAL.exp * 0.01f;
        ProgressBg.transform.localScale = new Vector3(0.0f, 1, 0);
        for (float i = 0; i < progress; i += 0.01f)
        {
            ProgressBg.transform.localScale += new Vector3(0.01f, 0, 0);
        }

    }

    void OnDisable()
    {
        // Schedules this component for removal half a second after its object is disabled.
        Destroy(this, 0.5f);
    }
    // loot video ad where player get 500 coins
    public void VideoAD()
    {
        Debug.Log("Pressed AD");
        // Nothing happens when no rewarded video is loaded yet, and this method grants no coins
        // itself.
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
            Debug.Log("Showing AD");
        }
    }
    void NextTheme()
    {
        Debug.Log("First = " + isThemesOnFirst);
        // Moves only from the first page and only when no slide is running; all six tiles shift
        // left together.
        if (isThemesOnFirst && !isThemesAnim)
        {
            // The flag flips before the slide starts, so the arrow buttons switch at once.
            isThemesOnFirst = false;
            for (int i = 0; i < 6; i++)
            {
                StartCoroutine(ThemesGoLeft(Themes[i].transform));
            }
            if (isThemesOnFirst)
                {
                    bNextTheme.SetActive(true);
                    bPrevTheme.SetActive(false);
                }
                else
                {
                    bNextTheme.SetActive(false);
                    bPrevTheme.SetActive(true);
                }
        }

    }

    void PrevTheme()
    {
        Debug.Log("First = " + isThemesOnFirst);
        // Mirror of NextTheme: moves only from the second page, sliding all six tiles right.
        if (!isThemesOnFirst && !isThemesAnim)
        {
            isThemesOnFirst = true;
            for (int i = 0; i < 6; i++)
            {
                StartCoroutine(ThemesGoRight(Themes[i].transform));
            }
            if (!isThemesOnFirst)
            {
                bNextTheme.SetActive(false);
                bPrevTheme.SetActive(true);
            }
            else
            {
                bNextTheme.SetActive(true);
                bPrevTheme.SetActive(false);
            }
        }
    }

    void CheckToShowVideoAD()
    {
        // Called every frame and after login, so the button hides as soon as adCounter drops to 0
        // or first_login changes.
        if (GLOBAL.first_login == 0 && GLOBAL.adCounter > 0)
            LobbyVideoADButton.SetActive(true);
        else
            LobbyVideoADButton.SetActive(false);
    }
    int GetUnlockedTheme()
    {
        // The first entry from 1 to 6 that the level is below decides the result: if entries 1 to
        // 3 were 5, 10 and 15, level 12 returns 3, and a level at or above entry 6 returns 7.
        // Entry 0 is never read.
        if (GLOBAL.getLevelNumber() < CONSTANT.THEME_PRICES[1]) return 1;
        if (GLOBAL.getLevelNumber() < CONSTANT.THEME_PRICES[2]) return 2;
        if (GLOBAL.getLevelNumber() < CONSTANT.THEME_PRICES[3]) return 3;
        if (GLOBAL.getLevelNumber() < CONSTANT.THEME_PRICES[4]) return 4;
        if (GLOBAL.getLevelNumber() < CONSTANT.THEME_PRICES[5]) return 5;
        if (GLOBAL.getLevelNumber() < CONSTANT.THEME_PRICES[6]) return 6;
        return 7;
    }
    // handles theme selection and changing screens coresponding to it.
    public void OnTheme1()
    {
        string eventName = "Loading machine";
        Dictionary<string, object> eventTraces = new Dictionary<string, object>();
        eventTraces.Add("UserID", SystemInfo.deviceUniqueIdentifier);
        eventTraces.Add("Machine", "machineHot7");
        Analytics.CustomEvent(eventName, eventTraces);
        txtUnLockThememsg.gameObject.SetActive (false);
        // Theme 1 has no lock check; the selectedTheme values differ from the button numbers
        // (OnTheme3 sets 1 and OnTheme6 sets 8).
        GLOBAL.selectedTheme = 3;
        // The bets request is started but not awaited, so the scene begins loading at once and the
        // reply may be parsed during loading.
        StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
        DisplayGameScene("machineHot7");
    }   // end of Theme1 method

    public void OnTheme2()
    {
        txtUnLockThememsg.gameObject.SetActive(false);

        // Opens only when GetUnlockedTheme is at least this button's number; otherwise unlockTheme
        // is called with that number.
        if (GetUnlockedTheme() < 2)
        {
            unlockTheme(2);
        }
        else
        {
            GLOBAL.selectedTheme = 2;
            StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
            string eventName = "Loading machine";
            Dictionary<string, object> eventTraces = new Dictionary<string, object>();
            eventTraces.Add("UserID", SystemInfo.deviceUniqueIdentifier);
            eventTraces.Add("Machine", "machineAmerican");
            Analytics.CustomEvent(eventName, eventTraces);
            DisplayGameScene("machineAmerican");
        }
    }
    // end of Theme2 method

    public void OnTheme3()
    {
        txtUnLockThememsg.gameObject.SetActive(false);
        if (GetUnlockedTheme() < 3)
        {
            unlockTheme(3);
        }
        else
        {
            GLOBAL.selectedTheme = 1;
            Debug.Log("1st MACHINE LOADING BETs");
            StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
            string eventName = "Loading machine";
            Dictionary<string, object> eventTraces = new Dictionary<string, object>();
            eventTraces.Add("UserID", SystemInfo.deviceUniqueIdentifier);
            eventTraces.Add("Machine", "machineDiamond");
            Analytics.CustomEvent(eventName, eventTraces);
            DisplayGameScene("machineDiamond");
        }
    }
// end of Theme3 method

public void OnTheme4()
    {
        txtUnLockThememsg.gameObject.SetActive (false);
        if (GetUnlockedTheme() < 4)
        {
            unlockTheme(4);
        }
        else
        {
            GLOBAL.selectedTheme = 4;
            StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
            string eventName = "Loading machine";
            Dictionary<string, object> eventTraces = new Dictionary<string, object>();
            eventTraces.Add("UserID", SystemInfo.deviceUniqueIdentifier);
            eventTraces.Add("Machine", "machineWoF");
            Analytics.CustomEvent(eventName, eventTraces);
            DisplayGameScene("machineWoF");
        }
    }
    // end of Theme4 method

    public void OnTheme5()
    {
        txtUnLockThememsg.gameObject.SetActive(false);
        if (GetUnlockedTheme() < 5)
        {
            unlockTheme(5);
        }
        else
        {
            GLOBAL.selectedTheme = 5;
            StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
            string eventName = "Loading machine";
            Dictionary<string, object> eventTraces = new Dictionary<string, object>();
            eventTraces.Add("UserID", SystemInfo.deviceUniqueIdentifier);
            eventTraces.Add("Machine", "machine2x3x4x");
            Analytics.CustomEvent(eventName, eventTraces);
            DisplayGameScene("machine2x3x4x");
        }
    }
// end of Theme5 method

public void OnTheme6()
    {
        txtUnLockThememsg.gameObject.SetActive(false);
        if (GetUnlockedTheme() < 6)
        {
            unlockTheme(6);
        }
        else
        {
            GLOBAL.selectedTheme = 8;
            StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
            string eventName = "Loading machine";
            Dictionary<string, object> eventTraces = new Dictionary<string, object>();
            eventTraces.Add("UserID", SystemInfo.deviceUniqueIdentifier);
            eventTraces.Add("Machine", "MachineFruit");
            Analytics.CustomEvent(eventName, eventTraces);
            DisplayGameScene("MachineFruit");
        }
    }

// end of Theme6 method

public void OnTheme7()
    {
        txtUnLockThememsg.gameObject.SetActive(false);
        if (GetUnlockedTheme() < 7)
        {
            unlockTheme(7);
        }
        else
        {
            // Unlike the other themes, no bets request or analytics event goes out before loading.
            GLOBAL.selectedTheme = 7;
            DisplayGameScene("machine7");
        }
    }
// end of Theme7 method

    // handles theme unlocking as level progress
    void unlockThemes()
    {
        // Because unlockThemes runs every frame, this keeps the unlock message hidden.
        txtUnLockThememsg.gameObject.SetActive(false);

        unlockedTheme = GetUnlockedTheme();
        // Only six tiles are handled; tile i opens when i is below unlockedTheme, so 1 opens only
        // tile 0 and 7 opens all six.
        for (int i = 0; i < 6; i++)
        {
            if (i < unlockedTheme)
            {
                Themes[i].GetComponent<SpriteRenderer>().color = new Color(255, 255, 255);
                LockTheme[i].gameObject.SetActive(false);
            }
            else
            {
                // Locked tiles are drawn at half alpha with their lock overlay shown.
                Themes[i].GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0.5f);
                LockTheme[i].gameObject.SetActive(true);
            }
        }
    }
    void unlockTheme(int themeNo)
    {
    }
    void DisplayGameScene(string name)
    {
        // With a positive machine-load ad counter, an ad is requested and loading waits in a
        // coroutine; otherwise the loader appears and the level starts loading at once.
        if (GLOBAL.machineLoadVideoAdCounter > 0)
        {
            GLOBAL.startingToShowVideoAdOnMachineLoad = true;
            // Needs an active object named VideoADController in the scene, since GameObject.Find
            // returns null when none exists.
            GameObject videoAdController = GameObject.Find("VideoADController");
            videoAdController.GetComponent<AdvertisingExtention>().ShowVideoAdOnMachineLoads();
            StartCoroutine(WaitForVideoAdShowingOnSceneLoad(name));
        }
        else
        {
            LoaderWithProgress.SetActive(true);
            LoaderWithProgressBar.instance.StartLoadLevel(name);
        }
    }
    IEnumerator takeStringForBonusTimer()
    {
        // Rebuilds the stored start time from its ToBinary text; the bonus opens four hours after
        // it.
        oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("sysString")));
        DateTime newTime = oldDate.AddHours(4);

        //A new TimeSpan of newTime - currentTime.
        //This gives us the remaining time until the next bonus.
        TimeSpan remainingTime = newTime.Subtract(DateTime.Now);
        // Ready when the hours, minutes and seconds parts are all zero or below: a start at
        // 10:00:00 checked at 13:59:30 leaves 0:00:30 and keeps counting, while at 14:00:05 all
        // three parts are negative and the bonus opens.
        if (remainingTime.Hours <= 0 && remainingTime.Minutes <= 0 && remainingTime.Seconds <= 0)
        {
            PlayerPrefs.SetInt("IsBonusGiven", 0);//now you can get  bonus;
            txtBonusTimerMsg.text = "COLLECT\nBONUS";
            bButton.GetComponent<Collider>().enabled = true;
        }
        //We check if the time remaining isnt 0
        else
        {
            //If we didnt reach 0, we just display the current time to the buttonTime mesh.
            txtBonusTimerMsg.text = "BONUS\n" + remainingTime.Hours + ":" + remainingTime.Minutes.ToString("d2")
                + ":" + remainingTime.Seconds.ToString("d2");
            // While counting, the collider stays off; the label above pads minutes and seconds
            // with d2, so 1 h 5 min 7 s reads 1:05:07.
            bButton.GetComponent<Collider>().enabled = false;
        }
        // After one second a fresh copy is started by name, so the label refreshes each second;
        // each BonusButtonClick also starts another copy.
        yield return new WaitForSeconds(1f);
        StartCoroutine("takeStringForBonusTimer");

        /*
         * we save it into a temporary variable, 
            so we can use it later for debugging purpose
         * */
        hour = remainingTime.Hours;
        min = remainingTime.Minutes;
        sec = remainingTime.Seconds;

    }//End of takeStringForBonusTimer method
   
    public IEnumerator ThemesGoLeft(Transform targetTransform)
    {
        // t grows by 0.1 per frame, so Lerp reaches the target in about ten frames whatever the
        // frame time; the loop stops within 0.05 units of it.
        isThemesAnim = true;
        float myTime = 1.0f;
        float t = 0.0f;
        float rate = (0.1f) / myTime;
        Vector3 fromPosition = targetTransform.position;
        // This 28.72-unit shift must equal the one in ThemesGoRight so the tiles return to their
        // places after a round trip.
        Vector3 toPosition = fromPosition + Vector3.left*28.72f;
        while (Vector3.Distance(targetTransform.position,toPosition) > 0.05f) 
        {
            t += rate;
           
            targetTransform.position= Vector3.Lerp(fromPosition, toPosition, t);
            yield return null;
        }
        print("Themes Left reached");
        isThemesAnim = false;
    }
    /// <summary>
    /// Mirror of ThemesGoLeft, moving the tile 28.72 units right at the same per-frame rate.
    /// </summary>
    public IEnumerator ThemesGoRight(Transform targetTransform)
    {
        isThemesAnim = true;
        float myTime = 1.0f;
        float t = 0.0f;
        float rate = (0.1f) / myTime;
        Vector3 fromPosition = targetTransform.position;
        Vector3 toPosition = fromPosition + Vector3.right*28.72f;
        while (Vector3.Distance(targetTransform.position,toPosition) > 0.05f) 
        {
            t += rate;
           
            targetTransform.position= Vector3.Lerp (fromPosition, toPosition, t);
            yield return null;
        }
        isThemesAnim = false;
    }
    public void BonusButtonClick()
    {
        // Snapshots the credit so the count-up starts from the amount before the bonus.
        GLOBAL.coinsBefore = GLOBAL.totalCredit;
        string eventName = "BonusButtonClicked";
        Dictionary<string, object> eventTraces = new Dictionary<string, object>();
        eventTraces.Add("UserID", SystemInfo.deviceUniqueIdentifier);
        Analytics.CustomEvent(eventName, eventTraces);
        // The request is built with this local object, but WaitForBonus parses the reply through
        // the shared req field.
        POSTReqest req = new POSTReqest();
        StartCoroutine(WaitForBonus(req.SerGetReq(req.UserBonus())));
        SoundManager.instance.PlayBonu4hoursSound();
        // The collider goes off at once so a second tap cannot claim again before the countdown
        // redraws.
        bButton.GetComponent<Collider>().enabled = false;
        // Restarts the four-hour window from now; sysString is then copied from sysString1 for the
        // countdown to read.
        PlayerPrefs.SetString("sysString1", DateTime.Now.ToBinary().ToString());

        /*
       * You need this call to refresh the SysString variable
       * */
        PlayerPrefs.SetString("sysString", PlayerPrefs.GetString("sysString1"));

        PlayerPrefs.SetInt("IsBonusGiven", 1);
        StartCoroutine("takeStringForBonusTimer");
    }//End of BonusButtonClick method
    public void DisplayCreditBonus()
    {
        displayCoins.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        // A positive CurrentWin starts the count-up from zero added; otherwise the total is shown
        // at once.
        if (GLOBAL.CurrentWin > 0)
        {
            scoreToDisplay = 0;
            StartCoroutine(IncreaseCreditBonus());
        }
        else
        {
            displayCoins.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        }
    }
    IEnumerator IncreaseCreditBonus()
    {
        yield return new WaitForSeconds(0.05f);
        // Each 0.05 s step adds a twentieth of CurrentWin; a win of 1000 shows coinsBefore plus
        // 50, 100 and so on, and after twenty steps (about one second) the real total replaces it.
        displayCoins.text = string.Format("{0:#,0}", GLOBAL.coinsBefore + (scoreToDisplay += GLOBAL.CurrentWin / 20));
        if (scoreToDisplay < GLOBAL.CurrentWin)
        {
            StartCoroutine(IncreaseCreditBonus());
        }
        else
        {
            displayCoins.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        }
    }

    private void GetFirstBonus()
    {
        // Exactly one of the two popups ends up active: the first-login purchase popup when
        // first_login is 0, it is not already shown and its timer is positive, otherwise the promo
        // sale popup.
        if (GLOBAL.first_login == 0 && !GLOBAL.isFirstLoginPopupDisplaying && GLOBAL.firstLoginDailyBonusPurchaseTimer > 0)
        {
            PromoShopSalePopup.SetActive(false);
            FirstLoginDailyBonusPurchase.gameObject.SetActive(true);
            GLOBAL.isFirstLoginPopupDisplaying = true;
        }
        else
        {
            FirstLoginDailyBonusPurchase.gameObject.SetActive(false);
            PromoShopSalePopup.SetActive(true);
        }
    }
    public void NoPurchasePopup(string msg)
    {
        PurchasePopUp.SetActive(true);
        // The message goes into the first child's tk2dTextMesh, so the popup must keep its text
        // object as child 0.
        PurchasePopUp.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = msg;

    }
    public void NoClosePurchasePopup()
    {
        PurchasePopUp.SetActive(false);
    }
    public void PurchasePopup(string msg)
    {
        PurchaseSucses.SetActive(true);
        // Same child-0 rule as NoPurchasePopup; the credit is then redrawn so the purchase shows
        // up.
        PurchaseSucses.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = msg;
        DisplayCreditBonus();
    }
    public void ClosePurchasePopup()
    {
        PurchaseSucses.SetActive(false);
		// Also closes whichever buy popup is still open and clears the first-login popup flag.
		CloseBuy ();
    }

    // starts the coin purchase
    public void BonusClick()
    {
        InAppManager.Instance.PurchaseNewCoins();
    }
    public void GoToShopsAndClosePopup()
    {
        PromoShopSalePopup.SetActive(false);
        MenuManager.instance.OnInApp();
    }
    //hides buy popup if closied
    public void CloseBuy()
    {
        if (FirstLoginDailyBonusPurchase.gameObject.activeSelf)
        {
            FirstLoginDailyBonusPurchase.gameObject.SetActive(false);
            GLOBAL.isFirstLoginPopupDisplaying = false;
        }
        if (PromoShopSalePopup.activeSelf)
        {
            PromoShopSalePopup.SetActive(false);
        }
    }
    public void SettingsOn()
    {
        SoundManager.instance.PlayButtonClickSound();
        settingsPanel.SetActive(true);
    }
    public void SettingsOff()
    {
        SoundManager.instance.PlayButtonClickSound();
        settingsPanel.SetActive(false);
    }
    /// <summary>
    /// Downloads or reuses a cached bundle at url plus assetName for the given version,
    /// instantiates its main asset, then unloads the bundle while keeping the loaded objects; on an
    /// error it stops without a message.
    /// </summary>
    public IEnumerator LoadAssets(string url, string assetName, int version)
    {
        using (WWW www = WWW.LoadFromCacheOrDownload(url + assetName, version))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error)) { yield break; }

            AssetBundle assetBundle = www.assetBundle;
            GameObject prefab = assetBundle.mainAsset as GameObject;
            Instantiate(prefab);
            assetBundle.Unload(false);
        }
    }
    /// <summary>
    /// Success only parses the reply into req; failure shows the no-connection popup.
    /// </summary>
    IEnumerator WaitForBet(string data)
    {
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("Bets loaded: " + www.text);
            req.ParseReq(www.text);
        }
        else
        {
            NoConnect.instance.Show("Server not \navailable");
        }
    }
    /// <summary>
    /// Enables the bonus button's collider one second after it is started.
    /// </summary>
    IEnumerator WaitForBonusCollider(){
		yield return new WaitForSeconds (1);
        bButton.GetComponent<Collider>().enabled = true;
        Debug.Log("Bonus collider enabled after one second.");
	}
    IEnumerator WaitForVideoAdShowingOnSceneLoad(string name)
    {
        // Starts the loader once GLOBAL.startingToShowVideoAdOnMachineLoad is true.
        yield return new WaitUntil(() => GLOBAL.startingToShowVideoAdOnMachineLoad == true);
        LoaderWithProgress.SetActive(true);
        LoaderWithProgressBar.instance.StartLoadLevel(name);
    }
}
