/*
 * Holds three fixed integer strips and a helper that steps an index forward and wraps to 0 past
 * the end, so in a 22-element array index 21 gives 0.
 */
using UnityEngine;

public class VirtualReel : MonoBehaviour
{

	int[] ph_reel1 = new int[]{1,4,1,2,1,6,1,3,1,2,1,5,1,2,1,6,1,4,1,3,1,5};
	int[] ph_reel2 = new int[]{1,2,1,4,1,3,1,2,1,6,1,3,1,4,1,2,1,5,1,3,1,5};
	int[] ph_reel3 = new int[]{1,2,1,4,1,0,1,2,1,6,1,3,1,4,1,2,1,5,1,3,1,5};
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public int getNextArrayNumber(int firstIndex, int[] array)
	{
		int nextPosition=firstIndex;
		
		nextPosition++;
		if (nextPosition>=array.Length)
		{
			nextPosition=0;
		}
		return nextPosition;
	}
}
