// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour: a component belongs to one
// GameObject; MonoBehaviour's Start/Update/OnDestroy are called by the FrameDriver by reflection;
// Invoke, StartCoroutine and print (not Unity's code).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject
        {
            get { return gameObjectValue; }
        }

        public Transform transform
        {
            get { return gameObjectValue.transform; }
        }

        public override string name
        {
            get { return gameObjectValue != null ? gameObjectValue.name : base.name; }
            set
            {
                if (gameObjectValue != null)
                {
                    gameObjectValue.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        internal void BindTo(GameObject go)
        {
            gameObjectValue = go;
        }

        public T GetComponent<T>()
        {
            return gameObjectValue.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectValue.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectValue.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls the method of that name (any access, no parameters) after time seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            FrameDriver.AddInvoke(this, methodName, time);
        }

        /// <summary>Runs the routine up to its first yield now, then on from frame to frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return FrameDriver.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
