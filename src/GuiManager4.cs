/*
 * Drives the in-game overlay for this slot scene. It scales in a bonus-win popup and hides it
 * again, handing control back to SlotMachine4. It returns to the main menu after clearing the spin
 * and tournament flags, and appends rows of line buttons to a scrollable list. Credits move
 * between GLOBAL.totalCredit and the "GameMoneyForSlot" PlayerPrefs key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiManager4 : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so other scripts see null until this object's Start has run.
	/// </summary>
	public static GuiManager4 instance;
	private List<GameObject> listClone = new List<GameObject>();
	private static string LeaderboardID = "com.ixmerio.credit";
	public GameObject gamePanel;
	public GameObject doubleUpPanel;
	public Transform highScoreListAnchor;
	public tk2dUIScrollableArea scrollArea;
	public GameObject lineButton;
	public GameObject winPopUp;

	private void Awake()
	{
		// The screen stays on while this scene is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	private void Start()
	{
		instance = this;
	}

	public void DisplayTotalWinPopup(int win)
	{
		Debug.Log("** bonus win..***");
		this.winPopUp.SetActive(true);
		string message = "Congratulations!!!\n You Win " + win + " Extra Credits";
		GLOBAL.stringToShare = "I Won " + win + " in bonus!!";
		// The popup needs a child named txtMessage carrying a tk2dTextMesh; the same amount is
		// also put into GLOBAL.stringToShare.
		this.winPopUp.transform.FindChild("txtMessage").GetComponent<tk2dTextMesh>().text = message;
		base.StartCoroutine(this.PlayPopUpAnimation(this.winPopUp.transform));
		Debug.Log("its here creidts");
	}

	public void hideBounsPopup()
	{
		this.winPopUp.transform.gameObject.SetActive(false);
		// Marks the game scene active again on SlotMachine4 once the popup is hidden.
		SlotMachine4.instance.IsGameSceneactive = true;
	}

	public IEnumerator PlayPopUpAnimation(Transform targetTransform)
	{
		targetTransform.gameObject.SetActive(true);
		targetTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		float myTime = 0.25f;
		float i = 0f;
		// A rate of 4 per second brings i to 1 after about 0.25 s, e.g. roughly 15 frames at 60
		// fps; Vector3.Lerp clamps values above 1, so the scale ends exactly at 1.2.
		float rate = 1f / myTime;
		Vector3 fromScale = targetTransform.localScale;
		Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
		while (i < 1f)
		{
			// Stops early if the target is destroyed while the popup is still growing.
			if (!targetTransform)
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
		GLOBAL.autoSpin = 0;
		GLOBAL.freeSpin = 0;
		PlayerPrefs.SetInt("CurrentPanel", 1);
		GLOBAL.isTournamentTimerConting = false;
		Application.LoadLevel("MainMenu");
	}

	public void OnLineButton()
	{
		print("Clicked!!!");
	}

	public void onLine()
	{
		Vector3 position = this.highScoreListAnchor.position;
		// Each earlier clone took one unit, so a second call starts 10 units below the anchor;
		// content length grows by 2.32 per call.
		position.y -= this.listClone.Count;
		for (int i = 0; i < 10; i++)
		{
			this.listClone.Add(UnityEngine.Object.Instantiate(this.lineButton, position, Quaternion.identity));
			this.listClone[this.listClone.Count - 1].transform.parent = this.highScoreListAnchor;
			this.scrollArea.ContentLength += 0.232f;
			position.y -= 1f;
		}
	}

	private void getScoreFromPlayerPrefs()
	{
		if (!PlayerPrefs.HasKey("GameMoneyForSlot"))
		{
			// A first run with no saved key starts at 5000 credits.
			PlayerPrefs.SetInt("GameMoneyForSlot", 5000);
		}
		GLOBAL.totalCredit = PlayerPrefs.GetInt("GameMoneyForSlot");
	}

	public void StoreGameMoney()
	{
		PlayerPrefs.SetInt("GameMoneyForSlot", (int)GLOBAL.totalCredit);
	}
}
