using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled particle system that deactivates itself after it has played, or when Stop is called.
/// </summary>
public class PoolParticleObject : PoolObject
{
	/// <summary>
	/// If true the object will be hidden after lifetime
	/// </summary>
	public bool HideAfterLifetime = true;

	private ParticleSystem mParticleSystem;
    public string sortingLayer;
    public int sortingOrder;

	[HideInInspector]
	public Transform ParentObject;

	#region Mono behaviour

	private void Awake()
	{
		mParticleSystem = GetComponent<ParticleSystem>();
        // The sorting layer and order come from the inspector and are set only once, at Awake.
        mParticleSystem.GetComponent<Renderer>().sortingLayerName = sortingLayer;
        mParticleSystem.GetComponent<Renderer>().sortingOrder = sortingOrder;
       mDefaultDuration = mParticleSystem.main.duration;

    }

	#endregion

	#region Methods

	/// <summary>
	/// Launch particle
	/// </summary>
	/// <param name="duration">If duration is 0,then use default</param>
	public void Launch(float duration)
	{
        // A duration of zero or less keeps the current duration.
        if (duration > 0)
            SetDuration(duration);

		mParticleSystem.Play();

		if (HideAfterLifetime)
		{
			// Relaunching cancels the pending return so that only the newest one runs.
			if (mKillRoutineHandle != null)
				MEC.Timing.KillCoroutines(mKillRoutineHandle.Value);

			mKillRoutineHandle = MEC.Timing.RunCoroutine(
                Kill().CancelWith(() => this != null));
		}
	}

    MEC.CoroutineHandle? mKillRoutineHandle;

    IEnumerator<float> Kill()
    {
        // Waits for emission plus start lifetime, so the last particles emitted can finish before
        // the object hides.
        yield return MEC.Timing.WaitForSeconds(
            mParticleSystem.main.duration + mParticleSystem.startLifetime);

        if (gameObject)
        {
            ReturnToPool();
        }
        mKillRoutineHandle = null;
    }

    /// <summary>
    /// Stop particle with delay time
    /// </summary>
    /// <param name="delay"></param>
    public void Stop(float delay = -1)
	{
		this.StartCoroutine(StopRoutine(delay));
	}

	private IEnumerator StopRoutine(float delay)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		mParticleSystem.Stop();

		if (gameObject)
		{
			ReturnToPool();
		}
	}
    #region Duration

    float mDefaultDuration;

    void Update()
    {
        if (ParentObject)
        {
            //Do not use source transform, because of it could be destroyed.
            this.transform.position = ParentObject.position;
        }
    }

    public void ChangeDuration(float dur)
    {
    
            // Only changes the duration while a return is pending; that return restarts with it.
            if (mKillRoutineHandle !=null)
            {
                MEC.Timing.KillCoroutines(mKillRoutineHandle.Value);
                mKillRoutineHandle = null;
                SetDuration(dur);
                mKillRoutineHandle = MEC.Timing.RunCoroutine(Kill().CancelWith(() => this != null));
            }
    }

    public void SetDuration(float dur)
    {
        if (mParticleSystem)
        {
            var ptm = mParticleSystem.main;
            ptm.duration = dur;
        }
    }
    #endregion
    #endregion
}
