// Stand-in for the Unity engine's input, time, log, vibration, animation and audio. The pointer is
// set by the player's typed commands and by tests; animators and audio sources record what they
// were told to play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] buttons = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return buttons[button];
        }

        public static void SetMouseButton(int button, bool held)
        {
            buttons[button] = held;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame, FixedUpdate's included, is 0.02 s.
        /// </summary>
        public static float deltaTime { get { return Engine.DeltaTime; } }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Log(string message, string stackTrace, LogType type)
        {
            System.Console.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(Text(message), "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Log(Text(message), "", LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Log(Text(message), "", LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    /// <summary>
    /// The device: vibrations are counted.
    /// </summary>
    public static class Handheld
    {
        public static int vibrations;

        public static void Vibrate()
        {
            vibrations++;
        }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;

        /// <summary>
        /// The state last played and the normalized time it was played at.
        /// </summary>
        public string playingState { get; private set; } = "";
        public float playingTime { get; private set; }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playingState = stateName;
            playingTime = normalizedTime;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// The clips played since the last Stop.
        /// </summary>
        public readonly List<AudioClip> playing = new List<AudioClip>();

        public bool isPlaying { get { return playing.Count > 0; } }

        public void PlayOneShot(AudioClip clip)
        {
            playing.Add(clip);
        }

        public void Stop()
        {
            playing.Clear();
        }
    }
}
