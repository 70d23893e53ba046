/*
 * Loads a scene asynchronously while filling an energy bar from GLOBAL.loadProgress, a 0 to 1000
 * count shown as 0 to 1. Two coroutines write that count: a timer adds 1 every 0.02 s, and the
 * load raises it to the real progress times 1000 whenever that is higher.
 */
using UnityEngine;
using System.Collections;

public class LoaderWithProgressBar : MonoBehaviour {

	public GameObject loadGroup;
	public static LoaderWithProgressBar instance;
	void  OnEnable () {
		instance = this;
	}
	
	void  Start (){
	}
	
	
	
	void  Update (){
	}
	
	
	public void StartLoadLevel(string LevelToLoad)
	{
		GLOBAL.loadProgress = 0;
		StartCoroutine(FillProgressBar());
		StartCoroutine(LoadLevel(LevelToLoad));
		
	}

	IEnumerator LoadLevel(string LevelToLoad){
		AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(LevelToLoad);
		while (!async.isDone)
		{
			// The count only goes up: with the timer at 120 and scene progress 0.45 it jumps to
			// 450.
			if(GLOBAL.loadProgress < async.progress*1000f){
				GLOBAL.loadProgress = async.progress*1000f;
				if(GLOBAL.loadProgress > 8900){
				GLOBAL.loadProgress = 1000;
			}
			}

			loadGroup.GetComponent<_2dxFX_EnergyBar>().BarProgress = GLOBAL.loadProgress/1000f;

			Debug.Log("Loading: " + async.progress);
			yield return null; 
		}
	}
	
	IEnumerator FillProgressBar(){
		yield return new WaitForSeconds(0.02f);
		GLOBAL.loadProgress++;
		Debug.Log(GLOBAL.loadProgress);
		loadGroup.GetComponent<_2dxFX_EnergyBar>().BarProgress = GLOBAL.loadProgress/1000f;
		// Reschedules itself until the count passes 1001.
		if(GLOBAL.loadProgress<1002){
		StartCoroutine(FillProgressBar());
		}
	}

}
