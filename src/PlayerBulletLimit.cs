/*
 * When a player laser or missile leaves this trigger, it goes back to its matching pool. Colliders
 * with any other tag are ignored.
 */
using UnityEngine;

public class PlayerBulletLimit : MonoBehaviour
{

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("PlayerLaser"))
        {
            BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerBullet);
            return;
        }
        if (other.CompareTag("PlayerMissile"))
        {
            BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerMissile);
            return;
        }
    }
}
