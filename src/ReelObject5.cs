using UnityEngine;

public class ReelObject5 : MonoBehaviour
{
    public int objectType;//Current object type

    public bool isSpin;//Is it need to spin currnet object.

    public float objectSpeed;//Current Object Speed

    public Vector3 objDestroyPosition;//Destroy Position
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isSpin)
        {
            MoveObject();
        }
    }

    /// <summary>
    /// Speed is in units per frame, not scaled by Time.deltaTime. For example, 5 at 60 fps is 300
    /// units per second.
    /// </summary>
    void MoveObject()
    {
        Vector3 movingDist = this.transform.position;
        movingDist.y -= objectSpeed;
        this.transform.position = movingDist;

        //For object destroy.......
        if (this.transform.position.y < objDestroyPosition.y)
        {
            // The reel is told first so a replacement spawns and this object leaves objectList;
            // Destroy itself completes at the end of the frame.
            this.transform.parent.GetComponent<Reel5>().GenerateObjectWhenDestroyObject(this.gameObject);
            GameObject.Destroy(this.transform.gameObject);
        }
    }
}
