using UnityEngine;

/// <summary>
/// Pool object
/// </summary>
[AddComponentMenu("Pool/PoolObject")]
public class PoolObject : MonoBehaviour
{
	/// <summary>
	/// Lifetime in seconds
	/// </summary>
	public float Lifetime;

	/// <summary>
	/// Time after what object will be returned to the pool
	/// </summary>
	private float mLeftLifetime;

	#region Mono behaviour

	private void OnEnable()
	{
		// A Lifetime of zero or less means the object never returns to the pool by itself.
		if (Lifetime > 0)
		{
			mLeftLifetime = Lifetime;
		}
	}

	private void Update()
	{
		if (Lifetime > 0)
		{
			mLeftLifetime -= Time.deltaTime;
			if (mLeftLifetime <= 0)
			{
				ReturnToPool();
			}
		}
	}

	#endregion

	/// <summary>
	/// Return object to the pool
	/// </summary>
	public void ReturnToPool()
	{
		// Returning to the pool is just deactivation; PoolContainer treats inactive objects as
		// free.
		gameObject.SetActive(false);
	}
}
