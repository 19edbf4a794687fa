// Stand-in for the engine's services and built-in components (UnityEngine). Nothing is rendered
// or played: renderers, particles and audio record what the scripts ask of them; PlayerPrefs is
// kept in a file in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// Loads at the end of the current frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Player.RequestLoad(name);
        }

        /// <summary>
        /// Loads after half a second of real time, as a background load takes a while.
        /// </summary>
        public static void LoadLevelAsync(string name)
        {
            Player.RequestLoad(name, 0.5f);
        }

        public static void Quit()
        {
            Player.Quitted = true;
        }
    }

    /// <summary>
    /// The screen's size and density, set by the host.
    /// </summary>
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 480;
        public static int sleepTimeout = -1;
    }

    public static class QualitySettings
    {
        private static int _level;

        public static string[] names = { "Low", "Normal", "High" };

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = index;
        }

        public static int GetQualityLevel()
        {
            return _level;
        }
    }

    /// <summary>
    /// Axes and touches, set by the host.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static Touch[] Touches = new Touch[0];

        public static int touchCount
        {
            get { return Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return Touches[index];
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return Axes.TryGetValue(axisName, out value) ? value : 0;
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>
    /// Ints and floats by key, read from PlayerPrefs.txt in the working folder on first use and
    /// written there by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, object> _values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (File.Exists(FileName))
                    {
                        foreach (var line in File.ReadAllLines(FileName))
                        {
                            var parts = line.Split('\t');
                            if (parts.Length == 3)
                            {
                                _values[parts[0]] = parts[1] == "i" ? (object)int.Parse(parts[2], CultureInfo.InvariantCulture) : float.Parse(parts[2], CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                var kind = pair.Value is int ? "i" : "f";
                lines.Add(pair.Key + "\t" + kind + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FileName, lines);
        }
    }

    /// <summary>
    /// Editor drawing: nothing is drawn here.
    /// </summary>
    /// <summary>
    /// The layer collision matrix: which layers' colliders meet in the trigger pass. All meet
    /// until the host says otherwise.
    /// </summary>
    public static class Physics2D
    {
        private static readonly bool[,] Ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            Ignored[layer1, layer2] = ignore;
            Ignored[layer2, layer1] = ignore;
        }

        internal static bool Collide(int layer1, int layer2)
        {
            return !Ignored[layer1, layer2];
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawIcon(Vector3 center, string name, bool allowScaling)
        {
        }
    }

    /// <summary>
    /// An orthographic or perspective camera; projects world points by its position and size.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (var go in Player.Objects)
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var center = transform.position;
            var halfHeight = orthographicSize;
            var halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3(
                (position.x - center.x) / halfWidth * Screen.width / 2f + Screen.width / 2f,
                (position.y - center.y) / halfHeight * Screen.height / 2f + Screen.height / 2f,
                position.z - center.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    /// <summary>
    /// Records triggers and parameters. The scene builder gives it, per trigger, the method that
    /// the clip's animation event calls and after how many seconds of real time; a later trigger
    /// leaves the clip, so its pending events are dropped.
    /// </summary>
    public class Animator : Behaviour
    {
        private class ClipEvent
        {
            public string Trigger;
            public string Method;
            public float Delay;
        }

        private List<ClipEvent> _events = new List<ClipEvent>();
        private int _transitions;
        private Dictionary<string, int> _integers = new Dictionary<string, int>();

        public float speed = 1;
        public List<string> Triggers = new List<string>();

        public void AddEvent(string trigger, string method, float delay)
        {
            _events.Add(new ClipEvent { Trigger = trigger, Method = method, Delay = delay });
        }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            var transition = ++_transitions;
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var clipEvent in _events)
            {
                if (clipEvent.Trigger == name)
                {
                    var go = gameObject;
                    var method = clipEvent.Method;
                    Player.Schedule(clipEvent.Delay, true, go, () =>
                    {
                        if (transition == _transitions)
                        {
                            Messages.SendAll(go, method);
                        }
                    });
                }
            }
        }

        public void ResetTrigger(string name)
        {
        }

        public void SetInteger(string name, int value)
        {
            _integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return _integers.TryGetValue(name, out value) ? value : 0;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>
    /// Counts what is emitted and whether it plays; nothing is simulated.
    /// </summary>
    public class ParticleSystem : Component
    {
        public int Emitted;
        public bool isPlaying = true;
        public float startLifetime = 1;
        public float startRotation;
        public bool enableEmission = true;

        public void Emit(int count)
        {
            Emitted += count;
        }

        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
        {
            Emitted++;
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public float length = 0.2f;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// Records the clips played; plays while a one-shot lasts, in real time.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private float _playingUntil = -1;

        public float volume = 1;
        public List<AudioClip> Played = new List<AudioClip>();

        public bool isPlaying
        {
            get { return Player.RealTime < _playingUntil; }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Played.Add(clip);
            if (clip != null)
            {
                _playingUntil = Math.Max(_playingUntil, Player.RealTime + clip.length);
            }
        }
    }

    /// <summary>
    /// A 2D trigger shape centred on its object's position.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Contains(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Contains(Vector2 point)
        {
            return Vector2.Distance(point, transform.position) <= radius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override bool Contains(Vector2 point)
        {
            Vector2 center = transform.position;
            return Math.Abs(point.x - center.x) <= size.x / 2 && Math.Abs(point.y - center.y) <= size.y / 2;
        }
    }
}
