using UnityEngine;

/// <summary>
/// A level's button on the map; its lock shows until the level is opened.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public int path;
    public int levelNumber;
    public GameObject Lock;

    void Start()
    {
        Lock.SetActive(levelNumber > ProfileAssistant.main.RealLocalProfile.last_open_level);
    }
}
