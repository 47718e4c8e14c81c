using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool container
/// </summary>
[AddComponentMenu("Pool/ObjectPooling")]
public class PoolContainer
{
    /// <summary>
    /// Objects
    /// </summary>
    private List<PoolObject> mObjects;
    /// <summary>
    /// Objects parent
    /// </summary>
    private Transform mObjectsParent;
    /// <summary>
    /// Sample object
    /// </summary>
    private PoolObject mSample;

    /// <summary>
    /// Initialize container
    /// </summary>
    public void Initialize(int count, PoolObject sample, Transform objects_parent)
    {
        // The sample is kept so the pool can grow later.
        mSample = sample;
        mObjects = new List<PoolObject>();
        mObjectsParent = objects_parent;
        for (int i = 0; i < count; i++)
        {
            AddObject(sample, objects_parent);
        }
    }

    /// <summary>
    /// Get object
    /// </summary>
    public PoolObject GetObject()
    {
        // An inactive instance counts as free; when none is free the pool grows by one.
        for (int i = 0; i < mObjects.Count; i++)
        {
            if (!mObjects[i].gameObject.activeInHierarchy)
            {
                return mObjects[i];
            }
        }
        AddObject(mSample, mObjectsParent);
        return mObjects[mObjects.Count - 1];
    }

    /// <summary>
    /// Add object to the container
    /// </summary>
    private void AddObject(PoolObject sample, Transform objects_parent)
    {
        GameObject newObj = GameObject.Instantiate(sample.gameObject, objects_parent);
        newObj.name = sample.name;
        mObjects.Add(newObj.GetComponent<PoolObject>());
        // New instances start inactive, which is what marks them as free.
        newObj.SetActive(false);
    }

    /// <summary>
    /// Create new objects when is not enough
    /// </summary>
    public void CreateObjects(int count=1)
    {
        // Grows by a single object only while the pool is smaller than Slot.all; count is not
        // used.
        if (mObjects.Count < Slot.all.Count)
        {
            AddObject(mSample, mObjectsParent);
        }
    }

    public void DestroyObjects()
    {
        foreach (var item in mObjects)
        {
            GameObject.Destroy(item.gameObject);
        }
        // Every instance is destroyed, including active ones.
        mObjects.Clear();
    }
}
