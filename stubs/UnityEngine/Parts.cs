// Stand-in for the Unity engine (UnityEngine): cameras, ray casts, animation, sound and WWW.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Screen x, y map one to one onto world x, y; the ray starts at the camera's z and points along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0, 0, 1));
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active box collider along a +z ray within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy))
            {
                foreach (BoxCollider box in g.components.OfType<BoxCollider>())
                {
                    Vector3 c = g.transform.position;
                    // The ray's direction is never read, and the box's size is used without the
                    // object's scale, rotation or collider center, unlike Unity.
                    if (Math.Abs(ray.origin.x - c.x) > box.size.x / 2 || Math.Abs(ray.origin.y - c.y) > box.size.y / 2) continue;
                    float distance = Math.Max(0, c.z - box.size.z / 2 - ray.origin.z);
                    if (c.z + box.size.z / 2 < ray.origin.z || distance > maxDistance || distance >= nearest) continue;
                    nearest = distance;
                    hitInfo.transform = g.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> triggers = new Dictionary<string, int>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { triggers[name] = TriggerCount(name) + 1; }
        /// <summary>The host's part: how many times the trigger was set.</summary>
        public int TriggerCount(string name) { return triggers.TryGetValue(name, out int n) ? n : 0; }
    }

    public class Animation : Behaviour
    {
        string clip;
        /// <summary>
        /// Always reports success, where Unity returns false when the clip cannot be played.
        /// </summary>
        public bool Play(string animation) { clip = animation; return true; }
        public bool IsPlaying(string name) { return clip == name; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>
    /// A real HTTP GET, done when it is made. UNITY_WWW_HOST, when set (http://127.0.0.1:8123),
    /// takes the place of the URL's scheme, host and port.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string error { get; private set; }
        public override bool keepWaiting { get { return false; } }

        public WWW(string url)
        {
            string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
            if (!string.IsNullOrEmpty(host)) url = host.TrimEnd('/') + new Uri(url).PathAndQuery;
            try
            {
                // The request blocks inside the constructor and the response body is dropped,
                // unlike Unity's WWW, which downloads in the background and keeps the text and
                // bytes.
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Texture mainTexture { get { return null; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public override Texture mainTexture { get { return sprite == null ? null : sprite.texture; } }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public override Texture mainTexture { get { return texture; } }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize;
    }
}
