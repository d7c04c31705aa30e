/*
 * Controls a ship carrying several GunTurrets. On enable, two coroutines poll every 2 seconds.
 * CheckForFiring arms all guns once the player is within 10 units. CheckForGuns lets the hull take
 * damage only after every gun reports isActive false. Player shots then wear down health; at zero
 * the ship burns and scores 1000. A B-17 collision destroys the guns a second later and marks the
 * ship destroyed, whatever its health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartShipFiring : MonoBehaviour
{
    public float health;
    public GameObject LaserGreenHit, Explosion;
    public List<GunTurret> shipGuns;
    public GameObject fireOnShip;
    
    GameObject player;
    int gunCount;
    bool explodeOnce;

    bool getHit, isShipDestroyed;

    private void OnEnable()
    {
        getHit = false;
        isShipDestroyed = false;
        player = GameObject.FindWithTag("Player");
        StartCoroutine(CheckForFiring());
        StartCoroutine(CheckForGuns());
    }

    IEnumerator CheckForFiring()
    {
        yield return Yielders.Get(2f);
        if(player != null)
        {
            float distance = Vector3.Distance(gameObject.transform.position, player.transform.position);
            if(distance < 10)
            {
                // Guns are armed once and polling ends. Setting gunTrigger lets each GunTurret's
                // own loop start firing.
                foreach(GunTurret gun in shipGuns)
                {
                    gun.gunTrigger = true;
                }
            }
            else
            {
                StartCoroutine(CheckForFiring());
            }
        }
        else
        {
            StartCoroutine(CheckForFiring());
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerTargetMissile"))
            return;

        // The B-17 check comes before the destroyed and getHit checks, so a B-17 can start
        // destruction at any point.
        if (other.CompareTag("B-17"))
        {
            StartCoroutine(StartDestroying());
        }

        if (isShipDestroyed)
            return;

        // Until CheckForGuns sets getHit, player shots have no effect and are not returned to the
        // pool.
        if (!getHit)
            return;

        if (other.CompareTag("PlayerLaser") || other.CompareTag("PlayerMissile"))
        {
            if (health > 0)
            {
                Instantiate(LaserGreenHit, transform.position, transform.rotation);
                health--;
            }

            if (health <= 0)
            {
                
                // explodeOnce is never reset on enable, so the 1000 points are awarded at most
                // once per component, whether by shots or by a B-17.
                if (!explodeOnce)
                {
                    explodeOnce = true;
                    GameUIController.Instance.UpdateScore(1000);
                }
                fireOnShip.SetActive(true);
                isShipDestroyed = true;
            }

            if (other.CompareTag("PlayerLaser"))
            {
                BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerBullet);
            }

            else if (other.CompareTag("PlayerMissile"))
            {
                BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerMissile);
            }

        }
    }

    IEnumerator StartDestroying()
    {
        yield return new WaitForSeconds(1);
        foreach (GunTurret gun in shipGuns)
        {
            if(gun != null)
                Destroy(gun.gameObject);
        }
        health = 0;

        if (!explodeOnce)
        {
            explodeOnce = true;
            fireOnShip.SetActive(true);
            isShipDestroyed = true;
            GameUIController.Instance.UpdateScore(1000);
        }
    }

    /// <summary>
    /// Counts guns with isActive false. If all of them are inactive, hull damage is allowed and
    /// polling ends; otherwise the count is zeroed and the check runs again in 2 seconds. An empty
    /// gun list passes the first check, since 0 equals 0.
    /// </summary>
    IEnumerator CheckForGuns()
    {
        yield return Yielders.Get(2f);
        foreach (GunTurret gun in shipGuns)
        {
            if (!gun.isActive)
            {
                gunCount++;
            }
        }

        if (gunCount == shipGuns.Count)
        {
            getHit = true;
        }
        else
        {
            gunCount = 0;
            StartCoroutine(CheckForGuns());
        }
    }
}
