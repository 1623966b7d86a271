/*
 * Downloads a configured list of asset bundles into the persistent data folder, and loads assets
 * from Resources or from those bundles. The first scene instance is stored in _instance, so the
 * static methods can reach its window, progress bar and list. DownloadBundlesAsync takes one name
 * at a time, removes it once its file is on disk, and calls itself for the next.
 * IsAllBundleDownloaded reads that same shrinking list.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.UI;
using AssetsCore;
using UniRx;

public class AssetManager : MonoBehaviour
{

  public static string AssetsUrl = "http://test.example/nginx/bundles/";
  /// <summary>
  /// LoadBundle adds each bundle it opens here, so UnloadAllBundles can release them together.
  /// </summary>
  public static List<AssetBundle> LoadedBundles = new List<AssetBundle>();
  private static AssetManager _instance;

  [SerializeField] private Window _window;
  [SerializeField] private	Slider _progress;
  [SerializeField] private Text _progressText;
  /// <summary>
  /// The download chain started in Start removes names from this list and empties it when all files
  /// are on disk.
  /// </summary>
  [SerializeField] private List<string> _bundles;
  private int _assetsCount;
  public static UnityEvent OnDownloadComplete = new UnityEvent();

  public static string GetAssetsDatabasePath()
  {
    return Application.persistentDataPath;
  }

  /// <summary>
  /// Tries Resources first, then the named bundle. The asset name is the last path segment, so
  /// "Ui/Icons/Star" is looked up as "Star". Returns default(T) when neither source has the asset.
  /// </summary>
  public static T Load<T>(string assetPath, string bundleName)
  {
    object asset = Resources.Load(assetPath, typeof(T));

    if (asset == null)
    {
      string[] split = assetPath.Split('/');
      string assetName = split[split.Length - 1];
      AssetBundle bundle = AssetManager.LoadBundle(bundleName);
      if (bundle != null)
      {
        asset = bundle.LoadAsset(assetName);
        // Unloading with false frees the bundle but keeps the asset just loaded alive.
        bundle.Unload(false);
      }
    }
    else
    {
      return (T)asset;
    }

    if (asset != null)
    {
      return (T)asset;
    }
    return default(T);
  }

  public static AssetBundle LoadBundle(string bundleName)
  {
    if (!File.Exists(AssetManager.GetAssetsDatabasePath() + "/" + bundleName))
    {
      return null;
    }
    var bundle = AssetBundle.LoadFromFile(AssetManager.GetAssetsDatabasePath() + "/" + bundleName);

    if (bundle != null)
    {
      LoadedBundles.Add(bundle);
      return bundle;
    }
    return null;
  }

  public static void UnloadAllBundles(bool unloadAllLoadedObjects)
  {
    foreach (var bundle in AssetManager.LoadedBundles)
    {
      // Entries whose bundle was already destroyed compare equal to null and are skipped.
      if (bundle != null)
      {
        bundle.Unload(unloadAllLoadedObjects);
      }
    }

    AssetManager.LoadedBundles = new List<AssetBundle>();
  }

  private void Start()
  {
    // Only the first instance is kept, and any later copy destroys its own object.
    if (_instance == null)
    {
      _instance = this;
    }
    else if (_instance != this)
    {
      Destroy(gameObject);
      return;
    }
    // The total is taken before the downloads shrink the list, so progress is counted against it.
    _assetsCount = _bundles.Count;
    if (_bundles.Count > 0)
      DownloadBundlesAsync(_bundles);
  }

  public static bool IsBundleDownloaded(string bundleName, bool showDownloadWindow = false)
  {
    bool fileExist = File.Exists(GetAssetsDatabasePath() + "/" + bundleName);

    if (!fileExist && showDownloadWindow)
    {
      if (_instance != null)
        _instance._window.Show();
    }
    return fileExist;
  }

  public static bool IsAllBundleDownloaded()
  {
    if (!_instance) return false;

    // The list is empty only after the download chain has removed every name. A non-empty list
    // means work remains, so the window is shown.
    var empty = _instance._bundles.Count == 0;
    if (!empty)
    {
      _instance._window.Show();
      return false;
    }
    return true;
  }

  public void DownloadBundlesAsync(List<string> Bundles) 
  {
    string bundleName = Bundles [0];

    Debug.Log ("AssetsDataBase path is " + AssetManager.GetAssetsDatabasePath());
    string platformFolder = string.Empty;

    platformFolder = "android/";

    if (_instance != null)
    {
      Debug.Log(_instance._progress == null);
      _instance._progress.maxValue = _assetsCount;
      // Progress is the number of names already removed: with 5 in total and 3 left, the bar sits
      // at 2 and the text reads "2/5".
      _instance._progress.value = (_assetsCount - Bundles.Count);
      _instance._progressText.text = (_assetsCount - Bundles.Count)+"/"+_assetsCount;
    }
    
    if (!File.Exists(AssetManager.GetAssetsDatabasePath() + "/" + bundleName)) 
    {
      Debug.Log ("Starting download Bundle " + bundleName + " by " + AssetManager.AssetsUrl + platformFolder + bundleName);
      // The URL is AssetsUrl, then the android folder, then the bundle name. The bytes are saved
      // under the same name in the persistent data folder.
      ObservableWWW
        .GetAndGetBytes (AssetManager.AssetsUrl + platformFolder + bundleName)
        .Subscribe (
          x => 
          {
              Debug.Log ("Bundle " + bundleName + " was downloaded");
                  
              FileStream fileStream = File.OpenWrite (AssetManager.GetAssetsDatabasePath () + "/" + bundleName);

              fileStream.Write (x, 0, x.Length);

              fileStream.Close ();
              
              // The name leaves the list only after its file is written. The last name closes the
              // window and fills the bar.
              Bundles.Remove (bundleName);
        
              if (Bundles.Count > 0)
                  DownloadBundlesAsync (Bundles);
              else 
              {
                  Debug.Log ("All bundles was downloaded");
                  _instance._window.Close();
                  _instance._progress.value = _assetsCount;
              }
          }, 
          ex => 
          {
              Debug.LogError ("Bundle " + bundleName + " is was not downloaded with error " + ex);
                  
              // Deleting the file keeps the existence check from treating it as a finished
              // download.
              File.Delete (AssetManager.GetAssetsDatabasePath () + "/" + bundleName);
              
              // The failed name moves to the end, so it is retried after the remaining names; a
              // failure never shrinks the list.
              Bundles.Remove (bundleName);
              Bundles.Add (bundleName);

                  if (Bundles.Count > 0)
                      DownloadBundlesAsync (Bundles);
              }
            );
    }
    else 
    {
      // A file already on disk counts as downloaded and is skipped without a request.
      Bundles.Remove (bundleName);
      
      if (Bundles.Count > 0)
        DownloadBundlesAsync (Bundles);
      else
      {
        _instance._window.Close();
        _instance._progress.value = _assetsCount;
      }
    }  
  }
}
