// The host's input: turns command lines into what a player's phone would deliver, one frame each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace RoyalBall
{
    public class Commands
    {
        float pitch;
        public bool quit { get; private set; }

        /// <summary>Applies one command line, then runs its frame(s). Returns false on an unknown command.</summary>
        public bool Run(string line) {
            string[] p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return true;
            string rest = string.Join(" ", p.Skip(1));
            switch (p[0]) {
                case "tap": Tap(rest); break;
                case "wait": Wait(Number(p[1])); return true;
                case "event": Event(p.Skip(1).ToArray()); break;
                case "marker": Marker(int.Parse(p[1]), p[2] == "found"); break;
                case "turn": Input.compass.magneticHeading = Mathf.Repeat(Input.compass.magneticHeading + Number(p[1]), 360f); break;
                case "tilt":
                    pitch = Mathf.Clamp(pitch + Number(p[1]), -90f, 90f);
                    float z = pitch / 90f;
                    Input.acceleration = new Vector3(0, -Mathf.Sqrt(1 - z * z), z);
                    break;
                case "key":
                    if (Enum.TryParse(p[1], true, out KeyCode key)) Input.PressKey(key);
                    else Console.WriteLine("no key the game reads: " + p[1]);
                    break;
                case "mouse": Input.SetAxis("Mouse X", Number(p[1])); Input.SetAxis("Mouse Y", Number(p[2])); break;
                case "click": GUI.Click(rest); break;
                case "load": Engine.LoadScene(rest); break;
                case "look": if (rest == "") Look(); else Look(rest); return true;
                case "quit": quit = true; return true;
                default: Console.WriteLine("unknown command: " + p[0]); return false;
            }
            Engine.Step();
            return true;
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public static void Wait(float seconds) {
            for (int i = 0; i < Mathf.RoundToInt(seconds / Time.Frame); i++) Engine.Step();
        }

        static GameObject Named(string name) {
            GameObject go = GameObject.Find(name);
            if (go == null) Console.WriteLine("no active object named " + name);
            return go;
        }

        /// <summary>An NGUI widget gets OnClick; an object with a collider seen by a camera is touched.</summary>
        public static void Tap(string name) {
            GameObject go = Named(name);
            if (go == null) return;
            bool widget = go.GetComponent<UIWidget>() != null || go.GetComponent<UIButton>() != null || go.GetComponent<UIEventListener>() != null;
            if (widget && (go.collider == null || !go.collider.enabled)) { Console.WriteLine("no touchable object named " + name); return; }
            Camera cam = go.collider != null && !widget ? Camera.allCameras.FirstOrDefault(c => Sees(c, go)) : null;
            if (cam != null) {
                Vector3 s = cam.WorldToScreenPoint(go.transform.position);
                Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(s.x, s.y) });
            }
            else go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        static bool Sees(Camera cam, GameObject go) {
            Vector3 s = cam.WorldToScreenPoint(go.transform.position);
            return (cam.cullingMask & (1 << go.layer)) != 0 && s.z > 0 && s.x >= 0 && s.y >= 0 && s.x <= Screen.width && s.y <= Screen.height;
        }

        public static void Event(string name, string evt) { Named(name)?.SendMessage("CueEvent", evt); }

        /// <summary>Object name and event name may both hold spaces: the longest leading words naming an active object are the name.</summary>
        static void Event(string[] words) {
            for (int n = words.Length - 1; n > 0; n--) {
                string name = string.Join(" ", words.Take(n));
                if (GameObject.Find(name) != null) { Event(name, string.Join(" ", words.Skip(n))); return; }
            }
            Console.WriteLine("no active object for: event " + string.Join(" ", words));
        }

        public static void Marker(int id, bool found) {
            foreach (VuforiaMarker m in Engine.Objects.SelectMany(g => g.GetComponents<VuforiaMarker>()).Where(m => m.id == id))
                m.GetComponent<TrackableBehaviour>().OnTrackerUpdate(found ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
        }

        /// <summary>Prints the screen: enabled cameras, then under active objects the open popups, labels, buttons and sprites.</summary>
        public static void Look() {
            Console.WriteLine("--- screen (" + Application.loadedLevelName + ") ---");
            Console.WriteLine("cameras: " + string.Join(", ", Camera.allCameras.Select(c => c.name)));
            Console.WriteLine("renderers: " + string.Join(", ", Engine.Objects.Where(g => g.activeInHierarchy && g.renderer != null && g.renderer.enabled && g.renderer is MeshRenderer).Select(g => g.name)));
            if (Application.targetFrameRate > 0) Console.WriteLine("frame rate: " + Application.targetFrameRate);
            Console.WriteLine("audio: " + string.Join(", ", Engine.Objects.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying).Select(a => a.clip.name)));
            foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && Drawn(g.transform))) {
                UISlider slider = g.GetComponent<UISlider>();
                if (slider != null) Console.WriteLine("slider " + g.name + ": " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
                UIPopupPanel popup = g.GetComponent<UIPopupPanel>();
                if (popup != null && popup.enabled && popup.isOpen) Console.WriteLine("popup: " + g.name);
                UILabel label = g.GetComponent<UILabel>();
                if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) Console.WriteLine("label " + g.name + ": " + label.text);
                UISprite sprite = g.GetComponent<UISprite>();
                bool button = g.GetComponent<UIButton>() != null || g.GetComponent<UIEventListener>() != null;
                if (sprite != null && sprite.enabled && sprite.color.a > 0)
                    Console.WriteLine((button ? "button " : "sprite ") + g.name + (string.IsNullOrEmpty(sprite.spriteName) ? "" : " [" + sprite.spriteName + "]"));
                else if (sprite == null && button && g.collider != null && g.collider.enabled) Console.WriteLine("button " + g.name);
            }
            foreach (string s in GUI.shown) Console.WriteLine("gui " + s);
        }

        /// <summary>Prints one object: where it is and how it is turned, what its renderer shows, the clips it plays, what it holds.</summary>
        public static void Look(string name) {
            GameObject go = Named(name);
            if (go == null) return;
            Transform t = go.transform;
            Console.WriteLine(name + ": position " + Format(t.position) + ", rotation " + Format(t.eulerAngles));
            Mesh mesh = go.GetComponent<SkinnedMeshRenderer>()?.sharedMesh ?? go.GetComponent<MeshFilter>()?.sharedMesh;
            if (mesh != null) Console.WriteLine("mesh: " + mesh.name);
            if (go.renderer != null) Console.WriteLine("materials: " + string.Join(", ", go.renderer.sharedMaterials.Select(m => m == null ? "none" : m.name)));
            if (go.animation != null) Console.WriteLine("playing: " + string.Join(", ", Playing(go.animation)));
            UIFont font = go.GetComponent<UIFont>();
            if (font != null && font.replacement != null) Console.WriteLine("font replacement: " + font.replacement.name);
            string children = string.Join(", ", t.Cast<Transform>().Select(c => c.name));
            if (children != "") Console.WriteLine("children: " + children);
        }

        /// <summary>The clips the animation plays now.</summary>
        public static string[] Playing(Animation animation) { return animation.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.clip.name).ToArray(); }

        static string Format(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z); }

        /// <summary>NGUI draws a widget only while its nearest panel is enabled.</summary>
        static bool Drawn(Transform t) {
            for (; t != null; t = t.parent) {
                UIPanel panel = t.GetComponent<UIPanel>();
                if (panel != null) return panel.enabled;
            }
            return true;
        }
    }
}
