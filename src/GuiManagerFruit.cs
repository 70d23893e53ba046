/*
 * Drives the fruit machine's in-game popups, its back navigation and its saved credit. A static
 * instance is set in Start so that other scripts can reach it. The win popup gets its text, is
 * shown, and grows through a coroutine; hideBounsPopup closes it and hands control back to the
 * slot machine by setting its scene flag. OnBack clears the spin counters in GLOBAL, records a
 * panel number in PlayerPrefs and loads the main menu scene. Credit is kept in PlayerPrefs under
 * one key that the read and write methods share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiManagerFruit : MonoBehaviour
{
    public static GuiManagerFruit instance;
    public GameObject gamePanel;
    public GameObject doubleUpPanel;
    public Transform highScoreListAnchor;
    public tk2dUIScrollableArea scrollArea;
    public GameObject lineButton;
    public GameObject winPopUp;
    private List<GameObject> listClone = new List<GameObject>();
    private static string LeaderboardID = "YOUR_LEADERBOARD_ID";

    void Awake()
    {
        // Turns off the device's screen-dimming timeout; the setting belongs to the whole app, not
        // just to this object.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Start()
    {
        // Set in Start rather than Awake, so another script that reads instance from its own Awake
        // still sees null.
        instance = this;
    }

    public void DisplayTotalWinPopup(int win)
    {
        Debug.Log("** bonus win..***");
        winPopUp.SetActive(true);
        string message = "Congratulations!!!\n You Win " + win + " Extra Credits";
        // Fills the shared text elsewhere with the same win amount as the popup message.
        GLOBAL.stringToShare = "I Won " + win + " in bonus!!";
        winPopUp.transform.FindChild("txtMessage").GetComponent<tk2dTextMesh>().text = message;
        StartCoroutine(PlayPopUpAnimation(winPopUp.transform));
        Debug.Log("its here creidts");
    }

    public void hideBounsPopup()
    {
        winPopUp.transform.gameObject.SetActive(false);
        SlotMachineFruit.instance.IsGameSceneactive = true;
    }

    public IEnumerator PlayPopUpAnimation(Transform targetTransform)
    {
        targetTransform.gameObject.SetActive(true);
        // Starts at a tenth of full size. With myTime 0.25 s the rate is 4, so i passes 1 after
        // about a quarter second and the scale ends at 1.2, because Lerp clamps i above 1.
        targetTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        float myTime = 0.25f;
        float i = 0.0f;
        float rate = 1.0f / myTime;
        Vector3 fromScale = targetTransform.localScale;
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
        while (i < 1.0f)
        {
            // Leaves the loop if the popup is destroyed mid-animation, since a destroyed Unity
            // object compares as false.
            if (!targetTransform)
                break;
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
        Vector3 pos = highScoreListAnchor.position;
        // Each existing clone moves the start down one unit, so a second call, with 10 clones
        // already made, begins 10 units below the anchor.
        pos.y -= listClone.Count;
        for (int i = 0; i < 10; i++)
        {
            listClone.Add(Instantiate(lineButton, pos, Quaternion.identity));
            listClone[listClone.Count - 1].transform.parent = highScoreListAnchor;
            // Each row adds 0.232 to the scroll length, so ten rows add 2.32.
            scrollArea.ContentLength += 0.232f;
            pos.y--;
        }
    }

    private void getScoreFromPlayerPrefs()
    {
        if (!PlayerPrefs.HasKey("GameMoneyForSlot"))
        {
            // The first run seeds 5000 credits before the read, so GetInt never falls back to its
            // zero default.
            PlayerPrefs.SetInt("GameMoneyForSlot", 5000);
        }
        GLOBAL.totalCredit = PlayerPrefs.GetInt("GameMoneyForSlot");
    }

    public void StoreGameMoney()
    {
        // The cast drops any fractional part of the credit before it is saved.
        PlayerPrefs.SetInt("GameMoneyForSlot", (int)GLOBAL.totalCredit);
    }
}
