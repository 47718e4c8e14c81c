using UnityEngine;

/// <summary>
/// Plays the part of a map card's animation clips, which are assets and not in this repository: the
/// card's elements follow its state once the Animator's Unlocking has played.
/// </summary>
public class MapCardClips : MonoBehaviour
{
    public SelectMapCard card;
    public GameObject currentMark;

    void Update()
    {
        var animator = GetComponent<Animator>();
        var state = card.State;
        var playing = animator.CurrentState;
        card.Locked.SetActive(state == MapCardState.Locked && playing != "Unlocking");
        card.Play.SetActive(state != MapCardState.Locked && playing != "Unlocking");
        card.LockedTimer.SetActive(state == MapCardState.UnlockedTemporally);
        if (playing == "Current" || playing == "NotCurrent")
        {
            currentMark.SetActive(playing == "Current");
        }
    }
}
