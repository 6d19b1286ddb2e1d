// Stand-in for the engine's small services and plain holders: PlayerPrefs, WWW, Application, Debug, colliders, renderers, camera, lights.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>Kept in a file, so that they last between runs; no file keeps them in memory only.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath;

        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values.Clear();
                if (value != null && File.Exists(value))
                {
                    foreach (string[] parts in File.ReadAllLines(value).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        values[parts[0]] = parts[1] == "f" ? (object)float.Parse(parts[2], CultureInfo.InvariantCulture) : int.Parse(parts[2], CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // Each set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save is called or the application quits.
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
            Save();
        }

        private static void Save()
        {
            if (filePath != null)
            {
                File.WriteAllLines(filePath, values.Select(kv => kv.Key + "\t" + (kv.Value is float ? "f" : "i") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            }
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int value)
        {
            AddField(fieldName, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A real HTTP POST; the score service's addresses go to the one the start sets, on this machine.</summary>
    public class WWW
    {
        private const string ScoreServiceAddress = "https://api.scoreoid.com";
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static string scoreServiceUrl = "http://127.0.0.1:5080";

        private volatile bool done;
        public string text { get; private set; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        public WWW(string url, WWWForm form)
        {
            // Addresses under the score service's host are sent to scoreServiceUrl with the same
            // path; Unity's WWW posts to the address exactly as given.
            if (url.StartsWith(ScoreServiceAddress, StringComparison.Ordinal))
            {
                url = scoreServiceUrl.TrimEnd('/') + url.Substring(ScoreServiceAddress.Length);
            }
            client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ContinueWith(task =>
            {
                try
                {
                    HttpResponseMessage response = task.Result;
                    text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    error = (e.InnerException ?? e).Message;
                    text = string.Empty;
                }
                done = true;
            });
        }

        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void Quit()
        {
            Engine.QuitApplication();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print("log: " + message);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box around its transform's world position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.position + center, b = other.transform.position + other.center;
            // Compares half-extents on each axis but ignores the transform's rotation and scale,
            // which Unity's box colliders follow.
            return Math.Abs(a.x - b.x) * 2f < size.x + other.size.x
                && Math.Abs(a.y - b.y) * 2f < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2f < size.z + other.size.z;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(string name)
        {
            this.name = name;
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 45f;
    }

    public enum LightRenderMode
    {
        Auto,
        ForcePixel,
        ForceVertex
    }

    public class Light : Behaviour
    {
        public LightRenderMode renderMode;
    }

    public class TextMesh : Component
    {
        private string _text = string.Empty;

        /// <summary>Printed when it changes: the player sees it.</summary>
        public string text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    Engine.Print(name + ": " + value);
                }
            }
        }
    }

    /// <summary>Alive for a second after its object is switched on: nothing is emitted.</summary>
    public class ParticleSystem : Behaviour
    {
        private float startTime;
        public Color startColor = Color.white;

        private void OnEnable()
        {
            startTime = Time.time;
        }

        public bool IsAlive()
        {
            return Time.time - startTime < 1f;
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public static class QualitySettings
    {
        public static int GetQualityLevel()
        {
            // Always 3 here; Unity returns the index of the quality level currently in use.
            return 3;
        }
    }
}
