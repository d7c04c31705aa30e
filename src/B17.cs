/*
 * Flies a bomber upward from a spawn point, arms its gun turrets a second after it appears, and
 * uses its trigger to destroy enemies and send enemy projectiles back to their pools. Enabling it
 * resets it and starts a movement coroutine and a one-shot arming coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A classic enemy. when they get close, they start firing
/// these guys use all script to handle other stuffs
/// </summary>
public class B17 : MonoBehaviour
{

    public float speed;
    public Transform spwanPoint;

    public List<GunTurret> gunsB17;
    public GameObject GunParent;
    public Button bSvntnActiveButton;
    public GameObject explosionPrefab;
    public AudioSource b17Sound;

    /// <summary>
    /// Each enable puts the bomber back at spwanPoint and starts both coroutines afresh.
    /// </summary>
    private void OnEnable()
    {
        // The button is made non-interactable here, and nothing in this class turns it back on.
        bSvntnActiveButton.interactable = false;
        GunParent.SetActive(true);
        transform.position = spwanPoint.position;
        StartCoroutine(UpdateMovement());
        StartCoroutine(EngageAllGuns());
    }

    IEnumerator UpdateMovement()
    {
        while (true)
        {
            // Pause and game over only mute the engine sound; they do not gate the translation
            // below.
            if (GameUIController.Instance.isGamePause || GameUIController.Instance.isGameOver)
            {
                b17Sound.mute = true;
            }
            else
            {
                b17Sound.mute = false;
            }
            
            // Translate uses local space by default, so the bomber moves along its own up axis at
            // speed units per second.
            transform.Translate(Vector2.up * Time.deltaTime * speed);
            yield return 0;
        }
    }

    IEnumerator EngageAllGuns()
    {
        yield return Yielders.Get(1f);//wait for camera to stabilize at end position

        // Runs once, so after arming, gunTrigger stays true for every turret in gunsB17.
        foreach(var gun in gunsB17)
        {
            gun.gunTrigger = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D hit)
    {
        // This tag is ignored entirely, including the boundary check further down.
        if (hit.CompareTag("PlayerTargetMissile"))
        {
            return;
        }

        switch (hit.tag)
        {
            case "Enemy":
                // The explosion and Destroy below still run when the Enemy component is missing.
                if(hit.gameObject.GetComponent<Enemy>())
                {
                    hit.gameObject.GetComponent<Enemy>().ShouldDropResource();
                }
                Instantiate(explosionPrefab, hit.gameObject.transform.position, hit.gameObject.transform.rotation);
                // BulletType.None makes PlayerDamage do nothing, so the enemy is destroyed rather
                // than pooled.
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
            case "GroundEnemy":
                GameObjectPooling.Instance.ReturnObject(hit.gameObject, GameObjectPooling.ObjectType.GroundEnemy);
                break;
        }

        // This is checked by name after the tag switch, so it fires whatever the collider's tag
        // is.
        if(hit.name == "DestroyByBoundary")
        {
            FollowCamera.Instance.isB17 = true;
        }
    }

    void PlayerDamage(GameObject hit, BulletPoolManager.BulletType type)
    {
        // None marks objects that are not pooled bullets, and callers destroy those themselves.
        if (type != BulletPoolManager.BulletType.None)
        {
            BulletPoolManager.Instance.ReturnObject(hit, type);
        }
    }
}
