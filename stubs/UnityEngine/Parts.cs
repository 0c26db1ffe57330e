// Stand-in for the Unity engine (not the engine itself): time, input, log, sprites, camera, sound
// and the waits a coroutine yields. Nothing is drawn or heard; a played clip is only noted.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return 1 / 60f; } }
        public static float time { get { return Engine.frame * deltaTime; } }
    }

    public static class Input
    {
        // The game's input settings: each button and the key it reads.
        private static readonly Dictionary<string, string> buttons = new Dictionary<string, string> {
            { "p1Up", "w" }, { "p1Down", "s" }, { "p1Left", "a" }, { "p1Right", "d" },
            { "p2Up", "up" }, { "p2Down", "down" }, { "p2Left", "left" }, { "p2Right", "right" },
        };
        internal static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();

        public static bool GetKey(string name) {
            return held.Contains(name);
        }

        // True only on the frame the button's key goes down.
        public static bool GetButtonDown(string buttonName) {
            string key = buttons[buttonName];
            return held.Contains(key) && !heldBefore.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>
    /// Plays clips on the engine clock: it is playing until the clip's length has passed, or for
    /// ever when looped.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private float playingUntil;

        public bool isPlaying { get { return Time.time < playingUntil; } }

        public void Play() {
            playingUntil = loop ? float.PositiveInfinity : Time.time + clip.length;
            Engine.heard.Add(clip);
        }

        public void PlayOneShot(AudioClip shot) {
            playingUntil = Math.Max(playingUntil, Time.time + shot.length);
            Engine.heard.Add(shot);
        }

        public void Stop() {
            playingUntil = 0;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate
    {
    }

    public class WaitForEndOfFrame
    {
    }
}
