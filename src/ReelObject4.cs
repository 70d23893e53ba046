/*
 * Moves one reel symbol down by objectSpeed each frame while isSpin is set. Once it falls below
 * objDestroyPosition.y, it asks its parent Reel4 for a replacement and destroys itself.
 */
using System;
using UnityEngine;

public class ReelObject4 : MonoBehaviour
{
	public int objectType;

	public bool isSpin;

	public float objectSpeed;

	public Vector3 objDestroyPosition;

	private void Start()
	{
	}

	private void Update()
	{
		if (this.isSpin)
		{
			this.MoveObject();
		}
	}

	private void MoveObject()
	{
		Vector3 position = base.transform.position;
		position.y -= this.objectSpeed;
		base.transform.position = position;
		if (base.transform.position.y < this.objDestroyPosition.y)
		{
			// The parent must carry a Reel4 component.
			base.transform.parent.GetComponent<Reel4>().GenerateObjectWhenDestroyObject(base.gameObject);
			UnityEngine.Object.Destroy(base.transform.gameObject);
		}
	}
}
