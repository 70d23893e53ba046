/*
 * Drives the slot scene's popups and scroll list. DisplayTotalWinPopup fills in the win popup and
 * animates it with PlayPopUpAnimation, and hideBounsPopup hides it and hands control back to
 * SlotMachine3. OnBack clears spin state before loading the main menu. Credits live in
 * GLOBAL.totalCredit and are saved to and read from the "GameMoneyForSlot" PlayerPrefs key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiManager3 : MonoBehaviour
{
	public static GuiManager3 instance ;
	
	public GameObject gamePanel;
	
	public GameObject doubleUpPanel;
	
	
	//---------->For scrollEffect
	public Transform highScoreListAnchor;
	public tk2dUIScrollableArea scrollArea;
	public GameObject	lineButton;	
	List<GameObject> listClone = new List<GameObject>();
	public GameObject winPopUp;
	
	void Awake()
	{
		// Keeps the device screen from dimming while this scene runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	
	private static string LeaderboardID = "YOUR_LEADERBOARD_ID";
	void Start ()
	{
		// Set in Start, so other scripts cannot rely on instance during their own Awake.
		instance = this;
	}
	public void DisplayTotalWinPopup(int win)
	{
		Debug.Log("** bonus win..***");
		winPopUp.SetActive(true);
		string message = "Congratulations!!!\n You Win " + win + " Extra Credits";
		GLOBAL.stringToShare = "I Won " + win + " in bonus!!";
		winPopUp.transform.FindChild("txtMessage").GetComponent<tk2dTextMesh>().text = message;
		
		StartCoroutine(PlayPopUpAnimation(winPopUp.transform));
		Debug.Log("its here creidts");
	}
	
	
	public void hideBounsPopup()
	{
		winPopUp.transform.gameObject.SetActive(false);
		SlotMachine3.instance.IsGameSceneactive = true;
	}
	
	
	/// <summary>
	/// Grows the target from scale 0.1 to 1.2 in about 0.25 seconds. Rate is 4, so at 60 frames per
	/// second i rises by about 0.067 a frame and reaches 1 after roughly 15 frames. Vector3.Lerp
	/// clamps i, so the last step lands on exactly 1.2.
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
		while(i < 1.0f)
		{
			// Stops early if the target is destroyed while the animation runs.
			if(!targetTransform)
			{
				break;
			}
			
			i += rate * Time.deltaTime;
			targetTransform.localScale = Vector3.Lerp(fromScale, toScale, i);
			yield return 0;
		}              
	}
	
	public void OnShowDoubleUpGamePlay()
	{
	}
	public void OnTakeWin()
	{
	}
	
	public void OnBack()
	{
		SoundManager.instance.PlayButtonClickSound();
		GLOBAL.autoSpin=0 ;
		GLOBAL.freeSpin = 0  ;
		PlayerPrefs.SetInt("CurrentPanel",1);
		GLOBAL.isTournamentTimerConting=false;	
		Application.LoadLevel("MainMenu");
		
	}
	
	public void OnLineButton() {
		print("Clicked!!!");
	}
	public void onLine()
	{
		Vector3 pos = highScoreListAnchor.position;
		// Starts below the rows already added, one unit lower for each existing clone.
		pos.y -= listClone.Count;
		
		for (int iCount=0; iCount < 10; iCount++)
		{
			listClone.Add(Instantiate(lineButton, pos, Quaternion.identity));
			listClone[listClone.Count-1].transform.parent = highScoreListAnchor;
			// Each new row lengthens the scrollable content by 0.232, so one call adds 2.32.
			scrollArea.ContentLength += 0.232f;
			pos.y--;
		}
	}
	
	private void getScoreFromPlayerPrefs(){
		if (!PlayerPrefs.HasKey("GameMoneyForSlot"))
		{
			// The first run seeds 5000 credits.
			PlayerPrefs.SetInt(("GameMoneyForSlot"), 5000);
		}
		GLOBAL.totalCredit = PlayerPrefs.GetInt("GameMoneyForSlot");
	}	
	
	public void StoreGameMoney()
	{
		PlayerPrefs.SetInt("GameMoneyForSlot", (int)(GLOBAL.totalCredit));
	}
}
