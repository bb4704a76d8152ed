// A plain stand-in for the Unity engine, not the engine: the build list of scenes, which the host
// registers with a builder a scene, and their loading at the end of a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static int pending = -1;
        static AsyncOperation pendingOperation;

        /// <summary>For the host: adds a scene to the build list, with the code that builds its objects.</summary>
        public static void AddToBuildList(string name, Action build) { buildList.Add((name, build)); }

        public static Scene GetActiveScene() { return active; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build list");
                return;
            }
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = buildList.FindIndex(s => s.name == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the build list");
                return;
            }
            LoadScene(index);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>
        /// Every root not kept by DontDestroyOnLoad goes, the scene becomes active and its builder
        /// runs; Awake runs once it is built.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending < 0)
                return;
            int index = pending;
            pending = -1;
            foreach (GameObject go in Engine.gameObjects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                Engine.DestroyNow(go);
            active = new Scene { name = buildList[index].name, buildIndex = index };
            Engine.BeginBuild();
            try
            {
                buildList[index].build();
            }
            finally
            {
                Engine.EndBuild();
            }
            if (pendingOperation != null)
                pendingOperation.isDone = true;
            pendingOperation = null;
        }

        internal static void Reset()
        {
            buildList.Clear();
            active = new Scene { name = "", buildIndex = -1 };
            pending = -1;
            pendingOperation = null;
        }
    }
}
