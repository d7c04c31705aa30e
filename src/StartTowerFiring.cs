/*
 * A pooled ground tower with one GunTurret. It starts each use at full health and picks its sprite
 * for the level after 2 seconds. It arms its gun when it touches the object named
 * DestroyByBoundary. When shot down or hit by a B-17, it scores and goes back to the
 * GameObjectPooling pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartTowerFiring : MonoBehaviour
{
    public GunTurret towerGuns;
    public GameObject LaserGreenHit, Explosion;
    public Transform shotSpawn;
    public int health;
    public int ScoreValue;
    public SpriteRenderer towerSprite;
    public List<Sprite> towerSprites;
    int startHealth;

    private void Awake()
    {
        // Keeps the inspector health as the value each reuse starts from.
        startHealth = health;
    }

    private void OnEnable()
    {
        // Each use from the pool starts at full health.
        health = startHealth;
        StartCoroutine(WaitNShowTower());
    }

    private IEnumerator WaitNShowTower()
    {
        yield return Yielders.Get(2f);
        // Levels 9 and 10 use sprite 1, and levels 1 to 4 use sprite 0. Other levels keep the
        // sprite already set, so the list needs two entries.
        if (GameUIController.Instance.selectedLevel == 9 || GameUIController.Instance.selectedLevel == 10)
        {
            towerSprite.sprite = towerSprites[1];
        }else if(GameUIController.Instance.selectedLevel == 1 || GameUIController.Instance.selectedLevel == 2 || GameUIController.Instance.selectedLevel == 3 || GameUIController.Instance.selectedLevel == 4)
        {
            towerSprite.sprite = towerSprites[0];
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerTargetMissile"))
            return;

        if (other.name == "DestroyByBoundary")
        {
            towerGuns.gunTrigger = true;
        }        

        // A B-17 collision destroys the tower at once, whatever its health, with the same
        // explosion and score as being shot down.
        if (other.CompareTag("B-17"))
        {
            Instantiate(Explosion, transform.position, transform.rotation);
            GameUIController.Instance.UpdateScore(ScoreValue);
            GameObjectPooling.Instance.ReturnObject(gameObject, GameObjectPooling.ObjectType.GroundEnemy);
        }


        if (other.tag == "PlayerLaser" || other.tag == "PlayerMissile")
        {
            Instantiate(LaserGreenHit, transform.position, transform.rotation);
            // Each hit takes one point, never going below zero. At zero the tower explodes, scores
            // ScoreValue and returns to the ground-enemy pool.
            if (health > 0)
                health--;

            if (health <= 0)
            {
                Instantiate(Explosion, transform.position, transform.rotation);
                GameUIController.Instance.UpdateScore(ScoreValue);
                GameObjectPooling.Instance.ReturnObject(gameObject, GameObjectPooling.ObjectType.GroundEnemy);
            }

            // Every shot, the one that destroys the tower too, goes back to the bullet pool.
            if(other.CompareTag("PlayerLaser"))
            {
                BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerBullet);
            }

            else if (other.CompareTag("PlayerMissile"))
            {
                BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerMissile);
            }

        }
    }
}
