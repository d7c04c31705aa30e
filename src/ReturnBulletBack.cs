using UnityEngine;

public class ReturnBulletBack : MonoBehaviour
{

    /// <summary>
    /// Enemy will return bullet back to enemy pool and player's back to player pool
    /// this will only affect bullet one one screen at a time.
    /// if player generates so many bullet and player goes back up then
    /// player's bullet other then visible on screen will not go away on their own
    /// unless any other bullet make them vanish.
    /// </summary>
    /// <param name="hit"></param>
    private void OnTriggerEnter2D(Collider2D hit)
    {

        // Matched by exact tag, and any other tag is ignored. Enemy passes None, so enemies are
        // left in place. The player laser tag goes to the PlayerBullet pool.
        switch (hit.tag)
        {
            case "Enemy":
                ReturnBullet(hit.gameObject, BulletPoolManager.BulletType.None);
                break;

            case "EnemyBullet":
                ReturnBullet(hit.gameObject, BulletPoolManager.BulletType.EnemyBullet);
                break;

            case "MissileType1":
                ReturnBullet(hit.gameObject, BulletPoolManager.BulletType.MissileType1);
                break;

            case "MissileType2":
                ReturnBullet(hit.gameObject, BulletPoolManager.BulletType.MissileType2);
                break;

            case "MissileType3":
                ReturnBullet(hit.gameObject, BulletPoolManager.BulletType.MissileType3);
                break;

            case "CircleBulletType1":
                ReturnBullet(hit.gameObject, BulletPoolManager.BulletType.CircleBulletType1);
                break;

            case "CircleBulletType2":
                ReturnBullet(hit.gameObject, BulletPoolManager.BulletType.CircleBulletType2);
                break;

            case "PlayerLaser":
                BulletPoolManager.Instance.ReturnObject(hit.gameObject, BulletPoolManager.BulletType.PlayerBullet);
                break;

            case "PlayerMissile":
                BulletPoolManager.Instance.ReturnObject(hit.gameObject, BulletPoolManager.BulletType.PlayerMissile);
                break;

            case "PlayerTargetMissile":
                BulletPoolManager.Instance.ReturnObject(hit.gameObject, BulletPoolManager.BulletType.PlayerTargetMissile);
                break;
        }
    }

    /// <summary>
    /// None marks an object that is not pooled, so nothing is returned for it. Every other type
    /// goes back to its own pool. B17 and DiveBomb use the same rule.
    /// </summary>
    void ReturnBullet(GameObject hit, BulletPoolManager.BulletType type)
    {
        if (type != BulletPoolManager.BulletType.None)
        {
            BulletPoolManager.Instance.ReturnObject(hit, type);
        }
    }


}
