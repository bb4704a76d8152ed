// A plain stand-in for the Unity engine, not the engine: time, input, the application, the screen,
// displays, the cursor and the log. The few setters that the engine lacks are for the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R,
        S, T, U, V, W, X, Y, Z, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift,
        LeftControl, RightControl, LeftAlt, RightAlt
    }

    /// <summary>
    /// Axes, buttons and keys as the host sets them. Buttons and keys share one set of names (a key
    /// by its KeyCode name); a held button reads 1 as an axis.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> pressedOnce = new HashSet<string>();

        public static Vector3 mousePosition;

        /// <summary>For the host: holds an axis at a value; 0 lets go.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>For the host: a button or key goes down and stays down until Release.</summary>
        public static void Hold(string name)
        {
            if (held.Add(name))
                down.Add(name);
        }

        /// <summary>For the host: a button or key down for the next frame only.</summary>
        public static void Press(string name)
        {
            Hold(name);
            pressedOnce.Add(name);
        }

        public static void Release(string name) { held.Remove(name); }

        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float value) && value != 0f)
                return value;
            return held.Contains(axisName) ? 1f : 0f;
        }

        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }

        /// <summary>Lets go of every axis, button and key.</summary>
        public static void ResetInputAxes()
        {
            axes.Clear();
            held.Clear();
            down.Clear();
            pressedOnce.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            held.ExceptWith(pressedOnce);
            pressedOnce.Clear();
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "parkour-save");

        public static bool isEditor { get { return false; } }

        /// <summary>The host or a test sets the folder.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    /// <summary>The host sets the resolutions the machine offers.</summary>
    public static class Screen
    {
        static Screen() { Reset(); }

        public static int width { get; private set; }

        public static int height { get; private set; }

        public static bool fullScreen;

        public static Resolution[] resolutions = new Resolution[0];

        public static Resolution currentResolution;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
        }

        internal static void Reset()
        {
            resolutions = new Resolution[0];
            currentResolution = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
            width = 1920;
            height = 1080;
            fullScreen = true;
        }
    }

    /// <summary>One display unless the host sets more.</summary>
    public class Display
    {
        public static Display[] displays = { new Display() };

        public bool active;

        public void Activate() { active = true; }
    }
}
