// A plain stand-in for the Unity engine: physics, drawing, sound, UI and video components. Nothing is drawn or heard; the state is kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public static class Physics2D
    {
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        // Every active collider on a layer in the mask that the circle touches along its path.
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 path = direction.normalized * distance;
            return Object.FindObjectsOfType<CircleCollider2D>()
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Reach(c.transform.position, origin, path) <= radius + c.radius)
                .Select(c => new RaycastHit2D { transform = c.transform }).ToArray();
        }

        static float Reach(Vector2 point, Vector2 start, Vector2 path)
        {
            float along = path.magnitude == 0 ? 0 : ((point.x - start.x) * path.x + (point.y - start.y) * path.y) / (path.x * path.x + path.y * path.y);
            return (point - (start + path * System.Math.Clamp(along, 0, 1))).magnitude;
        }

        // Bodies move by their velocity; a collider that starts to overlap a trigger tells both objects.
        internal static void Simulate()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            var colliders = Object.FindObjectsOfType<CircleCollider2D>();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            foreach (var a in colliders)
            {
                foreach (var b in colliders.Where(b => b != a && (a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())))
                {
                    if (Reach(a.transform.position, b.transform.position, Vector2.zero) > a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    // Only the frame where an overlap begins sends a message; Unity also sends
                    // OnTriggerStay2D and OnTriggerExit2D, which this stub never calls.
                    if (!touching.Contains((a, b)))
                        foreach (var script in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                            Engine.Send(script, "OnTriggerEnter2D", b);
                }
            }
            touching = now;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> values = new Dictionary<string, float>();

        public void SetBool(string name, bool value) { values[name] = value ? 1 : 0; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public bool GetBool(string name) { return GetFloat(name) != 0; }
        public float GetFloat(string name) { return values.TryGetValue(name, out var value) ? value : 0; }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.Video
{
    // There is no clip to show: Play reaches the loop point at once.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public float targetCameraAlpha;
        public event EventHandler loopPointReached;

        public void Play()
        {
            loopPointReached?.Invoke(this);
        }
    }
}
