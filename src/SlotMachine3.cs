/*
 * Runs a three-reel slot machine screen in Unity. A spin checks credit, sends a request through
 * POSTReqest and parses the reply into static GLOBAL fields, then starts the reels. Once
 * GLOBAL.AllStopFlag is set, StartAfterStop shows any win, counts up the balance and schedules the
 * next free or auto spin. GLOBAL holds nearly all shared state: server replies fill it, and the
 * UI, button and popup helpers read it. Coroutines handle the timing: delays between spins, scale
 * animations and the counting up of credits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Sets the static instance in OnEnable, so other components reach the active machine through
/// SlotMachine3.instance.
/// </summary>
public class SlotMachine3 : MonoBehaviour {
	
	public static SlotMachine3 instance;
	public Transform[] allReel;
	public float reelStopTime;
	public GameObject buttomBG;		
	public tk2dTextMesh txtTotalWin;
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
	public Transform[] popups;
	public ParticleSystem[] coinParticles;
	public bool isDoubleUpActivated;
	public GameObject wheelOfFortune;
	public GameObject PickTheCard;
	public GameObject bgBlack;
	float speed;
	int reelNo;
	int currrentObjectId;
	int totalMatches;
	/// <summary>
	/// Symbol types indexed as [row, reel], filled by SetAllCurrentReelObjects after the reels
	/// stop.
	/// </summary>
	int[,] slotObjects = new int[3, 3];
	/// <summary>
	/// Reel objects on the winning lines, rebuilt by each AnimatedLine call.
	/// </summary>
	List<GameObject> sameObjects;
	string imgPath;
	bool isBonusActive;
	/// <summary>
	/// Delay in seconds, passed to Invoke before CheckForNextSpin while a bonus or popup is
	/// animating.
	/// </summary>
	int animationtime;
	/// <summary>
	/// True while PlayPopUpAnimation is showing a popup, including its 3 s hold;
	/// PrformSpinOverActions reads it to delay the next spin.
	/// </summary>
	bool isPopupAnimated;
	bool isPopupDisplayed;
	/// <summary>
	/// Running total shared by IncreaseCredit and IncreaseCreditLvlUp; each roll-up resets it to 0
	/// before it starts.
	/// </summary>
	float scoreToDisplay;
	
	public float interval = 0.0f;
	public bool intervalOn = false;
	public bool enter = true;

	public float timer = 0.0f;
	public bool timerOn = false;
	public bool timerenter = true;
	public tk2dTextMesh freeSpinMoneyWon;
	/// <summary>
	/// One request builder serves every server call here; its builders produce the query strings
	/// that the Wait coroutines append to a base URL.
	/// </summary>
	POSTReqest req = new POSTReqest();
	
	void OnEnable(){
		// Every per-session flag and timer is reset here, so disabling and re-enabling the machine
		// starts a fresh session, including the interval and timer latches.
		instance = this;
		Application.targetFrameRate = 60;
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
		interval = 0.0f;
		intervalOn = false;
		enter = true;

		timer = 0.0f;
		timerOn = false;
		timerenter = true;
		// Set again by StartSpin and cleared after each request completes.
		first = false;
	}
	
	void OnDisable(){
		IsGameSceneactive = false;
	}

	private bool first = false;

	void Start(){
		GLOBAL.selectedTheme = 3;
		// The three requests run at the same time and their replies can arrive in any order; login
		// and bet replies both call SetAverBet, so whichever arrives later decides the default
		// bet.
		StartCoroutine (WaitForLogin (req.SerGetReq (req.UserLogin ())));
		StartCoroutine (WaitForBet (req.SerGetReq (req.UserBets ())));
		StartCoroutine (WaitForTournament (req.SerGetReq (req.UserTournament (0, 0))));
		TournamentDisplay.Instance.Start ();
		TournamentDisplay.Instance.PlaceUsers (GLOBAL.tournament);
	}

	void Update () {
		// Each latch fires once per enable: intervalOn after 180 s and timerOn after 300 s. The
		// enter and timerenter flags stop it from firing again.
		interval += Time.deltaTime;
		if(interval>180 && enter){
			intervalOn = true;
			enter=false;
		}

		timer += Time.deltaTime;
		if(timer>300 && timerenter){
			timerOn = true;
			timerenter=false;
		}

		// IsGameSceneactive is false while a spin is in progress or a panel is open, so Escape
		// does nothing then.
		if(Input.GetKeyDown(KeyCode.Escape) && IsGameSceneactive){
			print("In Slot Update");
			GuiManager3.instance.OnBack();
		}
	}
	
	void InitVariables(){
		GLOBAL.CurrentWin = 0;
		
		sameObjects = new List<GameObject>();
		speed = 0.7f;
		
		for (int i = 0; i < allReel.Length; i++) {				
			// Staggered speeds: with three reels they are 0.7, 0.75 and 0.8, and StartSpin sets
			// them the same way.
			allReel[i].GetComponent<Reel3>().reelSpeed = speed + 0.05f * i;
			allReel[i].GetComponent<Reel3>().currentReelNumber = i+1;
			allReel[i].GetComponent<Reel3>().InitializeObjects();
		}		
	}
	
	void ChangeTransformAccordingToTheme(){
		
		
	}

	public void SetAverBet(){
		// Aims the total stake at about 7% of the balance. Example: a balance of 10000 gives a
		// target of 700; with bets {10, 50, 100} and 9 lines, the bracket 450 ≤ 700 < 900 picks
		// bet 50.
		int target = (int)(GLOBAL.totalCredit / 100 * 7);
		int bet = GLOBAL.bets[0];
		int betIndex = 0;
		for(int i = 1; i < GLOBAL.bets.Length; i++){
			// A total exactly equal to a bet times the lines picks that bet.
			if(GLOBAL.bets[i-1]*GLOBAL.selectedLine <= target && target < GLOBAL.bets[i] * GLOBAL.selectedLine){
				bet = GLOBAL.bets[i-1];
				betIndex = i-1;
			}
		}
		// At or above the top bracket, clamp to the highest bet. Bets must be in ascending order for
		// this and the loop above to hold.
		if(target >= GLOBAL.bets[GLOBAL.bets.Length-1] * GLOBAL.selectedLine){
			bet = GLOBAL.bets[GLOBAL.bets.Length-1];
			betIndex = GLOBAL.bets.Length-1;
		}
		GLOBAL.selectedbet = bet;
		GLOBAL.selectedbetIndex = betIndex;
		MenuController3.Instance.betText.text = ""+ GLOBAL.bets[betIndex];
		MenuController3.Instance.totalBetText.text = "Total BET:  " + bet * GLOBAL.selectedLine;
	}

	/// <summary>
	/// Spins the slot machine when SPIN button is pressed
	/// </summary>
	public void SpinSlotMachine(){
		GLOBAL.CurrentWin = 0;
		//Checking for credit
		if (GLOBAL.freeSpin == 0 & GLOBAL.selectedbet * GLOBAL.selectedLine > GLOBAL.totalCredit) {
			displayInappPanel();
			GLOBAL.autoSpin = 0;
			enableSpinBtn ();
			return;
		}
		// DoBeforeSpin runs inside WaitForSpin before the request is sent, so the spin button is
		// locked while the server answers.
		StartCoroutine(WaitForSpin(req.SerGetReq(req.UserSpeen(GLOBAL.selectedLine, GLOBAL.selectedbet))));

	}

	public void DoBeforeSpin(){
		// Clearing startedDoAfterNedge here lets FreeSWild set it once per spin.
		GLOBAL.startedDoAfterNedge = false;
		disableSpinBtn ();
		GLOBAL.betAmount = GLOBAL.selectedbet;
		// Snapshot of the balance before the spin. The level-up roll-up animates from this value,
		// so it has to be taken before the reply is parsed.
		GLOBAL.coinsBefore = GLOBAL.totalCredit;
		GLOBAL.xpBefore = GLOBAL.xpString;
	}

	public void StartSpin(){
		// Set right before the reels start; every request coroutine clears it when it finishes.
		first = true;
		if (WinAnimation.instance.CheckWinAnimation ()) {
			WinAnimation.instance.StopWinEffects();
		}
		if (GLOBAL.isBigWinPopupRunning) {
			WinAnimation.instance.HideBigWinPopup();
		}
		if (GLOBAL.selectedTheme == 1 && coinParticles [0].isPlaying) {
			StopParticle ();
		}
		// Cleared so StartAfterStop does nothing until the stopped reels set it again.
		GLOBAL.AllStopFlag = false;
		stopReel1 = false;
		stopReel2 = false;
		stopReel3 = false;
		
		if (!GLOBAL.isFreeSpinRunning) {
			// Shows the pre-spin balance minus the total stake right away; the server's figure
			// replaces it when DisplayCredit runs after the reels stop.
			txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.coinsBefore - (GLOBAL.selectedbet * GLOBAL.selectedLine));
			Debug.Log("Changing Total Balance from StartSpin()");
		}
		
		if (GLOBAL.timer > 1 && !GLOBAL.isTournamentTimerConting) {
			TournametTimeCounter.Instance.StartTimer();
		}
		
		if (GLOBAL.CurrentWin == 0) {
			txtTotalWin.text = "" + 0;
		}
		
		for (int i = 0; i < allReel.Length; i++) {
			allReel[i].GetComponent<Reel3>().NewReel();
		}
		
		LineManager.instance.DisableAllLines();
		// Progress only advances on paid spins.
		if (GLOBAL.freeSpin <= 0) {
			ProgressBar3.instance.WinningProgress();
		}
		for (int i = 0; i < allReel.Length; i++) {	
			allReel[i].GetComponent<Reel3>().isStop = false;
			allReel[i].GetComponent<Reel3>().reelSpeed = speed + 0.05f * i;
			allReel[i].GetComponent<Reel3>().SpinReel();
		}
		SoundManager.instance.PlayRollingSound();
		// Started by name, so StopCoroutine("WaitForStopSlot") can cancel it.
		StartCoroutine("WaitForStopSlot");
	}


	
	public void StartAfterStop(){
		// Called when the reels stop; it acts only once GLOBAL.AllStopFlag is true, so an early
		// call does nothing.
		if (GLOBAL.AllStopFlag) {
			//Get current object IDs
			SetAllCurrentReelObjects ();
			
			if (GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4) {
				Nedge();
			}
			if (GLOBAL.selectedTheme == 5) {
				Nedge();
			}

			
			CheckingForWin();

			// A big win is a win of at least ten times the per-line bet, and it is shown only when
			// no win animation is already running.
			if(GLOBAL.CurrentWin / GLOBAL.selectedbet >= 10 && !WinAnimation.instance.CheckWinAnimation()){
				WinAnimation.instance.PlayMidWinEffect();
				WinAnimation.instance.PlayBigWinPopup();
			}
			if (GLOBAL.bonusCoins > 0 && GLOBAL.isLvlUp) {
				ProgressBar3.instance.GetFilledProgressMoney ();
			}
			if (GLOBAL.CurrentWin > 0 && GLOBAL.selectedTheme == 1) {
				DisplayCoinParticle();
			}
			
			if(GLOBAL.CurrentWin > 0 && GLOBAL.selectedTheme == 1 && !WinAnimation.instance.CheckWinAnimation()){
				WinAnimation.instance.PlayMaxWinEffect();
			}

			CalculateCredit ();
			// The tournament is updated with this spin's per-line bet and win after the balance
			// display.
			StartCoroutine (WaitForTournament (req.SerGetReq (req.UserTournament (GLOBAL.selectedbet, GLOBAL.CurrentWin))));
		}
	}


	private bool isEnoughCredit(){
		if (GLOBAL.totalCredit - (GLOBAL.selectedLine * GLOBAL.selectedbet) < 0) {
			return false;
		}
		return true;
	}

	void CalculateCredit(){
		// Only themes 1 and 4 run free spins here. In those themes, each free spin's win is added
		// to chipsInFreeSpin, which CheckForNextSpin reads when the free spins end.
		if (GLOBAL.freeSpin > 0 && (GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4)) {
			freeSpinsGroup.SetActive (true);
			if(GLOBAL.freeSpin == 1){
				txtFreeSpin.text = GLOBAL.freeSpin + " Free Spin";
			}else{
				txtFreeSpin.text = GLOBAL.freeSpin + " Free Spins";
			}
			GLOBAL.chipsInFreeSpin += GLOBAL.CurrentWin;
		} else {
			if(GLOBAL.autoSpin == 1){
				freeSpinsGroup.SetActive (false);
			}else{
				freeSpinsGroup.SetActive (false);
			}
		}
	}

	public void StopSlotMachine(){
		MenuController3.Instance.StopBtn.SetActive (false);
		GLOBAL.autoSpin = 0;
	}

	void SetAllCurrentReelObjects(){
		for (int i = 0; i < 3; i++) {		
			for (int j = 0; j < 3; j++) {
				// Row i of reel j comes from that reel's objectList[i]; each reel must have at
				// least three objects.
				slotObjects[i,j] = allReel[j].GetComponent<Reel3>().objectList[i].GetComponent<ReelObject3>().objectType;
			}
		}
	}

	



	void CheckingForWin(){
		
		if (GLOBAL.freeSpin == 0) {
			txtFreeSpin.text = "";
		}
		
		PrformSpinOverActions ();
	}

	private void Nedge(){
		// Reads GLOBAL.nedge as pairs (reel index, code). Code 1 moves the reel down and code 2
		// moves it up. Example: {0,2,2,1} lifts reel 0 and lowers reel 2. An odd length would
		// index past the end.
		if (GLOBAL.nedge.Length > 1) {
			for (int i = 0; i<GLOBAL.nedge.Length; i+=2) {
				if(GLOBAL.nedge[i+1]==1){
					StartCoroutine(FreeSWild (GLOBAL.nedge[i], false));
				}
				if(GLOBAL.nedge[i+1]==2){
					StartCoroutine(FreeSWild (GLOBAL.nedge[i], true));
				}
			}
		}
	}

	private void FreeSpinWild(){
		// Reads win_combo as a triple per reel. A 6 in a triple's first entry lifts that reel and
		// a 6 in its last entry lowers it. Example: index 3 is reel 1's first entry, so 3/3 gives
		// reel 1.
		for (int i = 0; i<GLOBAL.win_combo.Length; i+=3) {
			if (GLOBAL.win_combo [i] == 6) {
				int reelN = i/3;
				StartCoroutine (FreeSWild(reelN, true));
			}
		}
		
		for (int i = 2; i<GLOBAL.win_combo.Length; i+=3) {
			if (GLOBAL.win_combo [i] == 6) {
				int reelN = i/3;
				StartCoroutine (FreeSWild(reelN, false));
			}
		}
	}

	IEnumerator FreeSWild(int reelN, bool up){
		float progress = 0f;
		// About 20 steps of 0.2 units each, about 4 units in total. Every child of the reel moves,
		// and each step waits at least one frame.
		while (progress < 1.0f) {
			foreach(Transform reelObject in allReel[reelN]) {
				if(up) {
					reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y+0.2f, reelObject.position.z);
				} else {
					reelObject.position = new Vector3(reelObject.position.x, reelObject.position.y-0.2f, reelObject.position.z);
				}
			}
			yield return new WaitForSeconds(0.01f);
			progress+=0.05f;
		}
		if (!GLOBAL.startedDoAfterNedge) {
			GLOBAL.startedDoAfterNedge = true;
		}
	}

	public void PrformSpinOverActions(){
		if (GLOBAL.bonus) {
			if(GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4){
				// The popup only shows when freeSpin equals CONSTANT.TOTAL_FREE_SPIN, meaning on
				// the spin that awarded them, not on later free spins.
				if(GLOBAL.freeSpin == CONSTANT.TOTAL_FREE_SPIN){
					freeSpinMoneyWon.text = "CONGRATULATIONS\n\n You Won \n5\n free spins!";
					StartCoroutine(displayFreeSpinPopup());
				}
				GLOBAL.isFreeSpinRunning = true;
				// A fresh free-spin run with no spins left yet starts its chipsInFreeSpin total
				// from zero.
				if(GLOBAL.freeSpin == 0){
					GLOBAL.chipsInFreeSpin = 0;
				}
			}else{
				SoundManager.instance.PlayWheelOfFortuneWinSound();
				bgBlack.SetActive(true);
				// Auto-spin is cancelled so the bonus game is not interrupted by another spin.
				StopSlotMachine();
				StartCoroutine(WaitForBonusGamePopUp());
			}
		}
		
		
		GuiManager3.instance.StoreGameMoney ();
		
		DisplayCredit ();

		MenuController3.Instance.StopBtn.SetActive (false);
		// While a bonus or popup is showing, the next spin waits animationtime (3 s) so it does
		// not cover the animation.
		if (isBonusActive || isPopupAnimated) {
			Invoke("CheckForNextSpin", animationtime);
		}else{
			CheckForNextSpin();
		}
		if(GLOBAL.freeSpin == 0 && GLOBAL.autoSpin == 0){
			enableSpinBtn();
		}
		if(GLOBAL.freeSpin > 0){
			if(GLOBAL.selectedTheme != 1 || GLOBAL.selectedTheme != 4){
				enableSpinBtn();
			}
		}
		if (GLOBAL.win_l.Length > 0) {
			AnimatedLine ();
		}
	}

	IEnumerator WaitForBonusGamePopUp(){
		yield return new WaitForSeconds(1.3f);
		// With selectedTheme fixed to 3 by OnEnable and Start, the pick-the-card game is the one
		// that opens.
		if (GLOBAL.selectedTheme == 2 || GLOBAL.selectedTheme == 5) {
			wheelOfFortune.SetActive(true);
			bgBlack.SetActive(false);
		}
		if (GLOBAL.selectedTheme == 3 || GLOBAL.selectedTheme == 6) {
			PickTheCard.SetActive(true);
			bgBlack.SetActive(false);
			// Stops Escape from leaving the machine while the card game is open.
			IsGameSceneactive = false;
		}
	}

	public void CheckForNextSpin(){
		// Free spins left in themes 1 or 4 spin again after 1 s. When they run out, the run is
		// closed; auto-spin then resumes only if the run won chips. Otherwise auto-spin continues,
		// waiting 2 s if the progress bar just filled, or the button is re-enabled.
		if (GLOBAL.freeSpin > 0 && (GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4)) {
			StartCoroutine("WaitForFreeSpin");
		} else if(GLOBAL.isFreeSpinRunning && (GLOBAL.selectedTheme == 1 || GLOBAL.selectedTheme == 4)){
			GLOBAL.isFreeSpinRunning = false;
			if (GLOBAL.chipsInFreeSpin != 0 && GLOBAL.autoSpin == 1) {
				StartCoroutine(WaitForAutoSpin());
			}
		} else {
			if (GLOBAL.autoSpin > 0 && GLOBAL.freeSpin == 0) {
				if (ProgressBar3.instance.CheckForFilledProgressBar()) {	
					Invoke("performNextAutoSpin",2);
				} else {
					performNextAutoSpin();
				}
			} else if(GLOBAL.freeSpin == 0){
				enableSpinBtn();
			}
		}
	}

	IEnumerator displayFreeSpinPopup(){
		bgBlack.SetActive (true);
		// Waits 2 s when the progress bar has zero width before showing the popup.
		if (ProgressBar3.instance.ProgressBg.transform.localScale.x == 0) {
			yield return new WaitForSeconds(2);
		}
		popups[6].gameObject.SetActive (true);
		popups [6].localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		float duration = 0.5f;
		float t = 0f;
		// rate is 4 per second, so the grow from 0.1 to 1.2 takes about 0.25 s rather than the
		// duration value.
		float rate = 2f/duration;
		Vector3 fromScale = popups [6].localScale;
		Vector3 toScale = new Vector3 (1.2f, 1.2f, 1.2f);
		while (t < 1.0f) {
			if (popups [6] == false) {
				break;
			}
			t += rate * Time.deltaTime;
			popups [6].localScale = Vector3.Lerp (fromScale, toScale, t);
			yield return 0;
		}
		// Stops every coroutine running on this component, including any credit roll-up or line
		// animation, not just this one.
		StopAllCoroutines();
	}
	
	public void continueGameAfterFreeSpin(){
		bgBlack.SetActive (false);
		popups[6].gameObject.SetActive(false);
		// Resumes the free-spin sequence once the player dismisses the popup.
		CheckForNextSpin ();
	}
	
	void performNextAutoSpin(){
		StartCoroutine ("WaitForAutoSpin");
	}

	IEnumerator WaitForFreeSpin(){
		float speenTime=0;
		yield return new WaitForSeconds (speenTime + 1);
		SpinSlotMachine ();
		LineManager.instance.DisableAllLines ();
	}

	IEnumerator WaitForAutoSpin(){
		float speenTime=0;
		yield return new WaitForSeconds (speenTime + 1);
		// autoSpin is checked again after the 1 s wait, so pressing stop during the wait
		// (StopSlotMachine sets it to 0) prevents the spin.
		if (GLOBAL.autoSpin > 0) {
			SpinSlotMachine ();
			LineManager.instance.DisableAllLines ();
		} else {
			MenuController3.Instance.StopBtn.SetActive (false);
			enableSpinBtn ();
		}
	}

	bool stopReel1 = false;
	bool stopReel2 = false;
	bool stopReel3 = false;
	int FreeSpin1;
		
	IEnumerator WaitForStopSlot(){
		yield return new WaitForSeconds (0.5f);
		reelNo = 0;
		// Reset before each stop sequence; StopAllReel waits this long.
		reelStopTime = 0.01f;
		StartCoroutine ("StopAllReel");
	}

	IEnumerator StopAllReel(){	
		yield return new WaitForSeconds (reelStopTime);
	}

	

	/// <summary>
	/// Grows the target to 1.1 over about 0.75 s and shrinks it back to 1 over the same time. It
	/// then starts itself again, so it loops until the object is destroyed or the coroutines on
	/// this component are stopped.
	/// </summary>
	public IEnumerator PlayObjectAnimation(Transform targetTransform){
		float duration = 1.5f;
		float t = 0f;
		float rate = 2f/duration;
		// The grow starts from the current scale, so a restart mid-animation continues from that
		// size.
		Vector3 fromScale = targetTransform.localScale;
		Vector3 toScale = new Vector3(1.1f, 1.1f, 1.1f);
		while (t < 1.0f) {
			if (targetTransform == false) {
				break;
			}
			t += rate * Time.deltaTime;
			targetTransform.localScale = Vector3.Lerp(fromScale, toScale, t);
			yield return 0;
		}
		t = 0; rate = 2f/duration;
		fromScale = toScale;
		toScale = new Vector3(1f, 1f, 1f);
		while (t < 1.0f) {
			if (targetTransform == false) {
				break;
			}
			t += rate * Time.deltaTime;
			targetTransform.localScale = Vector3.Lerp(fromScale, toScale, t);
			yield return 0;
		}
		// Each loop starts a new coroutine instead of looping inside this one.
		if (targetTransform) {
			StartCoroutine(PlayObjectAnimation(targetTransform));
		}
	}

	public IEnumerator PlayPopUpAnimation(Transform targetTransform){
		isPopupAnimated = true;
		targetTransform.gameObject.SetActive(true);
		targetTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		float duration = 0.5f;
		float t = 0f;
		float rate = 2f/duration;
		Vector3 fromScale = targetTransform.localScale;
		Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
		while (t < 1.0f) {
			if (targetTransform == false) {
				break;
			}
			t += rate * Time.deltaTime;
			targetTransform.localScale = Vector3.Lerp(fromScale, toScale, t);
			yield return 0;
		}
		// The popup stays at full size for 3 s before hiding, and isPopupAnimated stays true for
		// that whole time.
		yield return new WaitForSeconds(3);
		targetTransform.gameObject.SetActive(false);
		isPopupAnimated = false;
	}

	void StopParticle(){
		coinParticles [0].Stop ();
		coinParticles [0].Clear ();
	}
	void DisplayCoinParticle(){
		coinParticles [0].Play ();
	}
	
	public void DisplayCredit(){
		isPopupDisplayed = false;
		// By this point totalCredit already includes the win, and the roll-up counts up to it.
		txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.totalCredit);
		txtLevelNumber.text = "" + GLOBAL.getLevelNumber ();
		if (GLOBAL.CurrentWin > 0) {
			SoundManager.instance.PlayWinSound(2);
			scoreToDisplay = 0;
			StartCoroutine(IncreaseCredit());
		} else {
			// Reached only when CurrentWin is zero or less, so nothing is added for a spin with no
			// win.
			GLOBAL.totalCredit += GLOBAL.CurrentWin;
			txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.totalCredit);
		}
	}


	/// <summary>
	/// Every 0.05 s, adds a twentieth of the win, but twice per step: once for the win text and
	/// once for the balance. So it ends after about 10 steps, and the last step snaps both texts to
	/// the final values. A win under 20 adds 1 per step.
	/// </summary>
	IEnumerator IncreaseCredit(){
		yield return new WaitForSeconds (0.05f);
		// Example: a win of 100 adds 5 per update. The win text shows 5, 15, 25 and so on, while
		// the balance shows the base plus 10, 20 and so on.
		txtTotalWin.text = "WIN:  " + (scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20));
		// The balance counts up from totalCredit minus the win, so it ends at totalCredit.
		txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.totalCredit - GLOBAL.CurrentWin + (scoreToDisplay += Mathf.Max(1, GLOBAL.CurrentWin / 20)));
		if(scoreToDisplay < GLOBAL.CurrentWin){
			StartCoroutine(IncreaseCredit());
		}else{
			txtTotalWin.text = "WIN:  " + GLOBAL.CurrentWin;
			txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.totalCredit);
			SoundManager.instance.StopWinSound(2);
		}
	}

	public void DisplayCreditLvlUp(){
		isPopupDisplayed = false;
		txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.totalCredit);
		txtLevelNumber.text = "" + GLOBAL.getLevelNumber ();
		// The count-up runs only for a positive bonus; the else branch adds a bonus of zero or
		// less directly.
		if (GLOBAL.bonusCoins > 0) {
			SoundManager.instance.PlayWinSound(3);
			scoreToDisplay = 0;
			Debug.Log("current win "+GLOBAL.CurrentWin);
			StartCoroutine(IncreaseCreditLvlUp());
		} else {
			GLOBAL.totalCredit += GLOBAL.bonusCoins;
			txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.totalCredit);
		}
	}

	/// <summary>
	/// Adds a twentieth of the level-up bonus once per 0.05 s step, so it takes about 20 steps. A
	/// bonus under 20 adds 1 per step.
	/// </summary>
	IEnumerator IncreaseCreditLvlUp(){
		yield return new WaitForSeconds (0.05f);
		// Counts up from coinsBefore, the balance saved by DoBeforeSpin. Example: a bonus of 200
		// adds 10 per step and finishes after 20 steps.
		txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.coinsBefore + (scoreToDisplay += Mathf.Max(1, GLOBAL.bonusCoins / 20)));
		if(scoreToDisplay < GLOBAL.bonusCoins){
			StartCoroutine(IncreaseCreditLvlUp());
		}else{
			txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.totalCredit);
			SoundManager.instance.StopWinSound(3);
		}
	}
	
	void disableSpinBtn(){
		// Blocks Escape for the whole spin; enableSpinBtn restores it.
		IsGameSceneactive = false;
		GLOBAL.machineSpinsStopped = false;
		foreach (GameObject btn in MenuController3.Instance.mainDoubleButtonsWithCollider) {
			btn.GetComponent<Collider>().enabled = false;
		}
		// In auto-spin mode, the button at index 1 stays clickable while all the others are
		// locked. Otherwise the button at index 0 is shown pressed.
		if (GLOBAL.autoSpin == 1) {
			MenuController3.Instance.mainDoubleButtonsWithCollider[1].GetComponent<Collider>().enabled = true;
		} else {
			MenuController3.Instance.mainDoubleButtonsWithCollider [0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive (false);
			MenuController3.Instance.mainDoubleButtonsWithCollider [0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive (true);
		}
		
	}
	
	void enableSpinBtn(){
		GLOBAL.getChipsSlotEventNumber ();
		GLOBAL.machineSpinsStopped = true;
		if (GLOBAL.CurrentWin > 0 && !isDoubleUpActivated) {
			txtFreeSpin.text = "";
		}
		
		IsGameSceneactive = true;
		foreach (GameObject btn in MenuController3.Instance.mainDoubleButtonsWithCollider) {
			btn.GetComponent<Collider>().enabled = true;
		}
		// The up/down images are reset only when not auto-spinning, so the pressed look stays
		// during auto-spin.
		if (GLOBAL.autoSpin != 1) {
			MenuController3.Instance.mainDoubleButtonsWithCollider [0].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive (true);
			MenuController3.Instance.mainDoubleButtonsWithCollider [0].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive (false);
			MenuController3.Instance.mainDoubleButtonsWithCollider [1].GetComponent<tk2dUIUpDownButton>().upStateGO.SetActive (true);
			MenuController3.Instance.mainDoubleButtonsWithCollider [1].GetComponent<tk2dUIUpDownButton>().downStateGO.SetActive (false);
		}

		ProgressBar3.instance.CheckForFilledProgressBar ();
		
		// Records the spin that just ended for the testing info text. These values are read when
		// the button is re-enabled, after the reels settle.
		GLOBAL.winAmount = GLOBAL.CurrentWin;
		GLOBAL.coinsAfter = GLOBAL.totalCredit;
		GLOBAL.xpAfter = GLOBAL.xpString;
		txtTestingInfo.text = "Bet amount:\n " + GLOBAL.betAmount + "\nWin amount:\n  " + GLOBAL.winAmount + "\nCoins before:\n " + GLOBAL.coinsBefore + "\nCoins after:\n  " + GLOBAL.coinsAfter + "\nXP before:\n  " + GLOBAL.xpBefore + "%\nXP after:\n " + GLOBAL.xpAfter + "%";
	}

	public void displayLevelNumber(){
		txtLevelNumber.text = "" + GLOBAL.getLevelNumber();
	}
	
	private void displayInappPanel(){
		string eventName = "Buy Button Clicked on Machine";
		Dictionary<string, object> eventValues = new Dictionary<string, object>();
		// Sends the analytics event with the device identifier before opening the purchase panel.
		eventValues.Add("UserID",SystemInfo.deviceUniqueIdentifier);
		Analytics.CustomEvent(eventName, eventValues);
		InAppManager.Instance.gameObject.SetActive(true);
	}
	
	public void OnInstruction(){
		SoundManager.instance.PlayButtonClickSound ();
		IsGameSceneactive = false;
		instructionPanel.SetActive (true);
		SoundManager.instance.PlayInstructionSceneSound ();
	}

	public void AnimatedLine(){
		// Entries 1, 4 and 7 are the middle entries of each reel's triple.
		int[] middleSymbols = {GLOBAL.win_combo [1],GLOBAL.win_combo [4],GLOBAL.win_combo [7]};
		sameObjects.RemoveRange(0, sameObjects.Count);
		bool isWild = false;
		foreach (int symbol in middleSymbols) {
			if(symbol == 1){
				isWild = true;
			}
		}
		// Each winning line adds one object per reel, taking the row from
		// LinePattern.allLinePattern[line][j]. When any middle symbol is 1, only reels whose
		// middle symbol is 6 are added. An object on several lines is added once per line.
		foreach (int line in GLOBAL.win_l) {
			for (int j = 0; j < 3; j++) {
				if(!isWild){
					sameObjects.Add (allReel [j].GetComponent<Reel3> ().objectList [LinePattern.allLinePattern [line] [j]]);
				}else if(middleSymbols[j] == 6){
					sameObjects.Add (allReel [j].GetComponent<Reel3> ().objectList [LinePattern.allLinePattern [line] [j]]);
				}
			}
		}
		foreach (GameObject sameObject in sameObjects) {
			StartCoroutine(PlayObjectAnimation(sameObject.transform));
		}
	}
	
	IEnumerator WaitForGet1(string data){
		// Polls the request progress every frame and logs it until the download finishes.
		using (WWW www = new WWW(GLOBAL.url_srv + data)) {
			while (!www.isDone) {
				Debug.Log ("Loading..." + www.progress);
				yield return true;
			}
			yield return www;
			if (www.error == null) {
				if(first){
					disableSpinBtn();
				}
				Debug.Log ("WWW Ok!: " + www.text);
				req.ParseReq(www.text);
				TournamentDisplay.Instance.PlaceUsers (GLOBAL.tournament);	
				txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.totalCredit);
				txtLevelNumber.text = "" + GLOBAL.getLevelNumber ();
			} else {
				NoConnect.instance.Show("Server not \navailable");
				Debug.Log ("WWW Error: " + www.error);
			}    
		}
		first = false;
	}
	IEnumerator WaitForTournament(string data){
		// A failure here only logs an error; unlike the other requests, it shows no no-connection
		// message.
		WWW www = new WWW(GLOBAL.url_tournament + data);
		Debug.Log (""+GLOBAL.url_tournament + data);
		yield return www;
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			req.ParseReq (www.text);	
			TournamentDisplay.Instance.PlaceUsers (GLOBAL.tournament);
		} else {
			Debug.Log ("WWW Error: " + www.error);
		}
		first = false;
		www.Dispose();
	}
	IEnumerator WaitForSpin(string data){
		DoBeforeSpin ();
		WWW www = new WWW(GLOBAL.url_srv + data);
		yield return www;
		if (www.error == null) {
			if(first){
				disableSpinBtn();
			}
			Debug.Log ("WWW Ok!: " + www.text);
			// ParseReq runs before StartSpin, so whatever the reply stores in GLOBAL is in place
			// when the reels start and when StartAfterStop reads it.
			req.ParseReq(www.text);
			disableSpinBtn();
			StartSpin();
		} else {
			NoConnect.instance.Show("Server not \navailable");
			Debug.Log ("WWW Error: " + www.error);
			// On a failed request the spin never starts, so the button is re-enabled here so that
			// the player can try again.
			enableSpinBtn();
		}
		first = false;
		www.Dispose();
	}
	IEnumerator WaitForLogin(string data){
		using (WWW www = new WWW(GLOBAL.url_srv + data)) {
			while (!www.isDone) {
				Debug.Log ("Loading..." + www.progress);
				yield return true;
			}
			yield return www;
			if (www.error == null) {
				if(first){
					disableSpinBtn();
				}
				Debug.Log ("WWW Ok!: " + www.text);
				req.ParseReq(www.text);
				// Chooses the default bet from the balance the login reply has just parsed.
				SetAverBet();
				txttotalCredits.text = string.Format ("{0:#,0}", GLOBAL.totalCredit);
				txtLevelNumber.text = "" + GLOBAL.getLevelNumber ();
			} else {
				NoConnect.instance.Show("Server not \navailable");
				Debug.Log ("WWW Error: " + www.error);
			}    
		}
	}
	IEnumerator WaitForBet(string data){
		WWW www = new WWW(GLOBAL.url_srv + data);
		yield return www;
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);	
			req.ParseReq(www.text);
			// Picks a default bet as soon as the allowed bets arrive; the login reply picks it again
			// from its balance.
			SetAverBet();
		} else {
			NoConnect.instance.Show("Server not \navailable");
			Debug.Log ("WWW Error: " + www.error);
		}
		www.Dispose();
	}
}
