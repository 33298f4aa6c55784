/// <summary>
/// Lists twelve weapon-style effect kinds, plus an interface with spawn and despawn callbacks.
/// </summary>
public enum F3DFXType
{
    Vulcan,
    SoloGun,
    Sniper,
    ShotGun,
    Seeker,
    RailGun,
    PlasmaGun,
    PlasmaBeam,
    PlasmaBeamHeavy,
    LightningGun,
    FlameRed,
    LaserImpulse,
}

public interface IF3DMono
{
    void OnSpawned();
    void OnDespawned();
}
