// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are registered by the host program
// (Host.RegisterScene) as code that creates their objects; loads are additive or single, async loads
// wait for allowSceneActivation.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Host.SceneData _data;
        internal Scene(Host.SceneData data) { _data = data; }
        public string name => _data?.name;
        public bool isLoaded => _data != null && _data.loaded;
        public int handle => _data?.handle ?? 0;
        public bool IsValid() => _data != null;
        public GameObject[] GetRootGameObjects() => _data?.roots.ToArray() ?? new GameObject[0];
        public static bool operator ==(Scene a, Scene b) => a._data == b._data;
        public static bool operator !=(Scene a, Scene b) => a._data != b._data;
        public override bool Equals(object o) => o is Scene s && s._data == _data;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        internal static void OnLoaded(Scene s, LoadSceneMode m) => sceneLoaded?.Invoke(s, m);
        internal static void OnUnloaded(Scene s) => sceneUnloaded?.Invoke(s);
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; }

        public static int sceneCount => Host.LoadedScenes.Count;
        public static Scene GetSceneAt(int index) => new Scene(Host.LoadedScenes[index]);
        public static Scene GetActiveScene() => new Scene(Host.ActiveScene);
        public static bool SetActiveScene(Scene scene) => Host.SetActiveScene(scene._data);
        public static Scene GetSceneByName(string name) => new Scene(Host.LoadedScenes.FirstOrDefault(s => s.name == name));

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Host.QueueLoad(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Host.QueueLoad(sceneName, mode);

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(Scene scene) => Host.Unload(scene._data);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!Host.Unload(scene._data)) return null;
            // The operation is handed back already complete, unlike Unity, where an unload runs
            // over later frames and the operation only reports done once it has finished.
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
