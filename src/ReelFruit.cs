/*
 * Builds and runs one reel column. NewReel makes a symbol sequence for each of the three reel
 * numbers from fixed strips, starting at a random point, and writes the combination from
 * GLOBAL.win_combo near the end of each sequence. getNextReelNum hands out the next symbol for
 * this reel's currentReelNumber. Child ReelObjectFruit sprites fall, and each one that passes
 * destroyPosition is replaced at the top through GenerateObjectWhenDestroyObject, which draws the
 * next symbol. When a sequence runs out, isStop is set, and Update snaps the objects into rows
 * once reelSpeed is at or below stopSpeed. Reel 2 finishing can slow reel 3 for a longer run, and
 * reel 3 finishing ends the spin.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReelFruit : MonoBehaviour
{
    /// <summary>
    /// Two prefab arrays indexed by symbol number: the blurred one is used while spinning and is
    /// matched back by clone name when the reel stops.
    /// </summary>
    public Transform[] reelObjects;
    public Transform[] reelObjects_withBlur; 
    public float reelSpeed;
    public int currentReelNumber;
    public bool isStop;
    public List<GameObject> objectList = new List<GameObject>();
    private Vector3 destroyPosition;
    private Vector3 initPosition;
    private float objectSpace;
    private float stopSpeed;
    private int objectNo;
    public bool MovingThirdReel;
    private string imgPath;
    private string blurImgPath;

	/// <summary>
	/// Strips read circularly by InitArr; each value is used as an index into the prefab arrays.
	/// </summary>
	private int[] ph_reel1 = {1, 4,1, 2, 1, 6, 1, 3, 1,2,1,5, 1, 2, 1 , 6, 1, 4, 1, 3, 1,5};
	private int[] ph_reel2     = {1, 2, 1, 4, 1, 3, 1, 2, 1, 6, 1, 3, 1, 4, 1, 2, 1, 5, 1, 3, 1, 5};
	private int[] ph_reel3     = {1, 2, 1, 4, 1, 0, 1, 2, 1, 6, 1, 3, 1, 4, 1, 2, 1, 5, 1, 3, 1, 5};

	/// <summary>
	/// Appended to reel 3's sequence only on the extended run chosen in NewReel.
	/// </summary>
	private int[] ph_reel3_for_win     = {2,4,0,2,6,3,4,2,5,3,5,2,4,0,2,6,3,4,2,5,3,5,2,4,0,2,6,3,4,2,5,3,5,2,4,0,2,6,3,4,2,5,3,5};

    private int[] new_reel1;
    private int[] new_reel2;
    private int[] new_reel3;

    private int reelPoz_1;
    private int reelPoz_2;
    private int reelPoz_3;
	
    private int[] win_comb; 

    List<int> reelObjectIndexList;
    Sprite tempSprite;

	void Awake()
	{
		// Objects sit 4 units apart, and a reel stops once reelSpeed is 5 or lower.
		objectSpace = 4.0f;
		stopSpeed = 5.0f;
        reelPoz_1 = 0;
        reelPoz_2 = 0;
        reelPoz_3 = 0;
	}

    /// <summary>
    /// Iniatializing variable for reel
    /// </summary>
	void InitVariables()
	{
        objectSpace = 4.0f;
        stopSpeed = 5.0f;
        reelPoz_1 = 0;
        reelPoz_2 = 0;
        reelPoz_3 = 0;
        NewReel();
        // The spawn point is one slot above the reel and objects are removed three slots below it;
        // with the reel at y 0 that is 4 and -12.
        initPosition = this.transform.position;
		initPosition.y += objectSpace;
		initPosition.z = this.transform.position.z;
		destroyPosition = this.transform.position;
		destroyPosition.y -= (objectSpace*3);
	}

	void Update()
	{
		// Runs once per stop: isStop is cleared after snapping, so the sound plays only once.
		if(reelSpeed <= stopSpeed && isStop)
		{
			AdjustReelObjectPosition();
            SoundManager.instance.PlayStopReelSound();
			isStop = false;
		}
	}

    /// <summary>
    /// initializing all the reel object on start of game
    /// </summary>
	public void InitializeObjects()
	{
        InitVariables();
        Vector3 pos = initPosition;
		// Places four still objects downward from the spawn point; with the reel at y 0 they sit
		// at 4, 0, -4 and -8.
		for(int i=0 ; i < 4 ; i++)
		{
			CreateObject(pos , false);
			pos.y -= objectSpace;
		}
	}

    /// <summary>
    /// generating new reel objects at start point
    /// </summary>
    /// <param name="obj">
    /// it contain object which we need to remove from list
    /// </param>
	public void GenerateObjectWhenDestroyObject(GameObject obj)
	{
		// Removing before spawning keeps objectList the same length, since each replacement takes
		// one object's place.
		objectList.Remove(obj);
		// The replacement uses the blurred prefab and the current reelSpeed, and drawing its
		// symbol may set isStop when the sequence ends.
		CreateObject(initPosition,true);
	}

	private void CreateObject(Vector3 objPosition, bool isMoving)
	{
        objectNo = getNextReelNum();

        GameObject tempObj = null;
		if(isMoving)
		{
            tempObj = Instantiate(reelObjects_withBlur[objectNo].gameObject, objPosition, Quaternion.identity);
            tempObj.transform.parent = transform;
            tempSprite = tempObj.GetComponent<SpriteRenderer>().sprite;
		}
		else
		{
            tempObj = Instantiate(reelObjects[objectNo].gameObject, objPosition, Quaternion.identity);
            tempObj.transform.parent = transform;
            // Still objects come from the sharp prefab with the blur component turned off.
            tempObj.GetComponent<_2dxFX_Blur>().enabled = false;
            tempSprite = tempObj.GetComponent<SpriteRenderer>().sprite;
		}

        tempObj.GetComponent<SpriteRenderer>().sprite = tempSprite;
        tempObj.transform.GetComponent<ReelObjectFruit>().isSpin = isMoving;
        tempObj.transform.GetComponent<ReelObjectFruit>().objectSpeed = reelSpeed;
        tempObj.transform.GetComponent<ReelObjectFruit>().objectType = objectNo;
        tempObj.transform.GetComponent<ReelObjectFruit>().objDestroyPosition = destroyPosition;
        objectList.Add(tempObj);
    }

	private bool IsReelContainsPower(int objectNo)
	{
		foreach(GameObject obj in objectList)
		{
			if(obj.GetComponent<ReelObjectFruit>().objectType == objectNo)
			{
				return true;
			}
		}
		return false;
	}

	public void SpinReel()
	{
		// Copies the current reelSpeed to every child, so reelSpeed has to be set before the call.
		for(int i=0 ; i < transform.childCount ; i++)
		{
			transform.GetChild(i).transform.GetComponent<ReelObjectFruit>().objectSpeed = reelSpeed;
			transform.GetChild(i).transform.GetComponent<ReelObjectFruit>().isSpin = true;
		}
	}

	public void StopReel()
	{
		// Only passes the current speed to the children and leaves isSpin alone; the actual stop
		// happens in Update.
		for(int i=0 ; i < transform.childCount ; i++)
		{
			transform.GetChild(i).transform.GetComponent<ReelObjectFruit>().objectSpeed = reelSpeed;
		}
    }


	private void AdjustReelObjectPosition()
	{
		Vector3 pos = initPosition;
		pos.z = this.transform.position.z;
		// Lays objects out upward from three slots below the spawn point; objects are removed from
		// the front and added at the end, so with the reel at y 0 the list order maps to -8, -4, 0
		// and 4.
		pos.y -= (objectSpace*3);
		foreach(GameObject obj in objectList)
		{
            for(int i =0; i < reelObjects_withBlur.Length;i++)
            {
                // Finds the blurred prefab this clone came from by its "(Clone)" name and swaps in
                // the sharp sprite at the same index; when no name matches, the previous
                // tempSprite is kept.
                if (obj.name == reelObjects_withBlur[i].name + "(Clone)")
                {
                    tempSprite = reelObjects[i].GetComponent<SpriteRenderer>().sprite;
                }
            }
			obj.GetComponent<SpriteRenderer>().sprite = tempSprite;
			obj.transform.position = pos;
			obj.transform.GetComponent<ReelObjectFruit>().isSpin = false;
            obj.GetComponent<_2dxFX_Blur>().enabled = false;
			pos.y += objectSpace;
		}
	}


	/// <summary>
	/// Takes countPozition symbols going round from a random start, then adds repeats copies of the win
	/// strip.
	/// </summary>
	public int[] InitArr( int [] reel,int countPozition, int repeats)
	{
		int[] dest = new int[countPozition];
		
		// The integer Random.Range leaves out its upper bound, so the start can be any index of
		// the strip.
		int startPosition = Random.Range(0, reel.Length);
		
		for (int i=0; i<countPozition; i++)
		{
			dest[i] = reel[startPosition];
			startPosition +=1;
			
			// Wraps around the strip: with 22 entries and a start of 20, four reads take positions
			// 20, 21, 0 and 1.
			if (startPosition == reel.Length)
				startPosition = 0;
		}

        // Holds repeats copies of the win strip; 44 entries times 2 gives 88.
        int[] dest2 = new int[ph_reel3_for_win.Length * repeats];
        for (int i = 0; i < dest2.Length; i++)
        {
            dest2[i] = ph_reel3_for_win[i % ph_reel3_for_win.Length];
        }

        int[] merged = new int[dest.Length + dest2.Length];
        // Each pass of this loop fills the same merged array, so the result holds dest plus one
        // block of repeats strips, for example 16 + 44×2 = 104 symbols.
        for (int j = 0; j < repeats; j++)
        {
            for (int i = 0; i < dest.Length; i++)
                merged[i] = dest[i];
            for (int i = dest.Length; i < merged.Length; i++)
                merged[i] = dest2[i - dest.Length];
            dest = merged;
        }
        return dest;
	}

    /// <summary>
    /// The same circular read as above, with no block appended.
    /// </summary>
    public int[] InitArr(int[] reel, int countPozition)
    {
        int[] dest = new int[countPozition];

        int startPosition = Random.Range(0, reel.Length);

        for (int i = 0; i < countPozition; i++)
        {
            dest[i] = reel[startPosition];
            startPosition += 1;

            if (startPosition == reel.Length)
                startPosition = 0;
        }
        return dest;

    }

    /// <summary>
    /// Making new reel for spinning
    /// </summary>
    public void NewReel()
    {
        // win_comb refers to the same array as GLOBAL.win_combo.
        win_comb = GLOBAL.win_combo;

        // Sequence lengths set how long each reel runs: 12 draws for reel 1, 16 for reel 2, and 20
        // for reel 3, or 104 on the extended run.
        new_reel1 = InitArr(ph_reel1, 12);
        new_reel2 = InitArr(ph_reel2, 16);

        // The extended run needs theme 1 and win_combo entries 1 and 4 above 1; getNextReelNum
        // repeats the same test to start the reel 3 effects.
        if (GLOBAL.win_combo.Length>0 && GLOBAL.win_combo[1] > 1  && GLOBAL.win_combo[4] > 1 && GLOBAL.selectedTheme ==1 )
        {
           new_reel3 = InitArr(ph_reel3,16,2);
        }
        else
        {
            new_reel3 = InitArr(ph_reel3,20);
        }
        
        // A combination is written only when win_combo has more than one entry; AddWinCombo reads
        // indexes 0 to 8, so a combination needs nine entries.
        if(win_comb.Length >1 ){
			AddWinCombo();
		}
  }

	public int getNextReelNum(){
		int reelNum = 0 ;

		// Handles only reel numbers 1 to 3; any other returns symbol 0 and moves nothing forward.
		switch(currentReelNumber){

		case 1 : 
			reelNum = new_reel1[reelPoz_1];

			      
                reelPoz_1++;
                // When the sequence runs out, the reel flags isStop and resets its position to 0
                // for the next sequence.
                if (reelPoz_1 >= new_reel1.Length){
                    isStop = true;
                    reelPoz_1 = 0;
                }
                                
			break;

		case 2:
			reelNum = new_reel2[reelPoz_2];

			        reelPoz_2++;
                	if (reelPoz_2 >= new_reel2.Length){
                        if (GLOBAL.win_combo.Length > 0 && GLOBAL.win_combo[1] > 1 && GLOBAL.win_combo[4] > 1 && GLOBAL.selectedTheme == 1)
                        {
                            WinAnimation.instance.PlayThirdReelWinEffect();
                            SoundManager.instance.StopRollingSound();
                            SoundManager.instance.PlayTurboSound();
                            MovingThirdReel = true;
                            Debug.Log("MovingThirdReel: " + MovingThirdReel);
                            // Reel 2 reaches into reel 3 (allReel index 2) to set its speed to 3
                            // and turn on blur at 0.55 alpha on its blurred prefabs; Instantiate
                            // copies these settings into clones made afterward.
                            SlotMachineFruit.instance.allReel[2].GetComponent<ReelFruit>().reelSpeed = 3;
                            for (int i = 0; i < reelObjects.Length; i++)
                            {
                                SlotMachineFruit.instance.allReel[2].GetComponent<ReelFruit>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>().enabled = true;
                                SlotMachineFruit.instance.allReel[2].GetComponent<ReelFruit>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>()._Alpha = .55f;
                            }
                        }

                        isStop = true;
                		reelPoz_2 = 0;
                	};

			break;

		case 3: 
			reelNum = new_reel3[reelPoz_3];

            reelPoz_3++;
                if (reelPoz_3 >= new_reel3.Length){

                    for (int i = 0; i < reelObjects.Length; i++)
                    {
                        // Reel 3 running out restores those blur settings and ends the whole spin
                        // by setting AllStopFlag and calling StartAfterStop.
                        SlotMachineFruit.instance.allReel[2].GetComponent<ReelFruit>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>().enabled = false;
                        SlotMachineFruit.instance.allReel[2].GetComponent<ReelFruit>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>()._Alpha = 1f;
                    }
                    isStop = true;
                    MovingThirdReel = false;
                    WinAnimation.instance.StopWinEffects();
                    SoundManager.instance.StopTurboSound();
                    SoundManager.instance.StopRollingSound();
                    reelPoz_3 = 0;
                    GLOBAL.AllStopFlag = true;
                    SlotMachineFruit.instance.StartAfterStop();
                };

			break;
                

		}
        return reelNum;

	}

	/// <summary>
	/// Adds the win combo.
    /// Inserting winning indexs in new array for rolling
	/// </summary>
	public void AddWinCombo()
	{
		for(int i =0; i < 3; i++)
		{
			// Fills the three slots before the last one; for a 12-entry reel 1 those are indexes
			// 8, 9 and 10 from win_comb 0 to 2, while reel 2 takes entries 3 to 5 and reel 3 takes
			// 6 to 8.
			new_reel1[new_reel1.Length - 4 + i   ]   =   win_comb[i];
		}
		for(int i =0; i < 3; i++)
		{
			new_reel2[new_reel2.Length - 4 + i   ]  =   win_comb[i + 3];
		}
        for (int i = 0; i < 3; i++)
        {
            new_reel3[new_reel3.Length - 4 + i] = win_comb[i + 6];
        }
        // The last slot of each sequence is set to symbol 1.
        new_reel1[new_reel1.Length - 1] = 1;
        new_reel2[new_reel2.Length - 1] = 1;
        new_reel3[new_reel3.Length - 1] = 1;

        }

    private void ReplWinCombo()
        {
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
