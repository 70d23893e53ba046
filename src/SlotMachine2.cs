/*
 * Runs a three-reel slot screen against a game server and keeps the shared GLOBAL state and the
 * on-screen texts in step. On enable it resets its timers and flags, sets up the reels and picks a
 * bet from the current credit. Start sends login, bet-table and tournament requests, and each
 * reply is parsed into GLOBAL through req. A spin goes SpinSlotMachine, then WaitForSpin (request
 * and parse), then StartSpin (reset effects and start the reels). Once GLOBAL.AllStopFlag is set,
 * StartAfterStop reads the grid and PrformSpinOverActions shows credit, bonus and winning lines.
 * CheckForNextSpin then chains free or auto spins, and disableSpinBtn and enableSpinBtn gate
 * player input around each spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class SlotMachine2 : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable, so it points at the most recently enabled instance.
    /// </summary>
    public static SlotMachine2 instance;
    // Object for accessing Reel2 script
    public Transform[] allReel;
    /// <summary>
    /// Indexed [row, reel]: SetAllCurrentReelObjects fills the first index from a reel's objectList
    /// position and the second from the reel index.
    /// </summary>
    private int[,] slotObjects = new int[3, 3];
    public float reelStopTime;
    public GameObject buttomBG;

    // Credit Part
    public tk2dTextMesh txttotalCredits;
    public TextMeshPro txtTotalWin;
    public tk2dTextMesh txtFreeSpin;
    public tk2dTextMesh txtLevelNumber;
    public tk2dTextMesh txtTestingInfo;

    public List<GameObject> GamePlays;

    public GameObject GamePanel;

    public bool IsGameSceneactive;

    public List<SpriteRenderer> MenuSpriteList;

    public GameObject instructionPanel;

    public Transform[] popups;

    public ParticleSystem[] coinParticles;


    /// <summary>
    /// enter and timerenter are one-shot latches, so intervalOn and timerOn are raised at most once
    /// per enable.
    /// </summary>
    public bool isDoubleUpActivated, enter = true, timerenter = true;

    public GameObject wheelOfFortune, PickTheCard;
    public GameObject bgBlack;

    public GameObject doSpotlightAnimation;

    public bool isBonusActive;

    float speed;
    int reelNo; //Just for referance
    int currrentObjectId; //Just for referance


    int totalMatches;
    /// <summary>
    /// Reused buffer of symbol objects on the winning lines; AnimatedLine empties and refills it on
    /// each call.
    /// </summary>
    List<GameObject> sameObjects;


    /// <summary>
    /// Seconds since enable, accumulated in Update; intervalOn flips once it passes 180.
    /// </summary>
    public float interval = 0;

    public bool intervalOn = false;

    /// <summary>
    /// Seconds since enable; timerOn flips once it passes 300.
    /// </summary>
    public float timer = 0;

    public bool timerOn = false;

    public tk2dTextMesh freeSpinMoneyWon;

    string imgPath;
    /// <summary>
    /// Shared request helper: it builds the query strings for every server call and writes parsed
    /// replies into GLOBAL.
    /// </summary>
    private POSTReqest req = new POSTReqest();
    /// <summary>
    /// Seconds that PrformSpinOverActions waits before CheckForNextSpin while a bonus or popup is
    /// active.
    /// </summary>
    int animationtime = 3;
    bool isPopupAnimated = false; // bool to check if any popup is been animating
    bool isPopupDisplayed = false;
    /// <summary>
    /// Running amount for the count-up coroutines; it is reset to 0 before each count starts.
    /// </summary>
    float scoreToDisplay;

    bool stopReel1 = false,
         stopReel2 = false,
         stopReel3 = false;
	int FreeSpin1;
    /// <summary>
    /// Set true in StartSpin and cleared at the end of WaitForSpin, WaitForTournament and
    /// WaitForGet1; while true, a successful reply also disables the spin buttons.
    /// </summary>
    bool first = false;

    /// <summary>
    /// Resets per-session state each time the screen is shown. InitVariables runs before any
    /// display, and SetAverBet runs last so that it sizes the bet from the credit as it now stands.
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
        // Theme 4 gates the coin particles in StartAfterStop, while the theme-1 branches in
        // StartSpin and CheckForNextSpin stay inert as long as the theme remains 4.
        GLOBAL.selectedTheme = 4;

        interval = 0;
        intervalOn = false;
        enter = true;

        timer = 0;
        timerOn = false;
        timerenter = true;
        GLOBAL.isTournamentTimerConting = false;

        first = false;

        SetAverBet();
    }

    void OnDisable()
    {
        // Clearing this flag stops Update from handling Escape while the screen is off.
        IsGameSceneactive = false;
    }
    SpotLightsControllerScene _doSpotlightAnimation;
    // Use this for initialization
    void Start()
    {
        // The three requests run as separate coroutines with no fixed completion order; both the
        // login and the bet replies rerun SetAverBet, so the chosen bet reflects whichever reply
        // is parsed last.
        StartCoroutine(WaitForLogin(req.SerGetReq(req.UserLogin())));

        _doSpotlightAnimation = doSpotlightAnimation.GetComponent<SpotLightsControllerScene>();

        GLOBAL.selectedTheme = 4;

        StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
		StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(0, 0))));

        // Draws the tournament board at once from whatever GLOBAL.tournament already holds;
        // WaitForTournament redraws it when its reply arrives.
        TournamentDisplay.Instance.Start();
        TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
    }

    // Update is called once per frame
    void Update()
    {

        interval += Time.deltaTime;


        // One-shot latch: for example, at 180.02 s intervalOn turns true and enter turns false, so
        // later frames never set it again.
        if (interval > 180 && enter == true)
        {
            intervalOn = true;
            enter = false;
        }

        timer += Time.deltaTime;

        if (timer > 300 && timerenter == true)
        {
            timerOn = true;
            timerenter = false;
        }

        // Escape is ignored while IsGameSceneactive is false, which disableSpinBtn and
        // OnInstruction arrange.
        if (Input.GetKeyDown(KeyCode.Escape) && IsGameSceneactive)
        {
            print("In Slot Update");
            GuiManager2.instance.OnBack();
        }

        // The flag is consumed here, so each shown video ad triggers exactly one credit refresh.
        if (GLOBAL.isVideoADwasShowed)
        {
            GLOBAL.isVideoADwasShowed = false;
            DisplayCredit();
        }
    }


    /// <summary>
    /// Reel i gets speed 2.5 + 0.05·i (2.5, 2.55 and 2.6 for three reels), so the reels do not turn
    /// in lockstep; reel numbers start at 1.
    /// </summary>
    void InitVariables()
    {
        GLOBAL.CurrentWin = 0;
        sameObjects = new List<GameObject>();
        speed = 2.5f;

        for (int i = 0; i < allReel.Length; i++)
        {
            allReel[i].GetComponent<Reel2>().reelSpeed = speed + 0.05f * i;
            allReel[i].GetComponent<Reel2>().currentReelNumber = i + 1; //Trnasform first reel as 1
            allReel[i].GetComponent<Reel2>().InitializeObjects();  //Initialize all 3 objects of each Reel
        }
    }

    void ChangeTransformAccordingToTheme()
    {

    }


    //Bet sistem
    public void SetAverBet()
    {
        
        // The target spend is 7% of credit, computed as credit/100·7: 10,000 credit gives 700.
        int target = (int)((GLOBAL.totalCredit / 100) * 7);

        // Falls back to the lowest bet at index 0 when no bracket matches.
        int bet = GLOBAL.bets[0];
        int betIndex = 0;
        // The loop does not break, so when several brackets match the last one wins. Example: with
        // bets {1,2,5,10} and 20 lines the line totals are 20, 40, 100 and 200, and a target of 70
        // falls in 40 ≤ 70 < 100, giving bet 2 at index 1; a target of 7 matches no bracket and
        // keeps bet 1.
        for (int i = 1; i < GLOBAL.bets.Length; i++)
        {
            if ((GLOBAL.bets[i - 1] * GLOBAL.selectedLine) <= target && target < (GLOBAL.bets[i]*GLOBAL.selectedLine) )
            {
                bet = GLOBAL.bets[i - 1];
                betIndex = i - 1;
            }
        }

        // A target at or above the largest line total uses the top bet, overriding the bracket
        // search.
        if (target >= GLOBAL.bets[GLOBAL.bets.Length - 1] * GLOBAL.selectedLine)
        {
            // With the same table, a target of 700 is at least 200, so the result is bet 10 at
            // index 3.
            bet = GLOBAL.bets[GLOBAL.bets.Length - 1];
            betIndex =  GLOBAL.bets.Length - 1;
        }

        GLOBAL.selectedbet = bet;
        GLOBAL.selectedbetIndex = betIndex;

        // Shows the bet by index betIndex, which always points at the same entry as bet.
        MenuController2.Instance.betText.text = ""+GLOBAL.bets[betIndex];
        MenuController2.Instance.totalBetText.text = "Total BET:  " + bet * GLOBAL.selectedLine;
    }
    /// <summary>
    /// Credit is checked only when no free spins remain, so free spins go ahead even with an empty
    /// balance. When a paid spin costs more than the credit, the store opens, auto-spin is
    /// cancelled, the buttons are re-enabled and no request is sent.
    /// </summary>
    public void SpinSlotMachine()
    {
        GLOBAL.CurrentWin = 0;

        if (GLOBAL.freeSpin == 0 & (GLOBAL.selectedbet * GLOBAL.selectedLine) > GLOBAL.totalCredit  )
        {
            
            displayInappPanel();

            GLOBAL.autoSpin = 0;

            enableSpinBtn();

            return;
        }
        StartCoroutine(WaitForSpin(req.SerGetReq(req.UserSpeen(GLOBAL.selectedLine, GLOBAL.selectedbet))));
    }

    /// <summary>
    /// Snapshots the bet, coins and XP so that enableSpinBtn can later show before and after
    /// values; WaitForSpin calls it before sending the request.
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
    /// Called after the spin reply is parsed. It stops leftover win effects, restarts the
    /// spotlights, clears the stop flags, spins every reel and starts the stop timer.
    /// </summary>
    public void StartSpin()
    {
        first = true;
        if (WinAnimation.instance.CheckWinAnimation())
        {
            WinAnimation.instance.StopWinEffects();
        }
        if (GLOBAL.isBigWinPopupRunning)
        {
            WinAnimation.instance.HideBigWinPopup();
        }

        // If already coin Particles are there then stop that
        if (GLOBAL.selectedTheme == 1 && coinParticles[0].isPlaying)
        {
            StopParticle();
        }

        _doSpotlightAnimation.DoSpotlightAnimation = false;
        _doSpotlightAnimation.StartSpotlightAnimation();

        GLOBAL.AllStopFlag = false;

        stopReel1 = false;
		stopReel2 = false;
		stopReel3 = false;

		POSTReqest req = new POSTReqest();


        if (!GLOBAL.isFreeSpinRunning)
        {
            // Shows the balance minus the line total ahead of the server's figure, using the
            // snapshot: 5,000 coins with bet 10 on 20 lines shows 4,800. The step is skipped
            // during free spins because they cost nothing.
            txttotalCredits.text = string.Format("{0:#,0}", (GLOBAL.coinsBefore - GLOBAL.selectedbet * GLOBAL.selectedLine));
            Debug.Log("Changing Total Balance from StartSpin()");
        }

        // Starts the tournament countdown only if it is not already counting.
        if (GLOBAL.timer > 1 && !GLOBAL.isTournamentTimerConting)
        {
            TournametTimeCounter.Instance.StartTimer();
        }


        // Blanks the win text only when GLOBAL.CurrentWin holds no win at this point.
        if (GLOBAL.CurrentWin == 0)
        {
            txtTotalWin.text = "" + 0;
        }


        // Every reel is prepared with NewReel before the old lines are cleared and the reels are
        // set spinning.
        for (int i = 0; i < allReel.Length; i++)
        {
            allReel[i].GetComponent<Reel2>().NewReel();
        }



        LineManager.instance.DisableAllLines();

        // The progress bar advances only on spins that are not free.
        if (GLOBAL.freeSpin <= 0)
        {
            ProgressBar2.instance.WinningProgress();
        }
        
        //Start Reels
        for (int i = 0; i < allReel.Length; i++)
        {
            allReel[i].GetComponent<Reel2>().isStop = false;
            allReel[i].GetComponent<Reel2>().reelSpeed = speed + 0.05f * i;

			allReel[i].GetComponent<Reel2>().SpinReel();
        }

        SoundManager.instance.PlayRollingSound();
        // Started by name, so it can also be stopped by name.
        StartCoroutine("WaitForStopSlot");
    }

    /// <summary>
    /// Does nothing until GLOBAL.AllStopFlag is set, and StartSpin clears that flag. The grid is
    /// read before the win handling, which runs before the credit and tournament updates.
    /// </summary>
    public void StartAfterStop()
    {
        if (GLOBAL.AllStopFlag)
        {
            SetAllCurrentReelObjects();
            CheckingForWin();

            // Big-win effects play when the win is at least ten times the per-line bet, for
            // example bet 10 and win 100, unless a win animation is already running.
            if (GLOBAL.CurrentWin / GLOBAL.selectedbet >= 10 
                && !WinAnimation.instance.CheckWinAnimation())
            {
                WinAnimation.instance.PlayMidWinEffect();
                WinAnimation.instance.PlayBigWinPopup();
            }

            if (GLOBAL.bonusCoins > 0 && GLOBAL.isLvlUp)
            {
                ProgressBar2.instance.GetFilledProgressMoney();
            }
            if (GLOBAL.CurrentWin > 0 && GLOBAL.selectedTheme == 4)
            {
                DisplayCoinParticle();
            }

            
            CalculateCredit();
			// Reports this spin's bet and win; the reply is parsed and the tournament board
			// redrawn.
			StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament( GLOBAL.selectedbet, GLOBAL.CurrentWin))));

            // The spotlight flag is false while the reels spin and true after they stop, and the
            // animation is restarted after each change.
            _doSpotlightAnimation.DoSpotlightAnimation = true;
            _doSpotlightAnimation.StartSpotlightAnimation();
        }
    }

    /// <summary>
    /// A balance exactly equal to the line total counts as enough, which matches the strict
    /// greater-than test in SpinSlotMachine.
    /// </summary>
    bool isEnoughCredit()
    {
        if (GLOBAL.totalCredit - (GLOBAL.selectedLine * GLOBAL.selectedbet) < 0)
        {
            return false;
        }

        return true;
    }

    void CalculateCredit()
    {
    }

    /// <summary>
    /// Cancels only the remaining auto spins; a spin already under way still finishes.
    /// </summary>
    public void StopSlotMachine()
    {
        MenuController2.Instance.StopBtn.SetActive(false);

        GLOBAL.autoSpin = 0;
    }

    /// <summary>
    /// Needs at least three reels with at least three objects each; for example, slotObjects[1,2]
    /// becomes the type of object 1 on reel 2.
    /// </summary>
    void SetAllCurrentReelObjects()
    {
        //Set all Matrix Element
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                slotObjects[i, j] = allReel[j].GetComponent<Reel2>().objectList[i].GetComponent<ReelObject2>().objectType;

            }
        }
    }

    /// <summary>
    /// The win amount itself comes from the parsed server reply in GLOBAL, so this step goes
    /// straight to the post-spin handling.
    /// </summary>
    void CheckingForWin()
    {
        PrformSpinOverActions();
    }

    /// <summary>
    /// Reads GLOBAL.nedge as (reel index, code) pairs: code 1 shifts that reel down, code 2 shifts
    /// it up, and any other code is ignored. For example, {0,2,2,1} lifts reel 0 and lowers reel 2.
    /// </summary>
    void Nedge()
    {
        if (GLOBAL.nedge.Length > 1)
            for (int j = 0; j < GLOBAL.nedge.Length; j += 2)
            {
                if (GLOBAL.nedge[(j) + 1] == 1)
                {
                    StartCoroutine(FreeSWild(GLOBAL.nedge[(j)],false));
                }
                if (GLOBAL.nedge[(j) + 1] == 2)
                {
                    StartCoroutine(FreeSWild(GLOBAL.nedge[(j)],true));
                }
                
            }
    }
    /// <summary>
    /// Treats win_combo as three entries per reel (reel·3 + row). A 6 in a reel's first entry (i =
    /// 0, 3, 6 for reels 0, 1, 2) lifts that reel, and a 6 in its third entry (i = 2, 5, 8) lowers
    /// it; the middle entries are not checked.
    /// </summary>
    void FreeSpinWild()
    {
        

        for (int i = 0; i < GLOBAL.win_combo.Length; i+=3)
        {
            if(GLOBAL.win_combo[i] == 6)
            {
                int reelN = i / 3;
                StartCoroutine(FreeSWild(reelN,true));
            }
        }

        for (int i = 2; i < GLOBAL.win_combo.Length; i += 3)
        {
            if (GLOBAL.win_combo[i] == 6)
            {
                int reelN = i / 3;
                StartCoroutine(FreeSWild(reelN,false));
            }
        }
    }

    /// <summary>
    /// Moves every child of the reel by 0.2 units in each step, with at least 0.01 s between steps,
    /// for about 20 steps (roughly 4 units in total). GLOBAL.startedDoAfterNedge is raised once the
    /// move ends.
    /// </summary>
    IEnumerator FreeSWild(int reelN, bool up)
    {
        float i = 0.0f;
        while (i < 1.0f)
        {
            if (up)
            {
                foreach (Transform reelObject in allReel[reelN])
                {
                
                    reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y + 0.2f, reelObject.position.z);
                }
            }
            else
            {
                foreach (Transform reelObject in allReel[reelN])
                {

                    reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y - 0.2f, reelObject.position.z);
                }
            }
            yield return new WaitForSeconds(0.01f);
            i += 0.05f;
        }

        if (!GLOBAL.startedDoAfterNedge)
        {
            GLOBAL.startedDoAfterNedge = true;
        }

    }

    /// <summary>
    /// A coroutine runs on its own up to its first yield, so WaitForBonusGamePopUp has already set
    /// isBonusActive by the check below; a bonus therefore delays CheckForNextSpin by animationtime
    /// and keeps the button-enable branch below from running.
    /// </summary>
    public void PrformSpinOverActions()
    {
        if (GLOBAL.bonus)
        {
            SoundManager.instance.PlayGotWheelOfFortuneBonusSound();
            bgBlack.SetActive(true);
            StartCoroutine(WaitForBonusGamePopUp());
        }

        GuiManager2.instance.StoreGameMoney();

        DisplayCredit();

        MenuController2.Instance.StopBtn.SetActive(false);
        
        if (isBonusActive || isPopupAnimated)
        {
            Invoke("CheckForNextSpin", animationtime);
        }
        else
        {
            CheckForNextSpin();
        }

        if (GLOBAL.freeSpin == 0 && GLOBAL.autoSpin == 0 && !isBonusActive)
        {
            enableSpinBtn();
        }

        // During free spins the button is re-enabled unless the theme is 1.
        if (GLOBAL.freeSpin > 0 && GLOBAL.selectedTheme != 1)
        {
            enableSpinBtn();
        }

        // Winning lines are highlighted only when the reply listed any.
        if (GLOBAL.win_l.Length > 0)
        {
            AnimatedLine();
        }

    }

    /// <summary>
    /// After 1.3 s the wheel appears, the dim background is removed and auto-spin is cancelled. In
    /// this file isBonusActive is cleared again only by OnEnable.
    /// </summary>
    IEnumerator WaitForBonusGamePopUp()
    {
        isBonusActive = true;

        yield return new WaitForSeconds(1.3f);

        wheelOfFortune.SetActive(true);

        bgBlack.SetActive(false);
        
        StopSlotMachine();
    }

    /// <summary>
    /// Chooses what comes next: the theme-1 free-spin chain, the end of a theme-1 free-spin run
    /// (which resumes auto-spin when chips were won), the next auto spin, or simply re-enabling the
    /// buttons.
    /// </summary>
    public void CheckForNextSpin()
    {
        if (GLOBAL.freeSpin > 0 && GLOBAL.selectedTheme == 1)
        {
            StartCoroutine("WaitForFreeSpin");
        }
        else if (GLOBAL.isFreeSpinRunning && GLOBAL.selectedTheme == 1)
        {
            GLOBAL.isFreeSpinRunning = false;

            if (GLOBAL.chipsInFreeSpin != 0 && GLOBAL.autoSpin == 1)
            {
                StartCoroutine(WaitForAutoSpin());
            }
        }
        else if (GLOBAL.autoSpin > 0 && GLOBAL.freeSpin == 0)
        {
            // When the progress bar reports itself filled, the next auto spin waits an extra 2 s.
            if (ProgressBar2.instance.CheckForFilledProgressBar())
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
            enableSpinBtn();
        }
    }

    /// <summary>
    /// Grows popup 6 from 0.1 to 1.2 at a rate of 2/0.5 = 4 per second, about 0.25 s, after an
    /// extra 2 s wait when the progress background has zero width. It then calls StopAllCoroutines,
    /// which halts every coroutine on this component, including count-ups and reel shifts.
    /// </summary>
    IEnumerator displayFreeSpinPopup()
    {
        bgBlack.SetActive(true);

        if (ProgressBar2.instance.ProgressBg.transform.localScale.x == 0f)
        {
            yield return new WaitForSeconds(2.0f);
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
            if (!popups[6])
            {
                break;
            }

            i += rate * Time.deltaTime;
            popups[6].localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// Closes the free-spin popup and resumes the spin chain.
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
    /// Waits 1 s, since speenTime is 0, before the next free spin.
    /// </summary>
    IEnumerator WaitForFreeSpin()
    {
        float speenTime = 0;
        yield return new WaitForSeconds(speenTime + 1f);

        SpinSlotMachine();
        LineManager.instance.DisableAllLines();
    }

    /// <summary>
    /// autoSpin is checked again after the wait, so a StopSlotMachine call during that second ends
    /// the chain and re-enables the buttons.
    /// </summary>
    IEnumerator WaitForAutoSpin()
    {
        float speenTime = 0.0f;

        yield return new WaitForSeconds(speenTime + 1f);

        if (GLOBAL.autoSpin > 0)
        {

            SpinSlotMachine();
            LineManager.instance.DisableAllLines();
        }
        else
        {
            MenuController2.Instance.StopBtn.SetActive(false);

            enableSpinBtn();
        }
    }


    /// <summary>
    /// Half a second after the reels start, resets the reel counter and starts StopAllReel with a
    /// 0.01 s delay.
    /// </summary>
    IEnumerator WaitForStopSlot()
    {
        yield return new WaitForSeconds(0.5f);

        reelNo = 0;
        reelStopTime = 0.01f;
        StartCoroutine("StopAllReel");
    }

    /// <summary>
    /// Only waits reelStopTime and then ends.
    /// </summary>
    IEnumerator StopAllReel()
    {

        yield return new WaitForSeconds(reelStopTime);
    }

    /// <summary>
    /// Pulses the scale toward 1.1 and back to 1 at 2/1.5 ≈ 1.33 per second, so each half takes
    /// about 0.75 s. It restarts itself while the transform exists and stops once the object is
    /// destroyed; Lerp clamps t, so each half ends exactly on its target.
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
            if (!targetTransform)
            {
                break;
            }

            i += rate * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }

        i = 0.0f;
        rate = 2.0f / myTime;

        fromScale = toScale;
        toScale = new Vector3(1f, 1f, 1f);

        while (i < 1.0f)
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
    /// isPopupAnimated stays true for roughly 0.25 s of growth plus the 3 s hold, and during that
    /// time PrformSpinOverActions delays the next spin.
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



    void StopParticle()
    {

    }

    void DisplayCoinParticle()
    {
    }

    /// <summary>
    /// For a positive win the count-up treats totalCredit as already including the win. Otherwise
    /// CurrentWin is added directly, which leaves the total unchanged when the win is zero.
    /// </summary>
    public void DisplayCredit()
    {
        isPopupDisplayed = false;
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        txtLevelNumber.text = "" + GLOBAL.getLevelNumber();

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
    /// The step is max(1, win/20) and scoreToDisplay grows by it at both of the next two lines.
    /// With a win of 1,000 the step is 50, so the win text reads 50, 150 … 950; ten calls at 0.05 s
    /// each finish the count, and the final branch sets both texts to their exact values.
    /// </summary>
    IEnumerator IncreaseCredit()
    {

        yield return new WaitForSeconds(0.05f);

        txtTotalWin.text = string.Format("{0:#,0}", (scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20)));
        txttotalCredits.text = string.Format("{0:#,0}", (GLOBAL.totalCredit - GLOBAL.CurrentWin + (scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20))));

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
    /// Counts the bonus up from the coinsBefore snapshot rather than from the current total.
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

        // The step is max(1, bonus/20), added once per call: a 400-coin bonus rises 20 at a time
        // over 20 calls, about 1 s.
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
    /// Disables every main button collider and Escape. In auto-spin mode, button 1 gets its
    /// collider back so it can still be pressed; otherwise button 0 is shown in its pressed state.
    /// </summary>
    void disableSpinBtn()
    {
        IsGameSceneactive = false;  //disabling Esc btn
        GLOBAL.machineSpinsStopped = false;

        foreach (GameObject btn in MenuController2.Instance.mainDoubleButtonsWithCollider)
        {
            btn.GetComponent<Collider>().enabled = false;
        }

        if (GLOBAL.autoSpin == 1)
        {
            MenuController2.Instance.mainDoubleButtonsWithCollider[1].GetComponent<Collider>().enabled = true;
        }
        else
        {
            MenuController2.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
            MenuController2.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
        }
    }

    /// <summary>
    /// Restores the colliders and Escape, resets the button visuals outside auto-spin mode, records
    /// the after values and writes the bet, win, coin and XP summary into the testing text.
    /// </summary>
    void enableSpinBtn()
    {
        GLOBAL.getChipsSlotEventNumber();
        GLOBAL.machineSpinsStopped = true;
        IsGameSceneactive = true;        //enambling Esc

        foreach (GameObject btn in MenuController2.Instance.mainDoubleButtonsWithCollider)
        {
            btn.GetComponent<Collider>().enabled = true;
        }

        if (GLOBAL.autoSpin != 1)
        {
            MenuController2.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController2.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);

            MenuController2.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController2.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
        }

        ProgressBar2.instance.CheckForFilledProgressBar();

        GLOBAL.winAmount = GLOBAL.CurrentWin;
        GLOBAL.coinsAfter = GLOBAL.totalCredit;
        GLOBAL.xpAfter = GLOBAL.xpString;

        txtTestingInfo.text = "Bet amount:\n " + GLOBAL.betAmount +
            "\nWin amount:\n  " + GLOBAL.winAmount +
            "\nCoins before:\n " + GLOBAL.coinsBefore +
            "\nCoins after:\n  " + GLOBAL.coinsAfter +
            "\nXP before:\n  " + GLOBAL.xpBefore + '%' +
            "\nXP after:\n " + GLOBAL.xpAfter + '%';
    }

    public void displayLevelNumber()
    {
        txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
    }


    /// <summary>
    /// Logs an analytics event carrying the device identifier, then opens the in-app store.
    /// </summary>
    void displayInappPanel()
    {
        string eventString = "Buy Button Clicked on Machine";
        Dictionary<string, object> eventValues = new Dictionary<string, object> {
                { "UserID", SystemInfo.deviceUniqueIdentifier } };

        Analytics.CustomEvent(eventString, eventValues);
        InAppManager.Instance.gameObject.SetActive(true);
    }

    public void OnInstruction()
    {
        SoundManager.instance.PlayButtonClickSound();

        // Escape handling is suspended while the instruction panel is open.
        IsGameSceneactive = false;

        instructionPanel.SetActive(true);
        SoundManager.instance.PlayInstructionSceneSound();
    }

    /// <summary>
    /// Takes the middle-row codes from win_combo entries 1, 4 and 7. If any of them is 1, only
    /// reels whose middle code is 6 contribute objects; otherwise every reel on each winning line
    /// does. LinePattern gives the row index for each line and reel.
    /// </summary>
    public void AnimatedLine()
    {

        int[] middleSymbols = new int[] {
    GLOBAL.win_combo[1],
    GLOBAL.win_combo[4],
    GLOBAL.win_combo[7] };

        // Empties the buffer so that only this spin's objects animate.
        sameObjects.RemoveRange(0, sameObjects.Count);
        bool isWild = false;
        foreach (int symbol in middleSymbols)
        {
            if (symbol == 1)
            {
                isWild = true;
            }
        }
        foreach (int linenumber in GLOBAL.win_l)
        {
            for (int reelNo = 0; reelNo < 3; reelNo++)
            {
                if (!isWild)
                {
                    sameObjects.Add(allReel[reelNo].GetComponent<Reel2>().objectList[LinePattern.allLinePattern[linenumber][reelNo]]);
                }
                else
                {
                    if (middleSymbols[reelNo] == 6)
                    {
                        sameObjects.Add(allReel[reelNo].GetComponent<Reel2>().objectList[LinePattern.allLinePattern[linenumber][reelNo]]);
                    }
                }
            }
        }

        // Lines that share a cell add that object more than once, and each copy gets its own pulse
        // coroutine.
        foreach (GameObject sameObject in sameObjects)
        {
            StartCoroutine(PlayObjectAnimation(sameObject.transform));
        }

    }

    /// <summary>
    /// Logs progress on each frame until the request completes, then parses the reply and refreshes
    /// the tournament board, credit and level; the using block disposes the request.
    /// </summary>
    IEnumerator WaitForGet1(string data)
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
        first = false;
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
            NoConnect.instance.Show("Server not \navailable");
            Debug.Log("WWW Error: " + www.error);
		}
        first = false;
		www.Dispose();
	}

    /// <summary>
    /// DoBeforeSpin takes its snapshot before the request is sent. On success the reply is parsed
    /// before StartSpin so the reels use fresh data; on failure the buttons are re-enabled so the
    /// player can try again.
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

            disableSpinBtn();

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
    /// Follows the same polling pattern as WaitForGet1, but recomputes the bet from the parsed
    /// credit before refreshing the texts.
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
    /// Parses the bet table and re-picks the bet from it; the request is disposed on both success
    /// and failure.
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
