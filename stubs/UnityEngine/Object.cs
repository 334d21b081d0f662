// Stand-in for the Unity engine: Object, GameObject, Component, Transform, MonoBehaviour and Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = Interlocked.Increment(ref lastId);
        string objectName = "";
        internal bool destroyed;
        internal bool destroyQueued;

        public virtual string name { get => objectName; set => objectName = value; }

        public int GetInstanceID() => id;

        // As in Unity, a destroyed object compares equal to null.
        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Instantiate(original, position, rotation);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyObject(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            Transform t = go.transform;
            while (t.parent is not null) t = t.parent;
            t.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type) => Engine.FindObjectOfType(type);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.owner = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public Renderer renderer => GetComponent(typeof(Renderer)) as Renderer;

        /// <summary>Creates the component (any constructor visibility) and calls its Awake at once
        /// (after the builder, while a scene builder runs).</summary>
        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>By class name, as Unity.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Live)
                if (go.name == name) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Engine.Live)
                if (go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;

        public override string name
        {
            get => owner is null ? base.name : owner.name;
            set { if (owner is null) base.name = value; else owner.name = value; }
        }

        /// <summary>Used by Instantiate: copies the fields of the game's own classes; stand-in
        /// components add their own data. remap turns references to the original object's parts
        /// into the clone's.</summary>
        internal virtual void CopyFrom(Component source, Func<object, object> remap)
        {
            for (Type t = GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(this, remap(f.GetValue(source)));
        }
    }

    /// <summary>Position, rotation and scale relative to the parent; world values compose the chain.</summary>
    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = new Vector3(1, 1, 1);
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => parentTransform is null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRot : Quaternion.Mul(parentTransform.rotation, localRot);
            set => localRot = parentTransform is null ? value : Quaternion.Mul(Quaternion.Inverse(parentTransform.rotation), value);
        }

        internal Vector3 lossyScale => parentTransform is null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        /// <summary>Setting it keeps the world position, rotation and scale, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (ReferenceEquals(value, parentTransform)) return;
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                parentTransform?.children.RemoveAll(c => ReferenceEquals(c, this));
                parentTransform = value;
                value?.children.Add(this);
                position = pos;
                rotation = rot;
                localScl = value is null ? scale : Vector3.DivSafe(scale, value.lossyScale);
            }
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position = position + Quaternion.Rotate(rotation, translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        /// <summary>The legacy two-argument form: turns by angle degrees about a world axis through the
        /// transform's own position.</summary>
        public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.Mul(Quaternion.AngleAxis(angle, axis), rotation);

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + Quaternion.Rotate(localRot, Vector3.Scale(localScl, p));
            return parentTransform is null ? v : parentTransform.TransformPoint(v);
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 v = parentTransform is null ? world : parentTransform.InverseTransformPoint(world);
            return Vector3.DivSafe(Quaternion.Rotate(Quaternion.Inverse(localRot), v - localPos), localScl);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield; it then resumes each frame after
        /// Update (yield return null), or when a yielded Coroutine, IEnumerator or WWW is done.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null)
            {
                Engine.Write("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        /// <summary>Calls the method (by name, any visibility) after time seconds, then every
        /// repeatRate seconds, at most once a frame.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.CancelInvokes(this);

        /// <summary>Cancels only this component's InvokeRepeating calls of that method.</summary>
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>What StartCoroutine returns; yield it to wait for that coroutine to end.</summary>
    public sealed class Coroutine
    {
        internal bool done;

        internal Coroutine() { }
    }
}
