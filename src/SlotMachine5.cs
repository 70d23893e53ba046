/*
 * Runs one three-reel slot machine scene: enabling it resets its counters, sets each Reel5's speed
 * and picks a starting bet, and Start asks the server for login, bet and tournament data. A spin
 * goes SpinSlotMachine, then WaitForSpin (server reply parsed into GLOBAL), then StartSpin, which
 * clears the UI and sets the reels spinning. Once GLOBAL.AllStopFlag is set, StartAfterStop reads
 * the symbol grid, reports the result to the tournament server and runs Nedge. Nedge may nudge
 * some reels before DoAfterNedge plays win effects, counts up the credit and chooses the next auto
 * or free spin. Most state is shared through the static GLOBAL class and singletons such as
 * MenuController5, ProgressBar5 and WinAnimation, and disableSpinBtn/enableSpinBtn toggle the
 * button colliders around each spin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SlotMachine5 : MonoBehaviour 
{

    /// <summary>
    /// Set in OnEnable, so it points at the most recently enabled machine.
    /// </summary>
    public static SlotMachine5 instance;
    //Reels
    public Transform[] allReel;
    public float reelStopTime;
    
    /// <summary>
    /// Indexed [row, reel]; SetAllCurrentReelObjects fills it with the objectType of the first
    /// three objects of each reel.
    /// </summary>
    private int[,] slotObjects = new int[3,3];
    
    /// <summary>
    /// One-shot latches: once interval or timer passes its limit in Update, the matching On flag is
    /// set and these stop it from being set again until OnEnable resets them.
    /// </summary>
    public bool enter = true;
    public bool timerenter = true;

    public GameObject buttomBG;
    public TMPro.TextMeshPro txtTotalWin;
    public tk2dTextMesh txttotalCredits;
    public GameObject freeSpinsGroup;
    public tk2dTextMesh txtFreeSpin;
    public tk2dTextMesh txtLevelNumber;
    public tk2dTextMesh txtTestingInfo;

    public List<GameObject> GamePlays;
	public GameObject GamePanel;

    public bool IsGameSceneactive = false;
    public List<SpriteRenderer> MenuSpriteList;
    public GameObject instructionPanel;
    
    public Transform[] popups;
    public ParticleSystem[] coinParticles;
    /// <summary>
    /// Base reel speed; reel a spins at speed + 0.05*a, so 2.5, 2.55 and 2.6 for three reels.
    /// </summary>
    private float speed = 2.5f;
    private int reelNo = 0;
    private int currrentObjectId;
    /// <summary>
    /// TotalMaches on one jackpot run
    /// </summary>
    private int totalMatches;
   
    //All matching objects on currently selected motion
    private List<GameObject> sameObjects = new List<GameObject>();
   
    private string imgPath;
    private bool isBonusActive = false;
    /// <summary>
    /// Seconds that PrformSpinOverActions waits before CheckForNextSpin while a bonus or popup
    /// animation is showing.
    /// </summary>
    private int animationtime = 3;
    private bool isPopupAnimated = false;
    private bool isPopupDisplayed = false;
    private float scoreToDisplay = 0;
    /// <summary>
    /// interval and timer count seconds since OnEnable; intervalOn turns true after 180 s and
    /// timerOn after 300 s.
    /// </summary>
    public float interval = 0f;
    public bool intervalOn = false;
    public float timer = 0f;
    public bool timerOn = false;
    public bool isDoubleUpActivated = false;

	public GameObject wheelOfFortune;

	public GameObject PickTheCard;

    public GameObject bgBlack;

    public GameObject doSpotlightAnimation;

    public GameObject[] windEffectSprites;

    public tk2dTextMesh freeSpinMoneyWon;

    POSTReqest req = new POSTReqest();

    /// <summary>
    /// Cleared at the start of every spin in StartSpin.
    /// </summary>
    bool stopReel1 = false;
    bool stopReel2 = false;
    bool stopReel3 = false;

    int FreeSpin1 = 0;

    /// <summary>
    /// Set by SpinSlotMachine and checked right away by WaitForSpin, which sends the spin request
    /// only while it is true and clears it first; the other server coroutines also clear it.
    /// </summary>
    bool first = false;
    
    private SpotLightsControllerScene _doSpotlightAnimation;
    
    void OnEnable()
    {
        instance = this;
        // This sets the frame rate for the whole application, not just this scene.
        Application.targetFrameRate = 25;
        InitVariables();
        ChangeTransformAccordingToTheme();
        displayLevelNumber();
        DisplayCredit();
        IsGameSceneactive = true;
        isBonusActive = false;
        isPopupAnimated = false;
        isPopupDisplayed = false;
		isDoubleUpActivated = false;
        animationtime = 3;
        // With the theme set to 2 here and again in Start, branches that test selectedTheme == 1
        // (free spin group, coin particles, theme-1 free spin chaining) run only if other code
        // changes the theme.
        GLOBAL.selectedTheme = 2;
        interval = 0; intervalOn = false; enter = true; timer = 0; timerOn = false; timerenter = true;
        GLOBAL.isTournamentTimerConting = false;

        first = false;
        // Uses whatever credit is cached now; WaitForLogin and WaitForBet call it again once the
        // server reply has been parsed.
        SetAverBet();
    }

    void OnDisable()
    {
        IsGameSceneactive = false;
    }

    /// <summary>
    /// The three requests run side by side without waiting for each other, so their replies can be
    /// parsed into GLOBAL in any order.
    /// </summary>
    void Start()
    {
        //SERVER
        StartCoroutine(WaitForLogin(req.SerGetReq(req.UserLogin()))); 

        GLOBAL.selectedTheme = 2;
        
        StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));

        _doSpotlightAnimation = doSpotlightAnimation.GetComponent<SpotLightsControllerScene>();

        StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(0, 0))));

        /* Tournament Users Bar */
        TournamentDisplay.Instance.Start();
        // Places users from the cached GLOBAL.tournament; the reply to WaitForTournament places
        // them again later.
        TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
    }
    
    void Update()
    {
        /* BEGIN Events Chips Feed */
        interval += Time.deltaTime;
        // The flags are raised once after 3 and 5 minutes; only OnEnable clears enter and
        // timerenter again.
        if ((interval > 180) && (enter == true))
        {
            intervalOn = true;
            enter = false;
        }

        timer += Time.deltaTime;
        if ((timer > 300) && (timerenter == true))
        {
            timerOn = true;
            timerenter = false;
        }
        /* END Events Chips Feed */

        if (Input.GetKeyDown(KeyCode.Escape) && IsGameSceneactive)
        {
            print("In Slot Update");
            GuiManager5.instance.OnBack();
        }
        // After a rewarded video the credit label is refreshed once and the flag is consumed.
        if (GLOBAL.isVideoADwasShowed)
        {
            GLOBAL.isVideoADwasShowed = false;
            DisplayCredit();
        }
    }
    /// <summary>
    /// Initialize all global Variable used
    /// </summary>
    void InitVariables()
    {
        //To set initial win coins to zero

        GLOBAL.CurrentWin = 0;
        sameObjects = new List<GameObject>();
        speed = 2.5f;//Reels speed
        for (int a = 0; a < allReel.Length; a++)//for 3 reels
        {
            // Slightly faster later reels, e.g. 2.5, 2.55, 2.6; currentReelNumber is 1-based.
            allReel[a].GetComponent<Reel5>().reelSpeed = speed + (0.05f * a);
            allReel[a].GetComponent<Reel5>().currentReelNumber = a + 1;
            allReel[a].GetComponent<Reel5>().InitializeObjects();
        }
    }

    void ChangeTransformAccordingToTheme()
    {

    }

    public void SetAverBet()
    {
        // The goal stake is about 7% of the credit, e.g. credit 2000 gives a target of 140. This
        // needs GLOBAL.bets to be sorted ascending and to hold at least one entry.
        int target = (int)(GLOBAL.totalCredit / 100 * 7);
        // If the target is below even bets[0] times the lines, neither test below matches and the
        // smallest bet stays selected.
        int bet = GLOBAL.bets[0];
        int betIndex = 0;
        
        // This picks the bet at or just below the target. Each bet is compared as bet times
        // selected lines, and the last matching pair wins. With bets {1,5,10}, 20 lines and a
        // target of 150, the pair 5 and 10 brackets 100..200, so bet 5 is chosen.
        for (int i = 1; i < GLOBAL.bets.Length; i++)
        {
            if ((GLOBAL.bets[i - 1] * GLOBAL.selectedLine <= target) && (target < GLOBAL.bets[i] * GLOBAL.selectedLine))
            {
                bet = GLOBAL.bets[i - 1];
                betIndex = i - 1;
            }
        }

        // If the target is at or above every total stake, the top bet is used.
        if (target >= GLOBAL.bets[GLOBAL.bets.Length - 1] * GLOBAL.selectedLine)
        {
            bet = GLOBAL.bets[GLOBAL.bets.Length - 1];
            betIndex = GLOBAL.bets.Length - 1;
        }
        
        GLOBAL.selectedbet = bet;
        GLOBAL.selectedbetIndex = betIndex;

        // Shows the total stake per spin (bet times lines), not the per-line bet.
        MenuController5.Instance.bottomBetText.text = string.Format("{0:#,0}", (bet * GLOBAL.selectedLine));
    }

    /// <summary>
    /// Spins the slot machine.
    /// </summary>
    public void SpinSlotMachine()
    {
        GLOBAL.CurrentWin = 0;
        // The credit check applies only to paid spins; free spins go ahead whatever the balance.
        // When the check fails, auto spin is cancelled and the in-app purchase panel opens instead
        // of spinning.
        if ((GLOBAL.freeSpin == 0) & (GLOBAL.selectedbet * GLOBAL.selectedLine > GLOBAL.totalCredit))
        {
            displayInappPanel();
            
            GLOBAL.autoSpin = 0;
            enableSpinBtn();
            return;
        }
        first = true;
        // The spin result comes from the server; the reels start only after the reply is parsed in
        // WaitForSpin.
        StartCoroutine(WaitForSpin(req.SerGetReq(req.UserSpeen(GLOBAL.selectedLine, GLOBAL.selectedbet))));
    }

    /// <summary>
    /// Saves the bet, coins and XP before the spin for the readout that enableSpinBtn writes, and
    /// clears startedDoAfterNedge so that DoAfterNedge can run once this spin.
    /// </summary>
    public void DoBeforeSpin()
    {
        disableSpinBtn();
        GLOBAL.startedDoAfterNedge = false;
        GLOBAL.betAmount = GLOBAL.selectedbet;
        GLOBAL.coinsBefore = GLOBAL.totalCredit;
        GLOBAL.xpBefore = GLOBAL.xpString;
    }

    /// <summary>
    /// calls evey time when we spins the machine
    /// </summary>

    public void StartSpin()
    {
        // The liquid wind effect is off while spinning; DoAfterNedge turns it back on.
        for (int i = 0; i < windEffectSprites.Length; i++)
            windEffectSprites[i].GetComponent<_2dxFX_Liquid>().enabled = false;

        if (WinAnimation.instance.CheckWinAnimation()) WinAnimation.instance.StopWinEffects();

        if (GLOBAL.isBigWinPopupRunning) WinAnimation.instance.HideBigWinPopup();

        if (GLOBAL.selectedTheme == 1)
            if (coinParticles[0].isPlaying)
                StopParticle();

        _doSpotlightAnimation.DoSpotlightAnimation = false;
        _doSpotlightAnimation.StartSpotlightAnimation();

        GLOBAL.AllStopFlag = false;

        stopReel1 = false;
        stopReel2 = false;
        stopReel3 = false;

        if (GLOBAL.isFreeSpinRunning == false)
        {
            // On paid spins the label shows the pre-spin snapshot minus the stake, e.g. 1000 -
            // 5*20 = 900, until the win count-up shows the server's total.
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.coinsBefore - (GLOBAL.selectedbet * GLOBAL.selectedLine));

            Debug.Log("Changing Total Balance from StartSpin()");
        }

        // Starts the tournament countdown only when the server has given a time above 1 and it is
        // not already counting.
        if ((GLOBAL.timer > 1) && (GLOBAL.isTournamentTimerConting == false))
            TournametTimeCounter.Instance.StartTimer();

        // CurrentWin may already hold the parsed result, so the win label is cleared only when
        // that result is zero.
        if (GLOBAL.CurrentWin == 0)
            txtTotalWin.text = "" + 0;

        for (int i = 0; i < allReel.Length; i++)
        {
			allReel [i].GetComponent<Reel5> ().NewReel ();
        }
        LineManager.instance.DisableAllLines();
        // The level progress bar advances only on paid spins.
        if (GLOBAL.freeSpin <= 0)
            ProgressBar5.instance.WinningProgress();
			

        for (int a = 0; a < allReel.Length; a++)
        {
            allReel[a].GetComponent<Reel5>().isStop = false;
            allReel[a].GetComponent<Reel5>().reelSpeed = speed + (0.05f * a);
            allReel[a].GetComponent<Reel5>().SpinReel();
        }
        SoundManager.instance.PlayRollingSound();
        StartCoroutine("WaitForStopSlot");
    }
   
    /// <summary>
    /// Expected to be called as reels stop; it does the end-of-spin work only after
    /// GLOBAL.AllStopFlag is set, but refreshes the tournament bar every time.
    /// </summary>
    public void StartAfterStop()
    {
        /* SERVER */
        if (GLOBAL.AllStopFlag)
        {
            SetAllCurrentReelObjects();
            // Reports this spin's bet and win to the tournament server.
            StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(GLOBAL.selectedbet, GLOBAL.CurrentWin))));
            /*  BEGIN Nedge */
            Nedge();
            /*  END Nedge */
        }
        TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
    }

      
	/// <summary>
    /// To check current credit is enough to spin the machine or not
	/// </summary>
	/// <returns><c>true</c>, if enough credit  was ised, <c>false</c> otherwise.</returns>
    bool isEnoughCredit()
    {
        // Equal stake and credit count as enough: 100 credit with 20 lines at 5 gives 0, so true.
        if ((GLOBAL.totalCredit - (GLOBAL.selectedLine * GLOBAL.selectedbet)) < 0)
            return false;

        return true;
    }

    /// <summary>
    /// During theme-1 free spins it shows the remaining count (singular for 1) and adds the win to
    /// GLOBAL.chipsInFreeSpin; in every other case the free spin group is hidden.
    /// </summary>
    void CalculateCredit()
    {
        if (GLOBAL.freeSpin > 0 && GLOBAL.selectedTheme == 1)
        {
            freeSpinsGroup.SetActive(true);

            if (GLOBAL.freeSpin == 1)
            {
                txtFreeSpin.text = GLOBAL.freeSpin + " Free Spin";
            }
            else
            {
                txtFreeSpin.text = GLOBAL.freeSpin + " Free Spins";
            }

            GLOBAL.chipsInFreeSpin += GLOBAL.CurrentWin;       
        }
        else if (GLOBAL.autoSpin == 1)
        {
            freeSpinsGroup.SetActive(false);
        }
        else
        {
            freeSpinsGroup.SetActive(false);
        }
    }

    // Stop the spinning machine
    public void StopSlotMachine()
    {
        MenuController5.Instance.StopBtn.SetActive(false);
        // Clearing autoSpin ends the auto chain at the next CheckForNextSpin or WaitForAutoSpin
        // check, not at once.
        GLOBAL.autoSpin = 0;
    }

    /// <summary>
    /// get the object for all reel
    /// its ideal sames object for reel
    /// </summary>
    void SetAllCurrentReelObjects()
    {
        // Row l reads objectList[l] of each reel i, so only the first three objects of each reel
        // are recorded.
        for (int l = 0; l < 3; l++)
        {
            for (int i = 0; i < 3; i++)
            {
                slotObjects[l, i] = allReel[i].GetComponent<Reel5>().objectList[l].GetComponent<ReelObject5>().objectType;
            }
        }
    }

    private void DoAfterNedge()
    {
        CheckingForWin();
   
        // Big-win effects play when the win is at least 10 times the per-line bet, e.g. bet 5 and
        // win 50, and no win animation is already running.
        if ((GLOBAL.CurrentWin / GLOBAL.selectedbet >= 10f) && (!WinAnimation.instance.CheckWinAnimation()))
        {
            WinAnimation.instance.PlayMidWinEffect();

            WinAnimation.instance.PlayBigWinPopup();
        }

        // Level-up progress money is filled only when the spin carried bonus coins and a level-up.
        if (GLOBAL.bonusCoins > 0)
            if (GLOBAL.isLvlUp)
                ProgressBar5.instance.GetFilledProgressMoney();

        CalculateCredit();

        for (int i = 0; i < windEffectSprites.Length; i++)
            windEffectSprites[i].GetComponent<_2dxFX_Liquid>().enabled = true;

        // Switches the spotlights back to idle mode; StartSpin switches them to spin mode by
        // clearing this flag.
        _doSpotlightAnimation.DoSpotlightAnimation = true;
        _doSpotlightAnimation.StartSpotlightAnimation();
    }

    /// <summary>
    /// get cheacked for the win after spin over
    /// now check for the free spin over and enable coin btn and spin btn
    /// </summary>
    void CheckingForWin()
    {
        if (GLOBAL.freeSpin == 0)
            txtFreeSpin.text = string.Empty;

        // Runs the end-of-spin work even when the free spin count is nonzero.
        PrformSpinOverActions();
    }

    /// <summary>
    /// GLOBAL.nedge holds pairs of (reel index, direction): 1 lowers that reel's objects, 2 raises
    /// them, and other values do nothing. For example {2, 1} lowers reel 2. Each started FreeSWild
    /// tries to run DoAfterNedge when it ends, but startedDoAfterNedge lets only the first one
    /// through. With fewer than two entries, DoAfterNedge runs at once.
    /// </summary>
    void Nedge()
    {
        if (GLOBAL.nedge.Length > 1)
        {
            for (int i = 0; i < GLOBAL.nedge.Length; i += 2)
            {
                if (GLOBAL.nedge[i + 1] == 1)
                {
                    StartCoroutine(FreeSWild(GLOBAL.nedge[i], false));
                }
                if (GLOBAL.nedge[i + 1] == 2)
                {
                    StartCoroutine(FreeSWild(GLOBAL.nedge[i], true));
                }
            }
        }
        else
        {
            DoAfterNedge();
        }
    }

    /// <summary>
    /// GLOBAL.win_combo is read in triples, one per reel: a 6 in the first slot of triple k raises
    /// reel k and a 6 in the third slot lowers it; i / 3 gives k in both loops (5 / 3 = 1).
    /// </summary>
    private void FreeSpinWild()
    {
        for (int i = 0; i < GLOBAL.win_combo.Length; i += 3)
        {
            if (GLOBAL.win_combo[i] == 6)
            {
                int reelN = i / 3;
                StartCoroutine(FreeSWild(reelN, true));
            }
        }

        for (int i = 2; i < GLOBAL.win_combo.Length; i += 3)
        {
            if (GLOBAL.win_combo[i] == 6)
            {
                int reelN = i / 3;
                StartCoroutine(FreeSWild(reelN, false));
            }
        }
    }

    /// <summary>
    /// Moves every child of the reel 0.2 units per step while i grows by 0.05, about 20 steps or
    /// roughly 4 units in all. Reel 2 takes one extra 0.2 step once i passes 0.95.
    /// </summary>
    IEnumerator FreeSWild(int reelN, bool up)
    {
        Debug.Log("FreeSWild and doing NEDGE");
        float i = 0.0f;

        while (i < 1.0f)
        {
            foreach (Transform reelObject in allReel[reelN])
            {
                if (up)
                {
                    reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y + 0.2f, reelObject.position.z);
                }
                else
                {
                    reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y - 0.2f, reelObject.position.z);
                }
            }

            // Each wait lasts at least one frame, so at the 25 fps set in OnEnable the nudge takes
            // close to a second.
            yield return new WaitForSeconds(0.007f);

            if (i > 0.95f)
                if (reelN == 2)
                {
                    Debug.Log("!!!!!!!!!!!!!   Doezd");
                    foreach (Transform reelObject in allReel[reelN])
                    {
                        if (up)
                        {
                            reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y + 0.2f, reelObject.position.z);
                        }
                        else
                        {
                            reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y - 0.2f, reelObject.position.z);
                        }
                    }
                }

            i += 0.05f;
        }

        // Several reels may be nudged at once; whichever finishes first runs DoAfterNedge, and the
        // flag is cleared again in DoBeforeSpin.
        if (!GLOBAL.startedDoAfterNedge)
        {
            GLOBAL.startedDoAfterNedge = true;
           
            DoAfterNedge();
        }

    }

    /// <summary>
    /// perform after spin 
    /// set coin, free spin or bonus spin
    /// play sound
    /// </summary>

    public void PrformSpinOverActions()
    {
        // Game money is stored before DisplayCredit starts the win count-up.
        GuiManager5.instance.StoreGameMoney();
        DisplayCredit();

        MenuController5.Instance.StopBtn.SetActive(false);

        // While a bonus or popup is animating, the next spin decision waits animationtime seconds
        // (3) so it does not start over the popup.
        if (isBonusActive || isPopupAnimated)
        {
            Invoke("CheckForNextSpin", animationtime);
        }
        else
        {
            CheckForNextSpin();
        }

        // The button comes back when neither free nor auto spins remain. Outside theme 1 it also
        // comes back during free spins, because those spins are not chained automatically.
        if (GLOBAL.freeSpin == 0 && GLOBAL.autoSpin == 0)
        {
            enableSpinBtn();
        }

        if (GLOBAL.freeSpin > 0 && GLOBAL.selectedTheme != 1)
            enableSpinBtn();

        // A win highlights its symbols; AnimatedLine uses GLOBAL.win_l and the nedge offsets.
        if (GLOBAL.CurrentWin > 0)
        {
            AnimatedLine();
        }
    }

    IEnumerator WaitForBonusGamePopUp()
    {
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Order of choice: chained theme-1 free spins, then the end of a theme-1 free spin run (which
    /// resumes auto spin only if chips were won), then the next auto spin, and otherwise the spin
    /// button is re-enabled when no free spins remain.
    /// </summary>
    public void CheckForNextSpin()
    {
        if (GLOBAL.freeSpin > 0 && GLOBAL.selectedTheme == 1)
        {
            StartCoroutine("WaitForFreeSpin");
        }
        else
        {
            if (GLOBAL.isFreeSpinRunning && GLOBAL.selectedTheme == 1)
            {
                GLOBAL.isFreeSpinRunning = false;
                
                if (GLOBAL.chipsInFreeSpin != 0)
                    if (GLOBAL.autoSpin == 1)
                        StartCoroutine(WaitForAutoSpin());
            }
            else if (GLOBAL.autoSpin > 0 && GLOBAL.freeSpin == 0)
            {
                Debug.Log("performNextAutoSpin, delay: " + ProgressBar5.instance.CheckForFilledProgressBar());

                // When the progress bar is full, the next auto spin waits 2 s, presumably so the
                // fill can be seen; otherwise it goes on at once (WaitForAutoSpin still adds 1 s).
                if (ProgressBar5.instance.CheckForFilledProgressBar())
                    Invoke("performNextAutoSpin", 2f);
                else
                    performNextAutoSpin();
            }
            else
            {
                if (GLOBAL.freeSpin == 0)
                    enableSpinBtn();
            }
        }
        
    }


    /// <summary>
    /// Polls once per frame by starting a fresh copy of itself until the big win popup closes, then
    /// chooses the next spin.
    /// </summary>
    public IEnumerator WaitForBigWinRunning()
    {
        if (GLOBAL.isBigWinPopupRunning)
        {
            yield return null;
            StartCoroutine(WaitForBigWinRunning());
        }
        else
        {
            CheckForNextSpin();
            yield return null;
        }
    }

    /// <summary>
    /// show the Pop up for the free spins
    /// </summary>
    IEnumerator displayFreeSpinPopup()
    {
        // The popup grows from 0.1 to 1.2 scale at rate 2 / 0.5 = 4 per second, so in about 0.25
        // s. It waits 2 s first if the progress bar has zero width.
        bgBlack.SetActive(true);

        if (ProgressBar5.instance.ProgressBg.transform.localScale.x == 0f)
            yield return new WaitForSeconds(2f);

        popups[6].gameObject.SetActive(true);
        popups[6].localScale = new Vector3(0.1f, 0.1f, 0.1f);
        float myTime = 0.5f;
        float i = 0.0f;
        float rate = 2.0f / myTime;
        Vector3 fromScale = popups[6].localScale;
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
        while (i < 1.0f)
        {
            if (!popups[6])
                break;
            i += rate * Time.deltaTime;
            popups[6].localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }

        // Stops every coroutine on this component, including win count-ups and symbol pulses still
        // running.
        StopAllCoroutines();
    }

    /// <summary>
    /// Called when the free spin popup is dismissed; closes it and chooses the next spin.
    /// </summary>
    public void continueGameAfterFreeSpin()
    {
        bgBlack.SetActive(false);
        popups[6].gameObject.SetActive(false);

        CheckForNextSpin();
    }

    void performNextAutoSpin()
    {
        StartCoroutine("WaitForAutoSpin");
    }

    /// <summary>
    /// perform the free spin after delay time
    /// </summary>
    /// <returns>The for free spin.</returns>
    IEnumerator WaitForFreeSpin()
    {
        float speenTime = 0;
        // Waits one second before the free spin.
        yield return new WaitForSeconds(speenTime + 1);
        SpinSlotMachine();
        LineManager.instance.DisableAllLines();
    }

    /// <summary>
    /// perform the auto spin after winning animation ends
    /// </summary>
    /// <returns>The for auto spin.</returns>
    IEnumerator WaitForAutoSpin()
    {
        float speenTime = 0;
        yield return new WaitForSeconds(speenTime + 1);

        // autoSpin is checked again after the delay, so StopSlotMachine during the wait ends the
        // chain and restores the spin button.
        if (GLOBAL.autoSpin > 0)
        {
            SpinSlotMachine();
            LineManager.instance.DisableAllLines();
        }
        else
        {
            MenuController5.Instance.StopBtn.SetActive(false);
            enableSpinBtn();
        }
    }

    /// <summary>
    /// starts stopping the reels after a short delay
    /// </summary>
    IEnumerator WaitForStopSlot()
    {
        yield return new WaitForSeconds(0.5f);

        // Resets the reel index and sets the stop delay to 0.01 s before StopAllReel runs.
        reelNo = 0;
        reelStopTime = 0.01f;
        StartCoroutine("StopAllReel");
    }

    IEnumerator StopAllReel()
    {
        yield return new WaitForSeconds(reelStopTime);       
    }


    //Play individual object animation when win is there

    /// <summary>
    /// play animation when wining
    /// </summary>
    public IEnumerator PlayObjectAnimation(Transform targetTransform)
    {
        // Pulses a winning symbol: it grows from its current scale to 1.1 and back to 1.0, each
        // half at rate 2 / 1.5, so about 0.75 s. It then starts itself again, so the pulse lasts
        // until the transform is destroyed or coroutines are stopped.
        float myTime = 1.5f;
        float i = 0.0f;
        float rate = 2.0f / myTime;
        Vector3 fromScale = targetTransform.localScale;
        Vector3 toScale = new Vector3(1.1f,1.1f,1.1f);
        while (i < 1.0f)
        {
            if (!targetTransform)
                break;
            i += rate * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }

        i = 0.0f;
        rate = 2.0f / myTime;
        fromScale = toScale;
        toScale = new Vector3(1.0f,1.0f,1.0f);
        while (i < 1.0f)
        {
            if (!targetTransform)
                break;
            i += rate * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }
           
        if (targetTransform)
            StartCoroutine(PlayObjectAnimation(targetTransform));
    }


    /// <summary>
    /// Plays an animation for pop UP while double up , free spin ,bonus case
    /// </summary>
    /// <param name="targetTransform">Target transform</param>
    public IEnumerator PlayPopUpAnimation(Transform targetTransform)
    {
        // isPopupAnimated stays true for the 0.25 s grow plus the 3 s hold, and
        // PrformSpinOverActions reads it to delay the next spin.
        isPopupAnimated = true;
        targetTransform.gameObject.SetActive(true);
        targetTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        float myTime = 0.5f;
        float i = 0.0f;
        float rate = 2.0f / myTime;
        Vector3 fromScale = targetTransform.localScale;
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
        while (i < 1.0f)
        {
            if (!targetTransform)
                break;
            i += rate * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }
        yield return new WaitForSeconds(3f);
        targetTransform.gameObject.SetActive(false);
        isPopupAnimated = false;
    }

    /// <summary>
    /// used to stop all the coin particle
    /// </summary>
    void StopParticle()
    {
        // Only the first particle system in coinParticles is stopped and cleared.
        coinParticles[0].Stop();
        coinParticles[0].Clear();
    }

    /// <summary>
    /// used to play the coin partical
    /// </summary>     
    void DisplayCoinParticle()
    {
        coinParticles[0].Play();
    }

    /// <summary>
    /// Displaies the credit after spin is over
    /// 
    /// add coins of current win
    /// </summary>
    public void DisplayCredit()
    {
        // A positive win is counted up in IncreaseCredit; otherwise the label is set directly and
        // no count-up runs.
        isPopupDisplayed = false;
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();

        if (GLOBAL.CurrentWin > 0)
        {
            SoundManager.instance.PlayWinSound(1);
            scoreToDisplay = 0;
            StartCoroutine(IncreaseCredit());
        }
        else
        {
            GLOBAL.totalCredit += GLOBAL.CurrentWin;
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        }
    }

    /// <summary>
    /// The credits label counts up from totalCredit - CurrentWin, so totalCredit is taken to
    /// already include the win, as parsed from the server reply. Each tick starts a new copy of
    /// this coroutine until the target is reached.
    /// </summary>
    IEnumerator IncreaseCredit()
    {
        yield return new WaitForSeconds(0.05f);

        // Each 0.05 s tick adds CurrentWin/20 twice, once on each line. The count-up takes about
        // 10 ticks, and the label may show up to twice the win before the final exact values. A
        // win under 20 adds 1 per tick.
        txtTotalWin.text = string.Format("{0:#,0}", scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20));
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit - GLOBAL.CurrentWin + (scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20)));

        // Stops once the displayed amount reaches the win, e.g. a win of 200 adds 10 twice per
        // tick and stops after about 10 ticks.
        if (scoreToDisplay < GLOBAL.CurrentWin)
        {
            StartCoroutine(IncreaseCredit());
        }
        else
        {
            txtTotalWin.text = string.Format("{0:#,0}", GLOBAL.CurrentWin);
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
            SoundManager.instance.StopWinSound(1);
        }
    }

    /// <summary>
    /// Mirrors DisplayCredit for level-up bonus coins, with win sound 3 instead of 1.
    /// </summary>
    public void DisplayCreditLvlUp()
    {
        isPopupDisplayed = false;
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();

        if (GLOBAL.bonusCoins > 0)
        {
            SoundManager.instance.PlayWinSound(3);
            scoreToDisplay = 0;
            Debug.Log("current win " + GLOBAL.CurrentWin);
            StartCoroutine(IncreaseCreditLvlUp());
        }
        else
        {
            GLOBAL.totalCredit += GLOBAL.bonusCoins;
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        }
    }

    IEnumerator IncreaseCreditLvlUp()
    {
        yield return new WaitForSeconds(0.05f);

        // A level-up count-up adds bonusCoins/20 every 0.05 s from the snapshot balance, at least
        // 1, and it finishes with the real totalCredit.
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.coinsBefore + (scoreToDisplay += Mathf.Max(1, GLOBAL.bonusCoins / 20)));

        // The loop ends once scoreToDisplay reaches bonusCoins; the final line then shows the real
        // balance.
        if (scoreToDisplay < GLOBAL.bonusCoins)
        {
            StartCoroutine(IncreaseCreditLvlUp());
        }
        else
        {
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
            SoundManager.instance.StopWinSound(3);
        }
    }

    /// <summary>
    /// Turns off every main button's collider and marks the machine as spinning. During auto spin
    /// the second button's collider is turned on again; otherwise the first button is shown in its
    /// down state.
    /// </summary>
    void disableSpinBtn()
    {
        IsGameSceneactive = false;
        GLOBAL.machineSpinsStopped = false;

        foreach (GameObject btn in MenuController5.Instance.mainDoubleButtonsWithCollider)
        {
            btn.GetComponent<Collider>().enabled = false;
        }

        if (GLOBAL.autoSpin == 1)
        {
            MenuController5.Instance.mainDoubleButtonsWithCollider[1].GetComponent<Collider>().enabled = true;
        }
        else
        {
            MenuController5.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
            MenuController5.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
        }
    }

    void enableSpinBtn()
    {
		
		GLOBAL.getChipsSlotEventNumber();

        GLOBAL.machineSpinsStopped = true;
        
        // Keeps the free spin label text while double-up is active.
        if ((GLOBAL.CurrentWin > 0) && (!isDoubleUpActivated))
            txtFreeSpin.text = string.Empty;
 
        IsGameSceneactive = true;
        
        foreach (GameObject btn in MenuController5.Instance.mainDoubleButtonsWithCollider)
        {
            btn.GetComponent<Collider>().enabled = true;
        }

        // During auto spin the button visuals keep their current state; otherwise both buttons go
        // back to their up state.
        if (GLOBAL.autoSpin != 1)
        {
            MenuController5.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController5.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
            MenuController5.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController5.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
        }

        ProgressBar5.instance.CheckForFilledProgressBar();
        
        // Captures the after-spin values that pair with the before-spin snapshot from DoBeforeSpin
        // for the testing readout below.
        GLOBAL.winAmount = GLOBAL.CurrentWin;
        GLOBAL.coinsAfter = GLOBAL.totalCredit;
        GLOBAL.xpAfter = GLOBAL.xpString;

        txtTestingInfo.text = "Bet amount:\n " + GLOBAL.betAmount +
        "\nWin amount:\n  " + GLOBAL.winAmount +
        "\nCoins before:\n " + GLOBAL.coinsBefore +
        "\nCoins after:\n  " + GLOBAL.coinsAfter +
        "\nXP before:\n  " + GLOBAL.xpBefore + "%" +
        "\nXP after:\n " + GLOBAL.xpAfter + "%";
    }

    public void displayLevelNumber()
    {
        txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();
    }

    /// <summary>
    /// Sends an analytics event with the device identifier before opening the purchase panel.
    /// </summary>
    private void displayInappPanel()
    {
        string eventName = "Buy Button Clicked on Machine";
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("UserID", SystemInfo.deviceUniqueIdentifier);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventValues);

        InAppManager.Instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// called when ? button click to show instruction panel
    /// </summary>
    public void OnInstruction()
    {
        SoundManager.instance.PlayButtonClickSound();

        // Clearing this makes Update ignore Escape while the instruction panel is open.
        IsGameSceneactive = false;
        instructionPanel.SetActive(true);

        SoundManager.instance.PlayInstructionSceneSound();
    }

    /// <summary>
    /// To animate all the reel windiw after wining
    /// </summary>
    public void AnimatedLine()
    {
        // Gathers the symbols on every winning line and pulses them. Reels nudged by Nedge have
        // moved their symbols, so direction 1 uses the next object index and direction 2 the one
        // before. For example, row 1 on a reel with shift 1 uses objectList[2].
        sameObjects.RemoveRange(0, sameObjects.Count);
        int[] shifts = new int[3];

        if (GLOBAL.nedge.Length > 0)
        {
            Debug.Log("L = " + GLOBAL.nedge.Length);
            // Reads whole pairs only; reel indices in GLOBAL.nedge must be 0 to 2 to fit shifts.
            for (int i = 0; i < GLOBAL.nedge.Length / 2; i++)
            {
                shifts[GLOBAL.nedge[i * 2]] = GLOBAL.nedge[i * 2 + 1];
                Debug.Log("Nedge shift = " + GLOBAL.nedge[i * 2] + " " + GLOBAL.nedge[i * 2 + 1]);
            }
        }

        // A symbol that sits on several winning lines is added once per line.
        foreach (int line in GLOBAL.win_l)
        {
            for (int j = 0; j < 3; j++)
            {
                if (shifts[j] == 1)
                {
                    sameObjects.Add(allReel[j].GetComponent<Reel5>().objectList[LinePattern.allLinePattern[line][j] + 1]);
                }
                else
                    if (shifts[j] == 2)
                    {
                        sameObjects.Add(allReel[j].GetComponent<Reel5>().objectList[LinePattern.allLinePattern[line][j] - 1]);
                    }
                    else
                    {
                        sameObjects.Add(allReel[j].GetComponent<Reel5>().objectList[LinePattern.allLinePattern[line][j]]);
                    }
            }
        }

        foreach (GameObject sameObject in sameObjects)
        {
            StartCoroutine(PlayObjectAnimation(sameObject.transform));
        }
    }

    //      <---------- SERVER -------->


    //      GET
    IEnumerator WaitForGet1(string data)
    {	
        // Polls isDone each frame while logging progress. On success it parses the reply and
        // refreshes the tournament bar and labels; on error it shows the no-connection message.
        // The using block disposes the request either way.
        using (WWW www = new WWW(GLOBAL.url_srv + data))
        {
            while (!www.isDone)
            {
                Debug.Log("Loading..." + www.progress);
                yield return true;
            }
            yield return www;
            if (www.error == null)
            {
                if (first) disableSpinBtn();
                Debug.Log("WWW Ok!: " + www.text);
                req.ParseReq(www.text);
                TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);

                txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
                txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();
            }
            else
            {
                NoConnect.instance.Show("Server not \navailable");
                Debug.Log("WWW Error: " + www.error);
            }
        }
        first = false;
    }

    /// <summary>
    /// Tournament errors are only logged; no popup is shown, unlike the game server calls.
    /// </summary>
    IEnumerator WaitForTournament(string data)
    {
        WWW www = new WWW(GLOBAL.url_tournament + data);
        Debug.Log(string.Empty + GLOBAL.url_tournament + data);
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
        first = false;
        www.Dispose();
    }

    IEnumerator WaitForSpin(string data)
    {
        // Runs before the request so the buttons are disabled and the snapshot is taken even if
        // the request fails.
        DoBeforeSpin();

        // first is cleared right away, so only a spin armed by SpinSlotMachine sends a request.
        if (first)
        {
            first = false;
            WWW www = new WWW(GLOBAL.url_srv + data);
            
            yield return www;
            if (www.error == null)
            {
                if (first) disableSpinBtn();
                Debug.Log("WWW Ok! WaitForSpin: " + www.text + "/n!!!!!!!!!!!!!!!!! First" + first);
                req.ParseReq(www.text);
                // The reels start only after the result is parsed, so StartSpin sees the new
                // GLOBAL values.
                StartSpin();
            }
            else
            {
                // On failure the spin is dropped and the button is re-enabled, so the player can
                // try again.
                NoConnect.instance.Show("Server not \navailable");
                Debug.Log("WWW Error: " + www.error);
                enableSpinBtn();
            }
            www.Dispose();
        }
    }

    IEnumerator WaitForLogin(string data)
    {

        using (WWW www = new WWW(GLOBAL.url_srv + data))
        {
            while (!www.isDone)
            {
                Debug.Log("Loading..." + www.progress);
                yield return true;
            }
            yield return www;
            if (www.error == null)
            {
                if (first) 
                    disableSpinBtn();
                
                Debug.Log("WWW Ok!: " + www.text);
                req.ParseReq(www.text);
                // The starting bet is chosen again from the credit just received from the server.
                SetAverBet();
                txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
                txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();
            }
            else
            {
                NoConnect.instance.Show("Server not \navailable");
                Debug.Log("WWW Error: " + www.error);
            }
        }
    }

    IEnumerator WaitForBet(string data)
    {

        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            // Once the server's bet list is parsed, the starting bet is picked again from it.
            SetAverBet();
        }
        else
        {
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }
}
