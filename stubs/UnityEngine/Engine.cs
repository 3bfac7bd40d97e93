// Plain stand-in for Unity's engine: the scene, the frame loop, game time, input, the log and
// the application's level loading. Engine is what the host (the example) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly List<KeyValuePair<float, IEnumerator>> routines = new List<KeyValuePair<float, IEnumerator>>();
        static int levelToLoad = -1;

        /// <summary>The scene builders by build index, which the host gives.</summary>
        public static Action[] Scenes;

        /// <summary>The scene's objects in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>An object held outside the scene, to be instantiated.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, false); }

        /// <summary>Clears the scene and builds scene index now.</summary>
        public static void Load(int index)
        {
            objects.Clear();
            routines.Clear();
            Scenes[index]();
        }

        internal static void LoadAtEndOfFrame(int index) { levelToLoad = index; }

        /// <summary>One frame: Start of components not started yet, Update of active objects,
        /// then coroutines whose wait has passed; destroyed objects and a level load last.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Network.Poll();
            for (int i = 0; i < objects.Count; i++)
                foreach (MonoBehaviour script in Scripts(objects[i]).Where(s => !s.started))
                {
                    script.started = true;
                    Safely(() => script.Call("Start", null, false));
                }
            foreach (GameObject o in objects.ToArray())
                foreach (MonoBehaviour script in Scripts(o).Where(s => s.started))
                    Safely(() => script.Call("Update", null, false));
            foreach (var routine in routines.ToArray())
                if (Time.time >= routine.Key)
                {
                    routines.Remove(routine);
                    Step(routine.Value);
                }
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (levelToLoad >= 0)
            {
                int index = levelToLoad;
                levelToLoad = -1;
                Load(index);
            }
            Input.Clear();
        }

        static IEnumerable<MonoBehaviour> Scripts(GameObject o)
        {
            return o.activeSelf ? o.GetComponents<MonoBehaviour>().Where(s => s.enabled) : Enumerable.Empty<MonoBehaviour>();
        }

        internal static void Step(IEnumerator routine)
        {
            bool more = false;
            Safely(() => more = routine.MoveNext());
            if (!more) return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            routines.Add(new KeyValuePair<float, IEnumerator>(Time.time + (wait == null ? 0 : wait.seconds), routine));
        }

        /// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
        internal static void Safely(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message); }
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = 1f / 30;
    }

    public enum KeyCode { Space }

    public static class Input
    {
        static readonly HashSet<string> buttonsUp = new HashSet<string>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>The host's input, held for the next frame: a key pressed.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>The host's input, held for the next frame: Fire1 released with the mouse at
        /// screen (x, y).</summary>
        public static void Click(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            buttonsUp.Add("Fire1");
        }

        internal static void Clear()
        {
            buttonsUp.Clear();
            keysDown.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        /// <summary>A line drawn in the editor's view; there is no renderer to draw it.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>A folder of the program's own under the user's config folder, made when
        /// missing; a test may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                return dataPath ?? (dataPath = Directory.CreateDirectory(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
                    "robots-and-spiders")).FullName);
            }
            set { dataPath = value; }
        }

        /// <summary>Clears the scene at the end of the frame and builds scene index.</summary>
        public static void LoadLevel(int index) { Engine.LoadAtEndOfFrame(index); }
    }
}
