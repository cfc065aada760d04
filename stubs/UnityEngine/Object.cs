// A plain stand-in for the Unity engine, so that the scripts in src/ run here: objects, components
// and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// This stub destroys at once: the object stops counting as live straight away. Unity waits
        /// until the end of the frame. Destroying a GameObject here also leaves its children in the
        /// scene, where Unity destroys them too.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            if (o is GameObject g)
            {
                g.components.ForEach(k => k.destroyed = true);
                GameObject.all.Remove(g);
            }
        }

        public static Object FindObjectOfType(Type type) => GameObject.Active<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // The components of every active object, in the order the objects were made.
        internal static List<T> Active<T>() => all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>
        /// Unlike Unity, no OnEnable runs here. Engine.RunFrame notices the change on the next
        /// frame.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this, name = name };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started, wasLive;
    }

    public class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        // Keeps the world position and rotation.
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent = newParent;
            position = p;
            rotation = r;
        }

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }
}
