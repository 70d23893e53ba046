/*
 * Runs one reel. It builds a strip of symbol indices, spawns ReelObject3 instances from
 * reelObjects in strip order, and replaces each object that scrolls off the bottom with the next
 * entry. Reaching the end of the strip sets isStop, and once reelSpeed is at or below stopSpeed,
 * Update snaps the objects into place. NewReel seeds the three strips from the ph_reel tables and,
 * when the combination holds more than one value, writes it near each strip's end.
 * currentReelNumber picks which strip this reel reads, and the reel numbered 3 also raises the
 * all-stopped signal.
 */
using UnityEngine;
using System.Collections.Generic;

public class Reel3 : MonoBehaviour
{
	public Transform[] reelObjects;
	public List<GameObject> objectList = new List<GameObject>();
	public float reelSpeed;

	private Vector3 destroyPosition;
	private Vector3 initPosition;
	private float objectSpace;
	public int currentReelNumber;
	private float stopSpeed;
	private int objectNo;
	public bool isStop = false;
	
	private List<int> reelObjectIndexList;
	
	private int[] new_reel1;
	private int[] new_reel2;
	private int[] new_reel3;
	
	
	private int reelPoz_1;
	private int reelPoz_2;
	private int reelPoz_3;
	
	/// <summary>
	/// Holds the same array as GLOBAL.win_combo, so the theme 5 remapping that ReplWinCombo does in
	/// place also shows through it.
	/// </summary>
	int[] win_comb;
	void Awake ()
	{
		objectSpace = 4f;
		stopSpeed = 5f;
		reelPoz_1 = 0;
		reelPoz_2 = 0;
		reelPoz_3 = 0;
	}
	
	void InitVariables()
	{
		objectSpace = 4f;
		stopSpeed = 5f;
		
		reelPoz_1 = 0;
		reelPoz_2 = 0;
		reelPoz_3 = 0;
		NewReel();
		initPosition = transform.position;
		// With objectSpace 4, objects spawn 4 units above the reel's origin and are removed once
		// they fall more than 12 units below it.
		initPosition.y += objectSpace;
		initPosition.z = transform.position.z;
		
		destroyPosition = transform.position;
		destroyPosition.y -= (objectSpace * 3.0f);
	}
	
	void Update ()
	{
		// Snaps only after the strip is spent and the speed has dropped, then clears isStop so
		// this runs once per stop.
		if (reelSpeed <= stopSpeed && isStop)
		{
			
			AdjustReelObjectPosition();
			SoundManager.instance.PlayStopReelSound();
			isStop = false;
		}
	}
	public void InitializeObjects()
	{
		InitVariables();
		Vector3 objectPosition = initPosition;
		
		// Four objects, one objectSpace apart, fill the reel at rest and use up the first four
		// strip entries.
		for (int i = 0; i < 4; i++)
		{
			CreateObject(objectPosition, false);
			objectPosition.y -= objectSpace;
		}
	}
	public void GenerateObjectWhenDestroyObject(GameObject obj)
	{
			objectList.Remove(obj);
			CreateObject(initPosition, true);
	}
	
	void CreateObject(Vector3 objPosition, bool isMoving)
	{
		objectNo = getNextReelNum();
		GameObject reelObj;
		
		reelObj = Instantiate(reelObjects[objectNo].gameObject, objPosition, Quaternion.identity);
		
		reelObj.transform.parent = transform;
		if (isMoving)
		{
			tempSprite = reelObj.GetComponent<SpriteRenderer>().sprite;
		}
		else
		{
			tempSprite = reelObj.GetComponent<SpriteRenderer>().sprite;
		}
		
		
		


		reelObj.GetComponent<SpriteRenderer>().sprite = tempSprite;
		reelObj.transform.GetComponent<ReelObject3>().isSpin = isMoving;
		reelObj.transform.GetComponent<ReelObject3>().objectSpeed = reelSpeed;
		reelObj.transform.GetComponent<ReelObject3>().objectType = objectNo;
		reelObj.transform.GetComponent<ReelObject3>().objDestroyPosition = destroyPosition;
		
		objectList.Add(reelObj);
	}
	
	
	/// <summary>
	/// Returns true if any live object on the reel has the given type.
	/// </summary>
	bool IsReelContainsPower(int objectNo)
	{
		foreach (GameObject obj in objectList)
		{
			if (obj.GetComponent<ReelObject3>().objectType == objectNo)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void SpinReel()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).transform.GetComponent<ReelObject3>().objectSpeed = reelSpeed;
			transform.GetChild(i).transform.GetComponent<ReelObject3>().isSpin = true;
		}
	}
	
	
	public void StopReel()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			// Pushes the current reelSpeed to every child without changing isSpin.
			transform.GetChild(i).transform.GetComponent<ReelObject3>().objectSpeed = reelSpeed;
		}
	}
	
	
	void AdjustReelObjectPosition()
	{
		Vector3 pos = initPosition;
		pos.z = transform.position.z;
		// Stacks the objects in list order, upward from the lowest slot, which is 8 units below
		// the origin when objectSpace is 4.
		pos.y -= (objectSpace * 3); 
		
		foreach (GameObject obj in objectList)
		{
			tempSprite = obj.GetComponent<SpriteRenderer>().sprite;
			obj.GetComponent<SpriteRenderer>().sprite = tempSprite;
			obj.transform.position = pos;
			obj.transform.GetComponent<ReelObject3>().isSpin = false;
			pos.y += objectSpace;
		}
	}
	
	
	int[] ph_reel1 = {1, 4, 1, 2, 1, 6, 1, 3, 1, 2, 1, 5, 1, 2, 1, 6, 1, 4, 1, 3, 1, 5};
	int[] ph_reel2 = {1, 2, 1, 4, 1, 3, 1, 2, 1, 6, 1, 3, 1, 4, 1, 2, 1, 5, 1, 3, 1, 5};
	int[] ph_reel3 = {1, 2, 1, 4, 1, 0, 1, 2, 1, 6, 1, 3, 1, 4, 1, 2, 1, 5, 1, 3, 1, 5};
	
	
	private	int[]	ph_reel3_for_win	= {	2	,	4	,	0	,	2	,	6	,	3	,	4	,	2	,	5	,	3	,	5	,	2	,	4	,	0	,	2	,	6	,	3	,	4	,	2	,	5	,	3	,	5	};
	
	int[] ph_reel1_5 =  {5, 1, 8, 1, 6, 1, 15, 1, 7, 1, 3, 1, 5, 1, 12, 1, 2, 1, 6, 1, 10, 1};
	int[] ph_reel2_5 =  {6, 1, 15, 1, 7, 1, 8, 1, 5, 1, 9, 1, 2, 1, 7, 1, 11, 1, 5, 1, 4, 1};	
	int[] ph_reel3_5 =  {8, 1, 3, 1, 5, 1, 10, 1, 7, 1, 2, 1, 7, 1, 13, 1, 14, 1, 6, 1, 4, 1};
	/// <summary>
	/// Result length is countPozition + 22 × repeats, e.g. 20 + 110 = 130 for repeats 5, so this reel runs
	/// longer before it stops. With repeats 0 only the random part is returned.
	/// </summary>
	public	int[]	InitArr(	int[]	reel, int countPozition, int repeats )
	{
		int[]	strip	= new int	[countPozition]	;
		// Reads the table cyclically from a random start; for example, a start of 20 in a 22-entry
		// table takes entries 20, 21, 0, 1 and onward.
		int start	= UnityEngine.Random.Range(0, reel. Length	)	;
		for ( int n = 0; n < countPozition; n++ )
		{
			strip[n]	= reel[start]	;
			start++;
			if ( start == reel. Length )
			{
				start	= 0;
			}
		}
		
		int[]	new_part	= new	int	[ph_reel3_for_win. Length * repeats ]	;
		for ( int n =	0	; n < new_part. Length; n++	)
		{
			new_part[n]	= ph_reel3_for_win[n%(ph_reel3_for_win. Length)]	;
		}
		
		int[]	newArr	= new	int	[	strip.Length	+	new_part.Length	]	;
		// The first pass copies strip and the repeated ph_reel3_for_win tail into newArr; later
		// passes copy newArr onto itself and add nothing.
		for ( int n =	0	; n < repeats; n++	)
		{
			for ( int j	= 0; j < strip. Length; j++	)
			{
				newArr[j]	= strip[j]	;
			}	
			
			for ( int j = strip. Length; j < newArr. Length; j++	)
			{
				newArr	[ j ]	= new_part[j-strip.Length]	;
			}
			strip = newArr;
		}
		return strip;
	}
	public	int[]	InitArr(	int[]	reel, int countPozition )
	{
		int[]	strip	= new int	[countPozition]	;
		int start	= UnityEngine.Random.Range(0, reel. Length	)	;
		for ( int n = 0; n < countPozition; n++ )
		{
			strip[n]	= reel[start]	;
			start++;
			if ( start == reel. Length )
			{
				start	= 0;
			}
		}
		return strip;
	}
	public void NewReel()
	{
		win_comb = GLOBAL.win_combo;
		if(GLOBAL.selectedTheme == 5)
			ReplWinCombo();
		
		// Reel 1 gets 12 entries, reel 2 gets 16 and reel 3 gets 20, so at equal rates reel 1 uses
		// up its strip first and reel 3 last.
		new_reel1 = InitArr ( ph_reel1, 12	)	;
		new_reel2 = InitArr ( ph_reel2, 16	)	;
		if(GLOBAL.win_combo.Length > 1)
		{
			// Theme 1 with a current win lengthens reel 3 by 110 entries.
			if(GLOBAL.CurrentWin > 0 && GLOBAL.selectedTheme == 1)
				new_reel3 = InitArr ( ph_reel3, 20	, 5	)	;
			else
				new_reel3 = InitArr ( ph_reel3, 20	)	;
		}
		else
		{
			new_reel3 = InitArr ( ph_reel3, 20	)	;
		}
		if (win_comb.Length > 1)
		{
			AddWinCombo();
		}
	}
	
	public int getNextReelNum()
	{
		int reelNum = 0;
		switch (currentReelNumber)
		{
		case 1:
			reelNum = new_reel1[reelPoz_1];
			
			reelPoz_1 += 1;
			// Resetting to 0 lets the reel keep spawning objects while it slows down.
			if (reelPoz_1 >= new_reel1.Length)
			{
				isStop = true;
					reelPoz_1 = 0;
			}
			break;
		case 2:
			reelNum = new_reel2[reelPoz_2];
			reelPoz_2 += 1;
			if (reelPoz_2 >= new_reel2.Length)
			{
				isStop = true;
					reelPoz_2 = 0;
			}
			break;
		case 3:
			reelNum = new_reel3[reelPoz_3];
			{				
				reelPoz_3 += 1;
				{
					if (reelPoz_3 >= new_reel3.Length)
					{
						isStop = true;
						SoundManager.instance.StopRollingSound();
						reelPoz_3 = 0;
						// Reel 3's strip is the longest, so reaching its end is treated as every
						// reel having stopped.
						GLOBAL.AllStopFlag = true;
						SlotMachine3.instance.StartAfterStop();
					}
				}
			}
			break;
		
		}
		
		return reelNum;
	}
	
	public void AddWinCombo()
	{
		for(int i=0; i<3; i++)
		{
			// Win values 0 to 2 go to reel 1, 3 to 5 to reel 2 and 6 to 8 to reel 3, so win_comb
			// needs at least nine entries. On a 12-entry strip they land at indices 8, 9 and 10.
			new_reel1[new_reel1.Length-4+i] = win_comb[i];
		}
		
		for(int i=0; i<3; i++)
		{
			new_reel2[new_reel2.Length-4+i] = win_comb[i+3];
		}
		
		for(int i=0; i<3; i++)
		{
			new_reel3[new_reel3.Length-4+i] = win_comb[i+6];
		}
		// The final entry of each strip is set to 1, one slot after the combination.
		new_reel1[new_reel1.Length-1] = 1;
		new_reel2[new_reel2.Length-1] = 1;
		new_reel3[new_reel3.Length-1] = 1;
	}
	
	private Sprite tempSprite;

	private void ReplWinCombo()
	{
		for(int i = 0; i < GLOBAL.win_combo.Length; i++)
		{
			// Listed codes are rewritten in place, and every other value is left as it is.
			switch(GLOBAL.win_combo[i])
			{
				case 41: GLOBAL.win_combo[i] = 9;
						break;
				case 43: GLOBAL.win_combo[i] = 10;
						break;
				case 32: GLOBAL.win_combo[i] = 11;
						break;
				case 33: GLOBAL.win_combo[i] = 12;
						break;
				case 31: GLOBAL.win_combo[i] = 13;
						break;
				case 22: GLOBAL.win_combo[i] = 14;
						break;
				case 23: GLOBAL.win_combo[i] = 15;
						break;
				default: break;
			}
		}
	}
	
}
