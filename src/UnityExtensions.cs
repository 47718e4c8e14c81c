/*
 * Depth-first name search over a Transform hierarchy that can skip inactive branches, and a layer
 * assignment pushed to an object and all its descendants.
 */
using UnityEngine;

public static class UnityExtensions
{
    // A descendant of that name at any depth, nearest levels first along each branch.
    public static Transform FindDeepChild(this Transform parent, string name, bool includeInactive)
    {
        foreach (Transform child in parent)
        {
            // Skipping an inactive child skips its whole subtree too, even active objects below
            // it.
            if (!includeInactive && !child.gameObject.activeSelf)
            {
                continue;
            }
            if (child.name == name)
            {
                return child;
            }
            var found = child.FindDeepChild(name, includeInactive);
            if (found)
            {
                return found;
            }
        }
        return null;
    }

    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.SetLayerRecursively(layer);
        }
    }
}
