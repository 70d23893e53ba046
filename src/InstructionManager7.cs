using UnityEngine;

public class InstructionManager7 : MonoBehaviour
{
    public GameObject[] instScreens;
    public GameObject nxtButton;
    public GameObject prevButton;
    int currentScreenNo;
    int oldScreenNo;

    /// <summary>
    /// Every opening starts on the first page; OnClose hid the page it was on.
    /// </summary>
    void OnEnable()
    {
        currentScreenNo = 0;
        oldScreenNo = 0;
        instScreens[0].SetActive(true);
        nxtButton.SetActive(true);
        prevButton.SetActive(false);
    }

    void Update()
    {
        // Back steps one page back, or closes the panel on the first page.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentScreenNo <= 0)
            {
                OnClose();
            }
            else
            {
                OnPrevoius();
            }
        }
    }

    public void OnClose()
    {
        SoundManager.instance.PlayButtonClickSound();
        instScreens[currentScreenNo].SetActive(false);
        gameObject.SetActive(false);
        SlotMachine7.instance.IsGameSceneactive = true;
        SoundManager.instance.PlayGamePlaySound();
    }

    public void OnNext()
    {
        oldScreenNo = currentScreenNo;
        currentScreenNo++;
        DisplayScreens();
    }

    public void OnPrevoius()
    {
        oldScreenNo = currentScreenNo;
        currentScreenNo--;
        DisplayScreens();
    }

    /// <summary>
    /// Hides Previous on the first page and Next on the last, which keeps the page number in range.
    /// </summary>
    void DisplayScreens()
    {
        SoundManager.instance.PlayButtonClickSound();
        prevButton.SetActive(currentScreenNo > 0);
        nxtButton.SetActive(currentScreenNo < instScreens.Length - 1);
        instScreens[oldScreenNo].SetActive(false);
        instScreens[currentScreenNo].SetActive(true);
    }
}
