// Stand-in for UnityEngine's Resources: Load hands back a blank placeholder of the asked type, named
// after the last part of the path (missing art is a blank placeholder) (not Unity's code).
using System;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>A blank GameObject asset (outside the scene) of that name.</summary>
        public static Object Load(string path)
        {
            return new GameObject(NameOf(path), true);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
            {
                return (T)Load(path);
            }
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = NameOf(path);
            return asset;
        }

        private static string NameOf(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }
    }
}
