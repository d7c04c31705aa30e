/*
 * Holds the fields Enemy uses: prefabs, health, score, speed, feedback and collider references,
 * enemy and shooting types, and fire timing. nextFire starts at 1.5, so no shot comes before
 * Time.time passes 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBase : MonoBehaviour
{
    public GameObject LaserGreenHit;
    public GameObject Explosion;
    public Transform shotSpawn;
    public int health;
    public int ScoreValue;

    public float speed;

    public float feedbackDisplayDuration;

    public SpriteRenderer myRenderer;

    public Text myFeedbackText;

    public Collider2D myCollider;

    public EnemyType enemyType;
    public ShootingType shootingType;

    public float fireRate = 0.5f;
    protected float nextFire = 1.5f;

    public enum EnemyType
    {
        Ground,
        Water,
        Air,
        Pattern
    }

    public enum ShootingType
    {
        PlayerBullet,
        EnemyBullet,
        MissileType1,
        MissileType2,
        MissileType3,
        CircleBulletType1,
        CircleBulletType2,
        NonShoot
    }
}
