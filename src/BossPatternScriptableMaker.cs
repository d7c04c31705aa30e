using UnityEngine;

/// <summary>
/// Gun settings that a GunTurret copies over its own in OnEnable when it references one; a pattern
/// prefab under "Guns Patterns/" carries it beside its turrets.
/// </summary>
public class BossPatternScriptableMaker : MonoBehaviour
{
    public BulletPoolManager.BulletType bulletType;
    public float health;
    public int gunNo;
    public float delayAtStart;
    public GunTurret.ShootingType shootingType;
    public float delayBetweenPatterns = 1;
    public int bulletsPerPattern = 3;
    public float rateOfFireMultiplier = 1;
    public float bulletSpeed;
    public GameObject LaserGreenHit, Explosion;
    public bool randomRotation;
    public float maxRandomRotation = 120;
}
