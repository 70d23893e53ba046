/*
 * Pages through a set of instruction screens, showing one at a time, with next, previous and
 * Escape navigation. Each time the panel is enabled it returns to the first screen and reloads the
 * sprites from the selected theme's resources. Closing hides the panel and restores the gameplay
 * music and the game-scene flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstructionManager4 : MonoBehaviour
{
	public static InstructionManager4 instance;
	public GameObject[] instScreens;
	public GameObject nxtButton;
	public GameObject prevButton;
	private int currentScreenNo;
	private int oldScreenNo;

	public List<SpriteRenderer> InstructionSpriteList = new List<SpriteRenderer>();

	private string imgPath;

	private void OnEnable()
	{
		this.currentScreenNo = 0;
		this.oldScreenNo = 0;
		this.instScreens[0].SetActive(true);
		this.ChangeInstructionAccordingToTheme();
	}

	private void Start()
	{
		InstructionManager4.instance = this;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && base.gameObject.activeSelf)
		{
			// Escape on the first screen closes the panel; on later screens it steps back one.
			if (this.currentScreenNo <= 0)
			{
				this.OnClose();
			}
			else
			{
				this.OnPrevoius();
			}
		}
	}

	public void ChangeInstructionAccordingToTheme()
	{
		// The current sprite name picks the file, e.g. theme 2 loads Theme2/Instructions/<name>,
		// so every renderer must already hold a sprite.
		this.imgPath = "Theme" + GLOBAL.selectedTheme + "/Instructions/";
		foreach (SpriteRenderer sr in this.InstructionSpriteList)
		{
			sr.sprite = Resources.Load(this.imgPath + string.Empty + sr.sprite.name, typeof(Sprite)) as Sprite;
		}
	}

	public void OnClose()
	{
		SoundManager.instance.PlayButtonClickSound();
		this.instScreens[this.currentScreenNo].SetActive(false);
		base.gameObject.SetActive(false);
		SlotMachine4.instance.IsGameSceneactive = true;
		SoundManager.instance.PlayGamePlaySound();
	}

	public void OnNext()
	{
		// The index is not clamped, so the buttons must never step past the first or last screen.
		this.oldScreenNo = this.currentScreenNo;
		this.currentScreenNo++;
		this.DisplayScreens();
	}

	public void OnPrevoius()
	{
		this.oldScreenNo = this.currentScreenNo;
		this.currentScreenNo--;
		this.DisplayScreens();
	}

	public void DisplayScreens()
	{
		SoundManager.instance.PlayButtonClickSound();
		this.instScreens[this.oldScreenNo].SetActive(false);
		this.instScreens[this.currentScreenNo].SetActive(true);
	}
}
