// Stand-in for the Unity engine, which can't be had here: scene loading, over the scenes that the start
// registers in build order.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Func<GameObject[]>[] builders = new Func<GameObject[]>[0];
        static int activeIndex = -1;

        internal static List<GameObject> roots = new List<GameObject>();

        /// <summary>
        /// Stands for the build settings: for each build index in order, a builder of the scene's root objects.
        /// </summary>
        public static void Register(params Func<GameObject[]>[] scenesInBuildOrder) => builders = scenesInBuildOrder;

        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };

        /// <summary>
        /// Destroys the running scene's objects, builds the new one, then calls Awake on its scripts, then Start.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            roots.ForEach(root => root.Destroy());
            activeIndex = sceneBuildIndex;
            roots = new List<GameObject>(builders[sceneBuildIndex]());

            GameObject[] scene = roots.ToArray();
            Array.ForEach(scene, root => root.BroadcastMessage("Awake"));
            Array.ForEach(scene, root => root.BroadcastMessage("Start"));
        }
    }
}
