// Stand-in for Unity's UnityEngine.AssetBundle, its requests and Caching (engine not rebuilt): no bundle files exist here, so every load answers like a missing bundle.
using System;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get { return null; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        internal Object[] m_AllAssets = new Object[0];

        public Object asset { get { return m_Asset; } }
        public Object[] allAssets { get { return m_AllAssets; } }
    }

    public class AssetBundle : Object
    {
        public bool isStreamedSceneAssetBundle { get { return false; } }

        public static AssetBundle LoadFromFile(string path) { return null; }
        public static AssetBundle LoadFromFile(string path, uint crc) { return null; }
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset) { return null; }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return Done(new AssetBundleCreateRequest()); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) { return Done(new AssetBundleCreateRequest()); }

        public static AssetBundle LoadFromMemory(byte[] binary) { return null; }
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc) { return null; }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return Done(new AssetBundleCreateRequest()); }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc) { return Done(new AssetBundleCreateRequest()); }

        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }

        private static T Done<T>(T op) where T : AsyncOperation
        {
            op.SetDone();
            return op;
        }

        public bool Contains(string name) { return false; }

        /// <summary>
        /// A null or empty name just gives null here, unlike Unity, which throws for a null name or
        /// type and for an empty name; LoadAssetAsync behaves the same way in this stub.
        /// </summary>
        public Object LoadAsset(string name) { return null; }
        public Object LoadAsset(string name, Type type) { return null; }
        public T LoadAsset<T>(string name) where T : Object { return null; }

        public AssetBundleRequest LoadAssetAsync(string name) { return Done(new AssetBundleRequest()); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return Done(new AssetBundleRequest()); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) { return Done(new AssetBundleRequest()); }

        public Object[] LoadAllAssets() { return new Object[0]; }
        public Object[] LoadAllAssets(Type type) { return new Object[0]; }
        public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }

        public AssetBundleRequest LoadAllAssetsAsync() { return Done(new AssetBundleRequest()); }
        public AssetBundleRequest LoadAllAssetsAsync(Type type) { return Done(new AssetBundleRequest()); }
        public AssetBundleRequest LoadAllAssetsAsync<T>() { return Done(new AssetBundleRequest()); }

        public string[] GetAllAssetNames() { return new string[0]; }
        public string[] GetAllScenePaths() { return new string[0]; }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
        public string[] GetDirectDependencies(string assetBundleName) { return new string[0]; }
    }

    public sealed class Caching
    {
        // Nothing is ever downloaded into a cache here.
        public static bool ready { get { return true; } }

        public static bool IsVersionCached(string url, int version) { return false; }

        public static bool CleanCache() { return true; }
    }
}
