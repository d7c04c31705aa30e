/*
 * Runs one enemy gun. On enable it copies values from the OverrideSettings asset, reads a boss
 * gun's rate of fire from the CSV data, and records the pooled bullet's default speed. If
 * rateOfFire is non-zero it starts StartShooting, which restarts itself after every wait and fires
 * only while gunTrigger is true; StartShipFiring and StartTowerFiring set that flag from outside.
 * Shots come from BulletPoolManager: either a pooled bullet of bulletType, or an entry taken out
 * of playerMissilePool. Player lasers and missiles wear down health until the gun deactivates, and
 * OnDisable clears isActive, which StartShipFiring polls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunTurret : MonoBehaviour
{
    [Header("Settings will be overriden if below are not 'NONE' ")]
    public BossPatternScriptableMaker OverrideSettings;
    public Transform shootPoint;
    public float health;
    public int gunNo;

    [Header("Pattern Settings")]
    public BulletPoolManager.BulletType bulletType;       //Controls if it can shoot missiles
    public float delayAtStart;          //Controls the delay of the first shot after level loads
    bool startedShooting;
    public ShootingType shootingType;
    public float delayBetweenPatterns = 1;          //controls the rate of shooting
    public int bulletsPerPattern = 3;
    [Header("Rate Of Fire is set from tsv. Change multiplier if needed.")]
    public float rateOfFire;          //controls the rate of shooting
    public float rateOfFireMultiplier = 1;
    public float bulletSpeed = 0;
    bool patternBullets;
    public bool isActive = true;

    public GameObject LaserGreenHit, Explosion;
    int bulletCount;

    public bool randomRotation = false;
    public float maxRandomRotation = 120;

    [HideInInspector]
    public bool gunTrigger;
    float defaultBulletSpeed;
    public enum ShootingType
    {        
        BreakShoot,
        CountinueShoot
    }

    void OnEnable()
    {
        if (OverrideSettings)
        {
            bulletType = OverrideSettings.bulletType;
            // Health comes from the asset only when it is non-zero, so a zero there keeps the
            // inspector value. The timing, pattern and speed values below are copied even when
            // they are zero.
            if (OverrideSettings.health != 0)
                health = OverrideSettings.health;
            if (OverrideSettings.health != 0)
                gunNo = OverrideSettings.gunNo;
            delayAtStart = OverrideSettings.delayAtStart;
            shootingType = OverrideSettings.shootingType;
            delayBetweenPatterns = OverrideSettings.delayBetweenPatterns;
            bulletsPerPattern = OverrideSettings.bulletsPerPattern;
            rateOfFireMultiplier = OverrideSettings.rateOfFireMultiplier;
            bulletSpeed = OverrideSettings.bulletSpeed;
            // The effect prefabs are replaced only when the asset assigns one.
            if (OverrideSettings.LaserGreenHit)
                LaserGreenHit = OverrideSettings.LaserGreenHit;
            if (OverrideSettings.Explosion)
                Explosion = OverrideSettings.Explosion;
            randomRotation = OverrideSettings.randomRotation;
            maxRandomRotation = OverrideSettings.maxRandomRotation;
        }        

        // Guns whose grandparent is named "BOSS" take their rate of fire from the CSV, with
        // missiles (after any override) using a separate rate.
        if(transform.parent.parent)
            if(transform.parent.parent.name == "BOSS")
            {
                rateOfFire = CSVManager.Instance.GetROF();
                if (bulletType == BulletPoolManager.BulletType.MissileType2)
                    rateOfFire = CSVManager.Instance.GetROFMissles();
            }

        // Remembers the pooled bullet's own speed, of the bullet type after any override, so each
        // shot can be reset to it when bulletSpeed is zero.
        if (BulletPoolManager.Instance && BulletPoolManager.Instance.GetObject(bulletType).GetComponent<BulletController>())
            defaultBulletSpeed = BulletPoolManager.Instance.GetObject(bulletType).GetComponent<BulletController>().speed;
        
        //Start the shooting coroutine only if rateOfFire is set
        if(rateOfFire != 0)
            StartCoroutine(StartShooting());
        else
            Debug.Log("Not this time");
    }	
	
	/// <summary>
	/// Each run fires at most one shot, then waits rateOfFire × rateOfFireMultiplier seconds and
	/// starts a new copy of itself. So the gun keeps polling even while gunTrigger is false. With
	/// rateOfFire 0.5 and multiplier 2 it fires once a second.
	/// </summary>
	IEnumerator StartShooting()
    {
        if(gunTrigger)
        {
            //Check if its the first time gun got triggered to shoot, then give delay
            if (!startedShooting)
            {
                // The start delay is paid once per enable, because OnDisable clears
                // startedShooting.
                yield return Yielders.Get(delayAtStart);
                startedShooting = true;
            }

            //Check for pattern shooting
            //If bullet type is missiles, spawn separately and fire w/o delay
            if (bulletType != BulletPoolManager.BulletType.PlayerMissile)
            {
                GameObject bullet = BulletPoolManager.Instance.GetObject(bulletType);
                bullet.transform.position = shootPoint.position;
                bullet.transform.rotation = shootPoint.rotation;

                // Adds a random turn about z of up to maxRandomRotation degrees either way. With
                // 120, the bullet can leave anywhere from 120° left to 120° right of the shoot
                // point's aim.
                if(randomRotation)
                    bullet.transform.eulerAngles = new Vector3(bullet.transform.eulerAngles.x, bullet.transform.eulerAngles.y, bullet.transform.eulerAngles.z + UnityEngine.Random.Range(-maxRandomRotation, maxRandomRotation));
                if(bullet.GetComponent<BulletController>())
                {
                    // The bullet's speed is first reset to the recorded default, and only then is
                    // a non-zero bulletSpeed applied. This stops a speed set for an earlier shot
                    // from staying on a reused bullet.
                    bullet.GetComponent<BulletController>().speed = defaultBulletSpeed;
                    if (bulletSpeed != 0)
                        bullet.GetComponent<BulletController>().speed = bulletSpeed;
                }
                    
                bullet.SetActive(true);
            }
            else            //Shoot immediately
            {
                // Takes the missile at index gunNo and removes it from the shared list. So gunNo
                // must be a valid index at every shot, and the list shrinks by one per missile.
                GameObject temp = BulletPoolManager.Instance.playerMissilePool[this.gunNo];
                BulletPoolManager.Instance.playerMissilePool.RemoveAt(this.gunNo);
                temp.transform.position = shootPoint.position;
                temp.transform.rotation = shootPoint.rotation;
                temp.SetActive(true);
            }

            if(bulletType != BulletPoolManager.BulletType.PlayerMissile && shootingType == ShootingType.BreakShoot)         //If its breakshoot & not a missile, give delay after patterns shot
            {
                // Counts shots in the current pattern. With bulletsPerPattern 3, the count reaches
                // 3 on the third shot, which is more than 2, so the pattern ends and the count
                // starts over.
                bulletCount++;
                if (bulletCount > (bulletsPerPattern - 1))
                {
                    patternBullets = true;
                    bulletCount = 0;
                }                    

                //Pause after 3 bullet pattern
                if (patternBullets)
                {
                    //Delay at end of pattern
                    if(shootingType == ShootingType.BreakShoot)
                    {
                        // This pause after a pattern adds to the normal wait between shots further
                        // down; it does not replace it.
                        yield return Yielders.Get(delayBetweenPatterns);
                        patternBullets = false;
                    }
                    else
                    {
                        yield return Yielders.Get(0.1f);
                        patternBullets = false; 
                    }
                }
            }
        }

        yield return Yielders.Get(rateOfFire * rateOfFireMultiplier);
        StartCoroutine(StartShooting());
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(shootPoint.position, 0.2f);
    }


    /// <summary>
    /// Ignores target missiles and the player's ship. A player laser or missile plays the hit
    /// effect and takes one point of health, never going below zero. At zero the gun explodes and
    /// deactivates. The projectile is returned to the bullet pool that matches its tag.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerTargetMissile"))
            return;

        if (other.CompareTag("Player"))
            return;

        if (other.CompareTag("PlayerLaser") || other.CompareTag("PlayerMissile"))
        {
            Instantiate(LaserGreenHit, transform.position, transform.rotation);
            if (health > 0)
                health--;

            if (health <= 0)
            {
                Instantiate(Explosion, transform.position, transform.rotation);
                // Deactivating the object halts its coroutines, so the gun stops firing. The
                // projectile below is still returned to the pool.
                gameObject.SetActive(false);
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
    /// <summary>
    /// Clearing startedShooting makes the next enable wait delayAtStart again. Setting isActive
    /// false is what StartShipFiring counts to learn that every gun on a ship is down.
    /// </summary>
    void OnDisable()
    {
        startedShooting = false;
        isActive = false;
        StopCoroutine(StartShooting());
    }
    
}
