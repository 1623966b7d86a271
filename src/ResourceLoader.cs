using System;
using System.Collections;
using System.IO;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
///     Loads all required data
/// </summary>
public class ResourceLoader : MonoBehaviour {
    public const string AssetBundlesOutputPath = "/AssetBundles/";

    public string AssetDataBase = "http://www.MyWebsite/MyAssetBundles";

    public string[] PreloadedAssetBundles;

    /// <summary>
    /// The manifest must be loaded before any bundle can be requested, so the two steps run in
    /// sequence.
    /// </summary>
    private IEnumerator Start() {
        yield return StartCoroutine(Initialize());
        yield return StartCoroutine(LoadBundlesAsync());
    }

    private void InitializeSourceURL() {
        AssetBundleManager.SetSourceAssetBundleURL(AssetDataBase);
    }

    // Initialize the downloading url and AssetBundleManifest object.
    protected IEnumerator Initialize() {
        // Don't destroy this gameObject as we depend on it to run the loading script.
        DontDestroyOnLoad(gameObject);

        //set up the destination where to look for Assets
        InitializeSourceURL();

        // Initialize AssetBundleManifest which loads the AssetBundleManifest object.
        var request = AssetBundleManager.Initialize();

        // A null request means nothing has to be waited on.
        if (request != null)
            yield return StartCoroutine(request);
    }

    protected IEnumerator LoadBundlesAsync() {
        foreach (var bundle in PreloadedAssetBundles) {
            if (!AssetBundleManager.IsAssetBundleDownloaded(bundle)) {
                var startTime = Time.realtimeSinceStartup;
                // Load asset from assetBundle.
                var request = AssetBundleManager.LoadAssetAsync(bundle, string.Empty, typeof(GameObject));

                // A null request ends the whole preload loop, so the bundles after it are skipped.
                if (request == null) yield break;

                yield return StartCoroutine(request);

                // Calculate and display the elapsed time.
                var elapsedTime = Time.realtimeSinceStartup - startTime;

                // Checks again after loading, so the log tells whether the download really
                // succeeded.
                Debug.Log(bundle + (AssetBundleManager.IsAssetBundleDownloaded(bundle) ? " was" : " was not") +
                          " loaded successfully in " + elapsedTime + " seconds");
            } else
                Debug.Log(bundle + " already loaded");
        }
    }


    /// <summary>
    /// Tries Resources first and falls back to the asset bundle. An empty resourcePath means
    /// "bundleName/assetName", built with the platform separator.
    /// </summary>
    public static T Load<T>(string bundleName, string assetName, string resourcePath = "") {
        if (resourcePath == String.Empty) resourcePath = Path.Combine(bundleName, assetName);

        var asset = Resources.Load(resourcePath, typeof (T));

        if (asset == null) {
            return AssetBundleManager.LoadAsset<T>(bundleName, assetName);
        }

        // The cast through object lets the non-generic Resources result become T. It throws if the
        // loaded asset is not a T.
        return (T)(object)asset;
    }
}
