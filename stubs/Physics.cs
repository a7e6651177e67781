// Stand-in for the Unity engine, not the engine: plain physics (every collider is a sphere,
// bodies move by their velocity, triggers send OnTriggerEnter and OnTriggerStay) and an
// orthographic camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return ((this as SphereCollider)?.radius ?? 0.5f) * new[] { s.x, s.y, s.z }.Max(Mathf.Abs);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Force ? force * Time.deltaTime : force;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Collider[] All() => Engine.Active().SelectMany(g => g.components).OfType<Collider>().ToArray();
        static bool Overlap(Collider a, Vector3 p, float r) => (a.transform.position - p).magnitude <= a.Radius + r;

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            foreach (Collider c in All())
            {
                Vector3 d = c.transform.position - ray.origin;
                float along = Vector3.Dot(d, ray.direction), r = c.Radius, off = d.sqrMagnitude - along * along;
                if (off > r * r) continue;
                float at = along - System.MathF.Sqrt(r * r - off);
                // When the origin is inside a sphere, the far crossing is taken, so the ray hits
                // the collider it starts in. Unity's Raycast does not detect colliders that
                // contain the ray's origin.
                if (at < 0) at = along + System.MathF.Sqrt(r * r - off);
                if (at < 0 || at > maxDistance) continue;
                maxDistance = at;
                hit.transform = c.transform;
            }
            return hit.transform != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            All().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(c, position, radius)).ToArray();

        internal static void Step()
        {
            foreach (Rigidbody b in Engine.Active().SelectMany(g => g.components).OfType<Rigidbody>())
                b.transform.position += b.velocity * Time.deltaTime;
            Collider[] all = All();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && Overlap(all[i], all[j].transform.position, all[j].Radius))
                        now.Add((all[i], all[j]));
            foreach (var (a, b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                foreach (Component c in a.gameObject.components.ToArray()) Engine.Call(c, message, new object[] { b });
                foreach (Component c in b.gameObject.components.ToArray()) Engine.Call(c, message, new object[] { a });
            }
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 p)
        {
            float k = orthographicSize / (Screen.height / 2f);
            Vector3 offset = new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }
    }
}
