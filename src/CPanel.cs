using System.Collections.Generic;
using MEC;
using UnityEngine;

/// <summary>
/// A page. Its show and hide play on its Animator; uiAnimation counts those running.
/// </summary>
public class CPanel : MonoBehaviour
{
    public static int uiAnimation;
    bool mVisible;

    public void SetVisible(bool visible, bool immediate)
    {
        mVisible = visible;
        var animator = GetComponent<Animator>();
        if (visible || immediate || !animator)
        {
            gameObject.SetActive(visible);
        }
        if (!immediate && animator)
        {
            uiAnimation++;
            animator.SetTrigger(visible ? "Show" : "Hide");
            Timing.RunCoroutine(AnimationRoutine(animator, visible ? "Show" : "Hide", visible));
        }
    }

    IEnumerator<float> AnimationRoutine(Animator animator, string state, bool visible)
    {
        while (animator && animator.GetCurrentAnimatorStateInfo(0).IsTag(state))
        {
            yield return 0f;
        }
        uiAnimation--;
        // A page shown again while it was hiding stays.
        if (!mVisible && animator)
        {
            gameObject.SetActive(false);
        }
    }
}
