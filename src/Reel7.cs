using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One of three reels. Each spin builds this reel's strip with the server's win combination at its
/// tail, keeps five symbol objects moving and snaps them into place once the strip runs out: one
/// below the view, three in view and one above, so a nudge of one space brings a neighbour in.
/// </summary>
public class Reel7 : MonoBehaviour
{
    public Transform[] reelObjects;
    public Sprite[] freeSpinSprites;
    public List<GameObject> objectList = new List<GameObject>();
    public float reelSpeed;
    public int currentReelNumber;
    public bool isStop;

    Vector3 destroyPosition;
    Vector3 initPosition;
    float objectSpace;
    float stopSpeed;

    int[][] ph_reels = new int[][]{
        new int[]{1, 4, 1, 2, 1, 6, 1, 3, 1, 2, 1, 5, 1, 2, 1, 6, 1, 4, 1, 3, 1, 5},
        new int[]{1, 2, 1, 4, 1, 3, 1, 2, 1, 6, 1, 3, 1, 4, 1, 2, 1, 5, 1, 3, 1, 5},
        new int[]{1, 2, 1, 4, 1, 0, 1, 2, 1, 6, 1, 3, 1, 4, 1, 2, 1, 5, 1, 3, 1, 5}
    };
    int[] new_reel;
    int reelPoz;
    int[] win_comb;

    void InitVariables()
    {
        objectSpace = 4f;
        stopSpeed = 5f;
        reelPoz = 0;
        NewReel();

        // Symbols spawn one space above the reel and leave four spaces below it.
        initPosition = transform.position;
        initPosition.y += objectSpace;
        destroyPosition = transform.position;
        destroyPosition.y -= objectSpace * 4;
    }

    void Update()
    {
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
        Vector3 pos = initPosition;
        for (int i = 0; i < 5; i++)
        {
            CreateObject(pos, false);
            pos.y -= objectSpace;
        }
    }

    public void GenerateObjectWhenDestroyObject(GameObject obj)
    {
        objectList.Remove(obj);
        CreateObject(initPosition, true);
    }

    void CreateObject(Vector3 objPosition, bool isMoving)
    {
        int objectNo = getNextReelNum();
        GameObject gameObj = Instantiate(reelObjects[objectNo].gameObject, objPosition, Quaternion.identity);
        gameObj.transform.parent = transform;
        ReelObject7 reelObject = gameObj.GetComponent<ReelObject7>();
        reelObject.isSpin = isMoving;
        reelObject.objectSpeed = reelSpeed;
        reelObject.objectType = objectNo;
        reelObject.objDestroyPosition = destroyPosition;
        objectList.Add(gameObj);
    }

    public void SpinReel()
    {
        foreach (GameObject obj in objectList)
        {
            obj.GetComponent<ReelObject7>().objectSpeed = reelSpeed;
            obj.GetComponent<ReelObject7>().isSpin = true;
        }
    }

    /// <summary>
    /// During free spins the symbols in place show their free-spin sprites (red numbers turn
    /// golden); otherwise their prefab's own sprite.
    /// </summary>
    public void ChangeSprite()
    {
        foreach (GameObject obj in objectList)
        {
            int type = obj.GetComponent<ReelObject7>().objectType;
            obj.GetComponent<SpriteRenderer>().sprite = GLOBAL.isFreeSpinRunning ? freeSpinSprites[type] : reelObjects[type].GetComponent<SpriteRenderer>().sprite;
        }
    }

    /// <summary>
    /// Lays the objects out bottom-up in list order, the oldest lowest and below the view, so
    /// objectList[row + 1] holds win_combo[3 * reel + row].
    /// </summary>
    void AdjustReelObjectPosition()
    {
        Vector3 pos = initPosition;
        pos.y -= objectSpace * 4;
        foreach (GameObject obj in objectList)
        {
            obj.transform.position = pos;
            obj.GetComponent<ReelObject7>().isSpin = false;
            pos.y += objectSpace;
        }
    }

    int[] InitArr(int[] reel, int countPozition)
    {
        int[] strip = new int[countPozition];
        int start = Random.Range(0, reel.Length);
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
        win_comb = GLOBAL.win_combo;
        // Strips of 12, 16 and 20 entries make the reels stop from left to right.
        new_reel = InitArr(ph_reels[currentReelNumber - 1], 8 + 4 * currentReelNumber);
        if (win_comb.Length > 1)
        {
            AddWinCombo();
        }
    }

    int getNextReelNum()
    {
        int reelNum = new_reel[reelPoz];
        reelPoz++;
        if (reelPoz >= new_reel.Length)
        {
            isStop = true;
            reelPoz = 0;
            // The third reel runs out last and ends the whole spin.
            if (currentReelNumber == 3)
            {
                SoundManager.instance.StopRollingSound();
                GLOBAL.AllStopFlag = true;
                SlotMachine7.instance.StartAfterStop();
            }
        }
        return reelNum;
    }

    void AddWinCombo()
    {
        for (int i = 0; i < 3; i++)
        {
            new_reel[new_reel.Length - 4 + i] = win_comb[(currentReelNumber - 1) * 3 + i];
        }
        new_reel[new_reel.Length - 1] = 1;
    }
}
