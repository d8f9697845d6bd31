/*
 * Calls a handler on each child of a game object, but never on the object itself; with the
 * recursive flag it also calls it on every descendant.
 */
using UnityEngine;

namespace GalreNor.Unity.Utils
{
    public class GameObjectUtil
    {
        public delegate void ChildHandler(GameObject child);

        public static void IterateChildren(GameObject gameObject, ChildHandler childHandler, bool recursive)
        {
            DoIterate(gameObject, childHandler, recursive);
        }

        private static void DoIterate(GameObject gameObject, ChildHandler childHandler, bool recursive)
        {
            foreach (Transform child in gameObject.transform)
            {
                childHandler(child.gameObject);
                // The walk is pre-order: each child is handled before its own children, so for A
                // holding B holding C the order is B, then C.
                if (recursive)
                {
                    DoIterate(child.gameObject, childHandler, true);
                }
            }
        }
    }
}
