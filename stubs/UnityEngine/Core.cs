// Stand-in of the Unity engine: the object tree, components and MonoBehaviour, written from what
// src/ and example/ call. Not Unity; just enough of it for the scripts to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object and its children with their components and public fields;
        /// references into the copied tree point to the copy.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is not Component source) continue;
                for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, MapValue(field.GetValue(source), map));
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out Object mapped):
                    return mapped;
                case Object[] array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array[i], map), i);
                    return copy;
                case Button.ButtonClickedEvent clicked:
                    return clicked.Copy(o => (Component)MapValue(o, map));
                default:
                    return value;
            }
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            Player.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool destroyed;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent(typeof(RectTransform));
            Player.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>The object itself and the descendants that are active below it.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>The first active object with exactly that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return Player.ActiveObjects().FirstOrDefault(o => o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            else Player.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else Player.roots.Add(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 position;
        public Rect rect;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Player.Schedule(this, methodName, time, 0, () => Call(methodName));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.Schedule(this, methodName, time, repeatRate, () => Call(methodName));
        }

        public void CancelInvoke(string methodName)
        {
            Player.timers.RemoveAll(t => t.owner == this && t.name == methodName);
        }

        /// <summary>Runs the coroutine to its first yield; the frames go on with the rest.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            StartCoroutine(routine, null);
        }

        /// <summary>Starts the method's coroutine by name, the only kind StopCoroutine(name) stops.</summary>
        public void StartCoroutine(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)method.Invoke(this, new[] { value }), methodName);
        }

        void StartCoroutine(IEnumerator routine, string name)
        {
            var entry = new Player.Routine { owner = this, name = name, body = routine, frame = Player.frameCount };
            if (routine.MoveNext()) Player.routines.Add(entry);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var r in Player.routines.Where(r => r.owner == this && r.name == methodName)) r.stopped = true;
        }

        internal void Call(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }
}
