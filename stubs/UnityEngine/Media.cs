// Stand-in for Unity: animator states, the audio clock, lights, materials, particles and text.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string[] layers = { "Base Layer" };
        public List<(string trigger, int layer, string state, float length)> transitions = new();    // the state each trigger plays
        Dictionary<string, object> parameters = new();
        Dictionary<int, (string state, float length, float start)> playing = new();    // per layer; none is the empty state

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public int GetLayerIndex(string layerName) => Array.IndexOf(layers, layerName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new() { name = playing.GetValueOrDefault(layerIndex).state };

        // After Update, one change a layer: a state that has run its length ends, else a pending trigger starts its state.
        internal void Step()
        {
            for (int i = 0; i < layers.Length; i++)
                if (playing.TryGetValue(i, out var s))
                {
                    if (Time.time - s.start >= s.length) playing.Remove(i);
                }
                else foreach (var t in transitions)
                    if (t.layer == i && parameters.Remove(t.trigger))
                    {
                        playing[i] = (t.state, t.length, Time.time);
                        break;
                    }
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.parameters = new(parameters);
            copy.playing = new(playing);
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        /// <summary>
        /// Only the bare state name matches here, while Unity's IsName also accepts the name
        /// prefixed by its layer, as in "Base Layer.Attack".
        /// </summary>
        public bool IsName(string name) => name == this.name;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float start = float.NegativeInfinity;

        public bool isPlaying => clip != null && Time.time >= start && Time.time < start + clip.length;
        public float time => isPlaying ? Time.time - start : 0;
        public void Play() => start = Time.time;
        public void PlayDelayed(float delay) => start = Time.time + delay;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        public Color color = new(1, 1, 1, 1);
        public Texture mainTexture;
    }

    public class Texture : Object
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
