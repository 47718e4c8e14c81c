/*
 * On Awake, asks the pool manager to grow the pool named after PoolObj.
 */
using UnityEngine;

public class PoolObjectCreator : MonoBehaviour
{
    public PoolObject PoolObj;

    void Awake()
    {
        if (PoolObj)
        {
            PoolManager.main.CreateObjectInPool(PoolObj.name);
        }
    }
}
