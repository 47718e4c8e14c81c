using UnityEngine;

/// <summary>
/// Builds in code the objects that the game's scene holds, wired as the inspector would wire them.
/// Objects are built inactive, filled, then activated, as a loaded scene wakes them.
/// </summary>
public static partial class MapScene
{
    // Each part of the game adds its objects in a file of its own.
    static partial void BuildField(GameObject root, GameObject prefabs);
    static partial void BuildPages(GameObject root, GameObject prefabs);
    static partial void BuildMap(GameObject root, GameObject prefabs);
    static partial void BuildCollections(GameObject root, GameObject prefabs);

    public static GameObject Build()
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        // Prefabs live under an inactive holder, so they never wake; their clones do.
        var prefabs = Child(root, "Prefabs");
        prefabs.SetActive(false);

        Child(root, "ObjectBuffer").AddComponent<ObjectBuffer>();

        BuildField(root, prefabs);
        BuildPages(root, prefabs);
        BuildMap(root, prefabs);
        BuildCollections(root, prefabs);
        root.SetActive(true);
        return root;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        return g;
    }
}
