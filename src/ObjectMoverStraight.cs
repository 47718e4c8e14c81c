/*
 * Straight-line counterpart to the arc mover: an object flies at constant speed toward a transform
 * supplied by a delegate and can optionally face it. For UI-to-UI flights its size is blended to
 * the target's. Like the arc version, it waits while the target is missing or inactive, re-polling
 * the delegate, and the flight time defaults from GetMovingTime.
 */
using Berry.Utils;
using MEC;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectMoverStraight : ObjectMoverArc
{
    public static void MoveToGameObj(GameObject flyObj, Func<Transform> destFunc, Action<GameObject> onFinishMoving, bool lookAtTarget = false, float movingTime = -1)
    {
        // The coroutine keeps running only while flyObj is not null.
        Timing.RunCoroutine(MoveToGORoutine(flyObj, destFunc, onFinishMoving, lookAtTarget, movingTime).CancelWith(() => flyObj != null));
    }
    public static IEnumerator<float> MoveToGORoutine(GameObject obj, Func<Transform> destFunc, Action<GameObject> onFinishMoving, bool lookAtTarget = false, float movingTime = -1)
    {
        var destinationObj = destFunc();
        while (!destinationObj || !destinationObj.gameObject.activeInHierarchy)
        {
            destinationObj = destFunc();
            yield return 0f;
        }
        if (movingTime == -1)
        {
            movingTime = GetMovingTime(destinationObj, obj.transform);
        }
        FlyParticleBase.CreateAndLaunch(obj, movingTime);

        bool needUIScale = false;
        Vector2 finishSize = Vector2.one, startSize = Vector2.one;
        RectTransform flyRectTransform = obj.GetComponent<RectTransform>();
        RectTransform destRectTransform = destinationObj.GetComponent<RectTransform>();
        // Size blending is decided once at the start and needs RectTransforms on both ends.
        if (flyRectTransform && destRectTransform)
        {
            needUIScale = true;
            startSize = flyRectTransform.sizeDelta;
            finishSize = destRectTransform.sizeDelta;
        }

        float timer = 0;
        var startPos = obj.transform.position;
        while (timer <= 1)
        {
            while (!destinationObj || !destinationObj.gameObject.activeInHierarchy)
            {
                destinationObj = destFunc();
                if (destinationObj && destinationObj.gameObject.activeInHierarchy)
                {
                    destRectTransform = destinationObj.GetComponent<RectTransform>();
                    // A replacement target without a RectTransform makes the size blend toward
                    // (1,1).
                    finishSize = destRectTransform != null ? destRectTransform.sizeDelta : Vector2.one;
                }
                yield return 0f;
            }
            // Unlike the arc mover, the destination position is used as is, with no camera
            // projection.
            var dest = destinationObj.position;
            timer += Time.deltaTime / movingTime;
            // Lerp clamps timer, so the last frame lands exactly on the destination.
            Vector3 linePos = Vector3.Lerp(startPos, dest, timer);
            if (lookAtTarget)
            {
                Vector3 direction = dest - linePos;
                // The +270 points the object's up axis along the direction to the target. Without
                // lookAtTarget, the rotation is reset every frame.
                var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 270;
                obj.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                Debug.Log("--------- Look at target");
            }
            else
                obj.transform.rotation = Quaternion.identity;

            if(needUIScale)
                flyRectTransform.sizeDelta = Vector2.Lerp(startSize, finishSize, timer);

            obj.transform.position = linePos;

            yield return 0f;
        }
        if (onFinishMoving != null)
        {
            onFinishMoving(obj);
        }
    }
}
