/*
 * Fires EveryStepEvent once for each rise in the session's swap counter, after the session reports
 * that it can wait. PauseMoving kills this listener; on resume it fires PauseEndedEvent and starts
 * listening again.
 */
using Berry.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MEC;

public class SwapListener : MonoBehaviour
{
    public UnityEvent EveryStepEvent;
    public UnityEvent PauseEndedEvent;
    public bool MoveAfterActions;
    bool mInPause;
    CoroutineHandle? mMovingHandle = null;

    void Start()
    {
        StartSwapListening();
    }

    void StartSwapListening()
    {
        mMovingHandle = Timing.RunCoroutine(MovingRoutine().CancelWith(gameObject));
    }

    IEnumerator<float> MovingRoutine()
    {
        // The counter is read before the one-second delay, so swaps made during that delay still
        // count.
        var last_swapEvent = SessionAssistant.main.swapEvent;
        yield return Timing.WaitForSeconds(1.0f);
        while (true)
        {
            // Polls every 0.1 s, so several swaps between checks collapse into one event.
            yield return Timing.WaitUntilDone(Berry.Utils.Utils.WaitForAction(() => SessionAssistant.main.swapEvent > last_swapEvent, 0.1f).CancelWith(gameObject));
            last_swapEvent = SessionAssistant.main.swapEvent;
            yield return Timing.WaitUntilDone(Berry.Utils.Utils.WaitForAction(SessionAssistant.main.CanIWait, 0.1f).CancelWith(gameObject));
            EveryStepEvent.Invoke();

        }
    }

    public void PauseMoving(bool p)
    {
        if (mInPause != p)
        {
            mInPause = p;
            if (mInPause)
            {
                Timing.KillCoroutines(mMovingHandle.Value);
            }
            else
            {
                PauseEndedEvent.Invoke();
                // Restarting rereads the counter and waits a second again, so swaps made during
                // the pause are not reported.
                StartSwapListening();
            }
        }
    }
}
