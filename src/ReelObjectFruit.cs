/*
 * Moves one reel symbol down each frame while isSpin is set; once it drops below
 * objDestroyPosition, it asks its parent reel for a replacement and then destroys itself.
 */
using UnityEngine;

public class ReelObjectFruit : MonoBehaviour {

	public int objectType;
	public bool isSpin;
	public float objectSpeed;
    public Vector3 objDestroyPosition;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(isSpin)
			MoveObject();
	}

	void MoveObject()
	{
		Vector3 pos = this.transform.position;
		// The step is objectSpeed units per frame, not scaled by frame time.
		pos.y -= objectSpeed;
		this.transform.position = pos;
		if(transform.position.y < objDestroyPosition.y)
		{
			// The parent has to carry a ReelFruit.
			transform.parent.GetComponent<ReelFruit>().GenerateObjectWhenDestroyObject(gameObject);
			Destroy(transform.gameObject);
		}
	}


}
