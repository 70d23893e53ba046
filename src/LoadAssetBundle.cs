/*
 * Downloads a theme's machine prefab from an asset bundle while a loading screen shows three
 * progress dots, then instantiates the prefab and unloads the bundle. Start picks the bundle from
 * GLOBAL.selectedTheme, and LoadAssets runs the download as a coroutine.
 */
using UnityEngine;
using System.Collections;


public class LoadAssetBundle : MonoBehaviour
{
	private static LoadAssetBundle instance;
	public GameObject LoadScene, point1, point2, point3;
	public static LoadAssetBundle Instance
	{
		get{ return instance;}
	}
	public static string url="https://assets.lolaslots.example/AssetBundles/";
	
	void Start ()
	{
		// Themes 2 to 5 map to "machine2" to "machine5" at bundle version 2; any other theme loads
		// nothing here.
		switch(GLOBAL.selectedTheme-1)
		{
	
		case 1:
		
			LoadAssetsBundle1 ("machine2", 2);
			break;
		case 2:
		
			LoadAssetsBundle1 ("machine3", 2);
			break;
		case 3:

			LoadAssetsBundle1 ("machine4", 2);
			break;
		case 4:

			LoadAssetsBundle1 ("machine5", 2);
			break;

		}

	}
	void Update ()
	{



	}
		
	public void LoadAssetsBundle1(string gameName, int ver)
	{
		StartCoroutine(LoadAssets (url, gameName, ver));
	}
	public IEnumerator LoadAssets(string url, string assetName, int version) {
		LoadScene.SetActive(true);
		// LoadFromCacheOrDownload reuses a cached bundle when the same name and version were
		// fetched before.
		using (WWW www = WWW.LoadFromCacheOrDownload (url + assetName, version)) {
			while (!www.isDone) {
				
				if(www.progress*100f<25){
					point1.SetActive(true);
					
				}
				if(www.progress*100f>25 && www.progress<60){
					point2.SetActive(true);
					
				}
				if(www.progress*100f>80){
					point3.SetActive(true);
					
				}
			yield return true;
		}
		yield return www;
		LoadScene.SetActive(false);
		if (string.IsNullOrEmpty(www.error)) {
			AssetBundle assetBundle = www.assetBundle;
			AssetBundleRequest request = assetBundle.LoadAssetAsync(assetName, typeof(GameObject));
			GameObject prefab = request.asset as GameObject;
			Instantiate (prefab);
			// Unload(false) frees the bundle data but keeps the object just instantiated.
			assetBundle.Unload (false);
		}
		www.Dispose ();	
	}
	
}
	
}
