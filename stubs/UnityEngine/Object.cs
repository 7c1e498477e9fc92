// Stand-in for UnityEngine's Object: a name, "fake null" once destroyed, Destroy deferred to the
// end of the frame, and Instantiate of a GameObject with its children and components (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        private string nameValue;

        public virtual string name
        {
            get { return nameValue; }
            set { nameValue = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && !ReferenceEquals(other, null))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Marks the object for destruction at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            FrameDriver.ScheduleDestroy(obj);
        }

        /// <summary>Copies a GameObject with its children and components into the scene. References
        /// between objects of the copied tree point into the copy; lists are copied; a callback whose
        /// target is not an engine object is dropped, as Unity's serialization would lose it.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject;
            if (go == null)
            {
                Component c = original as Component;
                if (c == null)
                {
                    // Unity also copies other engine objects, such as materials or
                    // ScriptableObjects. This stub throws for anything but a GameObject or a
                    // component.
                    throw new NotSupportedException("Instantiate: only GameObjects and components are copied");
                }
                GameObject copy = (GameObject)CloneTree(c.gameObject);
                return (T)(Object)copy.GetComponentByType(c.GetType());
            }
            return (T)CloneTree(go);
        }

        private static Object CloneTree(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
            List<Component> copies = new List<Component>();
            GameObject root = CopyObjects(original, null, map, copies);
            root.name = original.name + "(Clone)";
            foreach (Component c in copies)
            {
                FixFields(c, map, 0);
            }
            foreach (Component c in copies)
            {
                FrameDriver.RegisterComponent(c);
            }
            return root;
        }

        private static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> copies)
        {
            GameObject dst = new GameObject(src.name);
            dst.layer = src.layer;
            dst.activeSelfValue = src.activeSelfValue;
            map[src] = dst;
            Transform st = src.transform;
            Transform dt = dst.transform;
            dt.localPositionValue = st.localPositionValue;
            dt.localRotationValue = st.localRotationValue;
            dt.localScaleValue = st.localScaleValue;
            map[st] = dt;
            if (parent != null)
            {
                dt.SetParentRaw(parent);
            }
            for (int i = 1; i < src.components.Count; i++)
            {
                Component sc = src.components[i];
                if (sc.destroyed)
                {
                    continue;
                }
                // MemberwiseClone copies every field, including private and non-serialized ones.
                // Unity's copy gets only the serialized fields, and the other fields keep the
                // values set by their initializers.
                Component dc = (Component)sc.CloneRaw();
                dc.destroyed = false;
                dc.BindTo(dst);
                dst.components.Add(dc);
                map[sc] = dc;
                copies.Add(dc);
            }
            foreach (Transform child in st.children.ToArray())
            {
                if (!child.gameObject.destroyed)
                {
                    CopyObjects(child.gameObject, dt, map, copies);
                }
            }
            return dst;
        }

        internal object CloneRaw()
        {
            return MemberwiseClone();
        }

        private static void FixFields(object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (target is Component && (f.Name == "gameObjectValue" || f.Name == "transformValue") && f.DeclaringType == typeof(Component))
                    {
                        continue;
                    }
                    object v = f.GetValue(target);
                    object nv = CopyValue(v, f.FieldType, map, depth);
                    if (!ReferenceEquals(v, nv))
                    {
                        f.SetValue(target, nv);
                    }
                }
            }
        }

        private static object CopyValue(object v, Type declared, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            object mapped;
            if (map.TryGetValue(v, out mapped))
            {
                return mapped;
            }
            if (v is Object)
            {
                return v;
            }
            Delegate d = v as Delegate;
            if (d != null)
            {
                Object target = d.Target as Object;
                if (ReferenceEquals(target, null))
                {
                    return null;
                }
                object newTarget;
                if (map.TryGetValue(target, out newTarget) && d.GetInvocationList().Length == 1)
                {
                    return Delegate.CreateDelegate(d.GetType(), newTarget, d.Method);
                }
                return d;
            }
            if (depth > 4)
            {
                return v;
            }
            Array arr = v as Array;
            if (arr != null)
            {
                Array na = (Array)arr.Clone();
                map[v] = na;
                for (int i = 0; i < na.Length; i++)
                {
                    na.SetValue(CopyValue(arr.GetValue(i), null, map, depth + 1), i);
                }
                return na;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList nl = (IList)Activator.CreateInstance(vt);
                map[v] = nl;
                foreach (object e in src)
                {
                    nl.Add(CopyValue(e, null, map, depth + 1));
                }
                return nl;
            }
            if (declared == null && vt.Assembly == typeof(Object).Assembly)
            {
                // An element of a copied list (an event delegate, say) is copied field by field.
                object copy = MemberwiseCopy(v);
                map[v] = copy;
                FixFields(copy, map, depth + 1);
                return copy;
            }
            // Any other reference, such as a dictionary, stays shared between the original and the
            // copy. In Unity the copy gets its own instance from its field initializer, because
            // dictionaries are not serialized.
            return v;
        }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object MemberwiseCopy(object v)
        {
            return memberwiseClone.Invoke(v, null);
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
