// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform).
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // A destroyed object, or a component of one, equals null
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed || o is Component c && c.gameObject.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, Quaternion.identity);

        // An active copy of the template and its children, with its components' field values, in the current scene
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            foreach (var component in copy.Tree(false).SelectMany(g => g.components).ToList())
            {
                Engine.Awaken(component);
            }
            return copy;
        }

        // Carried out at the end of the frame
        public static void Destroy(Object obj)
        {
            // A component passed here is ignored in this stub, unlike Unity, where Destroy removes
            // that component from its GameObject.
            if (obj is GameObject gameObject && !gameObject.destroyed)
            {
                Engine.destroying.Add(gameObject);
            }
        }

        /// <summary>
        /// Only a GameObject is accepted here, and a component throws InvalidCastException, while
        /// Unity keeps the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component => Engine.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, template;
        bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        // A template stands outside the scene: no messages, not found, kept across loads
        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            transform = AddComponent<Transform>();
            if (!template)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

        public void SetActive(bool value)
        {
            var running = Tree(false).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.Running).ToList();
            active = value;
            foreach (var behaviour in Tree(false).SelectMany(g => g.components.OfType<Behaviour>()).ToList())
            {
                if (behaviour.Running != running.Contains(behaviour))
                {
                    Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component
        {
            var component = System.Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (!template)
            {
                Engine.Awaken(component);
            }
            return component;
        }

        // Depth-first through the object and its active children, disabled components included
        public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree(bool activeOnly) =>
            new[] { this }.Concat(transform.children.Where(t => !activeOnly || t.gameObject.active).SelectMany(t => t.gameObject.Tree(activeOnly)));

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            foreach (var component in components.Skip(1))
            {
                copy.components.Add(component.Clone(copy));
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            // MemberwiseClone copies fields shallowly, so lists and references to objects inside
            // the template still point at the originals; Unity's Instantiate copies serialized
            // values and remaps such references to the new copies.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                var was = Running;
                on = value;
                if (was != Running)
                {
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal bool Running => awoken && on && !gameObject.destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            // World position is the parent's position plus the local position, ignoring parent
            // rotation and scale, which Unity's Transform applies.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // Keeps the world position, as Unity does
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        /// <summary>
        /// The translation is applied in world space; Unity's default Space.Self would apply it
        /// along the object's own rotation, which this stub does not model.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
    }
}
