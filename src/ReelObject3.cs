/*
 * Moves a reel symbol down by objectSpeed each frame while isSpin is set. Once it drops below
 * objDestroyPosition, it asks its parent Reel3 to spawn a replacement and then destroys itself.
 */
using UnityEngine;

public class ReelObject3 : MonoBehaviour
{
	public int objectType;
	public bool isSpin;
	public float objectSpeed;
	
	public Vector3 objDestroyPosition;
	
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isSpin)
		{
			MoveObject();
		}
	}
	
	void MoveObject()
	{
		Vector3 pos = transform.position;
		// The step is not scaled by Time.deltaTime, so objectSpeed is in units per frame.
		pos.y -= objectSpeed;
		transform.position = pos;
		
		if (transform.position.y < objDestroyPosition.y)
		{
			// The parent must carry a Reel3 component.
			transform.parent.GetComponent<Reel3>().GenerateObjectWhenDestroyObject(gameObject);
			Destroy(transform.gameObject);
		}
	}



}
