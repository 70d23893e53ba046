/*
 * Drives the slot screen's extra UI: the bonus-win popup with its grow animation, the back-to-menu
 * action, a scrolling list filled with button clones, and loading or saving the credit balance.
 * DisplayTotalWinPopup opens the popup, and hideBounsPopup closes it and hands control back to
 * SlotMachine1 by marking the game scene active. Credits move between GLOBAL.totalCredit and the
 * "GameMoneyForSlot" preference key.
 */
using System.Collections;



using UnityEngine;

using System.Collections.Generic;




public class GuiManager1 : MonoBehaviour {
	
	public static GuiManager1 instance;
	public GameObject gamePanel;
	public GameObject doubleUpPanel;
	public Transform highScoreListAnchor;
	public tk2dUIScrollableArea scrollArea;
	public GameObject lineButton;
	public GameObject winPopUp;
	
	List<GameObject> listClone = new List<GameObject>(); 

	private static string LeaderboardID = "YOUR_LEADERBOARD_ID";
	void Awake(){
		// Keeps the device screen awake while this scene runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	void Start () {
		instance = this;
	}



	/// <summary>
	/// The popup text and GLOBAL.stringToShare use the same amount, e.g. 300 gives "I Won 300 in
	/// bonus!!"; the grow animation then starts.
	/// </summary>
	public void DisplayTotalWinPopup(int win){

		Debug.Log("** bonus win..***");
		winPopUp.SetActive (true);
		string message="Congratulations!!!\n You Win "+win+" Extra Credits";
		GLOBAL.stringToShare ="I Won "+ win +" in bonus!!";
		winPopUp.transform.FindChild("txtMessage").GetComponent<tk2dTextMesh>().text = message;
		StartCoroutine(PlayPopUpAnimation(winPopUp.transform));
		Debug.Log("its here creidts");
	}
	 public void hideBounsPopup()
	{
		winPopUp.transform.gameObject.SetActive(false);
		SlotMachine1.instance.IsGameSceneactive = true;

	}



	/// <summary>
	/// Grows from 0.1 to 1.2 scale over about 0.25 s: rate is 4, so i reaches 1 after roughly a
	/// quarter second of frames. The loop ends early if the transform is destroyed.
	/// </summary>
	public IEnumerator PlayPopUpAnimation(Transform targetTransform)
	{
		targetTransform.gameObject.SetActive(true);
		targetTransform.localScale = new Vector3(0.1f,0.1f,0.1f);
		
		float myTime = 0.25f;
		float i = 0.0f;
		float rate = 1.0f/myTime;
		
		Vector3 fromScale = targetTransform.localScale;
		Vector3 toScale = new Vector3(1.2f,1.2f,1.2f);
		
		while (i < 1.0f) {
			if(!targetTransform)
				break;
			i += rate * Time.deltaTime;
			targetTransform.localScale = Vector3.Lerp(fromScale,toScale,i);
			yield return 0;
		}
	}
	public void OnShowDoubleUpGamePlay(){
	}
	
	public void OnTakeWin(){
	}
	
	public void OnBack(){
		SoundManager.instance.PlayButtonClickSound();
		GLOBAL.autoSpin = 0;
		GLOBAL.freeSpin = 0;
		PlayerPrefs.SetInt("CurrentPanel",1);
		GLOBAL.isTournamentTimerConting =false;
		Application.LoadLevel("MainMenu");
	}
	
	public void OnLineButton(){
		print("Clicked!!!");
	}
	
	/// <summary>
	/// Each call appends 10 clones below any earlier ones: with 10 clones already present, the
	/// first new one sits 10 units under the anchor. Each clone adds 0.232 to the scroll length.
	/// </summary>
	public void onLine(){
		
		Vector3 startPos=highScoreListAnchor.position;
		startPos.y-=listClone.Count;
		for(int i=0;i<10;i++ ){
			listClone.Add(Instantiate(lineButton, startPos,Quaternion.identity));
			listClone[listClone.Count-1].transform.parent=highScoreListAnchor;
			scrollArea.ContentLength +=0.232f;
			startPos.y-=1;
			
		}
	}
	
	void getScoreFromPlayerPrefs(){
		// The first run seeds a 5000 credit balance.
		if(!PlayerPrefs.HasKey("GameMoneyForSlot")){
			PlayerPrefs.SetInt("GameMoneyForSlot",5000);
		}

		GLOBAL.totalCredit = PlayerPrefs.GetInt("GameMoneyForSlot");
	}

	public void StoreGameMoney()
	{
		PlayerPrefs.SetInt("GameMoneyForSlot",(int)GLOBAL.totalCredit);
	}
}
