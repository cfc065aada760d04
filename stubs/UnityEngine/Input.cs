// A plain stand-in for the Unity engine, so that the scripts in src/ run here: input, time, cursor,
// logging, randomness and the animator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Alpha1,
        Alpha2,
        Alpha3
    }

    public static class Input
    {
        // What the host feeds for one frame: axis values by name, and the buttons and keys (by
        // KeyCode name) that went down. The engine clears both after the frame.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> down = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
    }

    public static class Time
    {
        public const float deltaTime = 0.02f;
        public const float fixedDeltaTime = 0.02f;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);

        // There is no renderer, so nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(random.NextSingle() * 2 - 1, random.NextSingle() * 2 - 1, random.NextSingle() * 2 - 1);
                }
                while (v.magnitude > 1);
                return v;
            }
        }
    }

    public class Animator : Behaviour
    {
        // The last state played, to be read back.
        public string state;

        public void Play(string stateName) => state = stateName;
    }
}
