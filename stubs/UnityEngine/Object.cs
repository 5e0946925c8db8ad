// Stand-in for Unity: objects, game objects, components and transforms, as the scripts call them.
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // True while it exists and isn't destroyed.
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        // Copies a game object with its children into the scene.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject works here, since anything else fails the cast. Unity also clones
            // a component's object and returns the copy's component.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Gone for the scripts now; it leaves the scene at the end of the frame.
        public static void Destroy(Object obj)
        {
            // The flag is set at once, so the object tests false immediately. In Unity it still
            // tests true until the frame ends. A destroyed component also stays in its object's
            // list here.
            obj.destroyed = true;
            if (obj is GameObject g) foreach (Transform child in g.transform.children) Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool activeSelf = true;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable message is sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponentInParent(Type type) => components.Find(type.IsInstanceOfType) ?? transform.parent?.gameObject.GetComponentInParent(type);
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();

        // Self first, then down; active objects only.
        public Component[] GetComponentsInChildren(Type type) =>
            Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives an empty array here, whereas Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene().Where(g => g.tag == tag).ToArray();

        // A copy with its children, each part with its own state.
        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.local = transform.local;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
            {
                Component part = c.Copy();
                part.gameObject = copy;
                copy.components.Add(part);
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    // The scripts declare their own Start, Update and the rest; the engine calls them by name.
    public class MonoBehaviour : Behaviour
    {
    }

    // Rotation and scale are the object's own; only the position follows the parent.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        internal Vector3 local;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        internal Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }
}
