// Stand-in for Unity: the engine's frame loop and level loading, which the host drives.
namespace UnityEngine
{
    public static class Engine
    {
        public static Action[] levels = { };    // scene builders, handed in by the host
        internal static readonly List<GameObject> objects = new();
        internal static int pending = -1;
        static readonly HashSet<MonoBehaviour> started = new();
        const float frame = 0.02f;

        public static void Load(int level)
        {
            objects.Clear();
            started.Clear();
            Time.timeSinceLevelLoad = 0;
            Application.loadedLevel = level;
            levels[level]();
        }

        // Keeps a built object out of the scene, to be copied by Instantiate.
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
        }

        public static void Step()
        {
            Time.time += frame;
            Time.timeSinceLevelLoad += frame;
            // FixedUpdate runs exactly once a frame here, with the same 0.02 s step; Unity may run
            // it zero or several times a frame.
            foreach (GameObject g in Scene()) Send(g, "FixedUpdate");
            Physics.Step(frame);
            foreach (GameObject g in Scene()) Send(g, "Update");
            foreach (Animator a in Scene().SelectMany(g => g.components.OfType<Animator>())) if (a.enabled) a.Step();
            objects.RemoveAll(g => g.destroyed);
            if (pending < 0) return;
            int level = pending;
            pending = -1;
            Load(level);
        }

        internal static List<GameObject> Scene() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        // Calls a message by name on the object's enabled scripts, each started before its first.
        internal static void Send(GameObject g, string message, params object[] args)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled && g && g.activeInHierarchy)
                {
                    if (started.Add(b)) b.GetType().GetMethod("Start")?.Invoke(b, null);
                    b.GetType().GetMethod(message)?.Invoke(b, args);
                }
        }
    }
}
