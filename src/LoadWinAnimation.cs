/*
 * On Start, downloads the GroupWinAnimations asset bundle at version 2, instantiates the
 * same-named prefab, then unloads the bundle.
 */
using UnityEngine;
using System.Collections;

public class LoadWinAnimation : MonoBehaviour {

    public static LoadWinAnimation Instance
    {
        get
        {
            return instance;
        }
    }

    private static LoadWinAnimation instance;
    private string url = LoadAssetBundle.url;

    void Start()
    {
        LoadAssetsBundle1("GroupWinAnimations", 2);
    }

    void Update()
    {

    }

    public  void LoadAssetsBundle1(string gameName, int ver)
    {
        StartCoroutine(LoadAssets(url, gameName, ver));
    }


    public IEnumerator LoadAssets(string url, string assetName, int version)
    {

        // Uses Unity's cache when version 2 is already stored; on any error the coroutine ends
        // without creating anything.
        using (WWW www = WWW.LoadFromCacheOrDownload(url + assetName, version))
        {
            yield return www;


            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }
            AssetBundle assetBundle = www.assetBundle;

            AssetBundleRequest request = assetBundle.LoadAssetAsync(assetName, typeof(GameObject));

            GameObject prefab = request.asset as GameObject;


            Object.Instantiate(prefab);

            // Passing false unloads the bundle data but keeps the already instantiated prefab
            // alive.
            assetBundle.Unload(false);
            www.Dispose();
        }
    }
}
