/*
 * Drives the slot screen's popups and navigation, and stores the credit balance.
 * DisplayTotalWinPopup writes the bonus message, stores a share string in GLOBAL and starts
 * PlayPopUpAnimation. hideBounsPopup hides the popup and hands control back to SlotMachine5.
 * OnBack clears the spin counters and loads the main menu. onLine adds batches of line buttons to
 * a scroll area. The credit balance is read from and written to PlayerPrefs under a single key.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GuiManager5 : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, not Awake, so it is still null for any script that reads it in its own
    /// Awake.
    /// </summary>
    public static GuiManager5 instance;

    public GameObject gamePanel;
    public GameObject doubleUpPanel;

    public Transform highScoreListAnchor;

    public tk2dUIScrollableArea scrollArea;
    public GameObject lineButton;

    private List<GameObject> listClone = new List<GameObject>();
    public GameObject winPopUp;

    private static string LeaderboardID = "com.ixmerio.credit";

    private void Awake()
    {
        // This is a global screen setting, and nothing in this class restores it.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    // Use this for initialization
    void Start()
    {
        instance = this;
    }
    public void DisplayTotalWinPopup(int win)
    {
        Debug.Log("** bonus win..***");
        winPopUp.SetActive(true);
        string message = "Congratulations!!!\n You Win " + win + " Extra Credits";

        GLOBAL.stringToShare = "I Won " + win + " in bonus!!";

        // FindChild searches only direct children, so the popup must have a child named txtMessage
        // that carries a tk2dTextMesh.
        winPopUp.transform.FindChild("txtMessage").GetComponent<tk2dTextMesh>().text = message;
        StartCoroutine(PlayPopUpAnimation(winPopUp.transform));
        Debug.Log("its here creidts");
    }
    public void hideBounsPopup()
    {
        this.winPopUp.transform.gameObject.SetActive(false);
        SlotMachine5.instance.IsGameSceneactive = true;
    }
    /// <summary>
    /// Grows the target from 0.1 to 1.2 times its size. rate is 1 / 0.25 = 4, so at 60 fps each
    /// frame adds about 0.067 to i, and the growth takes about 15 frames. Lerp clamps i above 1, so
    /// the last frame lands on exactly 1.2.
    /// </summary>
    public IEnumerator PlayPopUpAnimation(Transform targetTransform)
    {
        targetTransform.gameObject.SetActive(true);
        targetTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        float myTime = 0.25f;
        float i = 0.0F;
        float rate = 1.0F / myTime;
        Vector3 fromScale = targetTransform.localScale;									// The value you want to start from.
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
        while (i < 1.0f)
        {
            // Unity's bool conversion of a destroyed object is false, so the coroutine ends if the
            // popup is destroyed during the animation.
            if (targetTransform == false)break;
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

        // Zeroing both counters before the scene change keeps the main menu from inheriting an
        // auto-spin or free-spin run.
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


    /// <summary>
    /// Each call adds 10 clones, spaced one unit apart. The first clone starts listClone.Count
    /// units below the anchor, so a second call begins 10 units down and continues the first
    /// column. Each clone lengthens the scroll content by 0.232.
    /// </summary>
    public void onLine()
    {

        Vector3 origPosition = highScoreListAnchor.position;
        origPosition.y -= listClone.Count;
        for (int i = 0; i < 10; i++)
        {		
            listClone.Add(Instantiate(lineButton, origPosition, Quaternion.identity));			
            listClone[listClone.Count - 1].transform.parent = highScoreListAnchor;
            scrollArea.ContentLength += 0.232f;
            origPosition.y -= 1.0f;
        }
    }



    /// <summary>
    /// When the key is missing, it is seeded with 5000 first, so a new player starts with 5000
    /// credits.
    /// </summary>
    private void getScoreFromPlayerPrefs()
    {
        if (!PlayerPrefs.HasKey("GameMoneyForSlot"))
        {
            PlayerPrefs.SetInt("GameMoneyForSlot", 5000);
        }
        GLOBAL.totalCredit = PlayerPrefs.GetInt("GameMoneyForSlot");
    }

    public void StoreGameMoney()
    {
        // PlayerPrefs only stores ints here, hence the (int) cast.
        PlayerPrefs.SetInt("GameMoneyForSlot", (int)GLOBAL.totalCredit);
    }
}
