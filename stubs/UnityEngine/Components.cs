// Stand-in for the Unity engine: the built-in components and assets the scripts use. Audio is a device, so it is printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Orthographic: the view is 2 x orthographicSize high and that x aspect wide, centred on the camera
    public class Camera : Behaviour
    {
        public float orthographicSize, aspect;

        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var centre = transform.position;
            return new Vector3(centre.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, centre.y + (position.y - 0.5f) * 2 * orthographicSize, centre.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var centre = transform.position;
            return new Vector3((position.x - centre.x) / (2 * orthographicSize * aspect) + 0.5f, (position.y - centre.y) / (2 * orthographicSize) + 0.5f, position.z - centre.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        /// <summary>
        /// Bounds here come from position and size alone, with no collider offset or transform
        /// scale, both of which Unity's collider bounds include.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Size);

        internal abstract Vector3 Size { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;

        internal override Vector3 Size => size;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
        public int sortingOrder;
        public Vector2 size;
    }

    // Assets are placeholders that carry only a name
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1;

        /// <summary>
        /// Parameters are only stored in this stub; no state machine runs, whereas Unity's Animator
        /// uses them to drive transitions between animation states.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetInteger(string name, int value) => parameters[name] = value;

        public int GetInteger(string name) => parameters.TryGetValue(name, out var value) ? (int)value : 0;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            if (clip != null)
            {
                Engine.Print("audio " + clip.name);
            }
        }

        public void Stop()
        {
            if (clip != null)
            {
                Engine.Print("audio stop " + clip.name);
            }
        }
    }
}
