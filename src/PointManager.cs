/*
 * Returns a point value from a static table, choosing the row by object type and the column by
 * object count minus one, so counts 1–3 are valid.
 */
using UnityEngine;

public class PointManager : MonoBehaviour {

	
	static public int[][] objectPoints = new int[][]
	{
		new int[]{0,0,0},
		new int[]{0,0,25},
		new int[]{0,0,50},
		new int[]{0,0,100},
		new int[]{0,0,200},
		new int[]{2,10,1000}
		
	};
	
	
	static public int getPointsForObjets (int totalObjects,CONSTANT.OBJECT_TYPE objectType)
	{
		return objectPoints [(int)objectType] [totalObjects - 1];
	}
}
