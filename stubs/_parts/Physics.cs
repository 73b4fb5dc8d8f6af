// Stand-in for Unity's plain physics, cameras and renderers (UnityEngine): no collision response, only overlap events, overlap and ray queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Stand-in only: a collider's shape in world space, a sphere or an axis-aligned box.</summary>
    internal struct WorldShape
    {
        public Vector3 centre, half;
        public float radius;
        public bool sphere;

        public static WorldShape Box(Vector3 centre, Vector3 half) { return new WorldShape { centre = centre, half = half }; }

        public static WorldShape Ball(Vector3 centre, float radius)
        {
            return new WorldShape { centre = centre, radius = radius, half = new Vector3(radius, radius, radius), sphere = true };
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual WorldShape Shape() { return WorldShape.Box(transform.position, Vector3.zero); }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override WorldShape Shape()
        {
            var s = Abs(transform.lossyScale);
            return WorldShape.Ball(transform.TransformPoint(center), radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override WorldShape Shape()
        {
            return WorldShape.Box(transform.TransformPoint(center), Vector3.Scale(Abs(size) / 2, Abs(transform.lossyScale)));
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        internal override WorldShape Shape()
        {
            return WorldShape.Box(transform.TransformPoint(center), new Vector3(radius, height / 2, radius));
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public float mass = 1;
        public Vector3 centerOfMass = Vector3.zero;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            var m = Mathf.Max(mass, 1e-7f);
            switch (mode)
            {
                case ForceMode.Force: velocity += force / m * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / m; break;
                default: velocity += force; break;
            }
        }
    }

    public class Collision
    {
        /// <summary>The other collider.</summary>
        public Collider collider { get; internal set; }
        public Transform transform { get { return ReferenceEquals(collider, null) ? null : collider.transform; } }
        public GameObject gameObject { get { return ReferenceEquals(collider, null) ? null : collider.gameObject; } }
        public Rigidbody rigidbody { get { return ReferenceEquals(collider, null) ? null : collider.attachedRigidbody; } }
        /// <summary>The other body's velocity minus this one's (a side without a Rigidbody counts as still).</summary>
        public Vector3 relativeVelocity { get; internal set; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
    }

    public class FixedJoint : Joint { }

    public struct Ray
    {
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return origin + _direction * distance; }
        public override string ToString() { return "Origin: " + origin + ", Dir: " + _direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return ReferenceEquals(collider, null) ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return ReferenceEquals(collider, null) ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        private static readonly Vector3 DefaultGravity = new Vector3(0, -9.81f, 0);
        private const float Slack = 1e-5f;
        private static readonly HashSet<long> Ignored = new HashSet<long>();
        private static HashSet<long> _overlapping = new HashSet<long>();

        public static Vector3 gravity { get; set; } = DefaultGravity;

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ReferenceEquals(collider1, null) || ReferenceEquals(collider2, null)) return;
            if (ignore) Ignored.Add(Key(collider1, collider2)); else Ignored.Remove(Key(collider1, collider2));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var probe = WorldShape.Ball(position, radius);
            return Colliders().Where(c => Overlap(probe, c.Shape())).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            var found = false;
            if (ray.direction == Vector3.zero) return false;
            foreach (var c in Colliders())
            {
                if (!Cast(c.Shape(), ray, out var distance, out var normal) || distance > maxDistance) continue;
                if (found && distance >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = c };
            }
            return found;
        }

        internal static void Simulate(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
            }
            var colliders = Colliders();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var shapes = colliders.Select(c => c.Shape()).ToArray();
            var now = new HashSet<long>();
            var entered = new List<Tuple<int, int, Vector3>>();
            for (var i = 0; i < colliders.Length; i++)
                for (var j = i + 1; j < colliders.Length; j++)
                {
                    if (ReferenceEquals(bodies[i], null) && ReferenceEquals(bodies[j], null)) continue;
                    if (ReferenceEquals(bodies[i], bodies[j])) continue;
                    var key = Key(colliders[i], colliders[j]);
                    if (Ignored.Contains(key) || !Overlap(shapes[i], shapes[j])) continue;
                    now.Add(key);
                    if (!_overlapping.Contains(key)) entered.Add(Tuple.Create(i, j, Velocity(bodies[j]) - Velocity(bodies[i])));
                }
            _overlapping = now;
            foreach (var e in entered)
            {
                Notify(colliders[e.Item1], colliders[e.Item2], e.Item3);
                Notify(colliders[e.Item2], colliders[e.Item1], -e.Item3);
            }
        }

        internal static void Reset()
        {
            Ignored.Clear();
            _overlapping.Clear();
            gravity = DefaultGravity;
        }

        private static Collider[] Colliders() { return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray(); }

        private static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        private static Vector3 Velocity(Rigidbody body) { return ReferenceEquals(body, null) ? Vector3.zero : body.velocity; }

        private static void Notify(Collider self, Collider other, Vector3 relativeVelocity)
        {
            if (!self) return;
            var collision = new Collision { collider = other, relativeVelocity = relativeVelocity };
            var owner = self.gameObject;
            owner.Send("OnCollisionEnter", collision);
            var body = self.attachedRigidbody;
            if (self && body && body.gameObject != owner) body.gameObject.Send("OnCollisionEnter", collision);
        }

        internal static bool Overlap(WorldShape a, WorldShape b)
        {
            if (a.sphere && b.sphere)
                return (a.centre - b.centre).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius) + Slack;
            if (a.sphere || b.sphere)
            {
                var ball = a.sphere ? a : b;
                var box = a.sphere ? b : a;
                var min = box.centre - box.half;
                var max = box.centre + box.half;
                var closest = new Vector3(Mathf.Clamp(ball.centre.x, min.x, max.x), Mathf.Clamp(ball.centre.y, min.y, max.y),
                    Mathf.Clamp(ball.centre.z, min.z, max.z));
                return (closest - ball.centre).sqrMagnitude <= ball.radius * ball.radius + Slack;
            }
            var d = Collider.Abs(a.centre - b.centre);
            return d.x <= a.half.x + b.half.x + Slack && d.y <= a.half.y + b.half.y + Slack && d.z <= a.half.z + b.half.z + Slack;
        }

        /// <summary>Distance along the (normalised) ray to the shape, 0 when the ray starts inside it.</summary>
        private static bool Cast(WorldShape shape, Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = -ray.direction;
            var o = ray.origin;
            var dir = ray.direction;
            if (shape.sphere)
            {
                var m = o - shape.centre;
                var b = Vector3.Dot(m, dir);
                var c = m.sqrMagnitude - shape.radius * shape.radius;
                if (c <= 0) return true;
                var disc = b * b - c;
                if (b > 0 || disc < 0) return false;
                distance = -b - Mathf.Sqrt(disc);
                normal = (ray.GetPoint(distance) - shape.centre).normalized;
                return true;
            }
            float[] origin = { o.x, o.y, o.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { shape.centre.x - shape.half.x, shape.centre.y - shape.half.y, shape.centre.z - shape.half.z };
            float[] hi = { shape.centre.x + shape.half.x, shape.centre.y + shape.half.y, shape.centre.z + shape.half.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            var axis = -1;
            for (var i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / d[i], t2 = (hi[i] - origin[i]) / d[i];
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                if (t1 > near) { near = t1; axis = i; }
                far = Mathf.Min(far, t2);
            }
            if (near > far || far < 0) return false;
            if (near <= 0) return true;
            distance = near;
            var n = new float[3];
            n[axis] = d[axis] > 0 ? -1 : 1;
            normal = new Vector3(n[0], n[1], n[2]);
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public static Camera main
        {
            get
            {
                var cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                return cameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? cameras.FirstOrDefault();
            }
        }

        private float TanHalfFov { get { return MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var t = TanHalfFov;
            var local = new Vector3((2 * position.x / Screen.width - 1) * t * aspect, (2 * position.y / Screen.height - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var depth = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            var t = TanHalfFov;
            return new Vector3((local.x / (depth * t * aspect) + 1) * Screen.width / 2,
                (local.y / (depth * t) + 1) * Screen.height / 2, local.z);
        }

        internal bool Sees(Vector3 position)
        {
            var p = WorldToScreenPoint(position);
            return p.z >= nearClipPlane && p.z <= farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() : this("New Material") { }
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;

        /// <summary>True when this enabled renderer's position is in the view of some enabled camera of the scene.</summary>
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                var position = transform.position;
                return FindObjectsOfType<Camera>().Any(c => c.enabled && c.Sees(position));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }
}
