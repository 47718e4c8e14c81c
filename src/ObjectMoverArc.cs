/*
 * Flies objects along curved paths in coroutines, either onto a field slot (MoveToSlot) or toward
 * a transform supplied by a delegate (MoveToGameObj). Each frame the position is a straight
 * interpolation between start and destination, plus an offset perpendicular to that line. The
 * offset eases up to full height at 60% of the flight and back to zero at the end. ArcDirection
 * picks the side the arc bulges to by finding the field or screen edge with the most room around
 * the path's midpoint. Slot flights pause the target chip's gravity and the flying chip's physics,
 * then hand the object to the slot.
 */
using Berry.Utils;
using MEC;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectMoverArc : MonoBehaviour
{
    public static void MoveToSlot(FieldObject obj, Slot targetSlot, float timeScale = 1, Action<FieldObject, Slot> onFinish = null)
    {
        // A chip already in the target slot has its gravity paused for the flight and restored on
        // landing.
        if (targetSlot.chip && targetSlot.chip.logic.Gravity)
        {
            targetSlot.chip.gravity = false;
        }
        Timing.RunCoroutine(MoveToSlotRoutine(obj, targetSlot, timeScale, onFinish));
    }

    static IEnumerator<float> MoveToSlotRoutine(FieldObject obj, Slot targetSlot, float timeScale, Action<FieldObject, Slot> onFinish)
    {
        var orderChanger = obj.GetComponent<SpriteSortOrderChanger>();
        if (orderChanger)
        {
            orderChanger.IncreaseOrder();
        }
        if (obj is AChipBase)
        {
            (obj as AChipBase).chip.activePhysics = false;
        }

        float dist = (targetSlot.transform.position - obj.transform.position).magnitude;
        // Duration grows with distance: 2 units at timeScale 1 gives 0.6 s, and the arc height is
        // a quarter of the distance, here 0.5 units.
        float time = dist * 0.3f * timeScale;
        FlyParticleBase.CreateAndLaunch<FlyToChipParticle>(obj.gameObject, time);
        float timer = 0;
        var startPos = obj.transform.position;
        var dest = targetSlot.transform.position;
        float height = (dest - startPos).magnitude * 0.25f;
        float k = 0.6f;
        int dir = ArcDirectionField(startPos, dest);
        while (timer <= 1)
        {
            // LerpUnclamped lets the last frame overshoot slightly past 1, so the position is
            // snapped to the slot after the loop.
            timer += Time.deltaTime / time;
            Vector3 linePos = Vector3.LerpUnclamped(startPos, dest, timer);

            // Reversing the base vector when dir is 1 flips the perpendicular, which puts the
            // bulge on the side of the edge point ArcDirection chose. A result of 0 takes the
            // left-hand side of the start-to-destination line.
            var v = dir > 0 ? startPos - dest : dest - startPos;
            Vector3 PlusVert = new Vector3(-v.y, v.x, v.z).normalized;

            // Before k the factor climbs as easeOutCubic(timer/0.6). After k it falls as
            // easeOutCubic((1-timer)/0.4) and reaches zero when timer hits 1.
            float htimer = timer < k ? EasingFunctions.easeOutCubic(timer / k) : EasingFunctions.easeOutCubic((1 - timer) / (1 - k));
            var newV = linePos + PlusVert * Mathf.Lerp(0, height, htimer);

            obj.transform.position = newV;

            yield return 0f;
        }
        obj.transform.position = dest;
        if (orderChanger)
        {
            // The raised sort order is lowered two seconds after landing, unless the object is
            // destroyed first.
            Timing.RunCoroutine(RestoreSpriteOrder(orderChanger).CancelWith(obj.gameObject));
        }
        var anim = obj.GetComponent<FieldObjectAnimation>();
        if (anim)
        {
            anim.Play("MovingEnd");
        }
        if (obj is AChipBase)
        {
            (obj as AChipBase).chip.activePhysics = true;
        }
        if (targetSlot.chip && targetSlot.chip.logic.Gravity)
        {
            targetSlot.chip.gravity = true;
        }
        // The slot is occupied only after physics and gravity are back, and then onFinish receives
        // the object and the slot.
        targetSlot.OccupyByObject(obj, true);
        if (onFinish != null)
        {
            onFinish(obj, targetSlot);
        }
    }

    static IEnumerator<float> RestoreSpriteOrder(SpriteSortOrderChanger orderChanger)
    {
        yield return Timing.WaitForSeconds(2);
        orderChanger.DecreaseOrder();
    }

    public static void MoveToGameObj(GameObject flyObj, Func<Transform> destFunc, Action<GameObject> onFinishMoving, bool lookAtTarget = false, Vector3 scale = default(Vector3), float scalePart = -1, float movingTime = -1)
    {
        Timing.RunCoroutine(MoveToGORoutine(flyObj, destFunc, onFinishMoving, lookAtTarget, scale, scalePart, movingTime).CancelWith(flyObj));
    }
    public static IEnumerator<float> MoveToGORoutine(GameObject obj, Func<Transform> destFunc, Action<GameObject> onFinishMoving, bool lookAtTarget = false, Vector3 scaleTo = default(Vector3), float scalePart = -1, float movingTime = -1)
    {
        var rectTransf = obj.GetComponent<RectTransform>();

        // Polls destFunc every frame until it returns an active transform. The same wait recurs
        // mid-flight if the target disappears, and the timer does not advance meanwhile, so the
        // object holds still.
        var destinationObj = destFunc();
        while (!destinationObj || !destinationObj.gameObject.activeInHierarchy)
        {
            destinationObj = destFunc();
            yield return 0f;
        }
        var destRectTransform = destinationObj.GetComponent<RectTransform>();
        // A value of -1 means no time was given, so the time is derived from distance by
        // GetMovingTime.
        if (movingTime == -1)
        {
            movingTime = GetMovingTime(destinationObj, obj.transform);
        }
        FlyParticleBase.CreateAndLaunch(obj, movingTime);
        float timer = 0, timerScale = 0;
        var startPos = obj.transform.position;
        // A UI destination is used at its own position. Any other destination is projected to
        // screen coordinates through the field camera, so the flight runs in screen space.
        var dest = destRectTransform != null ? destinationObj.position : SessionAssistant.main.FieldCamera.WorldToScreenPoint(destinationObj.position);
        // Height and arc side are fixed from the first destination, even if the target later
        // moves.
        float height = (dest - startPos).magnitude * 0.15f;
        float k = 0.6f;
        int dir = ArcDirectionScreen(startPos, dest);
        var startScale = obj.transform.localScale;
        Vector2 startUIScale = rectTransf != null ? rectTransf.sizeDelta : Vector2.one;
        Vector2 destUIScale = destRectTransform != null ? destRectTransform.sizeDelta : Vector2.one;
        while (timer <= 1)
        {
            while (!destinationObj || !destinationObj.gameObject.activeInHierarchy)
            {
                destinationObj = destFunc();
                if (destinationObj && destinationObj.gameObject.activeInHierarchy)
                {
                    destRectTransform = destinationObj.GetComponent<RectTransform>();
                    destUIScale = destRectTransform != null ? destRectTransform.sizeDelta : Vector2.one;
                }
                yield return 0f;
            }
            dest = destRectTransform != null ? destinationObj.position : SessionAssistant.main.FieldCamera.WorldToScreenPoint(destinationObj.position);
            timer += Time.deltaTime / movingTime;
            timerScale = timer / scalePart;
            Vector3 linePos = Vector3.Lerp(startPos, dest, timer);
            // With scalePart negative, the UI size follows the whole flight. With scalePart
            // positive, localScale approaches scaleTo over that fraction of the flight (for
            // example 0.5 means halfway) and is not updated afterwards.
            if (scalePart < 0 && destRectTransform != null && rectTransf)
            {
                rectTransf.sizeDelta = Vector2.Lerp(startUIScale, destUIScale, timer);
            }
            if (timerScale <= 1 && scalePart > 0)
            {
                obj.transform.localScale = Vector3.Lerp(startScale, scaleTo, timerScale);
            }
            var v = dir > 0 ? startPos - dest : dest - startPos;
            Vector3 PlusVert = new Vector3(-v.y, v.x, v.z).normalized;

            float htimer = timer < k ? EasingFunctions.easeOutCubic(timer / k) : EasingFunctions.easeOutCubic((1 - timer) / (1 - k));
            var newV = linePos + PlusVert * Mathf.Lerp(0, height, htimer);

            obj.transform.position = newV;

            if (lookAtTarget)
            {
                Vector3 direction = dest - obj.transform.position;
                // Rotation is updated only while the target is more than 10 units away on both
                // axes, so the last facing is kept once either offset drops to 10 or less. The
                // +270 turns the object's up axis toward the target.
                if (Mathf.Abs(direction.x) > 10f && Mathf.Abs(direction.y) > 10f)
                {
                    var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 270f;
                    obj.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                }
            }

            yield return 0f;
        }
        if (onFinishMoving != null)
        {
            onFinishMoving(obj);
        }
    }

    public static float GetMovingTime(Transform destTransform, Transform sourceTransform)
    {
        var dist = (destTransform.position - sourceTransform.position).magnitude;
        float k = 1;
        // World-space objects take one second per unit. UI objects use 1.2 divided by the larger
        // screen side: on a 1200-pixel screen that is 0.001 s per pixel, so 500 pixels take 0.5 s.
        if (sourceTransform.GetComponent<RectTransform>())
        {
            float max = Mathf.Max(Screen.width, Screen.height);
            k = 600 / max * 0.002f;
        }
        return dist * k;
    }

    static int ArcDirectionField(Vector3 startPos, Vector3 endPos)
    {
        // Bounds start inverted so the first slot sets them, and they come from the slots' local
        // positions.
        Vector2 leftBottom = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 rightTop = new Vector2(float.MinValue, float.MinValue);
        foreach (var slot in Slot.all.Values)
        {
            leftBottom = Vector2.Min(slot.transform.localPosition, leftBottom);
            rightTop = Vector2.Max(slot.transform.localPosition, rightTop);
        }
        return ArcDirection(startPos, endPos, leftBottom, rightTop);
    }

    static int ArcDirectionScreen(Vector3 startPos, Vector3 endPos)
    {
        Vector2 leftBottom = Vector2.zero;
        Vector2 rightTop = new Vector2(Screen.width, Screen.height);
        return ArcDirection(startPos, endPos, leftBottom, rightTop);
    }

    static int ArcDirection(Vector3 startPos, Vector3 endPos, Vector2 leftBottom, Vector2 rightTop)
    {
        // Each extent adds absolute coordinates, which equals the size when the bounds start at or
        // straddle zero, as the screen's 0-to-width range does.
        float worldWidth = Mathf.Abs(leftBottom.x) + Mathf.Abs(rightTop.x);
        float worldHeight = Mathf.Abs(leftBottom.y) + Mathf.Abs(rightTop.y);

        var middlePos = Vector2.Lerp(startPos, endPos, 0.5f);
        // Each edge is keyed by its distance from the midpoint divided by that extent, and the
        // largest key wins. An equal later key is skipped, so ties go to left, right, bottom, then
        // top. Example on a 1000x500 screen with start (100,100) and end (300,200): the midpoint
        // is (200,150), the keys are 0.2, 0.8, 0.3 and 0.7, so the right-edge point (1000,150) is
        // chosen.
        var dict = new SortedDictionary<float, Vector2>();
        var k = (middlePos.x - leftBottom.x) / worldWidth;
        dict.Add(k, new Vector2(leftBottom.x, middlePos.y));

        k = (rightTop.x - middlePos.x) / worldWidth;
        if (!dict.ContainsKey(k))
            dict.Add(k, new Vector2(rightTop.x, middlePos.y));

        k = (middlePos.y - leftBottom.y) / worldHeight;
        if (!dict.ContainsKey(k))
            dict.Add(k, new Vector2(middlePos.x, leftBottom.y));

        k = (rightTop.y - middlePos.y) / worldHeight;
        if (!dict.ContainsKey(k))
            dict.Add(k, new Vector2(middlePos.x, rightTop.y));

        var pos = dict.Last().Value;

        return VectorWhere(startPos, endPos, pos);
    }

    static int VectorWhere(Vector2 startPoint, Vector2 endPoint, Vector2 point)
    {
        // This is the sign of the 2D cross product of start-to-end and start-to-point. For the
        // example above d = 200*50 - 100*900 = -80000, which gives 1 (clockwise).
        float d = (endPoint.x - startPoint.x) * (point.y - startPoint.y) - (endPoint.y - startPoint.y) * (point.x - startPoint.x);
        if (d > 0)
            return -1; //CounterClockWise
        else if (d < 0)
            return 1; //ClockWise
        else
            return 0;
    }
}
