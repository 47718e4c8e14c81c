using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Named pools of PoolObject instances created from the inspector list; the last instance to wake
/// becomes main.
/// </summary>
public class PoolManager : MonoBehaviour {
	public static PoolManager main;

	/// <summary>
	/// Pool types
	/// </summary>
	public enum PoolType
	{
		None,
		Game
	}

	[System.Serializable]
	public class PoolPart
	{
        public string category;
        public string categoryTemp;
		/// <summary>
		/// Object name
		/// </summary>
		[HideInInspector]
		public string Name;

		/// <summary>
		/// Auto create object when scene loaded
		/// </summary>
		public PoolType AutoCreateTag;

		/// <summary>
		/// Search tag
		/// </summary>
		public string Tag;

		/// <summary>
		/// Object prefab
		/// </summary>
		public PoolObject Prefab;

		/// <summary>
		/// Object count
		/// </summary>
		public int ObjectCount;

		/// <summary>
		/// Object parent
		/// </summary>
		public GameObject PoolParent;

		/// <summary>
		/// Objects container
		/// </summary>
		public PoolContainer Container;
	}

	/// <summary>
	/// Pools
	/// </summary>
	[SerializeField]
	public List<PoolPart> Pools;
	
	/// <summary>
	/// Created pools
	/// </summary>
	private List<PoolPart> mPools = new List<PoolPart>();

	/// <summary>
	/// Pools parent
	/// </summary>
	private GameObject mObjectsParent;

	#region Mono behaviour

	private void Awake()
	{
		main = this;
		mObjectsParent = new GameObject();
		mObjectsParent.name = "Pool";
	}

	#endregion

	#region Pools control

	/// <summary>
	/// Add pool
	/// </summary>
	public void AddPool(PoolPart newPool)
	{
		// Entries without a prefab are skipped silently.
		if (newPool.Prefab != null)
		{
			Transform parent = newPool.PoolParent != null ? newPool.PoolParent.transform : mObjectsParent.transform;
			// Pools are looked up by prefab name, so two entries with the same prefab name make
			// the later one unreachable.
			newPool.Name = newPool.Prefab.name;
			newPool.Container = new PoolContainer();
			newPool.Container.Initialize(newPool.ObjectCount, newPool.Prefab, parent);
			// Adding the same entry again replaces its Container and lists it twice; the earlier
			// instances stay under the parent.
			mPools.Add(newPool);
		}
	}
	
	/// <summary>
	/// Create pool from name
	/// </summary>
	public void CreatePoolFromPrefabName(string name)
	{
		// Every entry needs a prefab, since its name is read while searching.
		PoolPart sample = Pools.FirstOrDefault(x => x.Prefab.name == name);
		if (sample != null)
		{
			AddPool(sample);
		}
	}

	/// <summary>
	/// Create pool
	/// </summary>
	public void CreatePools(PoolType type)
	{
		var pools = Pools.Where(x => x.AutoCreateTag == type);
		foreach (var item in pools)
		{
			AddPool(item);
		}
	}

	/// <summary>
	/// Create pools with tag
	/// </summary>
	public void CreatePoolsByTag(string tag)
	{
		var pools = Pools.Where(x => x.Tag == tag);
		foreach (var item in pools)
		{
			AddPool(item);
		}
	}

	/// <summary>
	/// Clear all pools
	/// </summary>
	public void ClearPools()
	{
	    // Only pools that were actually created are cleared; the inspector list stays, so the
	    // pools can be rebuilt.
	    foreach (var item in mPools)
	    {
	        item.Container.DestroyObjects();
	    }
        mPools.Clear();
	}

	/// <summary>
	/// Create object in pool
	/// </summary>
	public void CreateObjectInPool(string objectName)
	{
		var pool = mPools.Find(x => x.Name == objectName);
		if (pool != null)
		{
			pool.Container.CreateObjects();
		}
	}

	#endregion

	#region Method

	/// <summary>
	/// Get object
	/// </summary>
	public GameObject GetObject(string name)
	{
        return GetObject(name, Vector3.zero, Quaternion.identity);
	}

    /// <summary>
    /// Returns null when there is no pool of that name; otherwise a free or new instance placed and
    /// activated.
    /// </summary>
    public GameObject GetObject(string name, Vector3 position, Quaternion rotation)
    {
        GameObject obj = null;
        if (mPools != null)
        {
            var pool = mPools.Find(x => x.Name == name);
            if (pool != null)
            {
                obj = pool.Container.GetObject().gameObject;
                obj.transform.position = position;
                obj.transform.rotation = rotation;
                // Activation comes after placement, so OnEnable already sees the new transform.
                obj.SetActive(true);
            }
        }
        return obj;
    }
    #endregion
}
