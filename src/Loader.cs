/*
 * Changes scene by name: it sets GLOBAL.isSceneLoading, starts an async load, and one frame later
 * switches with the blocking LoadLevel call.
 */
using UnityEngine;
using System.Collections;

public class Loader : MonoBehaviour {

	public static Loader instance;
	float speedOfRotation=1;
	void Start () {
		instance = this;
	}
	
	public void LoadLevel(string levelName) {
		GLOBAL.isSceneLoading = true;
		StartCoroutine(DynamicLoader(levelName));
	}
	IEnumerator DynamicLoader(string level)
	{
		AsyncOperation async = Application.LoadLevelAsync(level);
		yield return true;
		Application.LoadLevel(level);
	}

	IEnumerator DisplayScene()
	{
		yield return new WaitForSeconds(0);

	}

}
