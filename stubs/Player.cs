// Stand-in for the Unity engine: the player loop that loads scenes and runs frames, and the time,
// input, scene, log and quit calls of the scripts in src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game as the engine's player does: the start hands in the build settings, then runs
    /// frames at a fixed step and feeds the player's input into them.
    /// </summary>
    public static class Player
    {
        public const float Step = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static (string name, Action make)[] buildSettings;
        internal static int? nextScene;

        public static string Scene { get; private set; }
        public static bool Quit { get; internal set; }
        /// <summary>
        /// Where Debug.Log and the sounds write their lines.
        /// </summary>
        public static TextWriter Out = Console.Out;

        /// <summary>
        /// Takes the build settings, each scene's name and the code that makes it, drops every
        /// object left from before and loads scene 0.
        /// </summary>
        public static void Begin(params (string name, Action make)[] scenes)
        {
            buildSettings = scenes;
            Quit = false;
            Time.timeScale = 1;
            objects.ForEach(g => g.kept = false);
            Load(0);
        }

        /// <summary>
        /// One frame: Start where due, the player's input, Update on every active component, then
        /// fades, destroys and a scene switch; true where it switched scenes.
        /// </summary>
        public static bool Frame(Action input = null)
        {
            Time.deltaTime = Step * Time.timeScale;
            foreach (Component c in Live().Where(c => !c.started))
            {
                c.started = true;
                c.Send("Start");
            }
            input?.Invoke();
            Live().ForEach(c => c.Send("Update"));
            Live().ForEach(c => c.EndOfFrame());
            doomed.ForEach(o => o.Destroyed());
            doomed.Clear();
            released.Clear();
            int? index = nextScene;
            nextScene = null;
            if (index != null)
            {
                Load(index.Value);
            }
            objects.RemoveAll(g => g.destroyed);
            return index != null;
        }

        /// <summary>
        /// Runs that many seconds of frames, at least one, until the game quits.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / Step)); i > 0 && !Quit; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// The player lets go of a key or mouse button in this frame.
        /// </summary>
        public static void Release(KeyCode key) => released.Add(key);

        static List<Component> Live() => Object.FindObjectsOfType<Component>().ToList();

        static void Load(int index)
        {
            objects.Where(g => !g.kept).ToList().ForEach(g => g.Destroyed());
            Scene = buildSettings[index].name;
            buildSettings[index].make();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        Escape = 27, Q = 113, Mouse0 = 323
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Player.released.Contains(key);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }

    public static class Application
    {
        public static void Quit() => Player.Quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Out.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads over the build settings that the start hands to the player; the switch happens at the
    /// end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Player.nextScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(Array.FindIndex(Player.buildSettings, s => s.name == sceneName));
    }
}
