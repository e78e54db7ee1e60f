// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio), which is not on these machines: plain
// objects with the members that the plug-in, the example and the tests call. No scenes, frames or rendering.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Every object not yet destroyed, for Resources.FindObjectsOfTypeAll.
        internal static readonly List<Object> live = new();
        private bool destroyed;

        public Object()
        {
            live.Add(this);
        }

        public virtual string name { get; set; } = "";

        // As in Unity, a destroyed object compares equal to null and counts as false.
        public static implicit operator bool(Object exists) => !IsMissing(exists);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsMissing(a) && IsMissing(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        private static bool IsMissing(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;

        /// <summary>
        /// Copies a GameObject with its components and children under the parent. The copies'
        /// Awake runs only if they are active in the hierarchy there.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)Copy((GameObject)(Object)original, parent, original.name + "(Clone)");
        }

        private static GameObject Copy(GameObject original, Transform parent, string name)
        {
            GameObject copy = new GameObject(name);
            copy.transform.parent = parent;
            copy.SetActive(original.activeSelf);
            foreach (Component component in original.GetComponents())
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.awake = false;
                live.Add(clone);
                copy.Attach(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, child.name);
            }
            return copy;
        }

        // No scene is ever unloaded here, so every object already outlives the loads.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Destroys at once rather than at the end of the frame; a component gets its OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component component in gameObject.GetComponents())
                {
                    Destroy(component);
                }
                gameObject.transform.parent = null;
            }
            if (obj is Component destroyed)
            {
                Component.Send(destroyed, "OnDestroy");
                destroyed.gameObject.Detach(destroyed);
            }
            obj.destroyed = true;
            live.Remove(obj);
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Components that become active in the hierarchy for the first time get their Awake.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            foreach (Component component in GetComponentsInChildren<Component>())
            {
                component.Wake();
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                component.Wake();
            }
        }

        internal void Detach(Component component) => components.Remove(component);
        internal Component[] GetComponents() => components.ToArray();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }
    }

    public class Component : Object
    {
        internal bool awake;

        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send(this, "Awake");
            }
        }

        // Calls a message method such as Awake by name, private or not, as Unity does.
        internal static void Send(Component component, string message)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        private Transform parentTransform;

        internal Transform(GameObject owner)
        {
            gameObject = owner;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        // Looks among the direct children only.
        public Transform Find(string name) => children.Find(x => x.name == name);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogWarning(object message) => System.Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.live.OfType<T>().ToArray();
    }

    /// <summary>
    /// Reads a bundle in plain text, one asset a line: "path; Shader; shader name", or
    /// "path; GameObject; Component, Component, ..." for a prefab named after its file, where a
    /// renderer is followed by the name of its material's shader ("MeshRenderer Brivovel/Piece").
    /// Lines starting with '#' are comments.
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> assets = new(StringComparer.OrdinalIgnoreCase);

        public bool isStreamedSceneAssetBundle => false;

        public static AssetBundle LoadFromStream(Stream stream)
        {
            AssetBundle bundle = new AssetBundle();
            StreamReader reader = new StreamReader(stream);
            for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
            {
                string[] fields = line.Split(';', StringSplitOptions.TrimEntries);
                if (line.StartsWith('#') || fields.Length != 3)
                {
                    continue;
                }
                bundle.assets[fields[0]] = fields[1] == "Shader"
                    ? new Shader { name = fields[2] }
                    : LoadPrefab(Path.GetFileNameWithoutExtension(fields[0]), fields[2]);
            }
            return bundle;
        }

        private static GameObject LoadPrefab(string name, string components)
        {
            GameObject prefab = new GameObject(name);
            foreach (string part in components.Split(',', StringSplitOptions.TrimEntries))
            {
                string[] words = part.Split(' ', 2);
                Type type = typeof(Object).Assembly.GetTypes().First(x => x.Name == words[0]);
                if (prefab.AddComponent(type) is Renderer renderer)
                {
                    renderer.sharedMaterials = new[] { new Material(new Shader { name = words[1] }) };
                }
            }
            return prefab;
        }

        public T LoadAsset<T>(string name) where T : Object => assets.GetValueOrDefault(name) as T;
        public T[] LoadAllAssets<T>() where T : Object => assets.Values.OfType<T>().ToArray();
        public string[] GetAllAssetNames() => assets.Keys.ToArray();
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];

        // Unity hands out copies here; the stand-in hands out the shared ones.
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AudioSource : Component
    {
        public Audio.AudioMixerGroup outputAudioMixerGroup;
    }

    public class Sprite : Object
    {
    }

    public class ScriptableObject : Object
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public AudioMixerGroup outputAudioMixerGroup;
    }

    public class AudioMixerGroup : Object
    {
    }
}
