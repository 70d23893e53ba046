/*
 * Runs one reel of the slot machine. It builds a symbol strip for each spin, spawns symbol objects
 * from reelObjects at the top of the reel, and replaces each object that ReelObject4 reports as
 * fallen past the bottom with the next strip entry. Reaching the end of the strip sets isStop;
 * Update then snaps the objects into rows once reelSpeed is at or below stopSpeed. At the third
 * reel's strip end it also sets GLOBAL.AllStopFlag and calls SlotMachine4.StartAfterStop. A
 * combination from GLOBAL.win_combo is written just before each strip's end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Reel4 : MonoBehaviour
{
	public List<GameObject> objectList = new List<GameObject>();

	public Transform[] reelObjects;

	public float reelSpeed;

	/// <summary>
	/// Must be 1, 2 or 3; any other value makes getNextReelNum return 0 without advancing or
	/// stopping.
	/// </summary>
	public int currentReelNumber;

	public bool isStop;

	private Vector3 destroyPosition;

	private Vector3 initPosition;

	private float objectSpace;

	private float stopSpeed;

	private int objectNo;

	private List<int> reelObjectIndexList;

	/// <summary>
	/// Each base strip holds 22 symbol indexes, and NewReel samples a random run from it.
	/// </summary>
	private int[] ph_reel1 = new int[]
	{
		1,
		4,
		1,
		2,
		1,
		6,
		1,
		3,
		1,
		2,
		1,
		5,
		1,
		2,
		1,
		6,
		1,
		4,
		1,
		3,
		1,
		5
	};

	private int[] ph_reel2 = new int[]
	{
		1,
		2,
		1,
		4,
		1,
		3,
		1,
		2,
		1,
		6,
		1,
		3,
		1,
		4,
		1,
		2,
		1,
		5,
		1,
		3,
		1,
		5
	};

	private int[] ph_reel3 = new int[]
	{
		1,
		2,
		1,
		4,
		1,
		0,
		1,
		2,
		1,
		6,
		1,
		3,
		1,
		4,
		1,
		2,
		1,
		5,
		1,
		3,
		1,
		5
	};

	private int[] ph_reel3_for_win = new int[]
	{
		2,
		4,
		0,
		2,
		6,
		3,
		4,
		2,
		5,
		3,
		5,
		2,
		4,
		0,
		2,
		6,
		3,
		4,
		2,
		5,
		3,
		5
	};

	private int[] new_reel1;

	private int[] new_reel2;

	private int[] new_reel3;

	private int reelPoz_1;

	private int reelPoz_2;

	private int reelPoz_3;

	private int[] win_comb;

	private Sprite tempSprite;

	private void Awake()
	{
		this.objectSpace = 4f;
		this.stopSpeed = 5f;
		this.reelPoz_1 = 0;
		this.reelPoz_2 = 0;
		this.reelPoz_3 = 0;
	}

	private void InitVariables()
	{
		this.objectSpace = 4f;
		this.stopSpeed = 5f;
		this.reelPoz_1 = 0;
		this.reelPoz_2 = 0;
		this.reelPoz_3 = 0;
		this.NewReel();
		this.initPosition = base.transform.position;
		// With objectSpace 4, objects spawn 4 units above the reel and are destroyed once they
		// fall more than 12 units below it.
		this.initPosition.y = this.initPosition.y + this.objectSpace;
		this.initPosition.z = base.transform.position.z;
		this.destroyPosition = base.transform.position;
		this.destroyPosition.y = this.destroyPosition.y - this.objectSpace * 3f;
	}

	private void Update()
	{
		// isStop is set by getNextReelNum at the strip end, but snapping waits until reelSpeed is
		// at or below stopSpeed (5).
		if (this.reelSpeed <= this.stopSpeed && this.isStop)
		{
			this.AdjustReelObjectPosition();
			SoundManager.instance.PlayStopReelSound();
			this.isStop = false;
		}
	}

	public void InitializeObjects()
	{
		// NewReel runs first, so the four starting objects already use up the first four strip
		// entries.
		this.InitVariables();
		Vector3 objectPosition = this.initPosition;
		for (int i = 0; i < 4; i++)
		{
			this.CreateObject(objectPosition, false);
			objectPosition.y -= this.objectSpace;
		}
	}

	public void GenerateObjectWhenDestroyObject(GameObject obj)
	{
		this.objectList.Remove(obj);
		this.CreateObject(this.initPosition, true);
	}

	private void CreateObject(Vector3 objPosition, bool isMoving)
	{
		this.objectNo = this.getNextReelNum();
		// Strip values are indexes into reelObjects, so every value, including remapped combo
		// values, must fit within its length.
		GameObject reelObj = UnityEngine.Object.Instantiate(this.reelObjects[this.objectNo].gameObject, objPosition, Quaternion.identity);
		reelObj.transform.parent = base.transform;
		if (isMoving)
		{
			this.tempSprite = reelObj.GetComponent<SpriteRenderer>().sprite;
		}
		else
		{
			this.tempSprite = reelObj.GetComponent<SpriteRenderer>().sprite;
		}
		reelObj.GetComponent<SpriteRenderer>().sprite = this.tempSprite;
		reelObj.transform.GetComponent<ReelObject4>().isSpin = isMoving;
		// Each object takes the reel's speed at spawn time; later changes reach existing objects
		// only through SpinReel or StopReel.
		reelObj.transform.GetComponent<ReelObject4>().objectSpeed = this.reelSpeed;
		reelObj.transform.GetComponent<ReelObject4>().objectType = this.objectNo;
		reelObj.transform.GetComponent<ReelObject4>().objDestroyPosition = this.destroyPosition;
		this.objectList.Add(reelObj);
	}

	private bool IsReelContainsPower(int objectNo)
	{
		foreach (GameObject obj in this.objectList)
		{
			if (obj.GetComponent<ReelObject4>().objectType == objectNo)
			{
				return true;
			}
		}
		return false;
	}

	public void SpinReel()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).transform.GetComponent<ReelObject4>().objectSpeed = this.reelSpeed;
			base.transform.GetChild(i).transform.GetComponent<ReelObject4>().isSpin = true;
		}
	}

	public void StopReel()
	{
		// Only pushes the current reelSpeed to the children; they keep moving until Update snaps
		// them.
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).transform.GetComponent<ReelObject4>().objectSpeed = this.reelSpeed;
		}
	}

	private void AdjustReelObjectPosition()
	{
		// Rows start 8 units below the reel (4 up, then 12 down) and rise 4 units per object in
		// list order.
		Vector3 pos = this.initPosition;
		pos.z = base.transform.position.z;
		pos.y = pos.y - this.objectSpace * 3f;
		foreach (GameObject obj in this.objectList)
		{
			this.tempSprite = obj.GetComponent<SpriteRenderer>().sprite;
			obj.GetComponent<SpriteRenderer>().sprite = this.tempSprite;
			obj.transform.position = pos;
			obj.transform.GetComponent<ReelObject4>().isSpin = false;
			pos.y += this.objectSpace;
		}
	}

	public int[] InitArr(int[] reel, int countPozition, int repeats)
	{
		int[] strip = new int[countPozition];
		int start = UnityEngine.Random.Range(0, reel.Length);
		for (int i = 0; i < countPozition; i++)
		{
			strip[i] = reel[start];
			start++;
			if (start == reel.Length)
			{
				start = 0;
			}
		}
		// The result is followed by repeats copies of ph_reel3_for_win, giving countPozition + 22
		// × repeats entries.
		int[] new_part = new int[this.ph_reel3_for_win.Length * repeats];
		for (int j = 0; j < new_part.Length; j++)
		{
			new_part[j] = this.ph_reel3_for_win[j % this.ph_reel3_for_win.Length];
		}
		int[] newArr = new int[strip.Length + new_part.Length];
		for (int j = 0; j < repeats; j++)
		{
			for (int i = 0; i < strip.Length; i++)
			{
				newArr[i] = strip[i];
			}
			for (int i = strip.Length; i < newArr.Length; i++)
			{
				newArr[i] = new_part[i - strip.Length];
			}
			strip = newArr;
		}
		return strip;
	}

	public int[] InitArr(int[] reel, int countPozition)
	{
		int[] strip = new int[countPozition];
		// Example: with a 22-entry reel, countPozition 12 and start 18, it takes entries 18 to 21
		// and then wraps to entries 0 through 7.
		int start = UnityEngine.Random.Range(0, reel.Length);
		for (int i = 0; i < countPozition; i++)
		{
			strip[i] = reel[start];
			start++;
			if (start == reel.Length)
			{
				start = 0;
			}
		}
		return strip;
	}

	public void NewReel()
	{
		// win_comb shares GLOBAL.win_combo's array, so the theme 5 remap below changes both.
		this.win_comb = GLOBAL.win_combo;
		if (GLOBAL.selectedTheme == 5)
		{
			this.ReplWinCombo();
		}
		// Strip lengths of 12, 16 and 20 make each later reel run more symbols before it stops.
		this.new_reel1 = this.InitArr(this.ph_reel1, 12);
		this.new_reel2 = this.InitArr(this.ph_reel2, 16);
		this.new_reel3 = this.InitArr(this.ph_reel3, 20);
		// The combo needs at least nine entries, three for each reel, for AddWinCombo.
		if (this.win_comb.Length > 1)
		{
			this.AddWinCombo();
		}
	}

	public int getNextReelNum()
	{
		int reelNum = 0;
		switch (this.currentReelNumber)
		{
		case 1:
			reelNum = this.new_reel1[this.reelPoz_1];
			this.reelPoz_1++;
			if (this.reelPoz_1 >= this.new_reel1.Length)
			{
				// The position resets to 0, so a later spin reuses the strip until NewReel
				// rebuilds it.
				this.isStop = true;
				this.reelPoz_1 = 0;
			}
			break;
		case 2:
			reelNum = this.new_reel2[this.reelPoz_2];
			this.reelPoz_2++;
			if (this.reelPoz_2 >= this.new_reel2.Length)
			{
				this.isStop = true;
				this.reelPoz_2 = 0;
			}
			break;
		case 3:
			reelNum = this.new_reel3[this.reelPoz_3];
			this.reelPoz_3++;
			if (this.reelPoz_3 >= this.new_reel3.Length)
			{
				this.isStop = true;
				SoundManager.instance.StopRollingSound();
				this.reelPoz_3 = 0;
				GLOBAL.AllStopFlag = true;
				SlotMachine4.instance.StartAfterStop();
			}
			break;
		}
		return reelNum;
	}

	/// <summary>
	/// Adds Win Combo
	/// </summary>
	public void AddWinCombo()
	{
		for (int i = 0; i < 3; i++)
		{
			// For reel 1 with length 12, entries 8, 9 and 10 take combo entries 0 to 2, and entry
			// 11 is then forced to 1.
			this.new_reel1[this.new_reel1.Length - 4 + i] = this.win_comb[i];
		}
		for (int i = 0; i < 3; i++)
		{
			this.new_reel2[this.new_reel2.Length - 4 + i] = this.win_comb[i + 3];
		}
		for (int i = 0; i < 3; i++)
		{
			this.new_reel3[this.new_reel3.Length - 4 + i] = this.win_comb[i + 6];
		}
		this.new_reel1[this.new_reel1.Length - 1] = 1;
		this.new_reel2[this.new_reel2.Length - 1] = 1;
		this.new_reel3[this.new_reel3.Length - 1] = 1;
	}

	private void ReplWinCombo()
	{
		// Codes outside the listed cases are kept; the results 9 to 15 match no case, so a
		// repeated call changes nothing.
		for (int i = 0; i < GLOBAL.win_combo.Length; i++)
		{
			switch (GLOBAL.win_combo[i])
			{
			case 41:
				GLOBAL.win_combo[i] = 9;
				break;
			case 43:
				GLOBAL.win_combo[i] = 10;
				break;
			case 32:
				GLOBAL.win_combo[i] = 11;
				break;
			case 33:
				GLOBAL.win_combo[i] = 12;
				break;
			case 31:
				GLOBAL.win_combo[i] = 13;
				break;
			case 22:
				GLOBAL.win_combo[i] = 14;
				break;
			case 23:
				GLOBAL.win_combo[i] = 15;
				break;
			}
		}
	}
}
