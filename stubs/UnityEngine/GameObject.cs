// Stand-in for UnityEngine's GameObject: a named node holding its Transform and components,
// active or not, with a layer (not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        // An asset (Resources.Load) lies outside the scene: it is never run or listed.
        internal readonly bool isAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Transform t = new Transform();
            t.BindTo(this);
            components.Add(t);
            if (!asset)
            {
                FrameDriver.RegisterObject(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentValue)
                {
                    if (!t.gameObjectValue.activeSelfValue)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Only the flag changes here. Unity's SetActive also calls OnEnable or OnDisable, and
        /// Awake on first activation, which this stub never does.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelfValue = value;
        }

        public T AddComponent<T>() where T : Component
        {
            // Unity calls Awake and OnEnable on the new component at once. Here it is only
            // registered for Start, Update and OnDestroy.
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.BindTo(this);
            components.Add(c);
            if (!isAsset)
            {
                FrameDriver.RegisterComponent(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        internal Component GetComponentByType(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The first T on this object or below it, depth first, on active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        /// <summary>Every T on this object and below it, on active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found, false);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found, bool firstOnly)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObjectValue, found, firstOnly);
                if (firstOnly && found.Count > 0)
                {
                    return;
                }
            }
        }
    }
}
