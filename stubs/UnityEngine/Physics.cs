// Stand-in for the Unity engine: Camera, colliders, raycasts, Renderer and Material.
using System;

namespace UnityEngine
{
    /// <summary>Perspective camera looking along its local +z, up its local +y.</summary>
    public class Camera : Component
    {
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The legacy name of fieldOfView.</summary>
        public float fov { get => fieldOfView; set => fieldOfView = value; }

        /// <summary>The Camera on the first object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live)
                    if (go.tag == "MainCamera" && go.GetComponent(typeof(Camera)) is Camera c) return c;
                return null;
            }
        }

        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        static float Aspect => (float)Screen.width / Screen.height;

        /// <summary>Unity's default near clip plane distance.</summary>
        const float NearClipPlane = 0.3f;

        /// <summary>Through the screen point (bottom-left origin), starting on the near clip plane as
        /// Unity's ray does, not at the camera's position.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((2 * position.x / Screen.width - 1) * TanHalf * Aspect, (2 * position.y / Screen.height - 1) * TanHalf, 1);
            Vector3 direction = Quaternion.Rotate(transform.rotation, local);
            return new Ray(transform.position + Vector3.Mul(direction, NearClipPlane), direction);
        }

        /// <summary>For the host: screen point (bottom-left origin) of a world point; z is its depth in
        /// front of the camera (not positive: behind it).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Rotate(Quaternion.Inverse(transform.rotation), position - transform.position);
            if (l.z <= 1e-6f) return new Vector3(0, 0, l.z);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) * Screen.width / 2, (l.y / (l.z * TanHalf) + 1) * Screen.height / 2, l.z);
        }

        internal override void CopyFrom(Component source, Func<object, object> remap) => fieldOfView = ((Camera)source).fieldOfView;
    }

    public class Collider : Component
    {
    }

    /// <summary>A box in the object's local space (center, size), moved, turned and scaled with it.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        /// <summary>Distance along the (unit) direction to where the ray enters the box; a ray that
        /// starts inside the box does not hit it, as in Unity.</summary>
        internal bool Intersect(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0;
            Transform t = transform;
            Quaternion inverse = Quaternion.Inverse(t.rotation);
            Vector3 o = Quaternion.Rotate(inverse, origin - t.TransformPoint(center));
            Vector3 d = Quaternion.Rotate(inverse, direction);
            Vector3 half = Vector3.Mul(Vector3.Abs(Vector3.Scale(t.lossyScale, size)), 0.5f);
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { half.x, half.y, half.z };
            double near = double.NegativeInfinity, far = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9)
                {
                    if (Math.Abs(os[i]) > hs[i]) return false;
                    continue;
                }
                double a = (-hs[i] - os[i]) / ds[i], b = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
                if (near > far) return false;
            }
            if (near < 0) return false;
            distance = (float)near;
            return true;
        }

        internal override void CopyFrom(Component source, Func<object, object> remap)
        {
            var b = (BoxCollider)source;
            center = b.center;
            size = b.size;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        /// <summary>The nearest box collider the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction.Normalized();
            bool found = false;
            float best = maxDistance;
            foreach (GameObject go in Engine.Live)
                foreach (Component c in go.components)
                    if (c is BoxCollider box && !box.destroyed && box.Intersect(origin, dir, out float d) && (d < best || (!found && d <= best)))
                    {
                        best = d;
                        hitInfo = new RaycastHit(box, origin + Vector3.Mul(dir, d));
                        found = true;
                    }
            return found;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        Material own;

        /// <summary>This renderer's own material (created on first use; Instantiate copies it).</summary>
        public Material material => own ??= new Material();

        internal override void CopyFrom(Component source, Func<object, object> remap)
        {
            Material m = ((Renderer)source).own;
            if (m != null) own = new Material { name = m.name, mainTexture = m.mainTexture };
        }
    }
}
