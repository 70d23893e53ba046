/*
 * Moves one symbol down objectSpeed units each frame while isSpin is set; below objDestroyPosition
 * it makes its parent Reel2 spawn a replacement at the top, then destroys itself.
 */
using UnityEngine;

public class ReelObject2 : MonoBehaviour
{
    public int objectType;
    public bool isSpin;
    public float objectSpeed;
    public Vector3 objDestroyPosition;

    void Update()
    {
        if (isSpin)
        {
            MoveObject();
        }
    }

    void MoveObject()
    {
        Vector3 pos = transform.position;
        pos.y -= objectSpeed;
        transform.position = pos;
        if (transform.position.y < objDestroyPosition.y)
        {
            transform.parent.GetComponent<Reel2>().GenerateObjectWhenDestroyObject(gameObject);
            Destroy(gameObject);
        }
    }
}
