using UnityEngine;

/// <summary>
/// bullet har y effect of specific type to be shown when collided with some togo
/// will be used for more type of objecrts
/// </summary>
public class BulletController : MonoBehaviour
{
    public enum DamegeType
    {
        kCannon,
        kMissile,
        kDiveBomb
    }

    public DamegeType type;
    public GameObject Explosion;

    public float speed;

    private void OnEnable()
    {
        // Set on every enable because pooled bullets are reused. The direction is local up at that
        // moment.
        GetComponent<Rigidbody2D>().velocity = transform.up * speed;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy" || other.tag == "Boss" || other.tag == "Ship" || other.tag == "GroundEnemy")
        {
            if (Explosion)
            {
                // The effect is parented to this bullet's parent, not to the target.
                Instantiate(Explosion, transform.position, transform.rotation, transform.parent);
            }
        }

        if (other.CompareTag("PlayerTargetMissile"))
        {
            return;
        }

        // Touching the object named ReturnObject sends this bullet back to the pool. This
        // bullet's tag or name picks the pool. Names containing "Circle" pick CircleBullet, and
        // anything else picks EnemyBullet.
        if (other.name == "ReturnObject")
        {
            if (gameObject.tag == "PlayerLaser")
            {
                BulletPoolManager.Instance.ReturnObject(gameObject, BulletPoolManager.BulletType.PlayerBullet);
            }
            else if (gameObject.tag == "PlayerMissile")
            {
                BulletPoolManager.Instance.ReturnObject(gameObject, BulletPoolManager.BulletType.PlayerMissile);
            }
            else if(gameObject.name.Contains("Circle"))
            {
                BulletPoolManager.Instance.ReturnObject(gameObject, BulletPoolManager.BulletType.CircleBullet);
            }
            else
            {
                BulletPoolManager.Instance.ReturnObject(gameObject, BulletPoolManager.BulletType.EnemyBullet);
            }
        }
    }

}
