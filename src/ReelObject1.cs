/*
 * Each frame while isSpin, moves the object down by objectSpeed, then once below
 * objDestroyPosition has its parent Reel1 spawn a replacement and destroys itself.
 */
using UnityEngine;

public class ReelObject1 : MonoBehaviour {
	
	public int objectType;
	public bool isSpin;
	public float objectSpeed;
	public Vector3 objDestroyPosition;
	
	void Start () {
		
	}
	
	void Update () {
		if(isSpin) {
			MoveObject();
		}
	}

	void MoveObject() {
		Vector3 newPosition = transform.position;
		newPosition.y -= objectSpeed;
		transform.position = newPosition;
		if(transform.position.y < objDestroyPosition.y) {
			transform.parent.GetComponent<Reel1>().GenerateObjectWhenDestroyObject(gameObject);
			Destroy(transform.gameObject);
		}
	}
}
