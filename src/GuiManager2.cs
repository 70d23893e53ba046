using UnityEngine;
using System.Collections;

public class GuiManager2 : MonoBehaviour
{
    public static GuiManager2 instance;
    public GameObject winPopUp;

    void Start()
    {
        instance = this;
    }

    public void DisplayTotalWinPopup(int win)
    {
        winPopUp.transform.FindChild("txtMessage").GetComponent<tk2dTextMesh>().text = "Congratulations!!!\n You Win " + win + " Extra Credits";
        StartCoroutine(PlayPopUpAnimation(winPopUp.transform));
    }

    public void hideBounsPopup()
    {
        winPopUp.SetActive(false);
        SlotMachine2.instance.IsGameSceneactive = true;
    }

    IEnumerator PlayPopUpAnimation(Transform targetTransform)
    {
        targetTransform.gameObject.SetActive(true);
        targetTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        // Grows from 0.1 to 1.2 in 0.25 s.
        float i = 0.0f;
        float rate = 1.0f / 0.25f;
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
    }

    /// <summary>
    /// Ends auto and free spins before going back to the lobby, so they do not go on when a
    /// machine is opened again.
    /// </summary>
    public void OnBack()
    {
        SoundManager.instance.PlayButtonClickSound();
        GLOBAL.autoSpin = 0;
        GLOBAL.freeSpin = 0;
        PlayerPrefs.SetInt("CurrentPanel", 1);
        GLOBAL.isTournamentTimerConting = false;
        Application.LoadLevel("MainMenu");
    }

    public void StoreGameMoney()
    {
        PlayerPrefs.SetInt("GameMoneyForSlot", (int)GLOBAL.totalCredit);
    }
}
