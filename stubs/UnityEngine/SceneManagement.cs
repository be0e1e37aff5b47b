// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are not written, so loading one only
// logs it and makes it the active scene; it adds and removes nothing.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Debug.Log("Load scene " + sceneName + " (" + mode + ")");
            if (mode == LoadSceneMode.Single) active = new Scene { name = System.IO.Path.GetFileNameWithoutExtension(sceneName) };
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
