// Engine stand-in: WWW over HttpClient (which honours the http_proxy setting), the cache flag, and
// asset bundles, which in this stand-in are zip files of named assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        AssetBundle m_Bundle;

        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public string error { get; private set; }
        public override bool keepWaiting { get { return false; } }

        // The request completes before the constructor returns, so game time never waits on it.
        public WWW(string url)
        {
            string address = url.Contains("://") ? url : "http://" + url;
            try
            {
                using (var response = s_Client.GetAsync(address).GetAwaiter().GetResult())
                {
                    if (response.IsSuccessStatusCode) bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && error == null) m_Bundle = AssetBundle.LoadFromMemory(bytes);
                return m_Bundle;
            }
        }

        /// <summary>
        /// The version is ignored and nothing is stored, so every call downloads again, whereas
        /// Unity keeps the bundle in its disk cache under the URL and version and answers later
        /// calls from there.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public void Dispose() { }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundle : Object
    {
        Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly List<Object> m_Loaded = new List<Object>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try
            {
                var bundle = new AssetBundle();
                using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                    foreach (var e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using (var s = e.Open()) using (var m = new MemoryStream()) { s.CopyTo(m); bundle.m_Entries[e.FullName] = m.ToArray(); }
                    }
                return bundle;
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary), isDone = true };
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            if (m_Entries == null) throw new InvalidOperationException("The AssetBundle has been unloaded");
            foreach (var e in m_Entries)
            {
                string n = e.Key.Replace('\\', '/');
                if (!string.Equals(n, name, StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase)) continue;
                Object o = Resources.FromBytes(e.Value, Path.GetExtension(n));
                if (!type.IsInstanceOfType(o)) return null;
                o.name = Path.GetFileNameWithoutExtension(n);
                m_Loaded.Add(o);
                return o;
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest { asset = LoadAsset(name, type), isDone = true };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Entries = null;
            if (unloadAllLoadedObjects) foreach (var o in m_Loaded) o.m_Destroyed = true;
            m_Destroyed = true;
        }
    }
}
