// Stand-in for Unity's AssetBundleManager sample (namespace AssetBundles): downloads bundles from the source URL into Application.persistentDataPath and opens them with AssetBundle.LoadFromFile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        private static string _sourceUrl = string.Empty;
        private static readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();

        public static void SetSourceAssetBundleURL(string url)
        {
            _sourceUrl = url.EndsWith("/") ? url : url + "/";
        }

        // The sample loads the bundle manifest here; bundles are fetched by name, so there is nothing to wait for.
        public static IEnumerator Initialize()
        {
            return null;
        }

        public static bool IsAssetBundleDownloaded(string bundleName)
        {
            return File.Exists(LocalPath(bundleName));
        }

        // Downloads the bundle unless it is on disk, then opens it; the asset is taken later with LoadAsset.
        public static IEnumerator LoadAssetAsync(string bundleName, string assetName, Type type)
        {
            if (!IsAssetBundleDownloaded(bundleName))
            {
                var www = new WWW(_sourceUrl + bundleName);
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("AssetBundleManager: " + bundleName + ": " + www.error);
                    yield break;
                }
                File.WriteAllBytes(LocalPath(bundleName), www.bytes);
            }
            Open(bundleName);
        }

        // Null (default) when the bundle is not on disk or has no such asset.
        public static T LoadAsset<T>(string bundleName, string assetName)
        {
            var bundle = Open(bundleName);
            return bundle != null ? (T)(object)bundle.LoadAsset(assetName) : default(T);
        }

        private static AssetBundle Open(string bundleName)
        {
            AssetBundle bundle;
            if (!_bundles.TryGetValue(bundleName, out bundle) && IsAssetBundleDownloaded(bundleName))
            {
                bundle = AssetBundle.LoadFromFile(LocalPath(bundleName));
                _bundles[bundleName] = bundle;
            }
            return bundle;
        }

        private static string LocalPath(string bundleName)
        {
            return Path.Combine(Application.persistentDataPath, bundleName);
        }
    }
}
