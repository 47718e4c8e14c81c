/*
 * Slides the ScrollRect's content over scrollTime seconds so the target item ends at this object's
 * position, then calls onDone.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls its ScrollRect's content until an item stands at the middle of the view.
/// </summary>
public class ScrollRectEnsureVisible : MonoBehaviour
{
    public float scrollTime = 0.3f;

    public void CenterOnItem(RectTransform target, Action onDone)
    {
        StartCoroutine(CenterRoutine(target, onDone));
    }

    IEnumerator CenterRoutine(RectTransform target, Action onDone)
    {
        var content = GetComponent<ScrollRect>().content;
        var start = content.localPosition;
        // Shifting content by the gap from target to this object brings the target onto it; a
        // target 100 units above moves content down 100.
        var end = start + (transform.position - target.position);
        for (float t = 0; t < 1; t += Time.deltaTime / scrollTime)
        {
            content.localPosition = Vector3.Lerp(start, end, t);
            yield return null;
        }
        // The loop ends before t reaches 1, so this snaps content to end before onDone runs.
        content.localPosition = end;
        onDone();
    }
}
