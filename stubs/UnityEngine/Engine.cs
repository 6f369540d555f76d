// Stand-in for the Unity engine: time, input, the application and the frame loop that the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, fixedDeltaTime = 0.02f, timeScale = 1;
    }

    public enum KeyCode { Space, S, Escape }

    // The host sets these for the coming frame; presses, clicks and scrolls last one frame.
    public static class Input
    {
        public static float horizontal, scroll;
        public static KeyCode? key;
        public static bool click;
        public static Vector3 mousePosition;

        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? horizontal : 0;
        /// <summary>
        /// GetAxis gives the same raw value as GetAxisRaw, with none of the smoothing Unity applies
        /// to keyboard axes.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scroll : GetAxisRaw(axis);
        public static bool GetKeyDown(KeyCode k) => key == k;
        public static bool GetMouseButtonUp(int button) => button == 0 && click;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Quit only prints and raises quitting and the process goes on, whereas a Unity player
        /// would close.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Draws nothing, where Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    // The host's side: the build list, the function that lays a scene out, and one frame.
    public static class Engine
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float until;

            public bool Next()
            {
                if (!routine.MoveNext()) return false;
                until = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
                return true;
            }
        }

        public static string[] scenes = new string[0];
        public static Action<string> build;
        internal static int activeScene, nextScene = -1;
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        public static void Load(int index)
        {
            foreach (var g in GameObject.all) Gone(g);
            GameObject.all.Clear();
            coroutines.Clear();
            Physics2D.Clear();
            activeScene = index;
            Console.WriteLine("scene " + scenes[index]);
            build(scenes[index]);
        }

        static void Gone(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g) g.components.ForEach(c => c.destroyed = true);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.active;

        public static void Frame()
        {
            // Each frame lasts fixedDeltaTime times timeScale and has one physics step, unlike
            // Unity, where frame time is measured and physics runs in fixed steps apart from
            // frames.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = GameObject.all.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            if (Time.deltaTime > 0) Physics2D.Step();
            if (Input.click && Camera.main != null)
            {
                var hit = Physics2D.At(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                if (hit != null) hit.gameObject.SendMessage("OnMouseDown");
            }
            foreach (var b in behaviours.Where(Live)) b.Call("Update");
            foreach (var co in coroutines.ToList())
            {
                if (!Live(co.owner)) coroutines.Remove(co);
                else if (Time.time >= co.until && !co.Next()) coroutines.Remove(co);
            }

            foreach (var o in toDestroy)
            {
                Gone(o);
                if (o is Component c) c.gameObject.components.Remove(c);
            }
            GameObject.all.RemoveAll(g => g.destroyed);
            toDestroy.Clear();
            if (nextScene >= 0) Load(nextScene);
            nextScene = -1;
            Input.key = null;
            Input.click = false;
            Input.scroll = 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.scenes[Engine.activeScene] };
        public static void LoadScene(string name) => LoadScene(Array.IndexOf(Engine.scenes, name));

        // Loads at the end of the frame; a scene not in the build list loads nothing.
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= Engine.scenes.Length) Console.WriteLine("error: scene not in the build list");
            else Engine.nextScene = index;
        }
    }
}
