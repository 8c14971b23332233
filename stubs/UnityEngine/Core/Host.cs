// Stand-in of the Unity engine: the host's part (frames, scene builders, prefabs, input), Time and Input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        // Scene builders by scene name, used by Application.LoadLevel/LoadLevelAsync and SceneManager.LoadScene.
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        // Prefab templates by resource path, for Resources.Load of a GameObject. A value here (and its
        // children) is an asset: outside Find/FindObjectOfType and the frame loop, never awoken.
        // Register the object here before adding components to it, or build it inactive.
        public static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        // Runs n frames of 1/30 s each (scaled by Time.timeScale).
        public static void Frame(int n = 1)
        {
            for (int i = 0; i < n; i++) Engine.RunFrame();
        }

        // Input reported during the next frame only.
        public static void SetKeyDown(KeyCode key) { Input.keysDown.Add(key); }
        public static void SetMouse(Vector3 position, bool down, bool held, bool up)
        {
            Input.m_mousePosition = position;
            Input.mouseDown = down;
            Input.mouseHeld = held;
            Input.mouseUp = up;
        }
    }

    public enum KeyCode { None = 0, Space = 32, Escape = 27 }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Vector3 m_mousePosition;
        internal static bool mouseDown, mouseHeld, mouseUp;

        internal static void ClearFrame()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyDown(string name)
        {
            foreach (KeyCode k in keysDown)
                if (string.Equals(k.ToString(), name, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static Vector3 mousePosition { get { return m_mousePosition; } }
    }

    public static class Time
    {
        internal const double FrameSeconds = 1.0 / 30.0;
        internal static double t, ut, levelT, fixedT;

        public static float time { get { return (float)t; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)ut; } }
        public static float timeSinceLevelLoad { get { return (float)levelT; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            double dt = FrameSeconds * Math.Max(0f, timeScale);
            deltaTime = (float)dt;
            unscaledDeltaTime = (float)FrameSeconds;
            t += dt;
            levelT += dt;
            ut += FrameSeconds;
        }
    }
}
