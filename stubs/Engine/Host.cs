// Part of the plain stand-in for the Unity engine: the host side (what the Unity player does
// around the scripts). The Player program and the tests drive the world through this class.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static string lastOpenedUrl;
        internal static string resourcesPath;

        /// <summary>Time.deltaTime of every frame.</summary>
        public static float FixedStep = 1f / 30f;

        /// <summary>Places a scene's root objects; called by Application.LoadLevel (end of frame) and LoadScene.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>The name of the scene last built.</summary>
        public static string SceneName { get { return World.sceneName; } }

        /// <summary>The folder of the view files (see Resources.cs); null to search for it.</summary>
        public static string ResourcesPath
        {
            get { return resourcesPath ?? Resources.Root; }
            set { resourcesPath = value; Resources.ClearCache(); }
        }

        /// <summary>The last URL given to Application.OpenURL.</summary>
        public static string LastOpenedUrl { get { return lastOpenedUrl; } }

        /// <summary>Destroys every object (kept ones too) at once and clears all engine state; SceneBuilder stays.</summary>
        public static void Reset()
        {
            World.Reset();
            Input.Reset();
            GUI.Reset();
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
            lastOpenedUrl = null;
        }

        /// <summary>At once: objects not kept by DontDestroyOnLoad go, then SceneBuilder(name).</summary>
        public static void LoadScene(string name) { World.LoadScene(name); }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, OnGUI, then destroys and a pending LoadLevel.</summary>
        public static void Frame() { World.Frame(FixedStep); }

        /// <summary>Frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = World.time + seconds - 1e-6;
            do { Frame(); } while (World.time < end);
        }

        /// <summary>
        /// Clicks the first active, interactable Button on an object of that name (or path suffix "a/b"):
        /// a frame with the left mouse button pressed, then its onClick. Else, if a GUI.Button with that
        /// label was drawn in the last frame, it returns true at its next OnGUI. False if neither.
        /// </summary>
        public static bool Click(string name)
        {
            foreach (GameObject go in Named(name))
            {
                Button b = go.GetComponent<Button>();
                if (b != null && b.enabled && b.interactable)
                {
                    // A real click: the left mouse button is pressed for a frame, then the release runs onClick.
                    Input.Tap(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), 0);
                    Frame();
                    b.onClick.Invoke();
                    return true;
                }
            }
            return GUI.Click(name);
        }

        /// <summary>Sets the value of the active Slider on an object of that name (fires onValueChanged).</summary>
        public static bool Slide(string name, float value)
        {
            foreach (GameObject go in Named(name))
            {
                Slider s = go.GetComponent<Slider>();
                if (s != null && s.enabled)
                {
                    s.value = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Types into the active InputField of that name (onValueChanged, then onEndEdit).</summary>
        public static bool Type(string name, string text)
        {
            foreach (GameObject go in Named(name))
            {
                InputField f = go.GetComponent<InputField>();
                if (f != null && f.enabled && f.interactable)
                {
                    f.text = text;
                    f.onEndEdit.Invoke(f.text);
                    return true;
                }
            }
            return false;
        }

        /// <summary>OnApplicationPause(paused) on every live behaviour.</summary>
        public static void Pause(bool paused) { World.Pause(paused); }

        /// <summary>The touches Input reports during the next frame only.</summary>
        public static void Touch(params Touch[] touches) { Input.SetTouches(touches); }

        /// <summary>Mouse position and button state from the next frame on (GetMouseButtonDown/Up on the change).</summary>
        public static void Mouse(Vector3 position, int button, bool down) { Input.SetMouse(position, button, down); }

        /// <summary>Every live scene object (not prefabs), in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return World.LiveObjects(); } }

        /// <summary>"scene: NAME", then each active object's path, its Text in quotes, " [disabled]" for a non-interactable Button.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.Append("scene: ").Append(SceneName);
            foreach (GameObject go in World.LiveObjects())
            {
                if (go.transformField.parentField != null || !go.activeInHierarchy || (go.hideFlags & HideFlags.HideInHierarchy) != 0) continue;
                ShowTree(go, go.name, sb);
            }
            return sb.ToString();
        }

        static void ShowTree(GameObject go, string path, StringBuilder sb)
        {
            sb.Append('\n').Append(path);
            Text text = go.GetComponent<Text>();
            if (text != null) sb.Append(" \"").Append(text.text).Append('"');
            Button b = go.GetComponent<Button>();
            if (b != null && !b.interactable) sb.Append(" [disabled]");
            foreach (Transform child in go.transformField.children)
            {
                if (child.gameObject.destroyed || !child.gameObject.activeSelfField) continue;
                ShowTree(child.gameObject, path + "/" + child.gameObject.name, sb);
            }
        }

        /// <summary>Seeds UnityEngine.Random.</summary>
        public static void Seed(int seed) { Random.Seed(seed); }

        static IEnumerable<GameObject> Named(string name)
        {
            if (string.IsNullOrEmpty(name)) yield break;
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in World.LiveObjects())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (GameObject.MatchesPath(go, parts, name.StartsWith("/"))) yield return go;
            }
        }
    }
}
