// Stand-in for Unity's renderers, camera, animation, audio, textures, application, Android device, UI and scenes, kept as state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> colors = new();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Comps<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }

    public class Animator : Behaviour
    {
        Dictionary<int, bool> triggers = new();
        public static int StringToHash(string name) => name.Aggregate(17, (h, c) => h * 31 + c);
        /// <summary>
        /// A set trigger stays true until ResetTrigger and shares storage with GetBool, whereas
        /// Unity keeps bools and triggers apart and clears a trigger when a transition consumes it.
        /// </summary>
        public void SetTrigger(int id) => triggers[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => triggers[id] = false;
        public bool GetBool(int id) => triggers.TryGetValue(id, out var v) && v;
    }

    public class Animation : Behaviour
    {
        double end = -1;
        public float length = 1f;
        public bool isPlaying => Engine.now < end;
        public void Play() => end = Engine.now + length;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only the clip name is written to the console; no sound plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException("Could not create sprite: the rect is outside the texture");
            return new Sprite();
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// The address is written to the console here instead of being opened.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class AndroidJavaObject
    {
        internal object value;

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
        public T Get<T>(string fieldName) => (T)value;
        public void Dispose() => value = null;

        /// <summary>
        /// Only getInstalledPackages, size and get give answers, read from
        /// Engine.InstalledPackages. Any other call returns an empty object rather than calling
        /// into Java.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) => (T)(methodName switch
        {
            "getInstalledPackages" => new AndroidJavaObject { value = Engine.InstalledPackages.ToList() },
            "size" => ((List<string>)value).Count,
            "get" => new AndroidJavaObject { value = ((List<string>)value)[(int)args[0]] },
            _ => (object)new AndroidJavaObject()
        });
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active = new() { name = "" };
        internal static string load;
        public static event Action<Scene> sceneLoaded;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => load = sceneName;

        internal static void Apply()
        {
            if (load == null)
                return;
            foreach (var g in Engine.objects.ToArray())
                if (!g.transform.parentTransform && !g.kept)
                    Engine.Kill(g);
            active = new Scene { name = load };
            load = null;
            sceneLoaded?.Invoke(active);
        }
    }
}
