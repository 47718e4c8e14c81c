/// <summary>
/// A FlyParticleBase with nothing added, as its own component type.
/// </summary>
public class FlyToChipParticle : FlyParticleBase
{
}
