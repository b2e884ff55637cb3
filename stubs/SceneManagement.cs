// Stand-in for the Unity engine's scene manager: the host names the scenes in build order and
// builds each one when sceneLoaded is raised. A load takes effect at the start of the next frame.
using System;

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager {
        public static string[] scenesInBuild = new string[0];
        public static event Action<Scene> sceneLoaded;
        static Scene active;
        static int? pending;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenesInBuild.Length) {
                Console.Error.WriteLine($"Scene {sceneBuildIndex} is not in the build");
            } else {
                pending = sceneBuildIndex;
            }
        }
        public static void LoadScene(string sceneName) { LoadScene(Array.IndexOf(scenesInBuild, sceneName)); }

        internal static void LoadPending() {
            if (pending == null) return;
            Engine.Clear();
            active = new Scene { buildIndex = pending.Value, name = scenesInBuild[pending.Value] };
            pending = null;
            sceneLoaded?.Invoke(active);
        }

        internal static void Reset() {
            (active, pending, sceneLoaded) = (new Scene { buildIndex = -1 }, null, null);
        }
    }
}
