// Stand-in for the Unity engine (not rebuilt): its object model. Objects, game objects with their
// components and transform hierarchy, and the static calls the scripts make on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        /// <summary>
        /// The original is cast to GameObject, so passing a component throws InvalidCastException
        /// in this stub. Unity instead clones the component's whole object and returns the copied
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Engine.Instantiate((GameObject)(Object)original); }
        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return Engine.Components().FirstOrDefault(type.IsInstanceOfType); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            owner.BroadcastMessage(methodName, parameter, options);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab, keep;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.owner = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform)))
                AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return active && !destroyed && (parent == null ? !prefab : parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Deactivating sends no OnDisable in this stub, unlike Unity, which sends OnDisable to the
        /// enabled scripts it deactivates.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Engine.Activate(this);
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (components.All(c => !required.type.IsInstanceOfType(c)))
                    AddComponent(required.type);
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            if (activeInHierarchy)
                Engine.Wake(c);
            return c;
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour b in Engine.Tree(this).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                received |= Engine.Send(b, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.Error.WriteLine("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field that does not follow the parent in this stub, unlike Unity, where position
        /// is the world position and moves with the parent.
        /// </summary>
        public Vector3 position;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentTransform; } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        /// <summary>
        /// Only the object's own localRotation is used here, whereas Unity's forward uses the world
        /// rotation, which includes every parent's rotation.
        /// </summary>
        public Vector3 forward { get { return localRotation * Vector3.forward; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>
        /// worldPositionStays is ignored in this stub, unlike Unity, where false keeps the local
        /// position and so shifts the world position.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null)
                parent.children.Add(this);
            if (!was && gameObject.activeInHierarchy)
                Engine.Activate(gameObject);
        }
    }

    public class RectTransform : Transform
    {
    }
}
