/*
 * Runs one reel of a slot machine. NewReel builds a strip of symbol indices from GLOBAL.win_combo,
 * and InitializeObjects spawns four sharp symbols from the first four entries. While spinning,
 * each ReelObject1 child falls until it passes destroyPosition, then calls
 * GenerateObjectWhenDestroyObject, which spawns a blurred symbol at the top from the next strip
 * entry. When getNextReelNum runs out of entries it sets isStop, and Update then snaps the symbols
 * into slots once reelSpeed has dropped to stopSpeed. currentReelNumber must be 1 to 3 before
 * InitializeObjects is called.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Reel1 : MonoBehaviour {
	
	public Transform[] reelObjects;
	public Transform[] reelObjects_withBlur;
	public float reelSpeed;
	/// <summary>
	/// Ordered oldest first, because new symbols are appended. AdjustReelObjectPosition relies on
	/// this order to place the lowest slot first.
	/// </summary>
	public List<GameObject> objectList = new List<GameObject>();
	public int currentReelNumber;
	public bool isStop;
	
	private Vector3 destroyPosition;
	private Vector3 initPosition;
	private float objectSpace;
	private float stopSpeed;
	private int objectNo;
	
	public bool MovingThirdReel;
	private string imgPath;
	private string blurImgPath;
	private List<int> reelObjectIndexList;
	
	private int[] ph_reel1 = new int [22]{1,4,1,2,1,6,1,3,1,2,1,5,1,2,1,6,1,4,1,3,1,5};
	private int[] ph_reel2 = new int []{1,2,1,4,1,3,1,2,1,6,1,3,1,4,1,2,1,5,1,3,1,5};
	private int[] ph_reel3 = new int []{1,2,1,4,1,0,1,2,1,6,1,3,1,4,1,2,1,5,1,3,1,5};
	private int[] ph_reel3_for_win = new int []{2,4,0,2,6,3,4,2,5,3,5,2,4,0,2,6,3,4,2,5,3,5,2,4,0,2,6,3,4,2,5,3,5,2,4,0,2,6,3,4,2,5,3,5};
	private int[] new_reel1;
	private int[] new_reel2;
	private int[] new_reel3;
	private int reelPoz_1;
	private int reelPoz_2;
	private int reelPoz_3;
	
	private int[] win_comb;
	private Sprite tempSprite;

	void Awake() {
		objectSpace = 4.0f;
		stopSpeed = 5.0f;
		reelPoz_1 = 0;
		reelPoz_2 = 0;
		reelPoz_3 = 0;
	}


	/// <summary>
	/// With objectSpace 4, symbols spawn at the reel's y plus 4 and are destroyed once they fall
	/// below its y minus 12.
	/// </summary>
	void InitVariables() {
		objectSpace = 4.0f;
		stopSpeed = 5.0f;
		reelPoz_1 = 0;
		reelPoz_2 = 0;
		reelPoz_3 = 0;
		
		NewReel();
		
		initPosition = transform.position;
		initPosition.y += objectSpace;
		initPosition.z = transform.position.z;
		
		destroyPosition = transform.position;
		destroyPosition.y -= (objectSpace*3);
	}

	void Update() {
		// Clearing isStop afterwards makes the snap and the stop sound happen once per stop.
		if(reelSpeed <= stopSpeed && isStop) {
			AdjustReelObjectPosition();
			SoundManager.instance.PlayStopReelSound();
			isStop = false;
		}
	}
	
	public void InitializeObjects() {
		InitVariables();
		Vector3 objInitPosition = initPosition;
		// Four symbols at offsets +4, 0, -4 and -8 use up the first four strip entries.
		for(int i = 0; i < 4; i++) {
			CreateObject(objInitPosition, false);
			objInitPosition.y -= (objectSpace);
		}
	}

	public void GenerateObjectWhenDestroyObject(GameObject obj) {
		objectList.Remove(obj);
		CreateObject(initPosition, true);
	}

	/// <summary>
	/// Each call advances the strip through getNextReelNum, so it can also trigger end-of-strip
	/// effects. The reel itself becomes the parent, and ReelObject1 uses that parent to find its
	/// way back to this reel.
	/// </summary>
	void CreateObject(Vector3 objPosition, bool isMoving) {
		objectNo = getNextReelNum();
		GameObject move_obj = null;
		if (isMoving) {
			move_obj = Instantiate(reelObjects_withBlur[objectNo].gameObject, objPosition, Quaternion.identity);
			move_obj.transform.parent = transform;
			
			tempSprite = move_obj.GetComponent<SpriteRenderer>().sprite;
			
		} else {
			move_obj = Instantiate(reelObjects[objectNo].gameObject, objPosition, Quaternion.identity);
			
			move_obj.transform.parent = transform;
			move_obj.GetComponent<_2dxFX_Blur>().enabled = false;
			
			tempSprite = move_obj.GetComponent<SpriteRenderer>().sprite;
			
		}
		move_obj.GetComponent<SpriteRenderer>().sprite = tempSprite;
		move_obj.transform.GetComponent<ReelObject1>().isSpin = isMoving;
		// The speed is copied when the symbol is created, so later changes to reelSpeed reach
		// existing symbols only through SpinReel or StopReel.
		move_obj.transform.GetComponent<ReelObject1>().objectSpeed = reelSpeed;
		move_obj.transform.GetComponent<ReelObject1>().objectType = objectNo;
		move_obj.transform.GetComponent<ReelObject1>().objDestroyPosition = destroyPosition;
		

		objectList.Add(move_obj);
	}

	bool IsReelContainsPower(int objectNo) {
		foreach(GameObject obj in objectList) {
			if(obj.GetComponent<ReelObject1>().objectType == objectNo) {
				return true;
			}
		}
		return false;
	}

	public void SpinReel() {
		for(int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).transform.GetComponent<ReelObject1>().objectSpeed = reelSpeed;
			transform.GetChild(i).transform.GetComponent<ReelObject1>().isSpin = true;
		}
	}

	public void StopReel() {
		// Only pushes the current speed to each child. isSpin stays true, and the actual halt
		// comes from strip exhaustion and Update.
		for(int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).transform.GetComponent<ReelObject1>().objectSpeed = reelSpeed;
			
			
		}
		
	}

	void AdjustReelObjectPosition() {
		Vector3 objInitPosition = initPosition;
		objInitPosition.z = transform.position.z;
		// The first slot is two spacings below the reel's origin. The four symbols land at -8, -4,
		// 0 and +4.
		objInitPosition.y -= (objectSpace*3);

		foreach(GameObject obj in objectList) {
			for(int i=0; i<reelObjects_withBlur.Length; i++){
				// Unity names instances as the source object's name followed by "(Clone)". A
				// blurred instance is matched to the sharp sprite at the same index. When nothing
				// matches, the previous tempSprite is kept.
				if(obj.name==reelObjects_withBlur[i].name+"(Clone)"){
					tempSprite = reelObjects[i].GetComponent<SpriteRenderer>().sprite;
				}
			}
			obj.GetComponent<SpriteRenderer>().sprite = tempSprite;
			
			obj.transform.position = objInitPosition;
			obj.transform.GetComponent<ReelObject1>().isSpin = false;
			obj.GetComponent<_2dxFX_Blur>().enabled = false;
			objInitPosition.y += (objectSpace);
		}
	}
	
	
	/// <summary>
	/// Returns a random wrapped window of countPozition entries followed by repeats copies of
	/// ph_reel3_for_win. With countPozition 16, repeats 2 and a 44-entry table, the result has 104
	/// entries.
	/// </summary>
	public int[] InitArr(int[] reel, int countPozition, int repeats){
		int[] strip = new int[countPozition];
		int start = Random.Range(0,reel.Length);
		for(int i=0; i<countPozition; i++){
			strip[i] = reel[start];
			start++;
			if(start==reel.Length){
				start=0;
			}
		}
		int[] new_part = new int[ph_reel3_for_win.Length*repeats];
		for(int i=0; i<new_part.Length; i++){
			new_part[i]=ph_reel3_for_win[i%ph_reel3_for_win.Length];
		}
		int[] newArr = new int[strip.Length+new_part.Length];
		// On the second pass strip already has newArr's length, so the copy finds the same data and
		// the result stays the same size.
		for(int j=0; j<repeats; j++){
			for(int i=0; i<strip.Length; i++){
				newArr[i]=strip[i];
			}
			for(int i=strip.Length; i<newArr.Length; i++){
				newArr[i]=new_part[i-strip.Length];
			}
			strip = newArr;
		}
		return strip;
	}
	
	public int[] InitArr(int[] reel, int countPozition){
		int[] strip = new int[countPozition];
		// With a 22-entry reel, start 20 and countPozition 4, the result is reel[20], reel[21],
		// reel[0], reel[1].
		int start = Random.Range(0,reel.Length);
		for(int i=0; i<countPozition; i++){
			strip[i] = reel[start];
			start++;
			if(start==reel.Length){
				start=0;
			}
		}
		return strip;
	}
	
	//create new reel
	public void NewReel(){

		// This keeps a reference to the same array, so ReplWinCombo's in-place replacements are
		// also seen through win_comb.
		win_comb = GLOBAL.win_combo;
		
		/// prepare first reel
		if(GLOBAL.selectedTheme==5){
			ReplWinCombo();
		}
		new_reel1 = InitArr(ph_reel1,12);
		new_reel2 = InitArr(ph_reel2,16);
		// The strips have 12, 16 and 20 entries. In the special case the third strip has 104
		// entries, so far more symbols must pass before it stops.
		if(GLOBAL.win_combo.Length>0 && GLOBAL.win_combo[1]>1 && GLOBAL.win_combo[4]>1 && GLOBAL.selectedTheme==1){
			new_reel3 = InitArr(ph_reel3, 16 , 2);
		}
		else{
			new_reel3 = InitArr(ph_reel3, 20);
		}
		if(win_comb.Length>1){
			AddWinCombo();
		}
	}
	
	/// <summary>
	/// Returns the next entry of the strip chosen by currentReelNumber. Any other value returns 0
	/// without advancing. Reaching the end sets isStop and wraps the position back to 0.
	/// </summary>
	public int getNextReelNum(){
		int reelNum = 0;
		switch(currentReelNumber){
			case 1:
				reelNum=new_reel1[reelPoz_1];
				reelPoz_1++;
				if(reelPoz_1>=new_reel1.Length){
					isStop=true;
					reelPoz_1=0;
				}
			break;

			case 2:
				reelNum=new_reel2[reelPoz_2];
				reelPoz_2++;
				if(reelPoz_2>=new_reel2.Length){
					if(GLOBAL.win_combo.Length>0 && GLOBAL.win_combo[1]>1 && GLOBAL.win_combo[4]>1 && GLOBAL.selectedTheme==1){
						WinAnimation.instance.PlayThirdReelWinEffect();
						SoundManager.instance.StopRollingSound();
						SoundManager.instance.PlayTurboSound();
						MovingThirdReel=true;
						Debug.Log("MovingThirdReel: "+MovingThirdReel);
						// Speeds up and blurs the third reel. The blur settings are written to
						// that reel's reelObjects_withBlur entries, which later Instantiate calls
						// copy, so every symbol it spawns from then on appears blurred.
						SlotMachine1.instance.allReel[2].GetComponent<Reel1>().reelSpeed = 3.0f;
						// The loop bound is reelObjects.Length, so both arrays must have the same
						// length.
						for(int i=0; i<reelObjects.Length; i++){
							SlotMachine1.instance.allReel[2].GetComponent<Reel1>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>().enabled = true;
							SlotMachine1.instance.allReel[2].GetComponent<Reel1>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>()._Alpha = .55f;
						}
					}
					isStop=true;
					reelPoz_2=0;
				}
			break;

			case 3:
				reelNum=new_reel3[reelPoz_3];
				reelPoz_3++;
				if(reelPoz_3>=new_reel3.Length){
					for(int i=0; i<reelObjects.Length; i++){
						SlotMachine1.instance.allReel[2].GetComponent<Reel1>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>().enabled = false;
						SlotMachine1.instance.allReel[2].GetComponent<Reel1>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>()._Alpha = 1f;
						
					}
					isStop=true;
					MovingThirdReel=false;
					WinAnimation.instance.StopWinEffects();
					SoundManager.instance.StopTurboSound();
					SoundManager.instance.StopRollingSound();
					reelPoz_3=0;
					// The third reel's end also ends the whole spin: it resets the blur, stops the
					// sounds and hands control to SlotMachine1.
					GLOBAL.AllStopFlag=true;
					SlotMachine1.instance.StartAfterStop();
				}
			break;
		}
		return reelNum;
	}
	
	
	/// <summary>
	/// Writes win_comb[0..2], [3..5] and [6..8] into each strip's fourth-, third- and
	/// second-to-last entries, and sets the last entry to 1. For a 12-entry strip, indices 8 to 10
	/// get the combo and index 11 gets 1. win_comb needs at least nine entries.
	/// </summary>
	public void AddWinCombo(){
		for(int i=0; i<3; i++){
			new_reel1[new_reel1.Length-4+i]=win_comb[i];
		}
		for(int i=0; i<3; i++){
			new_reel2[new_reel2.Length-4+i]=win_comb[i+3];
		}
		for(int i=0; i<3; i++){
			new_reel3[new_reel3.Length-4+i]=win_comb[i+6];
		}
		
		new_reel1[new_reel1.Length-1]=1;
		new_reel2[new_reel2.Length-1]=1;
		new_reel3[new_reel3.Length-1]=1;
	}
	
	
	
	/// <summary>
	/// Rewrites GLOBAL.win_combo in place. Values not listed stay unchanged.
	/// </summary>
	private void ReplWinCombo(){
		for(int i=0; i<GLOBAL.win_combo.Length; i++){
			 switch(GLOBAL.win_combo[i]){
				case 41: GLOBAL.win_combo[i]=9;
				break;
				case 43: GLOBAL.win_combo[i]=10;
				break;
				case 32: GLOBAL.win_combo[i]=11;
				break;
				case 33: GLOBAL.win_combo[i]=12;
				break;
				case 31: GLOBAL.win_combo[i]=13;
				break;
				case 22: GLOBAL.win_combo[i]=14;
				break;
				case 23: GLOBAL.win_combo[i]=15;
				break;
			}
		}
	}
}
