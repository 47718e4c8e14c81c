using UnityEngine;

public class FlyParticleBase : PoolParticleObject
{
    // Takes a particle of the kind from its pool (named after the kind) and has it follow obj.
    public static T CreateAndLaunch<T>(GameObject obj, float time) where T : FlyParticleBase
    {
        var particle = PoolManager.main.GetObject(typeof(T).Name, obj.transform.position, Quaternion.identity).GetComponent<T>();
        particle.ParentObject = obj.transform;
        particle.Launch(time);
        return particle;
    }

    public static FlyParticleBase CreateAndLaunch(GameObject obj, float time)
    {
        return CreateAndLaunch<FlyParticleBase>(obj, time);
    }
}
