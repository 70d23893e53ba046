/*
 * Counts GLOBAL.timer down once a second to zero, showing it as hours, minutes and seconds, with
 * GLOBAL.isTournamentTimerConting set while counting.
 */
using UnityEngine;
using System.Collections;

public class TournametTimeCounter : MonoBehaviour {

	private static TournametTimeCounter instance;
	public tk2dTextMesh timerText;

	public static TournametTimeCounter Instance{
		get{return instance;}
	}

	void Awake(){
		instance = this;
	}

	public void StartTimer(){
		StartCoroutine(CountDown());
	}

	IEnumerator CountDown(){
		GLOBAL.isTournamentTimerConting = true;
		while(GLOBAL.timer > 0){
			ShowTime();
			yield return new WaitForSeconds(1f);
			GLOBAL.timer--;
		}
		ShowTime();
		GLOBAL.isTournamentTimerConting = false;
	}

	void ShowTime(){
		int t = GLOBAL.timer;
		// Hours are not padded: 3725 seconds shows 1:02:05.
		timerText.text = (t / 3600) + ":" + (t / 60 % 60).ToString("d2") + ":" + (t % 60).ToString("d2");
	}
}
