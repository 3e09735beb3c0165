// Stand-in for UnityEngine.SceneManagement: loading a scene destroys every root not kept by
// DontDestroyOnLoad, builds the scene the host registered for that index and awakens it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Dictionary<int, Func<GameObject[]>> s_builders = new Dictionary<int, Func<GameObject[]>>();

        public static int s_nActiveScene = -1;

        /// <summary>
        /// The builder makes the scene's roots dormant (with GameObject.s_bBuildDormant set), so
        /// every field is set before the scene awakes.
        /// </summary>
        public static void RegisterScene(int nIndex, Func<GameObject[]> build)
        {
            s_builders[nIndex] = build;
        }

        public static void LoadScene(int nIndex)
        {
            GameObject.DestroyAllButKept();
            bool bDormant = GameObject.s_bBuildDormant;
            GameObject.s_bBuildDormant = true;
            GameObject[] roots = s_builders[nIndex]();
            GameObject.s_bBuildDormant = bDormant;
            s_nActiveScene = nIndex;
            Console.WriteLine("[scene] " + nIndex);
            foreach (GameObject root in roots)
            {
                root.Awaken();
            }
        }

        public static AsyncOperation LoadSceneAsync(int nIndex)
        {
            AsyncOperation operation = new AsyncOperation();
            GameObject loader = new GameObject("SceneLoader");
            Object.DontDestroyOnLoad(loader);
            loader.AddComponent<SceneLoader>().StartCoroutine(Load(nIndex, operation, loader));
            return operation;
        }

        static IEnumerator Load(int nIndex, AsyncOperation operation, GameObject loader)
        {
            yield return null;
            LoadScene(nIndex);
            operation.isDone = true;
            Object.Destroy(loader);
        }

        class SceneLoader : MonoBehaviour
        {
        }
    }
}
