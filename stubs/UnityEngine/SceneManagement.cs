// Stand-in for the Unity engine's scene loading: a load only names the active scene; no scene file
// is read. It is not Unity's code.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static Scene GetActiveScene() => active;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var load = new AsyncOperation(sceneName);
            Engine.loads.Add(load);
            return load;
        }
    }
}
