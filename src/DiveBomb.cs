/*
 * Destroys enemies and returns enemy projectiles to their pools when the dive bomb's trigger
 * touches them, and spawns an explosion at each returned projectile. A boundary hit is reported to
 * FollowCamera in the same way as B17 does.
 */
using UnityEngine;

public class DiveBomb : MonoBehaviour
{

    public GameObject Explosion;

    private void OnTriggerEnter2D(Collider2D hit)
    {
        // These three collider names are skipped before any tag or boundary check.
        if (hit.name == "Target(Clone)" || hit.name == "TargetChildCollider" || hit.name == "BombingCheckPost")
        {
            return;
        }

        switch (hit.tag)
        {
            case "Enemy":
                // Unlike B17, this reads the Enemy component without a check and spawns no
                // explosion.
                hit.gameObject.GetComponent<Enemy>().ShouldDropResource();
                PlayerDamage(hit.gameObject, BulletPoolManager.BulletType.None);
                Destroy(hit.gameObject);
                break;
            case "EnemyBullet":
                PlayerDamage(hit.gameObject, BulletPoolManager.BulletType.EnemyBullet);
                break;
            case "MissileType1":
                PlayerDamage(hit.gameObject, BulletPoolManager.BulletType.MissileType1);
                break;
            case "MissileType2":
                PlayerDamage(hit.gameObject, BulletPoolManager.BulletType.MissileType2);
                break;
            case "MissileType3":
                PlayerDamage(hit.gameObject, BulletPoolManager.BulletType.MissileType3);
                break;
            case "CircleBulletType1":
                PlayerDamage(hit.gameObject, BulletPoolManager.BulletType.CircleBulletType1);
                break;
            case "CircleBulletType2":
                PlayerDamage(hit.gameObject, BulletPoolManager.BulletType.CircleBulletType2);
                break;
        }

        // This runs after the switch, whatever the tag is.
        if (hit.name == "DestroyByBoundary")
        {
            FollowCamera.Instance.isB17 = true;
        }
    }

    void PlayerDamage(GameObject hit, BulletPoolManager.BulletType type)
    {
        // The explosion is placed using the projectile's transform before the projectile is handed
        // back to the pool.
        if(type != BulletPoolManager.BulletType.None)
        {         
            Instantiate(Explosion, hit.transform.position, hit.transform.rotation);
            BulletPoolManager.Instance.ReturnObject(hit, type);
        }
    }
}
