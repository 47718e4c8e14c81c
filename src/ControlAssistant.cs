/*
 * Reports Shift held on either side, as set by the "key" command; main is set in Awake.
 */
using UnityEngine;

/// <summary>
/// The player's keys.
/// </summary>
public class ControlAssistant : MonoBehaviour
{
    public static ControlAssistant main;

    public bool ShiftPressed
    {
        get { return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift); }
    }

    void Awake()
    {
        main = this;
    }
}
