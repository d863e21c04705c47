/// <summary>
/// Adds nothing to its base: the inherited Update keeps a particle ring on the zone edge and thins
/// its emission over time.
/// </summary>
public class FireParticleUpdate : ZoneParticleUpdate
{

}
