// Stand-in for UnityQuery (UnityQuery.GameObjects): GameObject helper extensions.
using UnityEngine;

namespace UnityQuery
{
    public static class GameObjects
    {
        public static void SetParent(this GameObject child, GameObject parent) => child.transform.SetParent(parent.transform, false);
        public static void SetParent(this GameObject child, Transform parent) => child.transform.SetParent(parent, false);
    }
}
