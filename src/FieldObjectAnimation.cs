/*
 * Fires a named trigger on the Animator of its own GameObject.
 */
using UnityEngine;

public class FieldObjectAnimation : MonoBehaviour
{
    public void Play(string trigger)
    {
        GetComponent<Animator>().SetTrigger(trigger);
    }
}
