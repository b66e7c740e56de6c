// Stand-in for the game engine's camera, sound, animation, mesh and GUI components: they hold
// what the scripts set. A sound prints one line that names the clip and the volume; nothing is
// drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float Width = 800, Height = 600, FieldOfView = 60;
        public float depth;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray uses a fixed 800 by 600 screen and a 60 degree field of view, where Unity
            // takes the camera's pixel size and its fieldOfView.
            float tan = (float)System.Math.Tan(FieldOfView / 2 * Mathf.Deg2Rad);
            var d = new Vector3((position.x - Width / 2) / (Height / 2) * tan, (position.y - Height / 2) / (Height / 2) * tan, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Sound(clip, volume);
        }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Sound(clip, volume * volumeScale);
        static void Sound(AudioClip clip, float volume) => System.Console.WriteLine($"sound: {clip?.name}, volume {volume:0.##}");
    }

    public class AnimationState
    {
        public float speed = 1f, time, weight, length = 1f;
        public int layer;
        // Set by the host: a message that the clip sends when its time passes eventTime.
        public string eventFunction;
        public float eventTime;
        List<Transform> mixing = new List<Transform>();

        public void AddMixingTransform(Transform mix) => mixing.Add(mix);
        public void RemoveMixingTransform(Transform mix) => mixing.Remove(mix);
        internal AnimationState Copy()
        {
            var copy = (AnimationState)MemberwiseClone();
            copy.mixing = new List<Transform>(mixing);
            return copy;
        }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // A name with no state gets a new default state here, whereas Unity's indexer
                // gives null.
                if (!states.ContainsKey(name)) states[name] = new AnimationState();
                return states[name];
            }
        }
        public void Blend(string name, float targetWeight) => this[name].weight = targetWeight;

        void Update()
        {
            foreach (AnimationState s in states.Values)
            {
                if (s.weight <= 0) continue;
                float before = s.time;
                s.time += Time.deltaTime * s.speed;
                if (s.eventFunction != null && before < s.eventTime && s.time >= s.eventTime) SendMessage(s.eventFunction);
                if (s.time >= s.length) s.time %= s.length;
            }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public int vertexCount => vertices.Length;
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        public Color color;
        public Vector2 mainTextureOffset;
        public void SetColor(string propertyName, Color color) => this.color = color;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        /// <summary>
        /// Reading material returns the shared material itself, whereas Unity gives each renderer
        /// its own copy on first read.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
