// Stand-in for the Unity engine (UnityEngine): objects, components, scripts, cloning and destruction.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool dead => false;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.dead, bNull = b is null || b.dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject go = original.Clone();
            go.transform.position = position;
            go.transform.localEulerAngles = rotation.eulerAngles;
            return go;
        }

        /// <summary>
        /// Destruction happens at once here, whereas Unity destroys the object at the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(GameObject obj) => obj.Kill();

        public static void DontDestroyOnLoad(GameObject target) => target.persistent = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        internal bool persistent, killed;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal override bool dead => killed;
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Unity runs Awake on a new MonoBehaviour straight away; this stub calls nothing on it.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive objects are searched too, while Unity skips them by default.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

        // A clone with its own copy of every component and child object.
        internal GameObject Clone()
        {
            GameObject go = new GameObject(name + "(Clone)") { activeSelf = activeSelf };
            go.components.Clear();
            foreach (Component c in components) go.components.Add(c.CloneTo(go));
            foreach (GameObject child in children) child.Clone().transform.SetParent(go.transform);
            return go;
        }

        internal void Kill()
        {
            killed = true;
            Engine.objects.Remove(this);
            foreach (GameObject child in children) child.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool dead => gameObject.dead;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component CloneTo(GameObject go)
        {
            // MemberwiseClone leaves reference fields pointing at the originals, while Unity's
            // Instantiate remaps references within the cloned hierarchy to the copies.
            Component c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public void SetParent(Transform parent)
        {
            gameObject.parent = parent.gameObject;
            parent.gameObject.children.Add(gameObject);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : System.Attribute { }

    public class RequireComponent : System.Attribute
    {
        public readonly System.Type type;

        public RequireComponent(System.Type type) { this.type = type; }
    }
}
