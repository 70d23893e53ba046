/*
 * Runs a three-reel slot machine screen in Unity and keeps its shared state in the static GLOBAL
 * fields. On start it requests login, bet and tournament data, and POSTReqest parses each reply
 * into GLOBAL. A spin runs SpinSlotMachine, then the WaitForSpin request, then StartSpin, which
 * resets and spins the reels. StartAfterStop acts once GLOBAL.AllStopFlag is set: it reads the
 * symbols, applies nedge slides, settles bonuses and credits, and reports to the tournament
 * server. CheckForNextSpin then chains free spins or autospins, or re-enables the SPIN button.
 * Delays come from coroutines and Invoke calls, several of them started by name so that they can
 * be stopped or scheduled by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class SlotMachine4 : MonoBehaviour {
    /// <summary>
    /// Assigned in OnEnable, so it points at the most recently enabled machine.
    /// </summary>
    public static SlotMachine4 instance;

    /// <summary>
    /// Each entry must carry a Reel4 component. Array positions 0 to 2 double as reel indexes for
    /// slotObjects, nedge shifts and line patterns, so at least three reels are needed.
    /// </summary>
    public Transform[] allReel;
    public float reelStopTime = 0;
    public GameObject topCollider;
    public GameObject buttomBG;

    public tk2dTextMesh txtTotalWin;
    public tk2dTextMesh txttotalCredits;
    public GameObject freeSpinsGroup;
    public tk2dTextMesh txtFreeSpin;
    public tk2dTextMesh txtLevelNumber;

    public tk2dTextMesh txtTestingInfo;

    [Space(20)]
    public List<GameObject> GamePlays;
    public GameObject GamePanel;

    [Space(20)]
    public bool IsGameSceneactive = false;
    public List<SpriteRenderer> MenuSpriteList;
    public GameObject instructionPanel;
    public Transform[] popups;
    public ParticleSystem[] coinParticles;
    public bool isDoubleUpActivated = false;
    public GameObject wheelOfFortune, PickTheCard;
    public GameObject bgBlack;
    /// <summary>
    /// Indexed [row, reel] and filled by SetAllCurrentReelObjects from the first three objects of
    /// each reel.
    /// </summary>
    private int[,] slotObjects = new int[3, 3];
    /// <summary>
    /// Base reel speed, set to 0.7 in InitVariables. Reel i runs at speed + 0.05 * i, giving 0.7,
    /// 0.75 and 0.8 for three reels.
    /// </summary>
    private float speed = 0;
    private int reelNo = 0;
    private int currrentObjectId = 0;
    private int totalMatches = 0;
    
    private List<GameObject> sameObjects = new List<GameObject>();

    private string imgPath;
    private bool isBonusActive = false;
    /// <summary>
    /// Delay in seconds before CheckForNextSpin while a popup is animating. OnEnable sets it to 3.
    /// </summary>
    private int animationtime = 0;
    private bool isPopupAnimated = false;
    private bool isPopupDisplayed = false;
    
    /// <summary>
    /// Running total shared by the count-up coroutines IncreaseCredit and IncreaseCreditLvlUp. Each
    /// caller resets it to 0 before starting one.
    /// </summary>
    float scoreToDisplay = 0.0f;
    /// <summary>
    /// interval and timer accumulate real time in Update. enter and timerenter let intervalOn and
    /// timerOn rise only once until OnEnable resets them.
    /// </summary>
    public float interval = 0;
    public bool intervalOn = false;
    public float timer = 0;
    public bool timerOn = false;
    public bool enter = true;
    public bool timerenter = true;

    /// <summary>
    /// Builds the request query strings and parses server replies into GLOBAL.
    /// </summary>
    private POSTReqest req = new POSTReqest(); 
    public tk2dTextMesh freeSpinMoneyWon;
    bool stopReel1, stopReel2, stopReel3;
    int FreeSpin1;
    /// <summary>
    /// StartSpin sets this flag, and WaitForSpin, WaitForTournament and WaitForGet1 clear it. A
    /// successful reply that arrives while it is set calls disableSpinBtn before the reply is
    /// parsed.
    /// </summary>
    bool first = false;

    /// <summary>
    /// Resets the per-session state every time the machine is shown. InitVariables must run first
    /// so that the reels have speeds and objects before anything spins.
    /// </summary>
    void OnEnable() {
        instance = this;
        Application.targetFrameRate = 60;

        InitVariables();
        
        topCollider.SetActive(false);

        ChangeTransformAccordingToTheme();
        displayLevelNumber();
        DisplayCredit();

        IsGameSceneactive = true;

        isBonusActive = false;
        isPopupAnimated = false;
        isPopupDisplayed = false;
        isDoubleUpActivated = false;
        animationtime = 3;

        // Theme 4 selects the free-spin and nedge branches used throughout the class, not the
        // wheel or card bonus games.
        GLOBAL.selectedTheme = 4;
        interval = 0;
        intervalOn = false;
        enter = true;
        timer = 0;
        timerOn = false;
        timerenter = true;
        first = false;
    }

    void OnDisable() {
        IsGameSceneactive = false;
    }

    /// <summary>
    /// The three requests run concurrently and may finish in any order. Both login and bets call
    /// SetAverBet when they finish, so the later one settles the bet using whatever both have
    /// parsed.
    /// </summary>
    void Start() {
        GLOBAL.selectedTheme = 4;
        StartCoroutine(WaitForLogin(req.SerGetReq(req.UserLogin())));
        StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
        StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(0, 0))));

        // Places users from the current GLOBAL.tournament right away. WaitForTournament places
        // them again once the reply arrives.
        TournamentDisplay.Instance.Start();
        TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
    }

    void Update() {
        // Accumulates time with Time.deltaTime: intervalOn rises once after 180 s and timerOn once
        // after 300 s.
        interval += Time.deltaTime;
        if((interval > 180f) && enter) {
            intervalOn = true;
            enter = false;
        }
        timer += Time.deltaTime;
        if((timer > 300f) && timerenter) {
            timerOn = true;
            timerenter = false;
        }
        // Back is ignored while IsGameSceneactive is false, which covers a spin in progress
        // (disableSpinBtn) and the instruction panel.
        if (Input.GetKeyDown(KeyCode.Escape) && (IsGameSceneactive == true)) {
            print("In Slot Update");
            GuiManager4.instance.OnBack();
        }

        // Consumes the one-shot flag so that credits are refreshed a single time after a video ad.
        if (GLOBAL.isVideoADwasShowed) {
            GLOBAL.isVideoADwasShowed = false;
            DisplayCredit();
        }
    }

    //init setting data
    void InitVariables() {
        // Clears the win and the list of animated objects before the reels are set up.
        GLOBAL.CurrentWin = 0;
        sameObjects = new List<GameObject>();
        speed = 0.7f;
        for(int i = 0; i < allReel.Length; i++) {
            // Gives each reel its speed, its 1-based number and its initial objects.
            allReel[i].GetComponent<Reel4>().reelSpeed = speed + 0.05f * i;
            allReel[i].GetComponent<Reel4>().currentReelNumber = i + 1;
            allReel[i].GetComponent<Reel4>().InitializeObjects();
        }
    }
    
    //change object's transform according to the machine theme.
    void ChangeTransformAccordingToTheme() {

    }

    public void SetAverBet() {
        // The target is 7% of the credits. With 1000 credits the target is 70; with bets
        // {1,5,10,50} and 5 lines the totals are 5, 25, 50 and 250. The loop matches at i=3 (50 <=
        // 70 < 250) and picks bet 10 at index 2.
        int target = (int)((GLOBAL.totalCredit / 100) * 7);
        // If the target is below the lowest total, no loop step matches and the first bet stays
        // selected.
        int bet = GLOBAL.bets[0];
        int betIndex = 0;
        // This keeps the largest bet whose total over the selected lines is at most the target
        // while the next bet's total is above it. GLOBAL.bets must be sorted ascending for this to
        // work.
        for(int i = 1; i < GLOBAL.bets.Length; i++) {
            if((GLOBAL.bets[i - 1] * GLOBAL.selectedLine) <= target && (target < GLOBAL.bets[i] * GLOBAL.selectedLine)) {
                bet = GLOBAL.bets[i - 1];
                betIndex = i - 1;
            }
        }
        // When the target is at or above the highest total, the top bet is chosen. An empty bets
        // array would already have thrown at bets[0].
        if(target >= GLOBAL.bets[GLOBAL.bets.Length - 1] * GLOBAL.selectedLine) {
            bet = GLOBAL.bets[GLOBAL.bets.Length - 1];
            betIndex = GLOBAL.bets.Length - 1;
        }
        GLOBAL.selectedbet = bet;
        GLOBAL.selectedbetIndex = betIndex;
        // Shows bets[betIndex], which always equals the chosen bet. The total label multiplies
        // that bet by the number of lines.
        MenuController4.Instance.betText.text = "" + GLOBAL.bets[betIndex];
        MenuController4.Instance.totalBetText.text = "Total BET:  " + bet * GLOBAL.selectedLine;
    }

    /// <summary>
    /// Clears the previous win. The credit check applies only when no free spins remain, so free
    /// spins never trigger the purchase panel.
    /// </summary>
    public void SpinSlotMachine() {
        GLOBAL.CurrentWin = 0;
        if(GLOBAL.freeSpin == 0 && GLOBAL.selectedbet * GLOBAL.selectedLine > GLOBAL.totalCredit) {
            // Not enough credits: shows the purchase panel, ends autospin and hands control back
            // to the player instead of spinning.
            displayInappPanel();
            GLOBAL.autoSpin = 0;
            enableSpinBtn();
        }else {
            // The server decides the outcome. WaitForSpin parses the reply and only then starts
            // the reels.
            StartCoroutine(WaitForSpin(req.SerGetReq(req.UserSpeen(GLOBAL.selectedLine, GLOBAL.selectedbet))));
        }
    }

    //things to be done before spin
    public void DoBeforeSpin() {
        // Cleared here so that FreeSWild can mark the first finished nedge slide of this spin.
        GLOBAL.startedDoAfterNedge = false;
        disableSpinBtn();

        // Snapshots of bet, coins and XP taken before the spin. enableSpinBtn pairs them with the
        // values after the spin on the testing info label.
        GLOBAL.betAmount = GLOBAL.selectedbet;
        GLOBAL.coinsBefore = GLOBAL.totalCredit;
        GLOBAL.xpBefore = GLOBAL.xpString;
    }

    //spin the machine.
    public void StartSpin() {
        // Stops effects left over from the previous spin so that they do not overlap the new one.
        first = true;
        //if winanimation is running, stop current animation
        if(WinAnimation.instance.CheckWinAnimation()) {
            WinAnimation.instance.StopWinEffects();
        }
        //if bigwin popup is running, stop it
        if(GLOBAL.isBigWinPopupRunning) {
            WinAnimation.instance.HideBigWinPopup();

        }
        
        //if coin particles are running, stop them
        if(GLOBAL.selectedTheme == 1 && (coinParticles[0].isPlaying))
            StopParticle();

        // StartAfterStop does nothing until this flag becomes true again for the new spin.
        GLOBAL.AllStopFlag = false;
        stopReel1 = false;
        stopReel2 = false;
        stopReel3 = false;

        if(!GLOBAL.isFreeSpinRunning) {//if it's not freespin
            // Previews the balance with the total bet already taken from the pre-spin snapshot.
            // During free spins the shown balance is left unchanged.
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.coinsBefore - (GLOBAL.selectedbet * GLOBAL.selectedLine));

            UnityEngine.Debug.Log("Changing Total Balance from StartSpin()");
        }
        
        // Starts the tournament countdown on the first spin while time remains and no countdown is
        // running.
        if(GLOBAL.timer > 1 && !GLOBAL.isTournamentTimerConting) {
            TournametTimeCounter.Instance.StartTimer();
        }

        // SpinSlotMachine has just zeroed CurrentWin, so on that path the win label resets to 0.
        if(GLOBAL.CurrentWin == 0) {
            txtTotalWin.text = "" + 0;
        }
        
        // Each reel builds its new symbol set before spinning, and StartAfterStop later reads that
        // set.
        for(int i = 0; i < allReel.Length; i++) {
            //create new reelset
            allReel[i].GetComponent<Reel4>().NewReel();
        }
        
        LineManager.instance.DisableAllLines();
        
        // The win progress bar advances only on paid spins.
        if(GLOBAL.freeSpin <= 0)
            ProgressBar4.instance.WinningProgress();

        for(int i = 0; i < allReel.Length; i++) {
            //start spinning the machine
            allReel[i].GetComponent<Reel4>().isStop = false;
            // Speeds are reapplied every spin using the same 0.05 step per reel as InitVariables.
            allReel[i].GetComponent<Reel4>().reelSpeed = speed + 0.05f * i;
            allReel[i].GetComponent<Reel4>().SpinReel();
        }

        SoundManager.instance.PlayRollingSound();
        // Started by name, which schedules the reel-stop timing after a short delay.
        StartCoroutine("WaitForStopSlot");
    }

    //things to be done after spin(slot reels are all stopped)
    public void StartAfterStop() {
        // Ignored until every reel has stopped, because reading symbols or lines earlier would use
        // stale objects.
        if(GLOBAL.AllStopFlag) {//if all reels are stopped
            //get all the object types of the current reel set
            SetAllCurrentReelObjects();

            //do nedge
            if(GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4)
                Nedge();

            if(GLOBAL.selectedTheme == 5)
                Nedge();

            //check for lines
            CheckingForWin();

            //if win is more than 10 times of bet, play winanimation
            if((GLOBAL.CurrentWin / GLOBAL.selectedbet) >= 10 && !WinAnimation.instance.CheckWinAnimation()) {
                WinAnimation.instance.PlayMidWinEffect();
                WinAnimation.instance.PlayBigWinPopup();
            }

            //update progress bar
            if(GLOBAL.bonusCoins > 0 && GLOBAL.isLvlUp)
                ProgressBar4.instance.GetFilledProgressMoney();

            //if win is greater than 0 and theme doesn't have win effect animation, then display coin particles
            if(GLOBAL.CurrentWin > 0 && GLOBAL.selectedTheme == 1)
                DisplayCoinParticle();

            // After the display is updated, the bet and win of this spin are reported to the
            // tournament server.
            CalculateCredit();
            StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(GLOBAL.selectedbet, GLOBAL.CurrentWin))));
        }
    }

    //check if credit is enough to spin
    bool isEnoughCredit() {
        // An exact balance counts as enough: 50 credits with a total bet of 50 returns true.
        if((GLOBAL.totalCredit - (GLOBAL.selectedLine * GLOBAL.selectedbet)) < 0) {
            return false;
        }else {
            return true;
        }
    }
    
    //calculate credit and display win amounts
    void CalculateCredit() {
        // During free spins on themes 1 and 4, the remaining count is shown with singular or
        // plural wording, and each spin's win is added to the free-spin total. Otherwise the group
        // is hidden whatever autoSpin is.
        if(GLOBAL.freeSpin > 0 && (GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4)) {
            freeSpinsGroup.SetActive(true);
            if(GLOBAL.freeSpin == 1)
                txtFreeSpin.text = GLOBAL.freeSpin + " Free Spin";
            else
                txtFreeSpin.text = GLOBAL.freeSpin + " Free Spins";

            GLOBAL.chipsInFreeSpin += GLOBAL.CurrentWin;
        }else {
            if (GLOBAL.autoSpin == 1)
                freeSpinsGroup.SetActive(false);
            else
                freeSpinsGroup.SetActive(false);
        }
    }

    //stop slot machien
    public void StopSlotMachine() {
        MenuController4.Instance.StopBtn.SetActive(false);
        GLOBAL.autoSpin = 0;
    }

    //get all the object types of the current reel set
    void SetAllCurrentReelObjects() {
        // Reads the first three objects of every reel, so each reel needs at least three entries
        // in objectList.
        for(int i = 0; i < 3; i++) {
            for(int j = 0; j < 3; j++) {
                /*
                 * slotObjects[i,j] = i'th object in j'th reel
                 */
                slotObjects[i, j] = allReel[j].GetComponent<Reel4>().objectList[i].GetComponent<ReelObject4>().objectType;
            }
        }
    }
    
    /// <summary>
    /// Clears the free-spin label once free spins are used up, then runs the end-of-spin actions.
    /// </summary>
    void CheckingForWin() {
        if(GLOBAL.freeSpin == 0) {
            txtFreeSpin.text = "";
        }

        PrformSpinOverActions();
    }

    /// <summary>
    /// nedge holds pairs of (reel index, code). Code 1 slides the reel down and code 2 slides it
    /// up. For example, {1, 2} slides reel 1 up. The loop reads i + 1, so it needs an even count.
    /// </summary>
    void Nedge() {
        if(GLOBAL.nedge.Length > 1) {
            for(int i = 0; i < GLOBAL.nedge.Length; i = i + 2) {
                if(GLOBAL.nedge[i + 1] == 1) {
                    StartCoroutine(FreeSWild(GLOBAL.nedge[i], false));
                }
                if(GLOBAL.nedge[i + 1] == 2) {
                    StartCoroutine(FreeSWild(GLOBAL.nedge[i], true));
                }
            }
        }
    }
  
    /// <summary>
    /// win_combo is read in groups of three per reel, with reel = i / 3. A 6 in the first slot of a
    /// group slides that reel up, and a 6 in the third slot slides it down. For example, index 5
    /// means reel 1, slid down.
    /// </summary>
    void FreeSpinWild() {
        for(int i = 0; i < GLOBAL.win_combo.Length; i = i + 3) {
            if(GLOBAL.win_combo[i] == 6) {
                int reelN = i / 3;
                StartCoroutine(FreeSWild(reelN, true));
            }
        }
        for(int i = 2; i < GLOBAL.win_combo.Length; i = i + 3) {
            if(GLOBAL.win_combo[i] == 6) {
                int reelN = i / 3;
                StartCoroutine(FreeSWild(reelN, false));
            }
        }
    }

    /// <summary>
    /// Moves every child of the reel by 0.2 units per step for 20 steps (progress rises 0.05 per
    /// step), 4 units in total. Each step waits 0.01 s, so several slides can run side by side.
    /// </summary>
    IEnumerator FreeSWild(int reelN, bool up) {
        float progress = 0;
        while(progress < 1) {
            foreach(Transform reelObject in allReel[reelN]) {
                if(up) {
                    reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y + 0.2f, reelObject.position.z);
                }else {
                    reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y - 0.2f, reelObject.position.z);
                }
            }
            yield return new WaitForSeconds(0.01f);
            progress += 0.05f;
        }
        // Marks that at least one slide has finished during this spin. DoBeforeSpin clears the
        // mark.
        if(!GLOBAL.startedDoAfterNedge) {
            GLOBAL.startedDoAfterNedge = true;
        }
    }

    /// <summary>
    /// Settles the end of a spin: bonus handling, credit display, the next-spin decision, button
    /// state and line animation, in that order.
    /// </summary>
    public void PrformSpinOverActions() {
        //if bonus is won(for theme 1 & 4 for free spin)
        if(GLOBAL.bonus) {
            if(GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4) {
                // The popup shows only when the count equals the full award, meaning free spins
                // were just granted rather than already counting down.
                if(GLOBAL.freeSpin == CONSTANT.TOTAL_FREE_SPIN) {
                    freeSpinMoneyWon.text = "CONGRATULATIONS\n\n You Won \n5\n free spins!";
                    StartCoroutine(displayFreeSpinPopup());
                }

                GLOBAL.isFreeSpinRunning = true;
                // Starts a fresh free-spin total only when no free spins remain.
                if(GLOBAL.freeSpin == 0)
                    GLOBAL.chipsInFreeSpin = 0;
            } else {
                //show bonus game like wheel of fortune, pick a card
                SoundManager.instance.PlayWheelOfFortuneWinSound();

                // The dark overlay also makes CheckForNextSpin return early, so nothing spins
                // until the bonus game takes over. StopSlotMachine additionally ends autospin.
                bgBlack.SetActive(true);

                StopSlotMachine();
                StartCoroutine(WaitForBonusGamePopUp());
            }
        }

        GuiManager4.instance.StoreGameMoney();
        DisplayCredit();
        MenuController4.Instance.StopBtn.SetActive(false);
        // If a bonus or popup animation is running, the next-spin decision waits animationtime
        // seconds so that the spin does not start under it.
        if(isBonusActive || isPopupAnimated) {
            Invoke("CheckForNextSpin", animationtime);
        }else {
            CheckForNextSpin();
        }

        // In manual mode with no free spins left, the player gets the button back.
        if(GLOBAL.freeSpin == 0 && GLOBAL.autoSpin == 0) {
            enableSpinBtn();
        }

        // Themes without automatic free spins give the button back so that the player can use the
        // free spins by hand.
        if(GLOBAL.freeSpin > 0) {
            if(GLOBAL.selectedTheme != 1 && GLOBAL.selectedTheme != 4) {
                enableSpinBtn();
            }
        }

        // Only winning spins animate their line objects.
        if(GLOBAL.CurrentWin > 0) {
            AnimatedLine();
        }
    }

    /// <summary>
    /// Waits 1.3 s so that the win sound and overlay show first. Themes 2 and 5 open the wheel,
    /// themes 3 and 6 open the card pick, and each swaps the overlay for the game.
    /// </summary>
    IEnumerator WaitForBonusGamePopUp() {
        yield return new WaitForSeconds(1.3f);
        if(GLOBAL.selectedTheme == 2 || GLOBAL.selectedTheme == 5) {
            wheelOfFortune.SetActive(true);
            bgBlack.SetActive(false);
        }

        if(GLOBAL.selectedTheme == 3 || GLOBAL.selectedTheme == 6) {
            PickTheCard.SetActive(true);
            bgBlack.SetActive(false);
        }
    }

    public void CheckForNextSpin() {
        // While the free-spin popup is up, continueGameAfterFreeSpin goes on.
        if(bgBlack.activeSelf)
            return;
        // Free spins on themes 1 and 4 chain automatically after a one-second delay.
        if(GLOBAL.freeSpin > 0 && (GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4)) {//if freespin is greater than 0, spin automatically
            StartCoroutine("WaitForFreeSpin");
        }else if(GLOBAL.isFreeSpinRunning && (GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4)) {//if freespin was running, stop it
            GLOBAL.isFreeSpinRunning = false;

            if(GLOBAL.autoSpin == 1) {
                StartCoroutine(WaitForAutoSpin());
            }
        } else {
            if(GLOBAL.autoSpin > 0 && GLOBAL.freeSpin == 0) {//if autospin
                // When the progress bar is full, the next autospin waits 2 s so that the fill can
                // finish.
                if(ProgressBar4.instance.CheckForFilledProgressBar()) {
                    Invoke("performNextAutoSpin", 2);
                }else {
                    performNextAutoSpin();
                }
            }
            else//if no free spins and auto spin
                if(GLOBAL.freeSpin == 0)
                    enableSpinBtn();
        }
    }

    IEnumerator displayFreeSpinPopup() {
        // The overlay stays on until continueGameAfterFreeSpin, which blocks CheckForNextSpin in
        // the meantime.
        bgBlack.SetActive(true);
        // Waits 2 s first if the progress bar is empty.
        if(ProgressBar4.instance.ProgressBg.transform.localScale.x == 0)
            yield return new WaitForSeconds(2);

        popups[6].gameObject.SetActive(true);
        popups[6].localScale = new Vector3(0.1f, 0.1f, 0.1f);

        float myTime = .5f;
        Vector3 fromScale = popups[6].localScale;
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);

        for(float i = 0; i < 1;) {
            if(!popups[6])
                break;
            // The step grows by 2 / 0.5 = 4 per second, so the popup grows from 0.1 to 1.2 in
            // about 0.25 s.
            i += (2 / myTime) * Time.deltaTime;
            popups[6].localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }
        // The popup is left scaled, and the next free spin waits for continueGameAfterFreeSpin.
        StopCoroutine("WaitForFreeSpin");
    }

    /// <summary>
    /// Hides the overlay before calling CheckForNextSpin. In the other order the overlay check
    /// would return early and no spin would start.
    /// </summary>
    public void continueGameAfterFreeSpin() {
        bgBlack.SetActive(false);
        popups[6].gameObject.SetActive(false);

        CheckForNextSpin();
    }

    /// <summary>
    /// A method target so that Invoke can delay the autospin by name.
    /// </summary>
    void performNextAutoSpin() {
        StartCoroutine("WaitForAutoSpin");
    }

    //spin after 1 sec for next free spin
    IEnumerator WaitForFreeSpin() {
        float speenTime = 0;
        yield return new WaitForSeconds(speenTime + 1);
        SpinSlotMachine();
        LineManager.instance.DisableAllLines();
    }

    //spin after 1 sec for next auto spin
    IEnumerator WaitForAutoSpin() {
        float speenTime = 0;
        yield return new WaitForSeconds(speenTime + 1);
        // Checks autoSpin again after the delay, so StopSlotMachine during the wait cancels the
        // spin and gives the button back.
        if(GLOBAL.autoSpin > 0) {
            SpinSlotMachine();
            LineManager.instance.DisableAllLines();
        }else {
            MenuController4.Instance.StopBtn.SetActive(false);
            enableSpinBtn();
        }
    }

    /// <summary>
    /// Waits 0.5 s, resets the reel counter and stop delay, then starts StopAllReel by name.
    /// </summary>
    IEnumerator WaitForStopSlot() {
        yield return new WaitForSeconds(.5f);//wait before spinning without hurry
        reelNo = 0;
        reelStopTime = 0.01f;
        StartCoroutine("StopAllReel");
    }

    /// <summary>
    /// Only waits reelStopTime and changes no state.
    /// </summary>
    IEnumerator StopAllReel() {
        yield return new WaitForSeconds(reelStopTime);
    }

    //animation for winning objects.
    public IEnumerator PlayObjectAnimation(Transform targetTransform) {
        // Each half lasts about 0.75 s (the step is 2 / 1.5 per second): the object grows from its
        // current scale to 1.1, then returns to 1. The coroutine then restarts itself, so the
        // pulse loops for as long as the object exists.
        float time = 1.5f;
        Vector3 fromScale = targetTransform.localScale;
        Vector3 toScale = new Vector3(1.1f, 1.1f, 1.1f);

        for(float f = 0; f < 1;) {
            if(!targetTransform)
                break;
            f += (2 / time) * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, f);
            yield return 0;
        }

        fromScale = toScale;
        toScale = new Vector3(1f, 1f, 1f);
            
        for(float f = 0; f < 1;) {
            if(!targetTransform)
                break;
            f += (2 / time) * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, f);
            yield return 0;
        }
        if(targetTransform)
            StartCoroutine(PlayObjectAnimation(targetTransform));
    }

    //popup animation in small size then bigger then original size.
    public IEnumerator PlayPopUpAnimation(Transform targetTransform) {
        // While this flag is set, PrformSpinOverActions delays CheckForNextSpin by animationtime.
        isPopupAnimated = true;
        targetTransform.gameObject.SetActive(true);
        targetTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        float myTime = .5f;
        Vector3 fromScale = targetTransform.localScale;
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);

        for(float i = 0; i < 1;) {
            if(!targetTransform)
                break;
            i += (2 / myTime) * Time.deltaTime;
            targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
            yield return 0;
        }
        // Grows to 1.2 in about 0.25 s, stays up for 3 s, then hides and clears the flag.
        yield return new WaitForSeconds(3);
        targetTransform.gameObject.SetActive(false);
        isPopupAnimated = false;
    }
    
    private void StopParticle() {
        coinParticles[0].Stop();
        coinParticles[0].Clear();
    }
    
    private void DisplayCoinParticle() {
        coinParticles[0].Play();
    }

    /// <summary>
    /// The count-up shows totalCredit - CurrentWin rising to totalCredit, so it treats totalCredit
    /// as already including the win. The zero-win branch adds CurrentWin to totalCredit.
    /// </summary>
    public void DisplayCredit() {
        isPopupDisplayed = false;
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
        if(GLOBAL.CurrentWin > 0) {
            SoundManager.instance.PlayWinSound(0);
            scoreToDisplay = 0;

            StartCoroutine(IncreaseCredit());

        }else {
            GLOBAL.totalCredit += GLOBAL.CurrentWin;
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        }
    }

    /// <summary>
    /// Each pass waits 0.05 s and starts a fresh copy of itself until the running total reaches the
    /// win. The final pass sets both labels to their exact values and stops the sound.
    /// </summary>
    IEnumerator IncreaseCredit() {
        yield return new WaitForSeconds(0.05f);

        // The step is max(1, CurrentWin / 20). The total is advanced here and again on the credits
        // line, so each pass adds two steps. A win of 200 gives steps of 10: the label shows 10
        // and the credits show base + 20.
        txtTotalWin.text = "WIN:  " + (scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20));

        txttotalCredits.text = string.Format("{0:#,0}", (GLOBAL.totalCredit - GLOBAL.CurrentWin + (scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20))));

        if(scoreToDisplay < GLOBAL.CurrentWin) {
            StartCoroutine(IncreaseCredit());
        }
        else {

            txtTotalWin.text = "WIN:  " + GLOBAL.CurrentWin;

            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
            SoundManager.instance.StopWinSound(0);
        }
    }

    public void DisplayCreditLvlUp() {
        isPopupDisplayed = false;
        txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
        if(GLOBAL.bonusCoins > 0) {
            SoundManager.instance.PlayWinSound(3);
            scoreToDisplay = 0;
            print("current win " + GLOBAL.CurrentWin);
            StartCoroutine(IncreaseCreditLvlUp());
        }
        else {
            GLOBAL.totalCredit += GLOBAL.bonusCoins;
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
        }
    }

    /// <summary>
    /// Counts the credits label up from the pre-spin coins by max(1, bonusCoins / 20) per 0.05 s
    /// pass. A bonus of 100 takes 20 passes, about 1 s, and then the label is set to totalCredit.
    /// </summary>
    IEnumerator IncreaseCreditLvlUp() {
        yield return new WaitForSeconds(0.05f);

        txttotalCredits.text = string.Format("{0:#,0}", (GLOBAL.coinsBefore + (scoreToDisplay += Mathf.Max(1, GLOBAL.bonusCoins / 20))));

        if(scoreToDisplay < GLOBAL.bonusCoins) {
            StartCoroutine(IncreaseCreditLvlUp());
        }
        else {
            txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
            SoundManager.instance.StopWinSound(3);
        }
    }
    
    //disable SPIN button
    void disableSpinBtn() {
        // Clearing this flag also blocks the Escape handler in Update while the reels spin.
        IsGameSceneactive = false;
        GLOBAL.machineSpinsStopped = false;
        foreach (var item in MenuController4.Instance.mainDoubleButtonsWithCollider)
        {
            item.GetComponent<Collider>().enabled = false;
        }
        // Every button collider is disabled. In autospin mode button 1 is turned back on;
        // otherwise button 0 is held in its pressed look. Both list entries must exist.
        if (GLOBAL.autoSpin == 1)
        {
            MenuController4.Instance.mainDoubleButtonsWithCollider[1].GetComponent<Collider>().enabled = true;

        }
        else {
            MenuController4.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
            MenuController4.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);

        }



    }
        
    //enable SPIN button
    void enableSpinBtn() {
        // Reverses disableSpinBtn and records the values after the spin for the testing label.
        GLOBAL.getChipsSlotEventNumber();
        GLOBAL.machineSpinsStopped = true;
        // Clears the free-spin label after a win unless double-up is active.
        if(GLOBAL.CurrentWin > 0 && !isDoubleUpActivated)
            txtFreeSpin.text = "";

        IsGameSceneactive = true;

        foreach (var item in MenuController4.Instance.mainDoubleButtonsWithCollider)
        {
            item.GetComponent<Collider>().enabled = true;
        }
        // Outside autospin, both main buttons return to their up look.
        if (GLOBAL.autoSpin != 1) {
            MenuController4.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController4.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
            MenuController4.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
            MenuController4.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);

        }

       
        ProgressBar4.instance.CheckForFilledProgressBar();
        GLOBAL.winAmount = GLOBAL.CurrentWin;
        GLOBAL.coinsAfter = GLOBAL.totalCredit;
        GLOBAL.xpAfter = GLOBAL.xpString;

        // Combines the snapshots from DoBeforeSpin with the values above into a before-and-after
        // summary.
        txtTestingInfo.text = "Bet amount:\n " + GLOBAL.betAmount + "\nWin amount:\n  " + GLOBAL.winAmount + "\nCoins before:\n " + GLOBAL.coinsBefore + "\nCoins after:\n  " + GLOBAL.coinsAfter + "\nXP before:\n  " + GLOBAL.xpBefore + "%" + "\nXP after:\n " + GLOBAL.xpAfter + "%";

    }
    
    public void displayLevelNumber() {
        txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
    }

    void displayInappPanel() {
        // Logs an analytics event carrying the device identifier, then opens the purchase panel.
        string eventName = "Buy Button Clicked on Machine";

        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("UserID", SystemInfo.deviceUniqueIdentifier);
        Analytics.CustomEvent(eventName, eventValues);
        InAppManager.Instance.gameObject.SetActive(true);
    }

    //instruction
    public void OnInstruction() {
        SoundManager.instance.PlayButtonClickSound();
        // Clears the game-active flag so that Escape does not leave the machine while the
        // instructions are open.
        IsGameSceneactive = false;
        instructionPanel.SetActive(true);
        SoundManager.instance.PlayInstructionSceneSound();
    }

    //play animation to the lined object
    public void AnimatedLine() {
        // Empties the list so that objects from earlier spins are not animated again.
        sameObjects.RemoveRange(0, sameObjects.Count);
        int[] shifts = new int[3] { 0, 0, 0 };
        if(GLOBAL.nedge.Length > 0) {
            print("L = " + GLOBAL.nedge.Length);
            for(int i = 0; i < GLOBAL.nedge.Length / 2; i++) {
                // nedge is read as pairs of (reel index, shift), where 1 and 2 are the two shift
                // directions. The reel index must be 0..2 or shifts overflows. A trailing unpaired
                // value is ignored here by the /2.
                shifts[GLOBAL.nedge[i * 2]] = GLOBAL.nedge[i * 2 + 1];
                print("Nedge shift = " + GLOBAL.nedge[i * 2] + " " + GLOBAL.nedge[i * 2 + 1]);
            }
        }
        // For each winning line, the row per reel comes from LinePattern. A reel with shift 1 uses
        // the next object and a reel with shift 2 the previous one. For example, row 1 with nedge
        // {2, 1} takes objectList[2] on reel 2. An object on several lines is added once per line,
        // so it gets one pulse loop per entry.
        foreach(int line in GLOBAL.win_l) {
            for(int i = 0; i < 3; i++) {
                if(shifts[i] == 1) {
                    sameObjects.Add(allReel[i].GetComponent<Reel4>().objectList[LinePattern.allLinePattern[line][i] + 1]);
                    continue;
                }
                if(shifts[i] == 2) {
                    sameObjects.Add(allReel[i].GetComponent<Reel4>().objectList[LinePattern.allLinePattern[line][i] - 1]);
                    continue;
                }
                sameObjects.Add(allReel[i].GetComponent<Reel4>().objectList[LinePattern.allLinePattern[line][i]]);
            }
        }
        foreach(GameObject sameObject in sameObjects) {
            StartCoroutine(PlayObjectAnimation(sameObject.transform));
        }
    }

    IEnumerator WaitForGet1(string data) {
        // Polls every frame and logs progress until the request is done. The using block disposes
        // the request.
        using(WWW www = new WWW(GLOBAL.url_srv + data)) {
            while(!www.isDone) {
                UnityEngine.Debug.Log("Loading..." + www.progress);
                yield return true;
            }
            yield return www;
            if(www.error == null) {
                if(first) {
                    disableSpinBtn();
                }
                UnityEngine.Debug.Log("WWW Ok!: " + www.text);
                req.ParseReq(www.text);
                TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
                txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
                txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
            }
            else {
                // On failure a "server not available" notice is shown, and no state is parsed.
                NoConnect.instance.Show("Server not \navailable");
                UnityEngine.Debug.Log("WWW Error: " + www.error);
            }
        }
        first = false;
    }

    IEnumerator WaitForTournament(string data) {
        // Uses the tournament server address. A failure is only logged, and no notice is shown.
        WWW www = new WWW(GLOBAL.url_tournament + data);
        UnityEngine.Debug.Log("" + GLOBAL.url_tournament + data);
        yield return www;
        if(www.error == null) {
            UnityEngine.Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
        }
        else {
            UnityEngine.Debug.Log("WWW Error: " + www.error);
        }
        first = false;
        www.Dispose();
    }

    IEnumerator WaitForSpin(string data) {
        // DoBeforeSpin disables the button while the request is pending, which prevents a second
        // spin request.
        DoBeforeSpin();
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if(www.error == null) {
            if(first) {
                disableSpinBtn();
            }
            UnityEngine.Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            // The reply is parsed before StartSpin, so the reels and the later win checks use this
            // spin's server data.
            disableSpinBtn();
            StartSpin();
        }
        else {
            NoConnect.instance.Show("Server not \navailable");
            UnityEngine.Debug.Log("WWW Error: " + www.error);
            // After a failed request the button is enabled again so that the player can retry.
            enableSpinBtn();
        }
        first = false;
        www.Dispose();
    }

    IEnumerator WaitForLogin(string data) {
        using(WWW www = new WWW(GLOBAL.url_srv + data)) {
            while(!www.isDone) {
                UnityEngine.Debug.Log("Loading..." + www.progress);

                yield return true;
            }
            yield return www;
            if(www.error == null) {
                if(first) {
                    disableSpinBtn();
                }
                UnityEngine.Debug.Log("WWW Ok!: " + www.text);
                req.ParseReq(www.text);
                // Chooses a starting bet from the freshly parsed credits.
                SetAverBet();
                txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
                txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
            }
            else {
                NoConnect.instance.Show("Server not \navailable");
                UnityEngine.Debug.Log("WWW Error: " + www.error);
            }
        }
    }

    IEnumerator WaitForBet(string data) {
        WWW www = new WWW(GLOBAL.url_srv + data);
        yield return www;
        if(www.error == null) {
            UnityEngine.Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);
            // Recomputes the bet from the parsed bet list. Whichever of login and bets finishes
            // last decides the selection.
            SetAverBet();
        }
        else {
            NoConnect.instance.Show("Server not \navailable");
            UnityEngine.Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }
}
