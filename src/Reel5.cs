/*
 * Runs one reel of a three-reel slot. NewReel builds the reel's symbol strip from a fixed table,
 * starting at a random position, and can write the win combination near the end. CreateObject
 * takes the next strip entry and clones a sprite, and ReelObject5 moves that sprite down. A sprite
 * that falls past destroyPosition is replaced by a new one at the top, which advances the strip
 * again. When a strip runs out, isStop is set, and Update snaps the four visible objects into
 * place once reelSpeed is at or below stopSpeed. The end of reel 3 finishes the spin through
 * SlotMachine5.StartAfterStop. InitializeObjects must run before spinning.
 */
using UnityEngine;
using System.Collections.Generic;

public class Reel5 : MonoBehaviour
{
    /// <summary>
    /// Kept in creation order. CreateObject appends to the list, and
    /// GenerateObjectWhenDestroyObject removes the object that fell off.
    /// </summary>
    public List<GameObject> objectList = new List<GameObject>();

    public Transform[] reelObjects;//Objects which should to be on Reel
    /// <summary>
    /// Parallel to reelObjects: index i is the blurred version of the same symbol.
    /// </summary>
    public Transform[] reelObjects_withBlur;

    public float reelSpeed;//Each reel moving speed
    public int currentReelNumber;//Current reel number(0,1,2...)
	
    public bool isStop;//Plz make sure that it is a attribute to stop reel...

    Vector3 destroyPosition;//The position to destroy one reel object
    Vector3 initPosition;//reel position
    float objectSpace;//The distance b/t One object and another object....
    float stopSpeed;
    int objectNo;//Initial object number....new random number generate later...

    List<int> reelObjectIndexList;//Contain pozition reel elements. This join once time and initial all reels.

    int[] new_reel1, new_reel2, new_reel3;//For three reels declare mass
    int reelPoz_1, reelPoz_2, reelPoz_3;//Counters. When mass end then stop.
    /// <summary>
    /// Every value in these tables is used as an index into reelObjects and reelObjects_withBlur,
    /// so it must be below their length. This table has the same 22 entries as ph_reel3 and is used
    /// only to lengthen reel 3 in the three-argument InitArr.
    /// </summary>
    int[] ph_reel3_for_win = new int[]{//Initial reel 3 this helps for win animation
        8,1,3,1,5,1,10,1,
        7,1,2,1,7,1,13,1,
        14,1,6,1,4,1
    };
    /// <summary>
    /// Each of the three strip tables has 22 entries, and InitArr reads them cyclically from a
    /// random start.
    /// </summary>
    int[] ph_reel1 = new int[]{
        5, 1, 8, 1, 6, 1,15,1,
        7,1,3,1,5,1,12,1,
        2,1,6,1,10,1
    };
    int[] ph_reel2 = new int[]{
        6, 1, 15, 1, 7, 1,8,1,5,
        1,9,1,2,1,7,1,11,
        1,5,1,4,1
    };
    int[] ph_reel3 = new int[]{
        8,1,3,1,5,1,10,1,
        7,1,2,1,7,1,13,1,
        14,1,6,1,4,1
    };
    //Here declare win combination
    int[] win_comb;

    /// <summary>
    /// Shared by CreateObject and AdjustReelObjectPosition, so it holds whatever sprite was last
    /// assigned.
    /// </summary>
    Sprite tempSprite;
    // Use this for initialization
    void Awake()
    {
        objectSpace = 4f;
        stopSpeed = 5f;
        reelPoz_1 = reelPoz_2 = reelPoz_3 = 0;
    }
    /// <summary>
    /// Resets the counters, builds new strips and sets the spawn and destroy heights. With the reel
    /// at y = 0, new objects appear at y = 4 and are removed below y = -12.
    /// </summary>
    void InitVariables()
    {
        objectSpace = 4f;
        stopSpeed = 5f;
        reelPoz_1 = reelPoz_2 = reelPoz_3 = 0;
        NewReel();

        initPosition = this.transform.position;
        initPosition.y += objectSpace;//I don't want create a new object, this only for moving object only....
        initPosition.z = this.transform.position.z;
        destroyPosition = this.transform.position;
        destroyPosition.y -= objectSpace * 3;//Destroy position for objects
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once per stop: isStop is cleared right after the snap, so the snap and the stop
        // sound happen once.
        if (reelSpeed <= stopSpeed && isStop)
        {
            AdjustReelObjectPosition();
            SoundManager.instance.PlayStopReelSound();
            isStop = false;
        }
    }

    /// <summary>
    /// Places four still objects at y = +4, 0, -4 and -8 relative to the reel, which uses the first
    /// four strip entries.
    /// </summary>
    public void InitializeObjects()
    {
        InitVariables();
        Vector3 origPosition = initPosition;
        for (int i = 0; i < 4; i++)
        {
            CreateObject(origPosition, false);
            origPosition.y -= objectSpace;
        }
    }

    /// <summary>
    /// Called by ReelObject5 before it destroys itself. The replacement is blurred and spinning,
    /// and creating it draws the next strip entry.
    /// </summary>
    public void GenerateObjectWhenDestroyObject(GameObject obj)
    {
        objectList.Remove(obj);
        CreateObject(initPosition, true);
    }

    void CreateObject(Vector3 objPosition, bool isMoving)
    {
        // Every object created takes one strip entry. The stop flag and the effects in
        // getNextReelNum therefore fire here.
        objectNo = getNextReelNum();
        
		GameObject gameObj = null;


        if (isMoving)
        {
            gameObj = GameObject.Instantiate(reelObjects_withBlur[objectNo].gameObject, objPosition, Quaternion.identity);
            gameObj.transform.parent = this.transform;

            tempSprite = gameObj.GetComponent<SpriteRenderer>().sprite;
		}
        else
        {
			gameObj = Instantiate(reelObjects[objectNo].gameObject, objPosition, Quaternion.identity);
            gameObj.transform.parent = this.transform;
            tempSprite = gameObj.GetComponent<SpriteRenderer>().sprite;
        }

        gameObj.GetComponent<SpriteRenderer>().sprite = tempSprite;
        gameObj.transform.GetComponent<ReelObject5>().isSpin = isMoving;
        // Copies the reel's current speed, so a later change to reelSpeed affects only new objects
        // until SpinReel or StopReel pushes it to the existing ones.
        gameObj.transform.GetComponent<ReelObject5>().objectSpeed = reelSpeed;
        gameObj.transform.GetComponent<ReelObject5>().objectType = objectNo;
        gameObj.transform.GetComponent<ReelObject5>().objDestroyPosition = destroyPosition;
        objectList.Add(gameObj);
    }

    /// <summary>
    /// Reports whether any object now on the reel has the given objectType.
    /// </summary>
    bool IsReelContainsPower(int objectNo)
    {
        foreach (GameObject obj in objectList)
        {
			if (obj.GetComponent <ReelObject5>().objectType == objectNo)
                return true;
        }
        return false;
    }

    public void SpinReel()
    {
        // Works over the transform's children rather than objectList, so every child must have a
        // ReelObject5.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).transform.GetComponent<ReelObject5>().objectSpeed = reelSpeed;
            this.transform.GetChild(i).transform.GetComponent<ReelObject5>().isSpin = true;
        }
    }

    /// <summary>
    /// Only pushes the current reelSpeed to the objects. isSpin stays true, so they keep moving
    /// until Update snaps them into place.
    /// </summary>
    public void StopReel()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).transform.GetComponent<ReelObject5>().objectSpeed = reelSpeed;
        }
    }

    /// <summary>
    /// Starts at initPosition − 3 × objectSpace, which is y − 8 from the reel, and moves up by
    /// objectSpace. The list order therefore maps to the slots −8, −4, 0 and +4, from bottom to
    /// top.
    /// </summary>
    void AdjustReelObjectPosition()
    {
        Vector3 origPosition = initPosition;
        origPosition.z = this.transform.position.z;
        origPosition.y -= objectSpace * 3;
        foreach (GameObject obj in objectList)
        {
            for (int i = 0; i < reelObjects_withBlur.Length; i++)
            {
                // Unity names clones with a "(Clone)" suffix, and that suffix is what matches a
                // blurred clone to its index. When no name matches, tempSprite keeps the sprite it
                // held before.
                if (obj.name == reelObjects_withBlur[i].name + "(Clone)")
                {
                    tempSprite = reelObjects[i].GetComponent<SpriteRenderer>().sprite;
                }
            }

            obj.GetComponent<SpriteRenderer>().sprite = tempSprite;
            obj.transform.position = origPosition;
            obj.GetComponent<ReelObject5>().isSpin = false;
            // Every reel object needs a _2dxFX_Blur component, or this line throws.
            obj.GetComponent<_2dxFX_Blur>().enabled = false;
            origPosition.y += objectSpace;
        }
    }

    /// <summary>
    /// Takes countPozition consecutive strip entries from a random start, wrapping at the end, then
    /// appends repeats copies of ph_reel3_for_win. With 16 and 2, the result has 16 + 22 × 2 = 60 entries.
    /// </summary>
    public int[] InitArr(int[] reel, int countPozition, int repeats)
    {
        int[] reelTemp = new int[countPozition];
        int rnd = Random.Range(0, reel.Length);
        for (int i = 0; i < countPozition; i++)
        {
            reelTemp[i] = reel[rnd];
            rnd++;
            if (rnd == reel.Length)
            {
                rnd = 0;
            }
        }

        int[] new_part = new int[ph_reel3_for_win.Length * repeats];//Create mass for win animation

        for (int i2 = 0; i2 < new_part.Length; i2++)
        {
            new_part[i2] = ph_reel3_for_win[i2 % ph_reel3_for_win.Length];
        }

        int[] reelTemp_ph3 = new int[reelTemp.Length + new_part.Length];//Summury mass
        for (int i3 = 0; i3 < repeats; i3++)
        {
            for (int i1 = 0; i1 < reelTemp.Length; i1++)
            {
                reelTemp_ph3[i1] = reelTemp[i1];
            }
            for (int i1 = reelTemp.Length; i1 < reelTemp_ph3.Length; i1++)
            {
                reelTemp_ph3[i1] = new_part[i1 - reelTemp.Length];
            }
            reelTemp = reelTemp_ph3;
        }
        return reelTemp;
    }


    /// <summary>
    /// Takes countPozition consecutive entries and wraps at the end of the table. For example, with
    /// 22 entries, a start of 20 and a count of 4, it reads indexes 20, 21, 0 and 1.
    /// </summary>
    public int[] InitArr(int[] reel, int countPozition)
    {
        int[] reelTemp = new int[countPozition];
        int rnd = Random.Range(0, reel.Length);
        for (int i = 0; i < countPozition; i++)
        {
            reelTemp[i] = reel[rnd];
            rnd++;
            if (rnd == reel.Length)
            {
                rnd = 0;
            }
        }
        return reelTemp;
    }
    /// <summary>
    /// The strip lengths of 12, 16 and 20 entries make reel 1 run out first, then reel 2, then reel
    /// 3. When the condition holds, reel 3 gets 60 entries, so it spins longer.
    /// </summary>
    public void NewReel()//IN THIS METHOD INITIAL REELS AND ADD WIN COMBINATION
    {
        // This is the same array instance, so the in-place rewrite done by ReplWinCombo is visible
        // through win_comb.
        win_comb = GLOBAL.win_combo;
        ReplWinCombo();//WIN COMBINATION
        new_reel1 = InitArr(ph_reel1, 12);
        new_reel2 = InitArr(ph_reel2, 16);
        if (GLOBAL.win_combo.Length > 0 && GLOBAL.win_combo[1] > 1 && GLOBAL.win_combo[4] > 1)
        {
            new_reel3 = InitArr(ph_reel3, 16, 2);
        }
        else
        {
            new_reel3 = InitArr(ph_reel3, 20);
        }

        // AddWinCombo reads entries 0 through 8, so a combination needs nine values.
        if (win_comb.Length > 1)
            AddWinCombo();
    }

    /// <summary>
    /// Reads this reel's strip by currentReelNumber, which is 1-based. Any other number returns 0
    /// and uses no entry. Reaching the end sets isStop and rewinds the position to 0.
    /// </summary>
    public int getNextReelNum()
    {
        int reelNum = 0;
        switch (currentReelNumber)
        {
            case 1:
                {
                    reelNum = new_reel1[reelPoz_1];
                    reelPoz_1++;
                    if (reelPoz_1 >= new_reel1.Length)
                    {
                        isStop = true;
                        reelPoz_1 = 0;
                    }
                    break;
                }
            case 2:
                {
                    reelNum = new_reel2[reelPoz_2];
                    reelPoz_2++;
                    if (reelPoz_2 >= new_reel2.Length)
                    {
                        if (GLOBAL.win_combo.Length > 0 && GLOBAL.win_combo[1] > 1 && GLOBAL.win_combo[4] > 1)
                        {
                            // When a win condition holds at the end of reel 2, turbo effects start
                            // for reel 3.
                            WinAnimation.instance.PlayThirdReelWinEffect();
                            SoundManager.instance.StopRollingSound();
                            SoundManager.instance.PlayTurboSound();

                            // Slows the reel at index 2 of allReel and turns on blur at alpha 0.55
                            // on its blurred prefabs, so objects spawned afterwards move 3 units
                            // per frame and show that blur.
                            SlotMachine5.instance.allReel[2].GetComponent<Reel5>().reelSpeed = 3.0f;
                            for (var i = 0; i < reelObjects.Length; i++)
                            {
                                SlotMachine5.instance.allReel[2].GetComponent<Reel5>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>().enabled = true;
                                SlotMachine5.instance.allReel[2].GetComponent<Reel5>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>()._Alpha = 0.55f;
                            }
                        }
                        isStop = true;
                        reelPoz_2 = 0;
                    }
                    break;
                }
            case 3:
                {
                    reelNum = new_reel3[reelPoz_3];
                    reelPoz_3++;
                    if (reelPoz_3 >= new_reel3.Length)
                    {
                        // At the end of reel 3, the blur settings are restored, the effects and
                        // sounds stop, and the whole spin is marked as stopped.
                        for (var i = 0; i < reelObjects.Length; i++)
                        {
                            SlotMachine5.instance.allReel[2].GetComponent<Reel5>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>().enabled = false;
                            SlotMachine5.instance.allReel[2].GetComponent<Reel5>().reelObjects_withBlur[i].GetComponent<_2dxFX_Blur>()._Alpha = 1.0f;
                        }
                        isStop = true;
                        WinAnimation.instance.StopWinEffects();
                        SoundManager.instance.StopTurboSound();
                        SoundManager.instance.StopRollingSound();
                        reelPoz_3 = 0;
                        GLOBAL.AllStopFlag = true;
                        SlotMachine5.instance.StartAfterStop();
                    }
                    break;
                }
        }
        return reelNum;
    }

    /// <summary>
    /// Writes three symbols per reel into the slots from Length − 4 to Length − 2. For example, on
    /// reel 1 with 12 entries, indexes 8, 9 and 10 get win_comb[0], [1] and [2].
    /// </summary>
    public void AddWinCombo()
    {
        for (int i = 0; i < 3; i++)
        {
            new_reel1[new_reel1.Length - 4 + i] = win_comb[0 + i];
        }
        for (int i = 0; i < 3; i++)
        {
            new_reel2[new_reel2.Length - 4 + i] = win_comb[3 + i];
        }
        for (int i = 0; i < 3; i++)
        {
            new_reel3[new_reel3.Length - 4 + i] = win_comb[6 + i];
        }
        // The last entry of each strip is set to 1.
        new_reel1[new_reel1.Length - 1] = 1;
        new_reel2[new_reel2.Length - 1] = 1;
        new_reel3[new_reel3.Length - 1] = 1;
    }

    /// <summary>
    /// Rewrites GLOBAL.win_combo in place, and values without a case stay unchanged. The results 9
    /// to 15 are not themselves cases, so running this twice changes nothing more.
    /// </summary>
    void ReplWinCombo()
    {
        for (int i = 0; i < GLOBAL.win_combo.Length; i++)
        {
            switch (GLOBAL.win_combo[i])
            {
                case 41: { GLOBAL.win_combo[i] = 9; break; }
                case 43: { GLOBAL.win_combo[i] = 10; break; }
                case 32: { GLOBAL.win_combo[i] = 11; break; }
                case 33: { GLOBAL.win_combo[i] = 12; break; }
                case 31: { GLOBAL.win_combo[i] = 13; break; }
                case 22: { GLOBAL.win_combo[i] = 14; break; }
                case 23: { GLOBAL.win_combo[i] = 15; break; }
            }
        }
    }
}
