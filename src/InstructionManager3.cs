/*
 * Shows a sequence of instruction screens one at a time and swaps their sprites for the selected
 * theme each time the object is enabled. OnNext and OnPrevoius move the index, and DisplayScreens
 * hides the old screen and shows the new one. Escape steps back a screen, or closes from the first
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstructionManager3 : MonoBehaviour
{
	public List<SpriteRenderer> InstructionSpriteList = new List<SpriteRenderer>();
	
	public static InstructionManager3 instance;
	
	public GameObject[] instScreens;
	public GameObject nxtButton;
	public GameObject prevButton;
	
	int currentScreenNo;
	int oldScreenNo;
	
	string imgPath;
	
	
	void OnEnable()
	{
		currentScreenNo = 0;
		oldScreenNo = 0;
		// Every opening restarts at the first screen.
		instScreens[0].SetActive(true);
		ChangeInstructionAccordingToTheme();
	}
	
	void Start ()
	{
		instance = this;
	}
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf)
		{
			if(currentScreenNo <= 0)
				OnClose();
			else
				OnPrevoius();
		}
	}
	
	public void ChangeInstructionAccordingToTheme()
	{
		imgPath = "Theme"+GLOBAL.selectedTheme+"/Instructions/";
		foreach(SpriteRenderer sr in InstructionSpriteList)
		{
			// Reloads each sprite by its current name from Resources under
			// Theme{selectedTheme}/Instructions/; for example, theme 2 reads from
			// Theme2/Instructions/.
			sr.sprite = Resources.Load(imgPath+""+sr.sprite.name, typeof(Sprite)) as Sprite;
		}
	}
	
	public void OnClose()
	{
		SoundManager.instance.PlayButtonClickSound();
		instScreens[currentScreenNo].SetActive(false);
		gameObject.SetActive(false);
		SlotMachine3.instance.IsGameSceneactive = true;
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
		// Relies on oldScreenNo being recorded before currentScreenNo changes, as OnNext and
		// OnPrevoius do.
		instScreens[oldScreenNo].SetActive(false);
		instScreens[currentScreenNo].SetActive(true);
	}
}
