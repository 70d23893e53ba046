/*
 * Pages through a set of instruction screens, one active at a time. OnEnable goes back to the
 * first screen each time the panel opens. OnNext and OnPrevoius record the old index, step the
 * current one and let DisplayScreens swap which screen is visible. Escape steps back, or closes on
 * the first screen, which also resumes the slot machine and its game music.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstructionManagerFruit : MonoBehaviour
{
    public static InstructionManagerFruit instance;
    public GameObject[] instScreens;
    public GameObject nxtButton;
    public GameObject prevButton;
    private int currentScreenNo;
    private int oldScreenNo;
    private string imgPath;
    public List<SpriteRenderer> InstructionSpriteList = new List<SpriteRenderer>();

	void OnEnable ()
	{
		currentScreenNo = 0;
		// Resetting oldScreenNo as well means the next step hides screen 0, the one shown just
		// below.
		oldScreenNo = 0;
		instScreens[0].SetActive(true);
	}

    // Use this for initialization
    void Start()
    {
        instance = this;
    }
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf)
		{
			if(currentScreenNo <= 0)
			{
				OnClose();
			}
			else
			{
				OnPrevoius();
			}
		}
	}

   public void ChangeInstructionAccordingToTheme()
    {
    }
	
	public void OnClose()
	{
        SoundManager.instance.PlayButtonClickSound();
        // Hides the current page before the panel, so that page is not still active when the panel
        // reopens on screen 0.
        instScreens[currentScreenNo].SetActive(false);
		gameObject.SetActive(false);
        SlotMachineFruit.instance.IsGameSceneactive = true;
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

	public void DisplayScreens()
	{
        SoundManager.instance.PlayButtonClickSound();
        // Hides the old screen first; when old and current are the same, the second call leaves it
        // shown.
        instScreens[oldScreenNo].SetActive(false);
		instScreens[currentScreenNo].SetActive(true);
	}
}
