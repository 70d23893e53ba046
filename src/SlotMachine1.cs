/*
 * Runs one three-reel slot machine scene. On start it sends login, bet-list and tournament
 * requests to a server and picks a default bet from the balance. A spin runs SpinSlotMachine, then
 * WaitForSpin (server request and parse), then StartSpin (reels turn). When StartAfterStop is
 * called with GLOBAL.AllStopFlag set, it reads the grid, plays the nedge reel slides, and
 * DoAfterNedge and PrformSpinOverActions settle credit, popups and buttons. CheckForNextSpin then
 * chains free or auto spins. State is shared mostly through static GLOBAL fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.Analytics;

public class SlotMachine1 : MonoBehaviour
{

    /// <summary>
    /// Set in OnEnable, so it refers to the most recently enabled machine; other scripts reach the
    /// machine through it.
    /// </summary>
    public static SlotMachine1 instance;

    /// <summary>
    /// Reels in left-to-right order. Index i gets speed 2.5 + 0.05·i and reel number i+1. The grid
    /// copy and line animation read indices 0 to 2, so at least three reels are needed.
    /// </summary>
    public Transform[] allReel;
    private float speed;
    private int reelNo;
    /// <summary>
    /// Delay that StopAllReel waits; WaitForStopSlot sets it to 0.01 s on every spin.
    /// </summary>
    public float reelStopTime;

    public GameObject buttomBG;

    private int currrentObjectId;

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

    public GameObject instructionPanel;

    private int totalMatches;
    /// <summary>
    /// Reel objects on the current winning lines; AnimatedLine empties it before refilling, so
    /// entries from an earlier spin do not carry over.
    /// </summary>
    private List<GameObject> sameObjects;
    private string imgPath;
    /// <summary>
    /// Popup transforms; index 6 is the free-spin popup grown by displayFreeSpinPopup and hidden by
    /// continueGameAfterFreeSpin.
    /// </summary>
    public Transform[] popups;
    public ParticleSystem[] coinParticles;

    bool isBonusActive;
    /// <summary>
    /// Seconds PrformSpinOverActions waits before CheckForNextSpin while a bonus or popup animation
    /// runs; OnEnable sets it to 3.
    /// </summary>
    int animationtime;
    private bool isPopupAnimated;
    private bool isPopupDisplayed;

    public bool isDoubleUpActivated;

    /// <summary>
    /// Running amount shown by the credit count-up coroutines; reset to 0 before each count-up
    /// starts.
    /// </summary>
    float scoreToDisplay;

    public float interval = 0;

    public bool intervalOn = false;


    public float timer = 0;

    public bool timerOn = false;

    /// <summary>
    /// Symbol types of the visible grid indexed [row, reel], filled by SetAllCurrentReelObjects
    /// once all reels have stopped.
    /// </summary>
    private int[,] slotObjects = new int[3, 3];

    public bool enter = true;

    public bool timerenter = true;

    public GameObject wheelOfFortune, PickTheCard, bgBlack;

    public GameObject doSpotlightAnimation;

    /// <summary>
    /// Builds the request strings appended to the server URLs and parses the replies; one instance
    /// serves every request.
    /// </summary>
    POSTReqest req = new POSTReqest();

    public tk2dTextMesh freeSpinMoneyWon;

    bool stopReel1 = false, stopReel2 = false, stopReel3 = false;

    private int FreeSpin1;

    /// <summary>
    /// Cached in Start and used by StartSpin and DoAfterNedge, so a spin must not begin before
    /// Start has run.
    /// </summary>
    private SpotLightsControllerScene _doSpotlightAnimation;

    /// <summary>
    /// Runs on every enable, so spin flags, timers, the theme and the default bet are reset each
    /// time the scene returns. Reels are reinitialised before credit and level are drawn.
    /// </summary>
    void OnEnable()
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
        // The theme is forced to 1, which selects the free-spin branch in CheckForNextSpin and the
        // coin particle check in StartSpin.
        GLOBAL.selectedTheme = 1;
        interval = 0;
        intervalOn = false;
        enter = true;
        timer = 0;
        timerOn = false;
        timerenter = true;
        GLOBAL.isTournamentTimerConting = false;
        first=false;
        SetAverBet();
        TournamentDisplay.Instance.Start();
    }

    //This method is called when the Game Scene gets disabled.
    void OnDisable()
    {
        IsGameSceneactive = false;
    }

    //Start:: We use start to start our requests.
    void Start()
    {
        // The login, bet and tournament requests run as separate coroutines with no ordering
        // between them. Login and bet replies both call SetAverBet, so whichever arrives last
        // decides the starting bet.
        StartCoroutine(WaitForLogin(req.SerGetReq(req.UserLogin())));
        _doSpotlightAnimation = doSpotlightAnimation.GetComponent<SpotLightsControllerScene>();
        StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
        StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(0, 0))));
        TournamentDisplay.Instance.Start();
        TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
    }

    //Update:: Hera we have two ways of resetting the game by using escape and go back to menu scene or resetting the game by using interval timers.
    void Update()
    {
        //We have everyting that has to do with the interval timers, and counting from the start of the line were the user has started to spin
        interval += Time.deltaTime;
        // enter latches the flag: intervalOn turns true once after 180 seconds and stays set until
        // OnEnable resets it. timer works the same way at 300 seconds with timerenter.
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

        //We check if the player has pressed the escape key in order to restart the game.
        if (Input.GetKeyDown(KeyCode.Escape) && IsGameSceneactive)
        {
            print("In Slot Update");
            GuiManager1.instance.OnBack();
        }

        // The flag is cleared before redrawing so the credit text refreshes once per ad, not every
        // frame.
        if (GLOBAL.isVideoADwasShowed)
        {
            GLOBAL.isVideoADwasShowed = false;
            DisplayCredit();
        }
    }

    /// <summary>
    /// Clears the current win and gives each reel a slightly higher speed than the one to its left,
    /// e.g. 2.5, 2.55 and 2.6 for three reels; StartSpin reapplies the same pattern before every
    /// spin.
    /// </summary>
    private void InitVariables()
    {
        GLOBAL.CurrentWin = 0;
        sameObjects = new List<GameObject>();
        speed = 2.5f;
        for (int i = 0; i < allReel.Length; i++)
        {
            allReel[i].GetComponent<Reel1>().reelSpeed = speed + 0.05f * i;
            allReel[i].GetComponent<Reel1>().currentReelNumber = i + 1;
            allReel[i].GetComponent<Reel1>().InitializeObjects();
        }
    }

    void ChangeTransformAccordingToTheme()
    {
    }

    //We get the selected bet according to the balance and the selected lines.
    public void SetAverBet()
    {
        // Worked example: 10,000 credits give a target of 700. With bets 10, 20, 50, 100 on 10
        // lines the totals are 100, 200, 500, 1000. 500 ≤ 700 < 1000 matches, so bet 50 at index 2
        // is chosen.
        int target = (int)((GLOBAL.totalCredit / 100) * 7);
        int bet = GLOBAL.bets[0];
        int betIndex = 0;
        // This keeps the lower bet of the last adjacent pair whose line totals bracket the target,
        // the lower one included. If the target falls below the first one, the first bet at index
        // 0 stays selected.
        for (int n = 1; n < GLOBAL.bets.Length; n++)
        {
            if (GLOBAL.bets[n - 1] * GLOBAL.selectedLine <= target && target < GLOBAL.bets[n] * GLOBAL.selectedLine)
            {
                bet = GLOBAL.bets[n - 1];
                betIndex = n - 1;
            }
        }
        // A target at or above the largest total picks the highest bet, so bets[] has to be sorted
        // ascending for this scan to mean anything.
        if (target >= GLOBAL.bets[GLOBAL.bets.Length - 1] * GLOBAL.selectedLine)
        {
            bet = GLOBAL.bets[GLOBAL.bets.Length - 1];
            betIndex = GLOBAL.bets.Length - 1;
        }
        GLOBAL.selectedbet = bet;
        GLOBAL.selectedbetIndex = betIndex;
        MenuController1.Instance.bottomBetText.text = string.Format("{0:#,0}", (bet * GLOBAL.selectedLine));
    }

    public void SpinSlotMachine()
    {
        GLOBAL.CurrentWin = 0;
        // The balance check is skipped during free spins. For example, bet 50 on 10 lines costs
        // 500, so with 400 credits the buy panel opens, auto-spin is cancelled and the spin button
        // comes back.
        if ((GLOBAL.freeSpin == 0) & (((GLOBAL.selectedbet) * GLOBAL.selectedLine) > GLOBAL.totalCredit))
        {
            displayInappPanel();
            GLOBAL.autoSpin = 0;
            enableSpinBtn();
            return;
        }
        // The reels start only after the server's spin reply has been parsed, inside WaitForSpin.
        StartCoroutine(WaitForSpin(req.SerGetReq(req.UserSpeen(GLOBAL.selectedLine, GLOBAL.selectedbet))));
    }

    /// <summary>
    /// Snapshots bet, balance and XP before the server call so enableSpinBtn can log a before/after
    /// pair. It also clears the guard that lets DoAfterNedge run once per spin.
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
    /// Runs after the spin reply is parsed. It stops the last spin's effects, shows the balance
    /// minus the stake, resets the stop flags and sets every reel spinning before WaitForStopSlot.
    /// </summary>
    public void StartSpin()
    {
        if (WinAnimation.instance.CheckWinAnimation())
        {
            WinAnimation.instance.StopWinEffects();
        }
        if (GLOBAL.isBigWinPopupRunning)
        {
            WinAnimation.instance.HideBigWinPopup();
        }
        if (GLOBAL.selectedTheme == 1 && coinParticles[0].isPlaying)
            StopParticle();
        _doSpotlightAnimation.DoSpotlightAnimation = false;
        _doSpotlightAnimation.StartSpotlightAnimation();// spot light animation starts here
        GLOBAL.AllStopFlag = false;
        stopReel1 = stopReel2 = stopReel3 = false;
        if (!GLOBAL.isFreeSpinRunning)
        {
            // For example, 10,000 before with bet 50 on 10 lines shows 9,500; free spins leave the
            // text as it was.
            txttotalCredits.text = string.Format("{0:#,0}", (GLOBAL.coinsBefore - (GLOBAL.selectedbet * GLOBAL.selectedLine)));
            Debug.Log("Changing Total Balance from StartSpin()");
        }

        // Starts the tournament countdown only when time remains and it is not already counting;
        // OnEnable clears that counting flag.
        if (GLOBAL.timer > 1 && !GLOBAL.isTournamentTimerConting)
            TournametTimeCounter.Instance.StartTimer();


        if (GLOBAL.CurrentWin == 0)
        {
            txtTotalWin.text = string.Empty + 0;
        }

        // NewReel runs on every reel before any reel is set spinning.
        for (int i = 0; i < allReel.Length; i++)
        {
            allReel[i].GetComponent<Reel1>().NewReel();
        }

        //We set the Lines bool on all false.
        LineManager.instance.DisableAllLines();

        if (GLOBAL.freeSpin <= 0)
            ProgressBar1.instance.WinningProgress();

        for (int i = 0; i < allReel.Length; i++)
        {
            allReel[i].GetComponent<Reel1>().isStop = false;
            allReel[i].GetComponent<Reel1>().reelSpeed = speed + 0.05f * i;
            allReel[i].GetComponent<Reel1>().SpinReel();
        }

        SoundManager.instance.PlayRollingSound();
        StartCoroutine("WaitForStopSlot");
    }

    /// <summary>
    /// Win handling runs only when GLOBAL.AllStopFlag is set, but the tournament update with this
    /// spin's bet and win is sent on every call.
    /// </summary>
    public void StartAfterStop()//start winning calculation here
    {
        if (GLOBAL.AllStopFlag)
        {
            SetAllCurrentReelObjects();
            Nedge();
        }
        StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(GLOBAL.selectedbet, GLOBAL.CurrentWin))));
    }

    bool isEnoughCredit()
    {
        if ((GLOBAL.totalCredit - (GLOBAL.selectedLine * GLOBAL.selectedbet)) < 0)
        {
            return false;
        }
        return true;
    }

    void CalculateCredit()
    {
        if (GLOBAL.freeSpin > 0)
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
            // Free-spin wins add to chipsInFreeSpin, which PrformSpinOverActions zeroes when a
            // bonus starts with no free spins left.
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

    //This stops the automatic slot spin
    public void StopSlotMachine()
    {
        MenuController1.Instance.StopBtn.SetActive(false);
        GLOBAL.autoSpin = 0;
    }

    /// <summary>
    /// Copies the visible grid: slotObjects[i, j] is the type of object i on reel j, so rows are
    /// the first index and reels the second.
    /// </summary>
    void SetAllCurrentReelObjects()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                slotObjects[i, j] = allReel[j].GetComponent<Reel1>().objectList[i].GetComponent<ReelObject1>().objectType;
            }
        }
    }
    /// <summary>
    /// Clears the free-spin label when none remain, then hands over to PrformSpinOverActions.
    /// </summary>
    void CheckingForWin()
    {
        if (GLOBAL.freeSpin == 0)
        {
            txtFreeSpin.text = string.Empty;
        }
        PrformSpinOverActions();
    }

    /// <summary>
    /// Runs after the nedge slides finish, or at once when there are none. Credit and buttons are
    /// settled first. A win of at least ten times the bet then triggers the mid and big win
    /// effects, e.g. 600 on a bet of 50 gives 12.
    /// </summary>
    void DoAfterNedge()
    {
        CheckingForWin();
        if (GLOBAL.CurrentWin / GLOBAL.selectedbet >= 10 && !WinAnimation.instance.CheckWinAnimation())
        {
            WinAnimation.instance.PlayMidWinEffect();
            WinAnimation.instance.PlayBigWinPopup();
        }
        if (GLOBAL.bonusCoins > 0 && GLOBAL.isLvlUp)
        {
            ProgressBar1.instance.GetFilledProgressMoney();
        }
        CalculateCredit();
        // StartSpin starts the spotlight with DoSpotlightAnimation false; here it is set true, so
        // the two calls mark the start and the end of a spin.
        _doSpotlightAnimation.DoSpotlightAnimation = true;
        _doSpotlightAnimation.StartSpotlightAnimation();
    }

    /// <summary>
    /// GLOBAL.nedge is read as pairs of reel index and direction code. Code 1 slides that reel down
    /// and code 2 slides it up, each in its own coroutine. With one entry or none, DoAfterNedge
    /// runs straight away.
    /// </summary>
    void Nedge()
    {
        if (GLOBAL.nedge.Length > 1)
        {
            for (int i = 0; i < GLOBAL.nedge.Length; i += 2)
            {
                if (GLOBAL.nedge[i + 1] == 1)
                    StartCoroutine(FreeSWild(GLOBAL.nedge[i], false));
                if (GLOBAL.nedge[i + 1] == 2)
                    StartCoroutine(FreeSWild(GLOBAL.nedge[i], true));
            }
        }
        else
            DoAfterNedge();
    }

    /// <summary>
    /// Reads win_combo as three values per reel. A 6 in the first value of a group slides that reel
    /// up, and a 6 in the third slides it down; i / 3 turns the index into the reel number.
    /// </summary>
    void FreeSpinWild()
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
    /// Moves every child of the reel by 0.2 units per step, about twenty steps 0.01 s apart,
    /// roughly four units in all. When several reels slide, only the first to finish calls
    /// DoAfterNedge.
    /// </summary>
    IEnumerator FreeSWild(int reelN, bool up)
    {
        for (float f = 0; f < 1; f += 0.05f)
        {
            foreach (Transform reelObject in allReel[reelN])
            {
                if (up)
                    reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y + 0.2f, reelObject.position.z);
                else
                    reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y - 0.2f, reelObject.position.z);
            }
            yield return new WaitForSeconds(0.01f);
        }
        //We make sure that DoAfterNedge is called only once
        if (!GLOBAL.startedDoAfterNedge)
        {
            GLOBAL.startedDoAfterNedge = true;
            DoAfterNedge();
        }
    }

    /// <summary>
    /// A bonus starts free-spin mode and zeroes the free-spin chip tally only when no earlier free
    /// spins remain. The money is then stored and the credit count-up starts. The next spin is
    /// scheduled, delayed by animationtime while a bonus or popup animation runs.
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

        GuiManager1.instance.StoreGameMoney();
        // Front end balance change from here.
        DisplayCredit();
        MenuController1.Instance.StopBtn.SetActive(false);
        if (isBonusActive || isPopupAnimated)
        {
            Invoke("CheckForNextSpin", animationtime);
        }
        else
        {
            CheckForNextSpin();
        }
        // Button state is set after scheduling. Remaining free spins keep the button disabled, and
        // in auto-spin it is left to CheckForNextSpin's chain.
        if (GLOBAL.freeSpin == 0 && GLOBAL.autoSpin == 0)
        {
            enableSpinBtn();
        }
        if (GLOBAL.freeSpin > 0)
        {
            disableSpinBtn();
        }
        // Winning symbols pulse only when the reply listed winning lines.
        if (GLOBAL.win_l.Length > 0)
        {
            AnimatedLine();
        }

    }

    /// <summary>
    /// Opens the theme's bonus game 1.3 s after starting: themes 2 and 5 get the wheel, 3 and 6 the
    /// card pick, and the dark overlay is hidden for both.
    /// </summary>
    IEnumerator WaitForBonusGamePopUp()
    {
        yield return new WaitForSeconds(1.3f);
        if (GLOBAL.selectedTheme == 2 || GLOBAL.selectedTheme == 5)
        {
            wheelOfFortune.SetActive(true);
            bgBlack.SetActive(false);
        }
        if (GLOBAL.selectedTheme == 3 || GLOBAL.selectedTheme == 6)
        {
            PickTheCard.SetActive(true);
            bgBlack.SetActive(false);
        }
    }


    /// <summary>
    /// The order of checks matters. Remaining free spins (themes 1 and 4) spin again after 1 s. The
    /// spin that ends a free run clears free-spin mode and resumes auto-spin. Auto-spin waits 2 s
    /// more when the progress bar is full. Otherwise the button is re-enabled.
    /// </summary>
    public void CheckForNextSpin()
    {
        if (GLOBAL.freeSpin > 0 && (GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4))
        {
            StartCoroutine("WaitForFreeSpin");
        }
        else if (GLOBAL.isFreeSpinRunning && (GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4))
        {
            GLOBAL.isFreeSpinRunning = false;
            if (GLOBAL.autoSpin == 1)
            {
                StartCoroutine(WaitForAutoSpin());
            }
        }
        else if (GLOBAL.autoSpin > 0 && GLOBAL.freeSpin == 0)
        {
            if (ProgressBar1.instance.CheckForFilledProgressBar())
            {
                Invoke("performNextAutoSpin", 2f);
            }
            else
            {
                performNextAutoSpin();
            }
        }
        else if (GLOBAL.freeSpin == 0)
        {
            Debug.Log("***** Enabling spin button *****");
            enableSpinBtn();
        }
    }

    //checks the big win popup is a state of running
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

    //This method displays the free spin popup
    IEnumerator displayFreeSpinPopup()
    {
        bgBlack.SetActive(true);
        if (ProgressBar1.instance.ProgressBg.transform.localScale.x == 0)
        {
            yield return new WaitForSeconds(2f);
        }
        popups[6].gameObject.SetActive(true);
        popups[6].localScale = new Vector3(0.1f, 0.1f, 0.1f);
        float myTime = 0.5f;
        float i = 0.0f;
        float rate = 2.0f / myTime;
        Vector3 fromScale = popups[6].localScale;
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
        while (i < 1.0f)
        {
            if (popups[6])
            {
                i += rate * Time.deltaTime;
                popups[6].localScale = Vector3.Lerp(fromScale, toScale, i);
                yield return 0;
            }
            else
            {
                break;
            }
        }
        // StopAllCoroutines ends every coroutine on this component, not only this one, so any
        // running count-up, symbol pulse or spin wait ends here too.
        StopAllCoroutines();
    }

    //This method handles the next step after the free spins pop up
    //We had to do this because we wanted a smooth transition from free spin to the next spin.
    public void continueGameAfterFreeSpin()
    {
        bgBlack.SetActive(false);
        popups[6].gameObject.SetActive(false);
        CheckForNextSpin();
    }

    /// <summary>
    /// Wrapper so CheckForNextSpin can delay the auto spin with Invoke, which takes a method name.
    /// </summary>
    void performNextAutoSpin()
    {
        StartCoroutine("WaitForAutoSpin");
    }

    /// <summary>
    /// Free spins start the next spin after one second; lines are cleared right after the request
    /// is sent, before its reply arrives.
    /// </summary>
    IEnumerator WaitForFreeSpin()
    {
        float speenTime = 0;
        yield return new WaitForSeconds(speenTime + 1f);
        SpinSlotMachine();
        LineManager.instance.DisableAllLines();
    }

    /*
     *Wait for 1 second.
     *Check current auto spin counter>0->spin slot machine method
     *then set Line manager sprites bool=false.
     *else enable Spin button
     */
    IEnumerator WaitForAutoSpin()
    {
        float speenTime = 0;
        yield return new WaitForSeconds(speenTime + 1f);
        // autoSpin is checked after the delay, so a stop pressed during that second cancels the
        // spin.
        if (GLOBAL.autoSpin > 0)
        {
            SpinSlotMachine();
            LineManager.instance.DisableAllLines();
        }
        else
        {
            MenuController1.Instance.StopBtn.SetActive(false);
            enableSpinBtn();
        }
    }

    /// <summary>
    /// After a short delay it proceeds to stop all reels.
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForStopSlot()
    {
        // reelNo and reelStopTime are reset for each spin before StopAllReel runs.
        yield return new WaitForSeconds(0.5f);
        reelNo = 0;
        reelStopTime = 0.01f;
        StartCoroutine("StopAllReel");
  

    }

    IEnumerator StopAllReel()
    {

        yield return new WaitForSeconds(reelStopTime);
    }

    /// <summary>
    /// Pulses a winning symbol. It grows from its current scale to 1.1 and back to 1.0, each half
    /// at rate 2 / 1.5 ≈ 1.33 per second, so about 0.75 s. It then restarts itself while the
    /// transform exists, ending only when the object is destroyed or the coroutine is stopped.
    /// </summary>
    public IEnumerator PlayObjectAnimation(Transform targetTransform)
    {
        float myTime = 1.5f;
        float i = 0.0f;
        float rate = 2.0f / myTime;
        Vector3 fromScale = targetTransform.localScale;
        Vector3 toScale = new Vector3(1.1f, 1.1f, 1.1f);
        while (i < 1.0f)
        {
            if (targetTransform)
            {
                i += rate * Time.deltaTime;
                targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
                yield return 0;
            }
            else
            {
                break;
            }
        }
        i = 0.0f;
        rate = 2.0f / myTime;
        fromScale = toScale;
        toScale = new Vector3(1.0f, 1.0f, 1.0f);
        while (i < 1.0f)
        {
            if (targetTransform)
            {
                i += rate * Time.deltaTime;
                targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
                yield return 0;
            }
            else
            {
                break;
            }
        }
        if (targetTransform)
        {
            StartCoroutine(PlayObjectAnimation(targetTransform));

        }

    }
    /// <summary>
    /// isPopupAnimated stays true while this runs, which makes PrformSpinOverActions delay the next
    /// spin. The popup grows to 1.2 in about 0.25 s, stays 3 s, then hides.
    /// </summary>
    public IEnumerator PlayPopUpAnimation(Transform targetTransform)
    {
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
            if (targetTransform)
            {
                i += rate * Time.deltaTime;
                targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
                yield return 0;
            }
            else
            {
                break;
            }
        }
        yield return new WaitForSeconds(3);
        targetTransform.gameObject.SetActive(false);
        isPopupAnimated = false;
    }

    void StopParticle()
    {
        coinParticles[0].Stop();
        coinParticles[0].Clear();
    }

    void DisplayCoinParticle()
    {
        coinParticles[0].Play();
    }

    /// <summary>
    /// With a win, the credit and win texts count up in IncreaseCredit; otherwise the stored
    /// balance is written straight to the credit text.
    /// </summary>
    public void DisplayCredit()
    {
        isPopupDisplayed = false;
        txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();
        if (GLOBAL.CurrentWin > 0)
        {
            SoundManager.instance.PlayWinSound(0);
            scoreToDisplay = 0;
            StartCoroutine(IncreaseCredit());
        }
        else
        {
            GLOBAL.totalCredit += GLOBAL.CurrentWin;
            Debug.Log("here to set global total credit on DisplayCredit() " + GLOBAL.totalCredit);
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        }
    }

    /// <summary>
    /// Reschedules itself every 0.05 s, advancing scoreToDisplay in steps of max(1, CurrentWin /
    /// 20), e.g. 50 for a win of 1,000. The balance shown is totalCredit minus the win plus the
    /// shown amount, so GLOBAL.totalCredit must already include the win. The final branch writes
    /// the exact values.
    /// </summary>
    IEnumerator IncreaseCredit()
    {
        yield return new WaitForSeconds(0.05f);
        txtTotalWin.text = string.Format("{0:#,0}", (scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20)));
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit - GLOBAL.CurrentWin + (scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20)));
        if (scoreToDisplay < GLOBAL.CurrentWin)
        {
            StartCoroutine(IncreaseCredit());
        }
        else
        {
            txtTotalWin.text = string.Format("{0:#,0}", GLOBAL.CurrentWin);
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
            SoundManager.instance.StopWinSound(0);
        }
    }



    /// <summary>
    /// Level-up version of the count-up: the credit text first shows the stored balance, then
    /// IncreaseCreditLvlUp counts up from coinsBefore by the bonus coins.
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

    /// <summary>
    /// Shows coinsBefore plus a growing share of bonusCoins, stepping by max(1, bonusCoins / 20)
    /// every 0.05 s, and ends on the stored totalCredit.
    /// </summary>
    IEnumerator IncreaseCreditLvlUp()
    {
        yield return new WaitForSeconds(0.05f);
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.coinsBefore + (scoreToDisplay += Mathf.Max(1, GLOBAL.bonusCoins / 20)));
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
    /// Clearing IsGameSceneactive also makes Update ignore Escape during the spin. Every main
    /// button collider is turned off. In auto-spin the second one, the stop button, is turned back
    /// on; otherwise the spin button is shown pressed.
    /// </summary>
    void disableSpinBtn()
    {
        IsGameSceneactive = false;
        GLOBAL.machineSpinsStopped = false;
        foreach (GameObject item in MenuController1.Instance.mainDoubleButtonsWithCollider)
        {
            item.GetComponent<Collider>().enabled = false;
        }
        if (GLOBAL.autoSpin == 1)
        {
            MenuController1.Instance.mainDoubleButtonsWithCollider[1].GetComponent<Collider>().enabled = true;/// for stop button
        }
        else
        {
            MenuController1.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
            MenuController1.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
        }
    }

    /// <summary>
    /// Restores the colliders and, outside auto-spin, the button faces. It also records the
    /// after-spin win, balance and XP to pair with DoBeforeSpin's snapshot.
    /// </summary>
    void enableSpinBtn()
    {
        GLOBAL.getChipsSlotEventNumber();
        GLOBAL.machineSpinsStopped = true;
        // After a win the free-spin label is cleared unless double-up is active.
        if (GLOBAL.CurrentWin > 0 && !isDoubleUpActivated)
        {
            txtFreeSpin.text = string.Empty;
        }
        IsGameSceneactive = true;
        foreach (GameObject item in MenuController1.Instance.mainDoubleButtonsWithCollider)
        {
            item.GetComponent<Collider>().enabled = true;
        }
        if (GLOBAL.autoSpin != 1)
        {
            MenuController1.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController1.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);

            MenuController1.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController1.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
        }
        ProgressBar1.instance.CheckForFilledProgressBar();
        GLOBAL.winAmount = GLOBAL.CurrentWin;
        GLOBAL.coinsAfter = GLOBAL.totalCredit;
        GLOBAL.xpAfter = GLOBAL.xpString;
        Debug.Log("Bet amount: " + GLOBAL.betAmount + ":/nWinning amount:  " + GLOBAL.winAmount + ":/nCoins before: " + GLOBAL.coinsBefore + ":/nCoins after:  " + GLOBAL.coinsAfter + ":/nXP before:  " + GLOBAL.xpBefore + ":/nXP after:" + GLOBAL.xpAfter);
    }

    public void displayLevelNumber()
    {
        txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();
    }


    /// <summary>
    /// Logs an analytics event carrying the device identifier, then opens the in-app purchase
    /// screen.
    /// </summary>
    void displayInappPanel()
    {
        string analyticsEventName = "Buy Button Clicked on Machine";

        Dictionary<string, object> analyticsData = new Dictionary<string, object>() 
        { 
            { "UserID", SystemInfo.deviceUniqueIdentifier }
        };

        Analytics.CustomEvent(analyticsEventName, analyticsData);
        InAppManager.Instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clearing IsGameSceneactive stops Escape from leaving the scene while the instructions are
    /// open.
    /// </summary>
    public void OnInstruction()
    {
        SoundManager.instance.PlayButtonClickSound();
        IsGameSceneactive = false;
        instructionPanel.SetActive(true);
        SoundManager.instance.PlayInstructionSceneSound();
    }

    /*This method checks the line patterns and animates the objects on the winning lines.*/
    public void AnimatedLine()
    {
        // win_combo holds three symbols per reel, so 1, 4 and 7 are the middle row of reels 0 to
        // 2. If any middle symbol is 1, only reels whose middle symbol is 6 pulse on each winning
        // line; otherwise all three cells of every winning line pulse.
        int[] middleSymbols = {GLOBAL.win_combo[1], GLOBAL.win_combo[4], GLOBAL.win_combo[7]};

        // Drops the previous spin's list.
        sameObjects.RemoveRange(0, sameObjects.Count);

        bool isWild = false;
        foreach (int symbol in middleSymbols)
            if (symbol == 1)
                isWild = true;


        foreach (int line_no in GLOBAL.win_l)
        {
            for (int j = 0; j < 3; j++)
            {
                if (!isWild)
                {
                    // allLinePattern[line][reel] gives that line's row on the reel, which indexes
                    // the reel's objectList.
                    sameObjects.Add(allReel[j].GetComponent<Reel1>().objectList[LinePattern.allLinePattern[line_no][j]]);
                }
                else
                    if (middleSymbols[j] == 6)
                        sameObjects.Add(allReel[j].GetComponent<Reel1>().objectList[LinePattern.allLinePattern[line_no][j]]);
            }
        }

        foreach (GameObject sameObject in sameObjects)
        {
            StartCoroutine(PlayObjectAnimation(sameObject.transform));
        }
    }

    /// <summary>
    /// Sends the tournament query and, on success, parses the reply and redraws the leaderboard.
    /// Errors are only logged, with no notice shown.
    /// </summary>
    IEnumerator WaitForTournament(string data)
    {
        WWW www = new WWW(GLOBAL.url_tournament + data);
        Debug.Log(GLOBAL.url_tournament + data);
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
    /// Cleared after each request; when true, a successful spin or login reply first disables the
    /// spin button.
    /// </summary>
    bool first;

    /// <summary>
    /// DoBeforeSpin runs before the request, so buttons are locked and the balance snapshot is
    /// taken while waiting. On failure the player sees a notice and the button is re-enabled, so no
    /// reel moves without a parsed reply.
    /// </summary>
    IEnumerator WaitForSpin(string data)
    {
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
            enableSpinBtn();
        }
        first = false;
        www.Dispose();
    }

    /// <summary>
    /// Logs progress every frame until the download ends, and the using block disposes the request
    /// when the coroutine finishes. On success it picks the default bet and redraws credit and
    /// level.
    /// </summary>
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
                {
                    disableSpinBtn();
                }
                Debug.Log("WWW Ok!: " + www.text);
                req.ParseReq(www.text);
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

    /// <summary>
    /// Parses the bet reply and reruns SetAverBet so the default bet is chosen again after parsing.
    /// </summary>
    IEnumerator WaitForBet(string data)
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
