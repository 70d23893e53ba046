/*
 * Pages through instruction screens with one shown at a time, and closes the panel to hand control
 * back to the slot machine. OnEnable resets to the first screen, and Escape steps back a page or
 * closes the panel from the first page.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstructionManager1 : MonoBehaviour {
	public static InstructionManager1 instance;
	public List<SpriteRenderer> InstructionSpriteList =new List<SpriteRenderer>();
	public GameObject[] instScreens;
	public GameObject nxtButton;
	public GameObject prevButton;
	
	int currentScreenNo;
	int oldScreenNo;
	string imgPath;
	void  OnEnable(){
		currentScreenNo = 0;
		oldScreenNo = 0;
		instScreens[0].SetActive(true);
	}
	
	void  Start (){
		instance = this;
	}
	
	// Update is called once per frame
	void  Update (){
		if(Input.GetKeyDown(KeyCode.Escape) && this.gameObject.activeSelf){
			// On screen 0 Escape closes the panel; on any later screen it goes back one page.
			if(currentScreenNo <= 0){
				OnClose();
			}else{
				OnPrevoius();
			}
		}
	}
	
	public void ChangeInstructionAccordingToTheme(){

	}
	
	public void  OnClose (){
		SoundManager.instance.PlayButtonClickSound();
		instScreens[currentScreenNo].SetActive(false);
		this.gameObject.SetActive(false);
		SlotMachine1.instance.IsGameSceneactive = true;

		SoundManager.instance.PlayGamePlaySound();
	}
	
	public void  OnNext (){
		// oldScreenNo is recorded before the index moves so DisplayScreens can hide the page being
		// left before showing the new one.
		oldScreenNo = currentScreenNo;
		currentScreenNo++;
		DisplayScreens();
	}
	
	public void  OnPrevoius (){
		oldScreenNo = currentScreenNo;
		currentScreenNo--;
		DisplayScreens();
	}
	
	public void  DisplayScreens (){
		SoundManager.instance.PlayButtonClickSound();
		instScreens[oldScreenNo].SetActive(false);
		instScreens[currentScreenNo].SetActive(true);
	}
}
