/*
 * Runs a three-reel slot machine whose spin outcomes come from a server. A spin starts in
 * SpinSlotMachine, which checks credit and sends a request through WaitForSpin. When the reply is
 * parsed into GLOBAL, StartSpin sets the reels moving. Once StartAfterStop runs with
 * GLOBAL.AllStopFlag set, the chain continues through Nedge and FreeSWild, then DoAfterNedge and
 * PrformSpinOverActions, and ends in CheckForNextSpin, which may start another free or auto spin.
 * State is shared mainly through static GLOBAL fields, plus the `first` flag, the popup flags and
 * scoreToDisplay, which the count-up coroutines read.
 */
using UnityEngine;
using System;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SlotMachine7 : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable, so it refers to the most recently enabled machine.
    /// </summary>
    public static SlotMachine7 instance;

    /// <summary>
    /// Each entry must carry a Reel7. The index sets the reel's speed and number.
    /// SetAllCurrentReelObjects and AnimatedLine index reels 0 to 2, so at least three are
    /// required.
    /// </summary>
    public Transform[] allReel;

    public float reelStopTime;

    public GameObject buttomBG;
    public TMPro.TextMeshPro txtTotalWin;
    public tk2dTextMesh txttotalCredits;

    public GameObject freeSpinsGroup;
    public tk2dTextMesh txtFreeSpin;
    public tk2dTextMesh txtLevelNumber;
    public tk2dTextMesh txtTestingInfo;
    public List<GameObject> GamePlays;
    public GameObject GamePanel;
    public bool IsGameSceneactive;
    public List<SpriteRenderer> MenuSpriteList;

    /// <summary>
    /// One-shot latch: Update sets intervalOn once after 180 seconds and clears this so it fires
    /// only once per enable.
    /// </summary>
    public bool enter = true;
    /// <summary>
    /// One-shot latch for timerOn after 300 seconds, reset in OnEnable.
    /// </summary>
    public bool timerenter = true;

    public GameObject instructionPanel;
    public Transform[] popups;
    public ParticleSystem[] coinParticles;

    public bool isDoubleUpActivated;

    public GameObject wheelOfFortune;
    public GameObject PickTheCard;
    public GameObject bgBlack;
    public GameObject doSpotlightAnimation;

    /// <summary>
    /// Base reel speed set by InitVariables. Reel i spins at speed + 0.05 * i.
    /// </summary>
    float speed;
    int reelNo;
    /// <summary>
    /// Grid indexed [row, reel], filled by SetAllCurrentReelObjects from the first three objects of
    /// each reel.
    /// </summary>
    int[,] slotObjects = new int[3, 3];
    int currrentObjectId;
    int totalMatches;
    List<GameObject> sameObjects;
    string imgPath;
    private bool isBonusActive;
    private int animationtime;
    /// <summary>
    /// isPopupAnimated is true while PlayPopUpAnimation runs. PrformSpinOverActions then delays
    /// CheckForNextSpin by animationtime seconds instead of calling it at once.
    /// </summary>
    private bool isPopupAnimated, isPopupDisplayed;
    /// <summary>
    /// Running count-up value shared by IncreaseCredit and IncreaseCreditLvlUp. Each caller resets
    /// it to 0 before starting its coroutine.
    /// </summary>
    float scoreToDisplay;

    private POSTReqest req = new POSTReqest();
    public float interval = 0;
    public bool intervalOn = false;
    public float timer = 0;
    public bool timerOn = false;
    public tk2dTextMesh freeSpinMoneyWon;
    bool stopReel1 = false, stopReel2 = false, stopReel3 = false;
    int FreeSpin1;
    /// <summary>
    /// Set by StartSpin and cleared at the end of WaitForSpin, WaitForTournament and WaitForGet1. A
    /// successful reply that arrives while it is set disables the spin button.
    /// </summary>
    bool first;
    private SpotLightsControllerScene _doSpotlightAnimation;

    /// <summary>
    /// Resets per-session state whenever the component is enabled. InitVariables runs first so
    /// every reel is configured before anything else touches it. SetAverBet reads GLOBAL.bets[0],
    /// so the bet table must be non-empty by this point.
    /// </summary>
    private void OnEnable()
    {
        instance = this;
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
        GLOBAL.selectedTheme = 3;
        interval = 0;
        intervalOn = false;
        enter = true;
        timer = 0;
        timerOn = false;
        timerenter = true;
        GLOBAL.isTournamentTimerConting = false;
        first = false;
        GLOBAL.isFreeSpinRunning = false;
        SetAverBet();
    }

    /// <summary>
    /// With IsGameSceneactive false, Update ignores the Escape key.
    /// </summary>
    private void OnDisable()
    {
        IsGameSceneactive = false;
    }

    /// <summary>
    /// Fires the login, bet and tournament requests as separate coroutines that may finish in any
    /// order. Each reply is parsed into GLOBAL. The login and bet replies re-run SetAverBet because
    /// they can change the credit or the bet table.
    /// </summary>
    void Start()
    {
        StartCoroutine(WaitForLogin(req.SerGetReq(req.UserLogin())));
        // Shows the cached credit and level until the login reply replaces them.
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
        GLOBAL.selectedTheme = 3;
        StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
        _doSpotlightAnimation = doSpotlightAnimation.GetComponent<SpotLightsControllerScene>();
        StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(0, 0))));
        SetAverBet();
        TournamentDisplay.Instance.Start();
        TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
    }
    
    /// <summary>
    /// The interval and timer accumulate real frame time, and each latch fires once. Escape reaches
    /// GuiManager7.OnBack only while IsGameSceneactive is true, which disableSpinBtn clears for the
    /// duration of a spin.
    /// </summary>
    void Update()
    {
        interval += Time.deltaTime;
        if (interval > 180 && enter)
        {
            intervalOn = true;
            enter = false;
        }
        timer += Time.deltaTime;
        if (timer > 300 && timerenter)
        {
            timerOn = true;
            timerenter = false;
        }
        if ((Input.GetKeyDown(KeyCode.Escape)) && IsGameSceneactive)
        {
            print("In Slot Update");
            GuiManager7.instance.OnBack();
        }
        // The flag is consumed here so the credit display refreshes once after a video ad.
        if (GLOBAL.isVideoADwasShowed)
        {
            GLOBAL.isVideoADwasShowed = false;
            DisplayCredit();
        }
    }

    /// <summary>
    /// Each reel gets its speed and 1-based number before InitializeObjects. For example, reels 0,
    /// 1 and 2 run at 2.5, 2.55 and 2.6.
    /// </summary>
    void InitVariables()
    {
        GLOBAL.CurrentWin = 0;
        sameObjects = new List<GameObject>();
        speed = 2.5f;
        for (int i = 0; i < allReel.Length; i++)
        {
            allReel[i].GetComponent<Reel7>().reelSpeed = speed + 0.05f * i;
            allReel[i].GetComponent<Reel7>().currentReelNumber = i + 1;
            allReel[i].GetComponent<Reel7>().InitializeObjects();
        }
    }
    void ChangeTransformAccordingToTheme()
    {
    }

    /// <summary>
    /// Picks the stake for bet * selectedLine and shows it on the bottom bet label. Example: bets
    /// {1, 5, 10} with 20 lines give line totals 20, 100 and 200. A target of 150 falls between 100
    /// and 200, so the loop picks bet 5 at index 1.
    /// </summary>
    public void SetAverBet()
    {
        // The target stake is 7% of credit; 10000 credits give 700. The loop picks the largest bet
        // whose line total is still at or below that target.
        int target = (int)(GLOBAL.totalCredit / 100 * 7);
        int bet = GLOBAL.bets[0];
        int betIndex = 0;
        for (int i = 1; i < GLOBAL.bets.Length; i++)
        {
            // A target below bets[0] times the lines leaves the default bets[0].
            if ((GLOBAL.bets[i - 1] * GLOBAL.selectedLine <= target) && (target < GLOBAL.bets[i] * GLOBAL.selectedLine))
            {
                bet = GLOBAL.bets[i - 1];
                betIndex = i - 1;
            }
        }
        // At or above the largest line total, the top bet is used.
        if (target >= GLOBAL.bets[GLOBAL.bets.Length - 1] * GLOBAL.selectedLine)
        {
            bet = GLOBAL.bets[GLOBAL.bets.Length - 1];
            betIndex = GLOBAL.bets.Length - 1;
        }
        GLOBAL.selectedbet = bet;
        GLOBAL.selectedbetIndex = betIndex;
        MenuController7.Instance.bottomBetText.text = string.Format("{0:#,0}", (bet * GLOBAL.selectedLine));
    }

    /// <summary>
    /// Free spins skip the credit check. A paid spin whose stake exceeds credit opens the purchase
    /// panel, cancels auto-spin, re-enables the button and sends nothing. Otherwise the reels start
    /// only after the server replies in WaitForSpin.
    /// </summary>
    public void SpinSlotMachine()
    {
        // Forces a full garbage collection before each spin request.
        System.GC.Collect();
        GLOBAL.CurrentWin = 0;
        if ((GLOBAL.freeSpin == 0) & (GLOBAL.selectedbet * GLOBAL.selectedLine > GLOBAL.totalCredit))
        {
            displayInappPanel();
            GLOBAL.autoSpin = 0;
            enableSpinBtn();
            return;
        }
        StartCoroutine(WaitForSpin(req.SerGetReq(req.UserSpeen(GLOBAL.selectedLine, GLOBAL.selectedbet))));
    }

    /// <summary>
    /// Perform Some Actions before Slot Machine Start Spinning Reels
    /// </summary>
    public void DoBeforeSpin()
    {
        GLOBAL.startedDoAfterNedge = false;
        disableSpinBtn();
        GLOBAL.betAmount = GLOBAL.selectedbet;
        GLOBAL.coinsBefore = GLOBAL.totalCredit;
        GLOBAL.xpBefore = GLOBAL.xpString;
    }

    /// <summary>
    /// Starts the spinning reel and before that game manager finds all the required result and pass it to each reel controller
    /// </summary>
    public void StartSpin()
    {
        // Marks that a spin is under way, for the server coroutines that check `first`.
        first = true;
        // Clears win effects and any big-win popup left from the previous spin before the reels
        // move.
        if (WinAnimation.instance.CheckWinAnimation())
        {
            WinAnimation.instance.StopWinEffects();
        }
        if (GLOBAL.isBigWinPopupRunning)
        {
            WinAnimation.instance.HideBigWinPopup();
        }
        if (GLOBAL.selectedTheme == 1)
        {
            if (coinParticles[0].isPlaying)
            {
                StopParticle();
            }
        }
        // Spotlights switch mode while spinning; DoAfterNedge switches them back.
        _doSpotlightAnimation.DoSpotlightAnimation = false;
        _doSpotlightAnimation.StartSpotlightAnimation();
        GLOBAL.AllStopFlag = false;
        stopReel1 = false;
        stopReel2 = false;
        stopReel3 = false;
        // Paid spins show the balance already reduced by the stake. Example: coinsBefore 1000, bet
        // 5 and 20 lines show 900. The final balance is written later by DisplayCredit.
        if (!GLOBAL.isFreeSpinRunning)
        {
            txttotalCredits.text = string.Format("{0:#,0}", (GLOBAL.coinsBefore - GLOBAL.selectedbet * GLOBAL.selectedLine));
            Debug.Log("Changing Total Balance from StartSpin()");       
        }
        if (GLOBAL.timer > 1 && !GLOBAL.isTournamentTimerConting)
        {
            TournametTimeCounter.Instance.StartTimer();
        }
        if (GLOBAL.CurrentWin == 0)
        {
            txtTotalWin.text = "" + 0;
        }
        // Every reel is rebuilt with NewReel before any reel is unlocked and spun in the next
        // loop.
        for (int i = 0; i < allReel.Length; i++)
        {
            allReel[i].GetComponent<Reel7>().NewReel();
        }
        // The progress bar advances only on paid spins.
        if (GLOBAL.freeSpin <= 0)
        {
            ProgressBar7.instance.WinningProgress();
        }
        for (int i = 0; i < allReel.Length; i++)
        {
            allReel[i].GetComponent<Reel7>().isStop = false;
            allReel[i].GetComponent<Reel7>().reelSpeed = speed + 0.05f * i;
            allReel[i].GetComponent<Reel7>().SpinReel();
        }
        SoundManager.instance.PlayRollingSound();

        // Started by name, which the string overload of StopCoroutine can target.
        StartCoroutine("WaitForStopSlot");
    }

    /// <summary>
    /// If Free Spin, red numbers will change to golden
    /// </summary>
    void ChangeSprite()
    {
        foreach (Transform reel in allReel)
        {
            reel.GetComponent<Reel7>().ChangeSprite();
        }
    }

    /// <summary>
    /// After stop reel, it checks for win, if yes play the animation.
    /// </summary>
    public void StartAfterStop()
    {
        if (GLOBAL.AllStopFlag)
        {
            SetAllCurrentReelObjects();
            StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(GLOBAL.selectedbet, GLOBAL.CurrentWin))));
            Nedge();
        }
        TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
    }

    /// <summary>
    /// Equal credit and stake count as enough, because only a negative remainder returns false.
    /// </summary>
    private bool isEnoughCredit()
    {
        if ((GLOBAL.totalCredit - GLOBAL.selectedLine * GLOBAL.selectedbet) < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Applies only to theme 3 with free spins left. It shows the singular or plural label and adds
    /// this spin's win to chipsInFreeSpin. Both other branches simply hide the free-spin group.
    /// </summary>
    void CalculateCredit()
    {
        if ((GLOBAL.freeSpin > 0) && (GLOBAL.selectedTheme == 3))
        {
            disableSpinBtn();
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

    /// <summary>
    /// Clearing autoSpin makes WaitForAutoSpin and CheckForNextSpin stop chaining further spins.
    /// </summary>
    public void StopSlotMachine()
    {
        MenuController7.Instance.StopBtn.SetActive(false);
        GLOBAL.autoSpin = 0;
    }

    /// <summary>
    /// slotObjects[row, reel] takes the objectType of objectList[row] on each of the first three
    /// reels.
    /// </summary>
    void SetAllCurrentReelObjects()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                slotObjects[i, j] = allReel[j].GetComponent<Reel7>().objectList[i].GetComponent<ReelObject7>().objectType;
            }
        }
    }

    /// <summary>
    /// Clears the free-spin label once none remain, then runs the end-of-spin actions.
    /// </summary>
    void CheckingForWin()
    {
        if (GLOBAL.freeSpin == 0)
        {
            txtFreeSpin.text = "" + string.Empty;
        }
        PrformSpinOverActions();
    }

    /// <summary>
    /// The big-win effect needs a win of at least ten times the bet. For example, bet 5 and win 50
    /// give exactly 10 and trigger it, unless a win animation is already playing. The level-up
    /// bonus fill runs only when bonus coins exist and a level-up is flagged.
    /// </summary>
    private void DoAfterNedge()
    {
        CheckingForWin();
        if ((GLOBAL.CurrentWin / GLOBAL.selectedbet >= 10) && !WinAnimation.instance.CheckWinAnimation())//10
        {
            WinAnimation.instance.PlayMidWinEffect();
            WinAnimation.instance.PlayBigWinPopup();
        }
        if (GLOBAL.bonusCoins > 0)
        {
            if (GLOBAL.isLvlUp)
            {
                ProgressBar7.instance.GetFilledProgressMoney();
            }
        }
        CalculateCredit();
        _doSpotlightAnimation.DoSpotlightAnimation = true;
        _doSpotlightAnimation.StartSpotlightAnimation();
    }

    /// <summary>
    /// GLOBAL.nedge is a flat list of (reel index, direction) pairs, where 1 slides the reel up and
    /// 2 slides it down. Each pair with one of those directions starts a FreeSWild coroutine, and
    /// the first to finish calls DoAfterNedge. With fewer than two entries there is nothing to
    /// slide, so DoAfterNedge runs at once.
    /// </summary>
    private void Nedge()
    {
        ChangeSprite();
        if (GLOBAL.nedge.Length > 1)
        {
            for (int i = 0; i < GLOBAL.nedge.Length; i+=2)
            {
                if (GLOBAL.nedge[i + 1] == 2)
                {
                    StartCoroutine(FreeSWild(GLOBAL.nedge[i], false));
                }
                if (GLOBAL.nedge[i + 1] == 1)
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
    /// Reads win_combo in triples per reel. A 6 in the first slot of a triple slides that reel up;
    /// a 6 in the third slot slides it down. For example, i = 3 in the first loop or i = 5 in the
    /// second loop both map to reel 1 through i / 3.
    /// </summary>
    private void FreeSpinWild()
    {
        for (int i = 0; i < GLOBAL.win_combo.Length; i+=3)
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
    /// Moves every direct child of the reel 0.2 units per step, with a 0.007-second wait between
    /// steps. Progress rises by 0.05 per step, giving about twenty steps. Once progress passes
    /// 0.95, reel index 2 moves a second time in that step. The startedDoAfterNedge guard lets only
    /// the first coroutine to finish run DoAfterNedge.
    /// </summary>
    IEnumerator FreeSWild(int reelN, bool up)
    {
        Debug.Log("Freeeeeeeeee wild");
        for (float progress = 0; progress < 1; progress += 0.05f)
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
            yield return new WaitForSeconds(0.007f);
            if ((progress > 0.95f) && (reelN == 2))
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
        }
        if (!GLOBAL.startedDoAfterNedge)
        {
            GLOBAL.startedDoAfterNedge = true;
            DoAfterNedge();
        }
    }

    /// <summary>
    /// All actions that should perform after reel spin are done like stop all reel without showing line, free spin, balance and level display update
    /// </summary>
    public void PrformSpinOverActions()
    {
        if (GLOBAL.bonus)
        {
            SoundManager.instance.PlayGotFreeSpinBonusSound();
            GLOBAL.isFreeSpinRunning = true;
            if (GLOBAL.freeSpin == 0)
            {
                GLOBAL.chipsInFreeSpin = 0;
            }
        }
        GuiManager7.instance.StoreGameMoney();
        DisplayCredit();
        MenuController7.Instance.StopBtn.SetActive(false);
        // A bonus or a popup animation delays the next spin by animationtime seconds, set to 3 in
        // OnEnable, so it does not cut the animation short.
        if (isBonusActive || isPopupAnimated)
        {
            Invoke("CheckForNextSpin", animationtime);
        }
        else
        {
            CheckForNextSpin();
        }
        if ((GLOBAL.freeSpin == 0) && (GLOBAL.autoSpin == 0))
        {
            enableSpinBtn();
        }
        if (GLOBAL.freeSpin > 0)
        {
            disableSpinBtn();
        }
        if (GLOBAL.CurrentWin > 0)
        { 
            AnimatedLine();
        }
    }

    /// <summary>
    /// Waits zero seconds and does nothing else.
    /// </summary>
    IEnumerator WaitForBonusGamePopUp()
    {
        yield return new WaitForSeconds(0.0f);
    }

    /// <summary>
    /// Checks whether Auto spin is on or Free Spin
    /// </summary>
    public void CheckForNextSpin()
    {
        Debug.Log("AutoSpin = " + GLOBAL.autoSpin + "; GLOBAL.freeSpin = " + GLOBAL.freeSpin + "; GLOBAL.isFreeSpinRunning = " + GLOBAL.isFreeSpinRunning);
        // Free spins take priority over auto-spin.
        if (GLOBAL.freeSpin > 0)
        {
            StartCoroutine("WaitForFreeSpin");
        }
        else if (GLOBAL.isFreeSpinRunning)
        {
            GLOBAL.isFreeSpinRunning = false;
            if (GLOBAL.autoSpin == 1)
            {
                Debug.Log("AutoSpin after Win!!!!!!");
                StartCoroutine(WaitForAutoSpin());
            }
        }
        else if ((GLOBAL.autoSpin > 0) && (GLOBAL.freeSpin == 0))
        {
            Debug.Log("AutoSpin after no Win");
            if (ProgressBar7.instance.CheckForFilledProgressBar())
            {
                Invoke("performNextAutoSpin", 2f);
            }
            else
            {
                Debug.Log("Starting NextAutospin NOW");
                performNextAutoSpin();
            }
        }
        else if (GLOBAL.freeSpin == 0)
        {
            enableSpinBtn();
        }
    }

    /// <summary>
    /// Polls once per frame by starting a fresh copy of itself while the big-win popup flag stays
    /// set. Once the flag clears, it calls CheckForNextSpin a single time.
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
    /// Requires at least seven popups. It waits 2 seconds when the progress bar background has zero
    /// width. It then grows popups[6] from 0.1 to 1.2 at a rate of 4 per second, taking about 0.25
    /// seconds.
    /// </summary>
    IEnumerator displayFreeSpinPopup()
    {
        bgBlack.SetActive(true);
        if (ProgressBar7.instance.ProgressBg.transform.localScale.x == 0f)
        {
            yield return new WaitForSeconds(2f);
        }
        popups[6].gameObject.SetActive(true);
        popups[6].localScale = new Vector3(0.1f, 0.1f, 0.1f);
        float myTime = 0.5f;
        float i = 0.0f;
        float rate = 2 / myTime;
        Vector3 fromScale = popups[6].localScale;
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
        while (i < 1)
        {
            if (!popups[6])
            {
                break;
            }
            i += rate * Time.deltaTime;
            popups[6].localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }
        // Unity's StopAllCoroutines halts every coroutine on this component, including count-ups,
        // reel waits and line pulses.
        StopAllCoroutines();
    }

    /// <summary>
    /// Hides the free-spin popup and backdrop, then resumes the next-spin decision.
    /// </summary>
    public void continueGameAfterFreeSpin()
    {
        bgBlack.SetActive(false);
        popups[6].gameObject.SetActive(false);
        CheckForNextSpin();
    }

    /// <summary>
    /// Exists as a named method so Invoke can schedule it with a delay.
    /// </summary>
    private void performNextAutoSpin()
    {
        StartCoroutine("WaitForAutoSpin");
    }

    /// <summary>
    /// Waits 1 second and then spins. SpinSlotMachine does not check credit while free spins
    /// remain.
    /// </summary>
    private IEnumerator WaitForFreeSpin()
    {
        float speenTime = 0f;
        yield return new WaitForSeconds(speenTime + 1);
        SpinSlotMachine();
    }

    /// <summary>
    /// Re-reads autoSpin after the 1-second wait, so StopSlotMachine called during the wait cancels
    /// the spin and restores the button instead.
    /// </summary>
    private IEnumerator WaitForAutoSpin()
    {
        float speenTime = 0f;
        yield return new WaitForSeconds(speenTime + 1);
        if (GLOBAL.autoSpin > 0)
        {
            SpinSlotMachine();
        }
        else
        {
            MenuController7.Instance.StopBtn.SetActive(false);
            enableSpinBtn();
        }
    }

    /// <summary>
    /// This wait is to wait for all the reel to complete its spinning on time intervals
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitForStopSlot()
    {
        yield return new WaitForSeconds(0.5f);
        reelNo = 0;
        reelStopTime = 0.01f;
        StartCoroutine("StopAllReel");
    }

    /// <summary>
    /// Reel stop one by one at certain time
    /// </summary>
    /// <returns></returns>
    private IEnumerator StopAllReel()
    {
        yield return new WaitForSeconds(reelStopTime);
    }

    /// <summary>
    /// Blink the win full win line animation
    /// </summary>
    /// <param name="targetTransform"></param>
    /// <returns></returns>
    public IEnumerator PlayObjectAnimation(Transform targetTransform)
    {
        float myTime = 1.5f;
        float i = 0.0f;
        float rate = 2 / myTime;
        Vector3 fromScale = targetTransform.localScale;
        Vector3 toScale = new Vector3(1.1f, 1.1f, 1.1f);
        while (i < 1)
        {
            if (!targetTransform)
            {
                break;
            }
            i += rate * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;

        }

        i = 0.0f;
        rate = 2 / myTime;
        fromScale = toScale;
        toScale = new Vector3(1f, 1f, 1f);
        while (i < 1)
        {
            if (!targetTransform)
            {
                break;
            }
            i += rate * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }
        if (targetTransform)
        {
            StartCoroutine(PlayObjectAnimation(targetTransform));
        }
    }

    /// <summary>
    /// To animate bonus game popup
    /// </summary>
    /// <param name="targetTransform"></param>
    /// <returns></returns>
    public IEnumerator PlayPopUpAnimation(Transform targetTransform)
    {
        isPopupAnimated = true;
        targetTransform.gameObject.SetActive(true);
        targetTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        float myTime = 0.5f;
        float i = 0.0f;
        float rate = 2 / myTime;
        Vector3 fromScale = targetTransform.localScale;
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
        while (i < 1)
        {
            if (!targetTransform)
            {
                break;
            }
            i += rate * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;

        }
        yield return new WaitForSeconds(3f);
        targetTransform.gameObject.SetActive(false);
        isPopupAnimated = false;
    }

    /// <summary>
    /// Stops Particle attached to the slot machine BG
    /// </summary>
    void StopParticle()
    {
        coinParticles[0].Stop();
        coinParticles[0].Clear();
    }

    /// <summary>
    /// Restarts the first background coin particle system.
    /// </summary>
    void DisplayCoinParticle()
    {
        coinParticles[0].Play();
    }

    /// <summary>
    /// Displays credit and level, and counts up the current win.
    /// </summary>
    public void DisplayCredit()
    {
        isPopupDisplayed = false;
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
        if (GLOBAL.CurrentWin > 0)
        {
            SoundManager.instance.PlayWinSound(3);
            scoreToDisplay = 0;
            Debug.Log("current win " + GLOBAL.CurrentWin);
            StartCoroutine(IncreaseCredit());
        }
        else
        {
            GLOBAL.totalCredit += GLOBAL.CurrentWin;
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        }
    }

    /// <summary>
    /// Same pattern as DisplayCredit, but counts up GLOBAL.bonusCoins through IncreaseCreditLvlUp.
    /// </summary>
    public void DisplayCreditLvlUp()
    {
        isPopupDisplayed = false;
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
        if (GLOBAL.bonusCoins > 0)
        {
            SoundManager.instance.PlayWinSound(3);
            scoreToDisplay = 0;
            StartCoroutine(IncreaseCreditLvlUp());
        }
        else
        {
            GLOBAL.totalCredit += GLOBAL.bonusCoins;
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        }
    }

    /// <summary>
    /// Every 0.05 seconds it adds max(1, bonusCoins / 20) and shows coinsBefore plus the running
    /// count. For example, 200 bonus coins step by 10 and finish after 20 ticks, about 1 second.
    /// The last tick shows the real totalCredit.
    /// </summary>
    private IEnumerator IncreaseCreditLvlUp()
    {
        yield return new WaitForSeconds(0.05f);
        txttotalCredits.text = string.Format("{0:#,0}", (GLOBAL.coinsBefore + (scoreToDisplay += Mathf.Max(1, GLOBAL.bonusCoins / 20))));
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
    /// Each tick increments scoreToDisplay twice, once for the win label and once for the credit
    /// label, so credits run one step ahead. Example: a win of 1000 steps by 50, so the first tick
    /// shows 50 won and total - 1000 + 100 credits, and the count finishes after 10 ticks. A win of
    /// 40 reaches 80 on the first tick and finishes at once.
    /// </summary>
    IEnumerator IncreaseCredit()
    {
        yield return new WaitForSeconds(0.05f);
        if (GLOBAL.CurrentWin < 100)
        {
            txtTotalWin.text = string.Format("{0:#,0}", (scoreToDisplay += GLOBAL.CurrentWin));
            txttotalCredits.text = string.Format("{0:#,0}", (GLOBAL.totalCredit - GLOBAL.CurrentWin + (scoreToDisplay += GLOBAL.CurrentWin)));
        }
        else
        {
            txtTotalWin.text = string.Format("{0:#,0}", (scoreToDisplay += GLOBAL.CurrentWin / 20));
            txttotalCredits.text = string.Format("{0:#,0}", (GLOBAL.totalCredit - GLOBAL.CurrentWin + (scoreToDisplay += GLOBAL.CurrentWin / 20)));
        }
        if (scoreToDisplay < GLOBAL.CurrentWin)
        {
            StartCoroutine(IncreaseCredit());
        }
        else
        {
            txtTotalWin.text = string.Format("{0:#,0}", GLOBAL.CurrentWin);
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
            SoundManager.instance.StopWinSound(3);
        }
    }

    /// <summary>
    /// Disable Spin button via disabling its collider and changing state
    /// </summary>
    void disableSpinBtn()
    {
        IsGameSceneactive = false;
        GLOBAL.machineSpinsStopped = false;
        foreach (GameObject btn in MenuController7.Instance.mainDoubleButtonsWithCollider)
        {
            btn.GetComponent<Collider>().enabled = false;
        }
        if (GLOBAL.autoSpin == 1)
        {
            MenuController7.Instance.mainDoubleButtonsWithCollider[1].GetComponent<Collider>().enabled = true;
        }
        else
        {
            MenuController7.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
            MenuController7.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
        }
    }

    /// <summary>
    /// Enable Spin button via enable of its collider and changing state
    /// </summary>
    void enableSpinBtn()
    {
        GLOBAL.machineSpinsStopped = true;
        GLOBAL.getChipsSlotEventNumber();
        if (GLOBAL.CurrentWin > 0 && !isDoubleUpActivated)
        { 
            txtFreeSpin.text = string.Empty;
        }
        IsGameSceneactive = true;
        foreach (GameObject btn in MenuController7.Instance.mainDoubleButtonsWithCollider)
        {
            btn.GetComponent<Collider>().enabled = true;
        }
        if (GLOBAL.autoSpin != 1)
        {
            MenuController7.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController7.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
            MenuController7.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController7.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
        }
        ProgressBar7.instance.CheckForFilledProgressBar();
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

    /// <summary>
    /// Display Current Level and its percentage
    /// </summary>
    public void displayLevelNumber()
    {
        txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
    }

    /// <summary>
    /// Sends a Unity Analytics custom event tagged with the device's unique identifier, then shows
    /// the purchase panel.
    /// </summary>
    private void displayInappPanel()
    {
        // Create Event
        var eventName = "Buy Button Clicked on Machine";
        var eventValues = new Dictionary<string, object>()
                    {
                        { "UserID", SystemInfo.deviceUniqueIdentifier}
                    };
        Analytics.CustomEvent(eventName, eventValues);

        InAppManager.Instance.gameObject.SetActive(true);
    }
    /// <summary>
    /// Blocks the Escape handling in Update while the instruction panel is open.
    /// </summary>
    public void OnInstruction()
    {
        SoundManager.instance.PlayButtonClickSound();
        IsGameSceneactive = false;
        instructionPanel.SetActive(true);
        SoundManager.instance.PlayInstructionSceneSound();
    }

    /// <summary>
    /// Builds the list of symbol objects on every winning line, then pulses each one. objectList is
    /// offset by one from the line-pattern row: with no nudge, row r uses objectList[r + 1]; an
    /// upward nudge uses r, and a downward nudge uses r + 2. For example, row 1 maps to index 2, 1
    /// or 3. A symbol shared by two lines is pulsed twice.
    /// </summary>
    public void AnimatedLine()
    {
        // Clears objects left over from the previous win.
        sameObjects.RemoveRange(0, sameObjects.Count);
        int[] shifts = new int[3];
        if (GLOBAL.nedge.Length > 0)
        {
            Debug.Log("L = " + GLOBAL.nedge.Length);
            for (int i = 0; i < GLOBAL.nedge.Length / 2; i++)
            {
                // shifts[reel] stores the nudge direction per reel, 0 meaning none. Each index comes
                // from a pair, so nedge must hold whole pairs with reel indices 0 to 2.
                shifts[GLOBAL.nedge[i * 2]] = GLOBAL.nedge[i * 2 + 1];
                Debug.Log("Nedge shift = " + GLOBAL.nedge[i * 2] + " " + GLOBAL.nedge[i * 2 + 1]);
            }
        }
        //           formation of array of Game Objects on the basis of lines which count in win
        foreach (int linepat in GLOBAL.win_l)
        {
            for (int i = 0; i < 3; i++)
            {
                if (shifts[i] == 1) //Вверху нэдж
                {
                    sameObjects.Add(allReel[i].GetComponent<Reel7>().objectList[LinePattern.allLinePattern[linepat][i] - 1 + 1]);
                }
                else if(shifts[i] == 2)//Внизу нэдж
                {
                    sameObjects.Add(allReel[i].GetComponent<Reel7>().objectList[LinePattern.allLinePattern[linepat][i] + 1 + 1]);
                }
                else
                {
                    sameObjects.Add(allReel[i].GetComponent<Reel7>().objectList[LinePattern.allLinePattern[linepat][i] + 1]);
                }
            }
        }

        foreach (GameObject sameObject in sameObjects)
        {
            StartCoroutine(PlayObjectAnimation(sameObject.transform));
        }
    }

    /******************** I N T E R N E T   P A R T ********************/

    private IEnumerator WaitForGet1(string data)
    {
        // The using block disposes the request even if the coroutine ends early. Until the
        // download finishes, it yields each frame and logs progress.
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
                {
                    disableSpinBtn();
                }
                Debug.Log("WWW Ok!: " + www.text);
                req.ParseReq(www.text);
                TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
                txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
                txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
            }
            else
            {
                NoConnect.instance.Show("Server not \navailable");
                Debug.Log("WWW Error: " + www.error);
            }
        }
        // Runs after both success and failure.
        first = false;
    }

    /// <summary>
    /// A failure here is only logged; no connection popup is shown, unlike the other requests.
    /// </summary>
    private IEnumerator WaitForTournament(string data)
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
        first = false;
        www.Dispose();
    }

    /// <summary>
    /// DoBeforeSpin also disables the spin button before the request is sent.
    /// </summary>
    private IEnumerator WaitForSpin(string data)
    {
        // coinsBefore is captured here, before the server reply changes totalCredit. The level-up
        // count-up and the balance shown during the spin start from it.
        DoBeforeSpin();
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            if (first)
            {
                disableSpinBtn();
            }
            Debug.Log("WWW Ok!: " + www.text);
            // Parsing fills the spin result into GLOBAL, which StartSpin and the later win steps
            // read.
            req.ParseReq(www.text);

            if (GLOBAL.freeSpin > 0)
            {
                disableSpinBtn();
            }
            StartSpin();
        }
        else
        {
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
            // A failed request re-enables the button so the player can try again. The reels never
            // start.
            enableSpinBtn();
        }
        first = false;
        www.Dispose();
    }

    /// <summary>
    /// Unlike WaitForSpin and WaitForGet1, this coroutine leaves `first` unchanged.
    /// </summary>
    private IEnumerator WaitForLogin(string data)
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
                {
                    disableSpinBtn();
                }
                Debug.Log("WWW Ok!: " + www.text);
                req.ParseReq(www.text);
                // The login reply can change credit, so the default bet is recomputed from it.
                SetAverBet();
                txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
                txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
            }
            else
            {
                NoConnect.instance.Show("Server not \navailable");
                Debug.Log("WWW Error: " + www.error);
            }
        }
    }

    /// <summary>
    /// Parses the bet table and recomputes the default bet from it. Errors show the connection
    /// popup.
    /// </summary>
    private IEnumerator WaitForBet(string data)
    {
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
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
