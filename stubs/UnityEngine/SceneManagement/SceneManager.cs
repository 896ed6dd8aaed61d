// Stand-in for the engine's scene loading: a load happens at the start of the next frame, destroys
// every object not kept by DontDestroyOnLoad, has the host build that build index's scene, wakes
// it and sends OnLevelWasLoaded.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Set by the host: builds the scene of a build index.</summary>
        public static Action<int> sceneBuilder;
        static int active = -1, pending = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void Reset() => active = pending = -1;

        internal static void LoadPending()
        {
            if (pending < 0)
                return;
            active = pending;
            pending = -1;
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep)
                    go.DestroyNow();
            Engine.building = true;
            try
            {
                sceneBuilder?.Invoke(active);
            }
            finally
            {
                Engine.building = false;
            }
            foreach (GameObject go in Engine.objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (!c.awoken && !c.destroyed && go.InScene && go.activeInHierarchy)
                        c.Wake();
            foreach (MonoBehaviour script in Engine.Scripts().Where(s => s.enabled && !s.destroyed))
                Engine.Send(script, "OnLevelWasLoaded", active);
        }
    }
}
