using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The users of the game's server (the server itself is not in this repository; the scene fills them).
/// </summary>
public class Online : MonoBehaviour
{
    public static Online main;
    public List<User> players = new List<User>();

    void Awake()
    {
        main = this;
    }
}
