// Stand-in for Unity's UnityEngine.SceneManagement (engine not rebuilt): scenes are names; a load destroys the scene's objects at the end of the frame and sends OnLevelWasLoaded to those kept across it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        public string name
        {
            get { return m_Name; }
        }

        public int buildIndex
        {
            // A name not seen before is given the next build index here, so a scene made by
            // CreateScene, or one never set up for a build, still reports an index of zero or
            // more; in Unity such a scene reports -1.
            get { return string.IsNullOrEmpty(m_Name) ? -1 : SceneManager.IndexOf(m_Name); }
        }

        public bool isLoaded
        {
            get { return m_Name != null && SceneManager.s_Loaded.Contains(m_Name); }
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> res = new List<GameObject>();
            // This matches by name whether or not the scene is loaded, so an unloaded scene
            // usually gives an empty array; Unity throws an ArgumentException for a scene that is
            // not loaded.
            foreach (GameObject g in Engine.s_Objects)
                if (g.m_Transform.m_Parent == null && SceneManager.SceneNameOf(g) == m_Name) res.Add(g);
            return res.ToArray();
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.m_Name == b.m_Name;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.m_Name != b.m_Name;
        }

        public override bool Equals(object other)
        {
            return other is Scene && (Scene)other == this;
        }

        public override int GetHashCode()
        {
            return m_Name == null ? 0 : m_Name.GetHashCode();
        }
    }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<string> s_Loaded = new List<string> { "" };
        static readonly List<string> s_BuildNames = new List<string>();
        static readonly List<Pending> s_Pending = new List<Pending>();

        sealed class Pending
        {
            internal string Name;
            internal LoadSceneMode Mode;
            internal bool Unload;
            internal AsyncOperation Op;
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // No build settings are written: a scene gets the next build index when first named.
        internal static int IndexOf(string name)
        {
            int i = s_BuildNames.IndexOf(name);
            if (i < 0)
            {
                s_BuildNames.Add(name);
                i = s_BuildNames.Count - 1;
            }
            return i;
        }

        static string NameOf(int buildIndex)
        {
            // A negative or unknown build index becomes a made-up "Scene" name that is then loaded
            // like any other, where Unity logs an error and loads nothing.
            if (buildIndex < 0) return "Scene" + buildIndex;
            while (s_BuildNames.Count <= buildIndex) s_BuildNames.Add("Scene" + s_BuildNames.Count);
            return s_BuildNames[buildIndex];
        }

        internal static string SceneNameOf(GameObject root)
        {
            return root.m_DontDestroy ? DontDestroyScene : root.m_Scene;
        }

        internal static Scene SceneFor(GameObject root)
        {
            return new Scene(SceneNameOf(root));
        }

        public static int sceneCount
        {
            get { return s_Loaded.Count; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveSceneName);
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(s_Loaded[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            return s_Loaded.Contains(name) ? new Scene(name) : default(Scene);
        }

        // An empty scene made at run time, opened beside those loaded; its name must be new.
        public static Scene CreateScene(string sceneName)
        {
            if (string.IsNullOrEmpty(sceneName) || s_Loaded.Contains(sceneName))
                throw new ArgumentException("A scene named '" + sceneName + "' is already loaded or the name is empty");
            s_Loaded.Add(sceneName);
            IndexOf(sceneName);
            return new Scene(sceneName);
        }

        // The scene new objects are made in, if loaded.
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Scene old = GetActiveScene();
            Engine.ActiveSceneName = scene.name;
            if (old != scene && activeSceneChanged != null) Engine.SafeCall(() => activeSceneChanged(old, scene));
            return true;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(sceneName, mode, false);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            LoadScene(NameOf(sceneBuildIndex), mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(sceneName, mode, false);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // An operation is always returned and completed, even when the scene isn't loaded.
            // Unloading the only loaded scene goes ahead and leaves none loaded, while Unity
            // refuses to unload the last loaded scene.
            return Queue(sceneName, LoadSceneMode.Additive, true);
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            return UnloadSceneAsync(NameOf(sceneBuildIndex));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return UnloadSceneAsync(scene.name);
        }

        static AsyncOperation Queue(string name, LoadSceneMode mode, bool unload)
        {
            Pending p = new Pending();
            p.Name = name ?? "";
            p.Mode = mode;
            p.Unload = unload;
            p.Op = new AsyncOperation();
            // Any non-empty name is accepted and given a build index, so a load never fails for an
            // unknown scene; Unity logs an error for a scene not in the build settings and loads
            // nothing.
            if (p.Name.Length > 0) IndexOf(p.Name);
            s_Pending.Add(p);
            return p.Op;
        }

        // Called at the end of each frame by the engine loop.
        internal static void ProcessPending()
        {
            if (s_Pending.Count == 0) return;
            Pending[] all = s_Pending.ToArray();
            s_Pending.Clear();
            for (int i = 0; i < all.Length; i++)
            {
                Pending p = all[i];
                if (!p.Unload && !p.Op.allowSceneActivation)
                {
                    p.Op.SetProgress(0.9f);
                    s_Pending.Add(p);
                    continue;
                }
                if (p.Unload) Unload(p.Name);
                else if (p.Mode == LoadSceneMode.Additive) LoadAdditive(p.Name);
                else LoadSingle(p.Name);
                p.Op.SetDone();
            }
        }

        static void DestroyScene(string name)
        {
            foreach (GameObject g in Engine.s_Objects.ToArray())
                if (!g.m_Destroyed && g.m_Transform.m_Parent == null && !g.m_DontDestroy && (name == null || g.m_Scene == name))
                    Engine.DestroyNow(g);
        }

        static void LoadSingle(string name)
        {
            Scene old = GetActiveScene();
            string[] unloaded = s_Loaded.ToArray();
            DestroyScene(null);
            s_Loaded.Clear();
            s_Loaded.Add(name);
            Engine.ActiveSceneName = name;
            Time.s_LevelLoadTime = Time.s_Time;
            foreach (string u in unloaded)
                if (sceneUnloaded != null) Engine.SafeCall(() => sceneUnloaded(new Scene(u)));
            Scene scene = new Scene(name);
            if (activeSceneChanged != null) Engine.SafeCall(() => activeSceneChanged(old, scene));
            // The engine's message to the scripts kept across the load (DontDestroyOnLoad), with the scene's build index.
            foreach (GameObject g in Engine.s_Objects.ToArray())
                if (!g.m_Destroyed && g.m_DontDestroy && g.m_Transform.m_Parent == null)
                    Engine.SafeCall(() => g.BroadcastMessage("OnLevelWasLoaded", scene.buildIndex, SendMessageOptions.DontRequireReceiver));
            if (sceneLoaded != null) Engine.SafeCall(() => sceneLoaded(scene, LoadSceneMode.Single));
        }

        static void LoadAdditive(string name)
        {
            if (!s_Loaded.Contains(name)) s_Loaded.Add(name);
            Scene scene = new Scene(name);
            if (sceneLoaded != null) Engine.SafeCall(() => sceneLoaded(scene, LoadSceneMode.Additive));
        }

        static void Unload(string name)
        {
            if (!s_Loaded.Contains(name)) return;
            DestroyScene(name);
            s_Loaded.Remove(name);
            if (Engine.ActiveSceneName == name && s_Loaded.Count > 0) Engine.ActiveSceneName = s_Loaded[0];
            if (sceneUnloaded != null) Engine.SafeCall(() => sceneUnloaded(new Scene(name)));
        }

        internal static void ResetAll()
        {
            s_Pending.Clear();
            s_BuildNames.Clear();
            s_Loaded.Clear();
            s_Loaded.Add("");
            Engine.ActiveSceneName = "";
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
