/*
 * Loads Unity asset bundles either from a URL containing "http", through the download cache, or
 * from bundle bytes stored as a TextAsset under Resources. Each loaded bundle is kept in a static
 * dictionary keyed by url plus version. The downloadAssetBundle coroutine must finish before
 * getAssetBundle returns that bundle. loadAsset then pulls single assets out of it, either at once
 * or as a coroutine writing into a BundleRequestHandler.
 */
using System;
using System.Collections;
using System.IO;
using com.quavovel.data;
using UnityEngine;

namespace com.quavovel.util
{
    public class LoadAssetBundle : MonoBehaviour
    {
        public const string SERVER_URL_FLAG = "http";
        public const string VERSION_KEY = "ver";

        private class AssetBundleRef
        {
            public AssetBundle assetBundle;
            public int version;
            public string url;

            public AssetBundleRef(string strUrlIn, int intVersionIn, AssetBundle assetBundle)
            {
                url = strUrlIn;
                version = intVersionIn;
                this.assetBundle = assetBundle;
            }
        };

        #region Public Properties

        /// <summary>
        /// Creates the singleton lazily on a GameObject kept across scene loads, and creates a new
        /// empty dictionary at the same time. After OnDestroy clears _Instance, the next access
        /// therefore starts with no stored bundles.
        /// </summary>
        public static LoadAssetBundle Instance
        {
            get
            {
                if (_Instance == null)
                {
                    var obj = new GameObject("LoadAssetBundle");

                    DontDestroyOnLoad(obj);
                    dictAssetBundleRefs = new System.Collections.Generic.Dictionary<string, AssetBundleRef>();
                    _Instance = obj.AddComponent<LoadAssetBundle>();
                }
                return _Instance;
            }
        }

        void OnDestroy()
        {
            _Instance = null;
        }
        #endregion

        #region Public Methods

        public AssetBundle getAssetBundle(string url)
        {
            // Only urls containing "http" carry a version; local paths use 0, so the key for "a/b"
            // is "a/b0".
            var vers = url.Contains(SERVER_URL_FLAG) ? getVersion(url) : 0;
            var keyName = url + vers;
            AssetBundleRef abRef;
            dictAssetBundleRefs.TryGetValue(keyName, out abRef);
            if (abRef != null)
            {
                return abRef.assetBundle;
            }
            return null;
        }
        /// <summary>
        /// The caller must pass the version the bundle was stored under (0 for local paths), or
        /// nothing is found. allObjects goes to AssetBundle.Unload, which with true also destroys
        /// assets already loaded from the bundle.
        /// </summary>
        public void Unload(string url, int version, bool allObjects)
        {
            var keyName = url + version;
            AssetBundleRef abRef;
            if (dictAssetBundleRefs.TryGetValue(keyName, out abRef))
            {
                abRef.assetBundle.Unload(allObjects);
                abRef.assetBundle = null;
                dictAssetBundleRefs.Remove(keyName);
            }
        }

        public T loadAsset<T>(string assetPath, AssetBundle assetBundle) where T : UnityEngine.Object
        {
            T obj = null;
            if (assetBundle == null)
            {
                CDebug.Warn("AssetBundle Is Null");
                return null;
            }
            // An exception from LoadAsset is logged and returns null, the same result as a missing
            // asset.
            try
            {
                obj = assetBundle.LoadAsset<T>(assetPath);
            }
            catch (Exception ex)
            {
                CDebug.Warn("Loading Asset error : " + ex);
            }
            return obj;
        }
        /// <summary>
        /// rHandler.bundleObj is set only after the request completes. On a null bundle or an
        /// exception it is left unchanged, so a caller should clear it first to tell failure from
        /// an earlier result.
        /// </summary>
        public IEnumerator loadAsset<T>(string assetPath, AssetBundle assetBundle, BundleRequestHandler rHandler) where T : UnityEngine.Object
        {
            if (assetBundle == null)
            {
                CDebug.Warn("AssetBundle Is Null");
                yield break;
            }
            AssetBundleRequest aRequest = null;
            try
            {
                aRequest = assetBundle.LoadAssetAsync(assetPath, typeof(T));
            }
            catch (Exception ex)
            {
                CDebug.Warn("Loading Asset error : " + ex);
                yield break;
            }
            yield return aRequest;

            if (aRequest != null)
            {
                rHandler.bundleObj = aRequest.asset;
            }
        }
        private T getResourceAsset<T>(string assetPath) where T : UnityEngine.Object
        {
            // Strips the leading "Assets/" (7 characters) and the extension: "Assets/ui/icon.png"
            // becomes "ui/icon".
            int index = "Assets".Length + 1;
            assetPath = assetPath.Substring(index, assetPath.Length - index);
            assetPath = assetPath.Substring(0, assetPath.LastIndexOf('.'));
            var asset = Resources.Load<T>(assetPath);
            return asset;
        }
        public IEnumerator downloadAssetBundle(string url)
        {
            var version = url.Contains(SERVER_URL_FLAG) ? getVersion(url) : 0;
            var keyName = url + version;
            AssetBundleRef abRef;
            // A bundle already stored under this key ends the coroutine at once without loading it
            // again.
            if (dictAssetBundleRefs.TryGetValue(keyName, out abRef))
            {
                yield break;
            }
            if (url.Contains(SERVER_URL_FLAG))
            {
                // LoadFromCacheOrDownload needs the cache system ready, so this waits one frame at
                // a time.
                while (!Caching.ready)
                {
                    yield return null;
                }
                // Passing the url's version reuses a cached copy of that version and downloads
                // again when the version differs.
                var www = WWW.LoadFromCacheOrDownload(url, version);
                yield return www;

                // Both failure paths dispose the WWW and store nothing, so getAssetBundle keeps
                // returning null for this url.
                if (www.error != null)
                {
                    CDebug.Warn("AssetBundle WWW error : " + www.error + " Path : " + url);
                    www.Dispose();
                    yield break;
                }
                if (www.assetBundle == null)
                {
                    CDebug.Warn("WWW Asset Bundle  is null & url is : " + url);
                    www.Dispose();
                    yield break;
                }
                abRef = new AssetBundleRef(url, version, www.assetBundle);
                www.Dispose();
            }
            else
            {
                // Local bundles are looked up in Resources under a folder named by the current OS
                // setting, as a TextAsset whose bytes are the bundle.
                var path = Path.Combine(BData<QuavovelData>.Instance.bundleOptions.currentOS, url);
                var tAsset = Resources.Load(path) as TextAsset;
                if (tAsset == null)
                {
                    CDebug.Warn("Loading Asset Bundle Text through Resources is null & path is : " + path);
                    yield break;
                }
                var bundleData = tAsset.bytes.Clone() as byte[];
                var bundleRequest = AssetBundle.LoadFromMemoryAsync(bundleData);
                yield return bundleRequest;
                if (bundleRequest.assetBundle == null)
                {
                    CDebug.Warn("Loading Asset Bundle through Resources is null & path is : " + path);
                    yield break;
                }
                abRef = new AssetBundleRef(url, version, bundleRequest.assetBundle);
            }
            dictAssetBundleRefs.Add(keyName, abRef);
        }

        public int getVersion(string url)
        {
            // The key must start a path segment, so the same letters inside a host or folder name are skipped.
            int verIndex = url.IndexOf("/" + VERSION_KEY, StringComparison.OrdinalIgnoreCase) + 1;
            // IndexOf returns -1 when the key is absent, which the +1 turns into 0.
            if (verIndex == 0)
            {
                CDebug.Warn("ver Key not find in url :- " + url);
                return 0;
            }
            int seperatorIndex = url.IndexOf("/", verIndex, StringComparison.OrdinalIgnoreCase);
            if (seperatorIndex == -1)
            {
                CDebug.Warn("/ Key not find in url :- " + url);
                return 0;
            }
            int verStartIndex = verIndex + VERSION_KEY.Length;
            int verLen = seperatorIndex - verStartIndex;
            if (verLen <= 0)
            {
                CDebug.Warn("Version number is not present " + url);
                return 0;
            }

            string numVers = url.Substring(verStartIndex, verLen);
            try
            {
                return int.Parse(numVers);
            }
            catch (Exception ex)
            {
                CDebug.Warn("Version Number error " + ex);
                return 0;
            }
        }
        #endregion
        #region Private Members

        private static LoadAssetBundle _Instance;
        private static System.Collections.Generic.Dictionary<string, AssetBundleRef> dictAssetBundleRefs;
        #endregion
    }
}
