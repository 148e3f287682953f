// Stand-in for the engine's player loop and scene loading: the host hands it a scene builder and
// calls Frame with each frame's length; Awake, Start, Update and coroutines run from there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> waiting = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

        // Builds scene n's objects; set by the host.
        public static Action<int> SceneBuilder;

        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            // Awake of every new script runs before any Start.
            foreach (var behaviour in Behaviours())
            {
                if (!behaviour.awoken && Runs(behaviour))
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
            foreach (var behaviour in Behaviours())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator coroutine)
                    {
                        Resume(behaviour, coroutine);
                    }
                }
            }
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            // End of frame: coroutines waiting on it resume, then destroyed objects go.
            var resuming = waiting.ToArray();
            waiting.Clear();
            foreach (var pair in resuming)
            {
                if (pair.Key.gameObject)
                {
                    Resume(pair.Key, pair.Value);
                }
            }
            foreach (var obj in doomed.ToArray())
            {
                Remove(obj);
            }
            doomed.Clear();
        }

        // Ends every object but those kept by DontDestroyOnLoad, then builds scene n.
        public static void LoadScene(int n)
        {
            foreach (var obj in objects.ToArray())
            {
                if (obj.transform.parent == null && !obj.kept)
                {
                    Remove(obj);
                }
            }
            SceneBuilder(n);
        }

        // Ends every object, kept ones too, for a fresh start.
        public static void Reset()
        {
            foreach (var obj in objects.ToArray())
            {
                Remove(obj);
            }
            doomed.Clear();
            waiting.Clear();
        }

        internal static void Destroy(GameObject obj)
        {
            doomed.Add(obj);
        }

        private static void Remove(GameObject obj)
        {
            while (obj.transform.childCount > 0)
            {
                Remove(obj.transform.GetChild(0).gameObject);
            }
            obj.transform.SetParent(null);
            obj.destroyed = true;
            objects.Remove(obj);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (var obj in objects)
            {
                behaviours.AddRange(obj.GetComponents<MonoBehaviour>());
            }
            return behaviours;
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.gameObject && behaviour.gameObject.activeInHierarchy;
        }

        private static object Call(MonoBehaviour behaviour, string message)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Runs a coroutine to its next yield; whatever it yields resumes it at the end of the frame.
        private static void Resume(MonoBehaviour owner, IEnumerator coroutine)
        {
            if (coroutine.MoveNext())
            {
                waiting.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, coroutine));
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }
    }
}
