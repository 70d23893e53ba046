/*
 * Runs a three-reel fruit slot machine and its credit, free-spin and auto-spin flow, keeping most
 * state in the static GLOBAL fields. On start it sends login, bet-list and tournament requests,
 * and req parses each response into GLOBAL. A spin goes SpinSlotMachine, then WaitForSpin (server
 * request, parse), then StartSpin (reels turn) and WaitForStopSlot. Once GLOBAL.AllStopFlag is
 * set, StartAfterStop reads the 3x3 grid, updates credit and win-line animations, and reports to
 * the tournament. CheckForNextSpin then chains the next free spin or auto spin, or hands the spin
 * button back.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class SlotMachineFruit : MonoBehaviour
{
	/// <summary>
	/// Row index is the position in a reel's objectList and column index is the reel, filled from
	/// each object's objectType by SetAllCurrentReelObjects.
	/// </summary>
	private int[,] slotObjects = new int[3, 3];

	/// <summary>
	/// Set in OnEnable, so the most recently enabled machine is the one other scripts reach.
	/// </summary>
	public static SlotMachineFruit instance;

	public Transform[] allReel;

	/// <summary>
	/// Base reel speed. Reel index i gets speed + 0.05 * i, so with 2.5 the three reels run at 2.5,
	/// 2.55 and 2.6.
	/// </summary>
	private float speed;

	private int reelNo = 0;

	/// <summary>
	/// WaitForStopSlot sets this to 0.01, and StopAllReel waits that long.
	/// </summary>
	public float reelStopTime;

	private int currrentObjectId;

    public GameObject topCollider;

    public GameObject buttomBG;

    public TextMeshPro txtTotalWin;

    public tk2dTextMesh txttotalCredits;

	public GameObject freeSpinsGroup;

	public tk2dTextMesh txtFreeSpin;

	public tk2dTextMesh txtLevelNumber;

	public tk2dTextMesh txtTestingInfo;

	private int totalMatches;

	/// <summary>
	/// Reel objects on the current winning lines, rebuilt by AnimatedLine after each winning spin.
	/// </summary>
	private List<GameObject> sameObjects;

    public List<GameObject> GamePlays;

    public GameObject GamePanel;

    public bool IsGameSceneactive;

	public List<SpriteRenderer> MenuSpriteList;

	public GameObject instructionPanel;

	private string imgPath;

	/// <summary>
	/// When this or isPopupAnimated is true, PrformSpinOverActions delays CheckForNextSpin by
	/// animationtime seconds.
	/// </summary>
	private bool isBonusActive;

	public Transform[] popups;

	private int animationtime;

	private bool isPopupAnimated;

	private bool isPopupDisplayed;

	public ParticleSystem[] coinParticles;

	/// <summary>
	/// Running amount for the credit count-up coroutines. It is reset to 0 before each one starts.
	/// </summary>
	private float scoreToDisplay = 0f;

	public bool isDoubleUpActivated;

	public GameObject wheelOfFortune;

	public GameObject PickTheCard;

	public GameObject bgBlack;

	public GameObject doSpotlightAnimation;

	private SpotLightsControllerScene _doSpotlightAnimation;

	/// <summary>
	/// Seconds since enable. intervalOn becomes true once, after 180 s, because enter is cleared at
	/// that moment.
	/// </summary>
	public float interval;

	public bool intervalOn = false;

	public bool enter = true;

	/// <summary>
	/// Same pattern as interval, with a 300 s threshold that timerenter guards.
	/// </summary>
	public float timer;

	public bool timerOn = false;

	public bool timerenter = true;

	public tk2dTextMesh freeSpinMoneyWon;

	private bool stopReel1;

	private bool stopReel2;

	private bool stopReel3;

	/// <summary>
	/// Builds request query strings and parses every server response into GLOBAL.
	/// </summary>
	private POSTReqest req = new POSTReqest();

	private int FreeSpin1;

	/// <summary>
	/// When true, a spin or login response disables the spin button. It is cleared after each spin
	/// and tournament response and on enable.
	/// </summary>
	private bool first;

	/// <summary>
	/// Resets the machine each time it is enabled. instance is assigned first so other scripts can
	/// reach it during the calls that follow. SetAverBet here uses whatever credit is already held,
	/// and the login and bet responses recompute it later.
	/// </summary>
	private void OnEnable()
	{
		instance = this;
		// Caps rendering at 25 frames per second.
		Application.targetFrameRate = 25;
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
		// Theme 8 selects the self-chaining free-spin branches in CheckForNextSpin.
		// WaitForBonusGamePopUp only acts on themes 2, 3, 5 and 6.
		GLOBAL.selectedTheme = 8;
		interval = 0f;
		intervalOn = false;
		enter = true;
		timer = 0f;
		timerOn = false;
		timerenter = true;
		GLOBAL.isTournamentTimerConting = false;
		first = false;
		SetAverBet();
		TournamentDisplay.Instance.Start();
	}

	private void OnDisable()
	{
		IsGameSceneactive = false;
	}

	/// <summary>
	/// The three requests run at the same time, so SetAverBet and PlaceUsers below run on values
	/// from before any response arrives. WaitForLogin and WaitForBet call SetAverBet again once
	/// their data is parsed.
	/// </summary>
	private void Start()
	{
		StartCoroutine(WaitForLogin(req.SerGetReq(req.UserLogin())));
		_doSpotlightAnimation = doSpotlightAnimation.GetComponent<SpotLightsControllerScene>();
		StartCoroutine(WaitForBet(req.SerGetReq(req.UserBets())));
		StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(0, 0))));
		SetAverBet();
		TournamentDisplay.Instance.Start();
        TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
    }

	private void Update()
	{
		interval += Time.deltaTime;
		if (interval > 180f && enter)
		{
			intervalOn = true;
			enter = false;
		}
		timer += Time.deltaTime;
		if (timer > 300f && timerenter)
		{
			timerOn = true;
			timerenter = false;
		}
		// Escape is ignored while IsGameSceneactive is false, which disableSpinBtn and
		// OnInstruction set, so back does nothing during a spin or on the instruction panel.
		if (Input.GetKeyDown(KeyCode.Escape) && IsGameSceneactive)
		{
			print("In Slot Update");
			GuiManagerFruit.instance.OnBack();
		}

        // The ad flag is consumed once per show, and the credit label is refreshed to pick up any
        // credit it changed.
        if (GLOBAL.isVideoADwasShowed)
        {
            GLOBAL.isVideoADwasShowed = false;
            DisplayCredit();
        }
    }

	/// <summary>
	/// Zeroes the current win and gives each reel its speed and a reel number counted from 1.
	/// </summary>
	private void InitVariables()
	{
		GLOBAL.CurrentWin = 0;
		sameObjects = new List<GameObject>();
		speed = 2.5f;
		for (int i = 0; i < allReel.Length; i++)
		{
			allReel[i].GetComponent<ReelFruit>().reelSpeed = speed + 0.05f * i;
			allReel[i].GetComponent<ReelFruit>().currentReelNumber = i + 1;
			allReel[i].GetComponent<ReelFruit>().InitializeObjects();
		}
	}

	private void ChangeTransformAccordingToTheme()
	{
	}

	public void SetAverBet()
	{
		// Target stake is 7% of credit. With credit 10,000, 10 lines and bets {10, 50, 100}, the
		// target is 700 and the stakes are 100, 500 and 1,000. 500 <= 700 < 1,000, so the bet is
		// 50 at index 1.
		int target = (int)(GLOBAL.totalCredit / 100 * 7);
		int bet = GLOBAL.bets[0];
		int betIndex = 0;
		// Picks the bet whose total stake over all selected lines sits at or just below the 7%
		// target.
		for (int i = 1; i < GLOBAL.bets.Length; i++)
		{
			if (GLOBAL.bets[i - 1] * GLOBAL.selectedLine <= target && target < GLOBAL.bets[i] * GLOBAL.selectedLine)
			{
				bet = GLOBAL.bets[i - 1];
				betIndex = i - 1;
			}
		}
		// A target at or above the largest stake clamps to the top bet. A target below the
		// smallest stake keeps index 0 from above.
		if (target >= GLOBAL.bets[GLOBAL.bets.Length - 1] * GLOBAL.selectedLine)
		{
			bet = GLOBAL.bets[GLOBAL.bets.Length - 1];
			betIndex = GLOBAL.bets.Length - 1;
		}
		GLOBAL.selectedbet = bet;
		GLOBAL.selectedbetIndex = betIndex;
		// Shows the total stake, bet times lines, with thousands separators.
		MenuControllerFruit.Instance.bottomBetText.text = string.Format("{0:#,0}", bet * GLOBAL.selectedLine);
	}

	/// <summary>
	/// Free spins skip the credit check. Otherwise, a stake above credit opens the purchase panel,
	/// ends auto spin and hands the button back without spinning.
	/// </summary>
	public void SpinSlotMachine()
	{
		GLOBAL.CurrentWin = 0;
		if (GLOBAL.freeSpin == 0 && (GLOBAL.selectedbet * GLOBAL.selectedLine > GLOBAL.totalCredit))
		{
			displayInappPanel();
			GLOBAL.autoSpin = 0;
			enableSpinBtn();
		}
		else
		{
			// WaitForSpin runs DoBeforeSpin, sends the request, and calls StartSpin only if the
			// request succeeds.
			StartCoroutine(WaitForSpin(req.SerGetReq(req.UserSpeen(GLOBAL.selectedLine, GLOBAL.selectedbet))));
		}
	}

	public void DoBeforeSpin()
	{
		GLOBAL.startedDoAfterNedge = false;
		disableSpinBtn();
		GLOBAL.betAmount = GLOBAL.selectedbet;
		// These snapshots feed the count-up in IncreaseCreditLvlUp and the before/after figures
		// shown in enableSpinBtn. They must be taken before the spin request is parsed, because
		// parsing rewrites the credit values.
		GLOBAL.coinsBefore = GLOBAL.totalCredit;
		GLOBAL.xpBefore = GLOBAL.xpString;
	}

	/// <summary>
	/// Clears the previous spin's win effects and lines, then starts every reel. AllStopFlag is
	/// reset so StartAfterStop does nothing until it is set again.
	/// </summary>
	public void StartSpin()
	{
		if (WinAnimation.instance.CheckWinAnimation())
        {
			WinAnimation.instance.StopWinEffects();
        }
        if (GLOBAL.isBigWinPopupRunning) WinAnimation.instance.HideBigWinPopup();
		_doSpotlightAnimation.DoSpotlightAnimation = false;
		_doSpotlightAnimation.StartSpotlightAnimation();
		GLOBAL.AllStopFlag = false;
		stopReel1 = false;
		stopReel2 = false;
		stopReel3 = false;
		if (!GLOBAL.isFreeSpinRunning)
		{
			// Only the label shows the stake deducted. With coinsBefore 5,000, a bet of 50 and 10
			// lines it shows 4,500. During a free-spin run the label is left as it is.
			txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.coinsBefore - GLOBAL.selectedbet * GLOBAL.selectedLine);
            Debug.Log("Changing Total Balance from StartSpin()");
        }
        // Starts the tournament timer only if it is not already counting.
        if (GLOBAL.timer > 1 && !GLOBAL.isTournamentTimerConting)
        {
            TournametTimeCounter.Instance.StartTimer();
        }
		// The win label is reset only if nothing has set CurrentWin since SpinSlotMachine zeroed
		// it.
		if (GLOBAL.CurrentWin == 0)
		{
			txtTotalWin.text = string.Empty + 0;
		}
		// Every reel gets a new set of objects before any reel starts spinning in the loop below.
		for (int i = 0; i < allReel.Length; i++)
		{
			allReel[i].GetComponent<ReelFruit>().NewReel();
		}
		LineManager.instance.DisableAllLines();
		// The progress bar advances only on paid spins.
		if (GLOBAL.freeSpin <= 0)
		{
			ProgressBarFruit.instance.WinningProgress();
		}
		for (int j = 0; j < allReel.Length; j++)
		{
			allReel[j].GetComponent<ReelFruit>().isStop = false;
			allReel[j].GetComponent<ReelFruit>().reelSpeed = speed + 0.05f * j;
			allReel[j].GetComponent<ReelFruit>().SpinReel();
		}
		SoundManager.instance.PlayRollingSound();

		StartCoroutine("WaitForStopSlot");
	}

	/// <summary>
	/// Runs only once all reels have stopped. The grid is read before CheckingForWin, which goes on
	/// to update credit and start the next-spin chain. The big-win check, free-spin UI and
	/// tournament report run after that.
	/// </summary>
	public void StartAfterStop()
	{
		if (GLOBAL.AllStopFlag)
		{
			SetAllCurrentReelObjects();
			CheckingForWin();
			if (GLOBAL.bonusCoins > 0 && GLOBAL.isLvlUp)
			{
				ProgressBarFruit.instance.GetFilledProgressMoney();
			}
			// With a bet of 50, a win of 500 or more reaches the ratio of 10. The big-win effects
			// play only if no win animation is already running.
			if (GLOBAL.CurrentWin / GLOBAL.selectedbet >= 10)
			{
				if (!WinAnimation.instance.CheckWinAnimation())
				{
					WinAnimation.instance.PlayMidWinEffect();
					WinAnimation.instance.PlayBigWinPopup();
				}
			}
			CalculateCredit();
			// Reports this spin's bet and win. The response updates the tournament standings.
			StartCoroutine(WaitForTournament(req.SerGetReq(req.UserTournament(GLOBAL.selectedbet, GLOBAL.CurrentWin))));
			_doSpotlightAnimation.DoSpotlightAnimation = true;
			_doSpotlightAnimation.StartSpotlightAnimation();
		}
	}

	private bool isEnoughCredit()
	{
		// Zero remaining credit still counts as enough.
		if (GLOBAL.totalCredit - (GLOBAL.selectedLine * GLOBAL.selectedbet) < 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Despite handling credit in name, this only shows or hides the free-spin counter, with a
	/// singular label for exactly one spin. During a run it adds each spin's win to
	/// chipsInFreeSpin.
	/// </summary>
	private void CalculateCredit()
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
			GLOBAL.chipsInFreeSpin += GLOBAL.CurrentWin;
		}
		else
		{
			freeSpinsGroup.SetActive(false);
		}
	}

	/// <summary>
	/// Ends auto spin after the current spin. The spin already in progress still finishes, and the
	/// button returns through the normal end-of-spin path.
	/// </summary>
	public void StopSlotMachine()
	{
		MenuControllerFruit.Instance.StopBtn.SetActive(false);
		GLOBAL.autoSpin = 0;
	}

	/// <summary>
	/// Cell [i, j] is object i of reel j.
	/// </summary>
	private void SetAllCurrentReelObjects()
	{
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				slotObjects[i, j] = allReel[j].GetComponent<ReelFruit>().objectList[i].GetComponent<ReelObjectFruit>().objectType;
			}
		}
	}

	private void CheckingForWin()
	{
		if (GLOBAL.freeSpin == 0)
		{
			txtFreeSpin.text = string.Empty;
		}
		PrformSpinOverActions();
	}

	/// <summary>
	/// win_combo holds three entries per reel, so index / 3 is the reel. A value of 6 in a reel's
	/// first entry (0, 3, 6) moves that reel up, and in its third entry (2, 5, 8) moves it down.
	/// For example, win_combo[5] == 6 moves reel 1 down.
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
		for (int j = 2; j < GLOBAL.win_combo.Length; j += 3)
		{
			if (GLOBAL.win_combo[j] == 6)
			{
				int reelN = j / 3;
				StartCoroutine(FreeSWild(reelN, false));
			}
		}
	}

	/// <summary>
	/// About 20 steps of 0.2 units move every child of the reel about 4 units. Each step waits at
	/// least 0.01 s.
	/// </summary>
	private IEnumerator FreeSWild(int reelN, bool up)
	{
		for (float i = 0f; i < 1f; i += 0.05f)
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
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Finishes a spin. When a bonus starts with no free spins left, the free-spin winnings total
	/// is reset before the run begins. The button is enabled only with no free or auto spins
	/// pending, and stays disabled while free spins remain.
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
		// Money is stored before DisplayCredit starts any count-up.
		GuiManagerFruit.instance.StoreGameMoney();
		DisplayCredit();
		MenuControllerFruit.Instance.StopBtn.SetActive(false);
		if (isBonusActive || isPopupAnimated)
		{
			// Invoke by name delays the call by animationtime seconds, 3 after OnEnable, so the
			// next spin waits for the popup or bonus to finish.
			Invoke("CheckForNextSpin", animationtime);
		}
		else
		{
			CheckForNextSpin();
		}
		if (GLOBAL.freeSpin == 0 && GLOBAL.autoSpin == 0)
		{
			enableSpinBtn();
		}
		if (GLOBAL.freeSpin > 0)
		{
			disableSpinBtn();
		}
		// Win lines animate only when the response listed at least one winning line.
		if (GLOBAL.win_l.Length > 0)
		{
			AnimatedLine();
		}
	}

	private IEnumerator WaitForBonusGamePopUp()
	{
		yield return new WaitForSeconds(1.3f);
		// After a 1.3 s pause, themes 2 and 5 open the wheel and themes 3 and 6 open the card
		// pick.
		if ((GLOBAL.selectedTheme == 2 || GLOBAL.selectedTheme == 5))
		{
			wheelOfFortune.SetActive(true);
			bgBlack.SetActive(false);
		}
		if ((GLOBAL.selectedTheme == 3 || GLOBAL.selectedTheme == 6))
		{
			PickTheCard.SetActive(true);
			bgBlack.SetActive(false);
		}
	}

	/// <summary>
	/// Checked in order: free spins still left start the next one; a run that just ended clears
	/// isFreeSpinRunning and resumes auto spin only when autoSpin is 1; a pending auto spin
	/// continues, waiting 2 s if the progress bar is full; otherwise the button comes back. With
	/// free spins left on a non-chaining theme, none of these branches act.
	/// </summary>
	public void CheckForNextSpin()
	{
		if (GLOBAL.freeSpin > 0)
		{
			// Free spins chain by themselves on themes 1 and 4, and on this machine's theme 8.
			if ((GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4 || GLOBAL.selectedTheme == 8))
			{
				StartCoroutine("WaitForFreeSpin");
				return;
			}
		}
		if (GLOBAL.isFreeSpinRunning)
		{
			if ((GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4 || GLOBAL.selectedTheme == 8))
			{
				GLOBAL.isFreeSpinRunning = false;
				if (GLOBAL.autoSpin == 1)
				{
					StartCoroutine(WaitForAutoSpin());
				}
				// When auto spin is off, this returns without enabling the button.
				// PrformSpinOverActions enables it instead when both counters are 0.
				return;
			}
		}
		if (GLOBAL.autoSpin > 0 && GLOBAL.freeSpin == 0)
		{
			if (ProgressBarFruit.instance.CheckForFilledProgressBar())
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

	public IEnumerator WaitForBigWinRunning()
	{
		// This polls once per frame by starting a new coroutine until the big-win popup closes.
		if (GLOBAL.isBigWinPopupRunning)
		{
			yield return null;
			StartCoroutine(WaitForBigWinRunning());
		}
		else
		{
			// Runs only after the big-win popup has closed.
			CheckForNextSpin();
			yield return null;
		}
	}

	private IEnumerator displayFreeSpinPopup()
	{
		bgBlack.SetActive(true);
		// When the progress bar is empty, the popup waits 2 s before appearing.
		if (ProgressBarFruit.instance.ProgressBg.transform.localScale.x == 0f)
		{
			yield return new WaitForSeconds(2f);
		}
		popups[6].gameObject.SetActive(true);
		popups[6].localScale = new Vector3(0.1f, 0.1f, 0.1f);
		float myTime = 0.5f;
		float i = 0f;
		// rate 4 per second takes the scale from 0.1 to 1.2 in about 0.25 s.
		float rate = 2f / myTime;
		Vector3 fromScale = popups[6].localScale;
		Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
		while (i < 1f)
		{
			if (!popups[6])
			{
				break;
			}
			i += rate * Time.deltaTime;
			popups[6].localScale = Vector3.Lerp(fromScale, toScale, i);
			yield return 0;
		}
		// Stops every coroutine this component runs, including any credit count-up or line pulse
		// still in progress.
		StopAllCoroutines();
	}

	/// <summary>
	/// Resumes the next-spin chain after the player closes the free-spin popup.
	/// </summary>
	public void continueGameAfterFreeSpin()
	{
		bgBlack.SetActive(false);
		popups[6].gameObject.SetActive(false);
		CheckForNextSpin();
	}

	private void performNextAutoSpin()
	{
		StartCoroutine("WaitForAutoSpin");
	}

	private IEnumerator WaitForFreeSpin()
	{
		float speenTime = 0f;
		yield return new WaitForSeconds(speenTime + 1f);
		// freeSpin is above 0 here, so SpinSlotMachine skips the credit check.
		SpinSlotMachine();
		LineManager.instance.DisableAllLines();
	}

	private IEnumerator WaitForAutoSpin()
	{
		float speenTime = 0f;
		yield return new WaitForSeconds(speenTime + 1f);
		// autoSpin is checked again after the delay, so StopSlotMachine during the wait ends the
		// chain and returns the button.
		if (GLOBAL.autoSpin > 0)
		{
			SpinSlotMachine();
			LineManager.instance.DisableAllLines();
		}
		else
		{
			MenuControllerFruit.Instance.StopBtn.SetActive(false);
			enableSpinBtn();
		}
	}

	private IEnumerator WaitForStopSlot()
	{
		// Reels spin for 0.5 s before the stop sequence begins.
		yield return new WaitForSeconds(0.5f);
		reelNo = 0;
		reelStopTime = 0.01f;
		StartCoroutine("StopAllReel");
	}

	private IEnumerator StopAllReel()
	{
		yield return new WaitForSeconds(reelStopTime);
	}

	/// <summary>
	/// Pulses the scale from its current value to 1.1, then back to 1, each half taking about 0.75
	/// s (rate 2 / 1.5). It then restarts itself and keeps pulsing for as long as the transform
	/// exists.
	/// </summary>
	public IEnumerator PlayObjectAnimation(Transform targetTransform)
	{
		float myTime = 1.5f;
		float i = 0f;
		float rate = 2f / myTime;
		Vector3 fromScale = targetTransform.localScale;
		Vector3 toScale = new Vector3(1.1f, 1.1f, 1.1f);
		while (i < 1f)
		{
			if (!targetTransform)
			{
				break;
			}
			i += rate * Time.deltaTime;
			targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
			yield return 0;
		}
		i = 0f;
		rate = 2f / myTime;
		fromScale = toScale;
		toScale = new Vector3(1f, 1f, 1f);
		while (i < 1f)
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
	/// Grows the popup from 0.1 to 1.2 in about 0.25 s, holds it for 3 s, then hides it.
	/// isPopupAnimated stays true for that whole time.
	/// </summary>
	public IEnumerator PlayPopUpAnimation(Transform targetTransform)
	{
		isPopupAnimated = true;
		targetTransform.gameObject.SetActive(true);
		targetTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		float myTime = 0.5f;
		float i = 0f;
		float rate = 2f / myTime;
		Vector3 fromScale = targetTransform.localScale;
		Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
		while (i < 1f)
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

	private void StopParticle()
	{
		coinParticles[0].Stop();
		coinParticles[0].Clear();
	}

	private void DisplayCoinParticle()
	{
		coinParticles[0].Play();
	}

	/// <summary>
	/// With a win, the count-up runs from totalCredit minus the win up to totalCredit, so
	/// totalCredit is taken to already include the win. Without a win, the label is set directly.
	/// </summary>
	public void DisplayCredit()
	{
		isPopupDisplayed = false;
		txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();
		if (GLOBAL.CurrentWin > 0)
		{
			SoundManager.instance.PlayWinSound(0);
			scoreToDisplay = 0f;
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
	/// Shows credit at once, then, if there is a level-up bonus, counts from coinsBefore up by
	/// bonusCoins and ends on totalCredit.
	/// </summary>
	public void DisplayCreditLvlUp()
	{
		isPopupDisplayed = false;
		txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
		txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();
		if (GLOBAL.bonusCoins > 0)
		{
			SoundManager.instance.PlayWinSound(3);
			scoreToDisplay = 0f;
            Debug.Log("current win " + GLOBAL.CurrentWin);
			StartCoroutine(IncreaseCreditLvlUp());
		}
		else
		{
			GLOBAL.totalCredit += GLOBAL.bonusCoins;
			txttotalCredits.text = string.Format("{0:#,0}", GLOBAL.totalCredit);
		}
	}

	private IEnumerator IncreaseCreditLvlUp()
	{
		yield return new WaitForSeconds(0.05f);
		// bonusCoins / 20 is integer division, so each 0.05 s tick adds one twentieth of the
		// bonus, rounded down: 1,000 bonus coins gives 50 per tick. A bonus below 20 adds 1 per
		// tick.
		txttotalCredits.text = string.Format("{0:#,0}", (float)GLOBAL.coinsBefore + (scoreToDisplay = scoreToDisplay + Mathf.Max(1, GLOBAL.bonusCoins / 20)));
		// With a 1,000-coin bonus, the count-up takes 20 ticks, about 1 s plus frame delays.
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

	private IEnumerator IncreaseCredit()
	{
		yield return new WaitForSeconds(0.05f);
		// scoreToDisplay goes up twice per tick, once for each label, so the two labels show
		// different values. The count-up finishes in about 10 ticks rather than 20. A win below 20
		// adds 1 per step.
		txtTotalWin.text = string.Format("{0:#,0}", scoreToDisplay = scoreToDisplay + Mathf.Max(1, GLOBAL.CurrentWin / 20));
		txttotalCredits.text = string.Format("{0:#,0}", (float)(GLOBAL.totalCredit - GLOBAL.CurrentWin) + (scoreToDisplay = scoreToDisplay + Mathf.Max(1, GLOBAL.CurrentWin / 20)));
		// With a win of 1,000 the step is 50, and scoreToDisplay reaches 100, 200 and so on up to
		// 1,000 after 10 ticks. The final branch then writes the exact win and credit values.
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
	/// Locks input for a spin. All button colliders are turned off and Escape is ignored. During
	/// auto spin, button index 1 stays clickable; otherwise button 0 shows its pressed state.
	/// </summary>
	private void disableSpinBtn()
	{
		IsGameSceneactive = false;
		GLOBAL.machineSpinsStopped = false;
		foreach (GameObject btn in MenuControllerFruit.Instance.mainDoubleButtonsWithCollider)
		{
			btn.GetComponent<Collider>().enabled = false;
		}
		if (GLOBAL.autoSpin == 1)
		{
			MenuControllerFruit.Instance.mainDoubleButtonsWithCollider[1].GetComponent<Collider>().enabled = true;
		}
		else
		{
			MenuControllerFruit.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(false);
			MenuControllerFruit.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(true);
		}
	}

	/// <summary>
	/// Restores input and the button art unless auto spin is 1. It then records the after-spin
	/// figures that pair with the DoBeforeSpin snapshot and shows both sets in the testing text.
	/// </summary>
	private void enableSpinBtn()
	{
		GLOBAL.getChipsSlotEventNumber();
		GLOBAL.machineSpinsStopped = true;
		if (GLOBAL.CurrentWin > 0 && !isDoubleUpActivated)
		{
			txtFreeSpin.text = string.Empty;
		}
		IsGameSceneactive = true;
		foreach (GameObject btn in MenuControllerFruit.Instance.mainDoubleButtonsWithCollider)
		{
			btn.GetComponent<Collider>().enabled = true;
		}
		if (GLOBAL.autoSpin != 1)
		{
			MenuControllerFruit.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
			MenuControllerFruit.Instance.mainDoubleButtonsWithCollider[0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
			MenuControllerFruit.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive(true);
			MenuControllerFruit.Instance.mainDoubleButtonsWithCollider[1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive(false);
		}
		ProgressBarFruit.instance.CheckForFilledProgressBar();

		GLOBAL.winAmount = GLOBAL.CurrentWin;
		GLOBAL.coinsAfter = GLOBAL.totalCredit;
		GLOBAL.xpAfter = GLOBAL.xpString;
		Debug.Log("Bet amount: " + GLOBAL.betAmount + ":/nWinning amount:  " + GLOBAL.winAmount + ":/nCoins before: " + GLOBAL.coinsBefore + ":/nCoins after:  " + GLOBAL.coinsAfter + ":/nXP before:  " + GLOBAL.xpBefore + ":/nXP after:" + GLOBAL.xpAfter);
		txtTestingInfo.text = "Bet amount:\n " + GLOBAL.betAmount + "\nWin amount:\n  " + GLOBAL.winAmount + "\nCoins before:\n " + GLOBAL.coinsBefore + "\nCoins after:\n  " + GLOBAL.coinsAfter + "\nXP before:\n  " + GLOBAL.xpBefore + "%\nXP after:\n " + GLOBAL.xpAfter + "%";
	}

	public void displayLevelNumber()
	{
		txtLevelNumber.text = string.Empty + GLOBAL.getLevelNumber();
	}

	/// <summary>
	/// Sends an analytics event carrying the device identifier, then opens the purchase panel.
	/// </summary>
	private void displayInappPanel()
	{
		string eventName = "Buy Button Clicked on Machine";
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		eventValues.Add("UserID", SystemInfo.deviceUniqueIdentifier);
		Analytics.CustomEvent(eventName, eventValues);
		InAppManager.Instance.gameObject.SetActive(true);
	}

    public void OnInstruction()
    {
        SoundManager.instance.PlayButtonClickSound();
        IsGameSceneactive = false;
        instructionPanel.SetActive(true);
        SoundManager.instance.PlayInstructionSceneSound();
    }

    public void AnimatedLine()
	{
		int[] middleSymbols = new int[3]
		{
			GLOBAL.win_combo[1],
			GLOBAL.win_combo[4],
			GLOBAL.win_combo[7]
		};
		// Empties the list so only this spin's winning cells are animated.
		sameObjects.RemoveRange(0, sameObjects.Count);
		foreach (int line in GLOBAL.win_l)
		{
			for (int j = 0; j < 3; j++)
			{
				// LinePatternFruit[line][j] gives the row used on reel j, so each winning line
				// adds three objects. A cell shared by two lines is added twice and gets two pulse
				// coroutines.
				sameObjects.Add(allReel[j].GetComponent<ReelFruit>().objectList[LinePattern.LinePatternFruit[line][j]]);
			}
		}
		foreach (GameObject sameObject in sameObjects)
		{
			StartCoroutine(PlayObjectAnimation(sameObject.transform));
		}
	}

	/// <summary>
	/// Requests tournament standings for the given query. On success it parses the response and
	/// redraws the standings; errors are only logged.
	/// </summary>
	private IEnumerator WaitForTournament(string data)
	{
		WWW www = new WWW(GLOBAL.url_tournament + data);
        Debug.Log(string.Empty + GLOBAL.url_tournament + data);
        yield return www;

        if (www.error == null) {
			Debug.Log("WWW Ok!: " + www.text);
            req.ParseReq(www.text);

            TournamentDisplay.Instance.PlaceUsers(GLOBAL.tournament);
        }
        else {
			Debug.Log("WWW Error: " + www.error);
		}
		first = false;
		www.Dispose();
	}

	/// <summary>
	/// DoBeforeSpin runs before the request so its snapshots are taken before ParseReq rewrites the
	/// credit values. On failure, a message is shown, the button returns and the reels do not move.
	/// </summary>
	private IEnumerator WaitForSpin(string data)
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
	/// Logs download progress each frame until the request is done. The using block disposes the
	/// request on every path.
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
				// The bet is recomputed from the credit the server returned before the labels are
				// refreshed.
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
	/// Loads the bet list, then picks a new default bet from it.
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
