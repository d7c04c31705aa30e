/*
 * A pooled ground turret whose sprites follow the current tier and whose health resets each time
 * it is taken from the pool. While the player exists, a coroutine aims the head at the player,
 * fires the guns when the player is close below the turret, and returns the turret to the pool
 * once the player has moved well past it. Player lasers and missiles reduce health. On death the
 * turret shows its score for a moment and then returns to the pool. Touching a B-17 object sends
 * it back to the pool at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AntiAircraft : MonoBehaviour {

    public SpriteRenderer baseSpriteRend;
    public SpriteRenderer headSpriteRend;
    public Sprite[] baseImages, headImages;

    public Transform headTransform;

    public GunTurret[] myGun;

    public int health, scoreValue;

    public GameObject explosion;
    public Transform playerPosition;
    public Text feedbackText;

    public Collider2D myCollider;

    Coroutine shooting;
    /// <summary>
    /// Holds the inspector value of health from Awake, so each reuse from the pool can restore full
    /// health.
    /// </summary>
    int startHealth;

    void Awake() {
        startHealth = health;
        // Looked up once per instance. The shooting loop ends when this reference no longer
        // exists.
        playerPosition = GameObject.FindWithTag("Player").GetComponent<Transform>();
    }

    void OnEnable() {
        // The tier indexes both sprite arrays, so each array needs more entries than the highest
        // tier.
        baseSpriteRend.sprite = baseImages[TierChanger.tier];
        headSpriteRend.sprite = headImages[TierChanger.tier];
        feedbackText.text = string.Empty;
        myCollider.enabled = true;
        feedbackText.enabled = false;
        // Each use from the pool starts at full health.
        health = startHealth;

        // The handle is kept so that death can stop this loop.
        shooting = StartCoroutine(CheckAndShoot());
    }

    IEnumerator CheckAndShoot() {
        while(playerPosition) {
            // Fires only when the player is within 6 units and lower than the turret. For example,
            // a turret at (0,3) and a player at (0,0) are 3 apart and 3 > 0, so the guns fire. If
            // the turret is below the player, the guns stay off.
            if(Vector2.Distance(transform.position, playerPosition.position) < 6f && transform.position.y > playerPosition.position.y) {
                for(int i = 0; i < myGun.Length; i++) {
                    myGun[i].gunTrigger = true;
                }
            }
            else {
                for(int i = 0; i < myGun.Length; i++) {
                    myGun[i].gunTrigger = false;
                }
                // Sends the turret back to the pool once it is more than 6 units below the player.
                // For example, with the player at y 10, a turret at y 3.5 is under 4 and goes back
                // to the pool.
                if(transform.position.y < (playerPosition.position.y - 6f)) {
                    GameObjectPooling.Instance.ReturnObject(gameObject, GameObjectPooling.ObjectType.GroundEnemy);
                }
            }
            yield return Yielders.Get(0.05f);
            // The player may have been destroyed during the wait, so this is checked again before
            // its position is read.
            if(!playerPosition) {
                yield break;
            }
            Vector3 dir = playerPosition.position - transform.position;
            // Atan2 gives the angle from the +x axis. A player straight below gives dir (0,-1),
            // which is -90 degrees.
            headTransform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg));
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Target missiles pass through without any effect.
        if(other.CompareTag("PlayerTargetMissile")) {
            return;
        }
        // Contact with the boundary object turns the guns on whatever the distance. The next loop
        // check may turn them off again.
        if(other.name == "DestroyByBoundary") {
            for(int i = 0; i < myGun.Length; i++) {
                myGun[i].gunTrigger = true;
            }
        }

        // A B-17 kills the turret with an explosion and score but no score text or delay.
        if(other.CompareTag("B-17")) {
            Instantiate(explosion, transform.position, transform.rotation);
            GameUIController.Instance.UpdateScore(scoreValue);
            GameObjectPooling.Instance.ReturnObject(gameObject, GameObjectPooling.ObjectType.GroundEnemy);
        }

        // Each hit subtracts the shot's damage. For example, with health 3 and bullet damage 1,
        // the third laser hit reaches zero.
        if(other.tag == "PlayerLaser" || other.tag == "PlayerMissile") {
            if(other.tag == "PlayerLaser") {
                health -= PlayerController.Instance.playerBulletDamage;
            }
            else {
                health -= PlayerController.Instance.playerMissileDamage;
            }

            // On death, the collider and sprites go off at once and the score text shows for one
            // second before pooling. The shot goes back to its pool either way.
            if(health <= 0) {
                // Stopping the loop keeps it from turning the guns on again or aiming the head
                // while the score text is shown.
                StopCoroutine(shooting);
                for(int i = 0; i < myGun.Length; i++) {
                    myGun[i].gunTrigger = false;
                }

                Instantiate(explosion, transform.position, transform.rotation);
                GameUIController.Instance.UpdateScore(scoreValue);
                feedbackText.text = "+" + scoreValue.ToString();
                // With the collider off, no further hits can land before the object returns to the
                // pool.
                myCollider.enabled = false;
                feedbackText.enabled = true;
                // Sets the text's world rotation to zero so it reads level.
                feedbackText.gameObject.transform.eulerAngles = Vector3.zero;
                StartCoroutine(DestroyMe());
                baseSpriteRend.enabled = false;
                headSpriteRend.enabled = false;
            }
            if(other.CompareTag("PlayerLaser")) {
                BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerBullet);
            }
            else if(other.CompareTag("PlayerMissile")) {
                BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerMissile);
            }
        }
    }

    /// <summary>
    /// Turns the collider and sprites back on before pooling, so the next use starts visible and
    /// can be hit.
    /// </summary>
    IEnumerator DestroyMe() {
        yield return Yielders.Get(1);
        feedbackText.enabled = false;
        myCollider.enabled = true;
        baseSpriteRend.enabled = true;
        headSpriteRend.enabled = true;
        feedbackText.text = string.Empty;
        GameObjectPooling.Instance.ReturnObject(gameObject, GameObjectPooling.ObjectType.GroundEnemy);
    }
}
