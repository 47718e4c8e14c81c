using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the prefabs the game makes objects from, found by name.
/// </summary>
public class ContentAssistant : MonoBehaviour
{
    public static ContentAssistant main;
    public GameObject[] Prefabs;

    void Awake()
    {
        main = this;
    }

    public T GetPrefab<T>(string name)
    {
        return Prefabs.First(x => x.name == name).GetComponent<T>();
    }
}
