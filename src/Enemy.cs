/*
 * Drives a common enemy: it moves along its negative up axis at a fixed speed, fires pooled
 * bullets while the player is below it, and takes damage from player lasers and missiles. On
 * death, DisableMe hides the sprite and collider, shows a score popup, awards score and may drop a
 * pooled resource or medal. DestroyMe then waits feedbackDisplayDuration, returns the killing shot
 * to its pool and destroys the object. Contact with the player kills it whatever its health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//<summary>
//This script Controls Enemy Common behaviour.
//<summary>

public class Enemy : EnemyBase
{
	public bool shouldDropPower;
	public bool canShoot;
	/// <summary>
	/// Highlight shown on enemies that will drop something other than a medal; it is hidden at
	/// death.
	/// </summary>
	public GameObject Glow;
	public GameObjectPooling.ObjectType dropType;
	public Transform playerPosition;
	bool isDead = false;
	Coroutine shootingFirst, shootingSecond;
	bool shooting;
	bool shooting2;

	void Start()
    {
		playerPosition = PlayerManager.Instance.Player.transform;
		shooting = true;
		if (shouldDropPower)
		{
			if (dropType != GameObjectPooling.ObjectType.Medal)
			{
				if (Glow != null)
					Glow.SetActive(true);
			}
		}
	}

	void OnEnable()
	{
		// Sets the velocity once per enable; because it uses -transform.up, the enemy's rotation
		// decides its path.
		GetComponent<Rigidbody2D>().velocity = -1 * transform.up * speed;
	}

	void Update()
	{
		if (shooting)
		{
			Shoot();
		}
	}

    /// <summary>
    /// Fires only when every guard holds: shooting is allowed, the enemy is alive, the player is
    /// present, the cooldown has passed, the enemy is at or above the player's y, and the shooting
    /// type is not NonShoot.
    /// </summary>
    void Shoot()
    {
        if (canShoot)
		{
			if (!isDead)
			{
				if (playerPosition)
				{
					if (Time.time > nextFire)
					{
						if (transform.position.y >= playerPosition.position.y)
						{
							if (shootingType != ShootingType.NonShoot)
							{
								GameObject clone = null;
								// PlayerBullet has no case here, so it leaves clone null; nextFire
								// and the shot sound still run.
								switch (shootingType)
								{
									case ShootingType.EnemyBullet:
										clone = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.EnemyBullet);
										break;
									case ShootingType.MissileType1:
										clone = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.MissileType1);
										// This missile is turned off as soon as it is fetched, and
										// switched back on below only after it is moved to
										// shotSpawn.
										if (clone != null)
											clone.SetActive(false);
										break;
									case ShootingType.MissileType2:
										clone = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.MissileType2);
										break;
									case ShootingType.MissileType3:
										clone = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.MissileType3);
										break;
									case ShootingType.CircleBulletType1:
										clone = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.CircleBulletType1);
										break;
									case ShootingType.CircleBulletType2:
										clone = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.CircleBulletType2);
										break;
								}
								if (clone != null)
								{
									clone.transform.position = shotSpawn.transform.position;
									clone.transform.rotation = shotSpawn.rotation;
									clone.SetActive(true);
								}
								// Example: fireRate 0.5 at Time.time 10 sets the next possible
								// shot at 10.5.
								nextFire = Time.time + fireRate;
								GetComponent<AudioSource>().Play();
							}
						}
					}
				}
			}
		}  
    }
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("PlayerTargetMissile"))
			return;

		// Hits from these named objects are ignored.
		if (other.name == "PlaneCircle" || other.name == "RightAnim" || other.name == "LeftAnim")
		{
			return;
		}
		if (other.tag == "Player")
		{
			DisableMe();
			StartCoroutine(DestroyMe(other, feedbackDisplayDuration));
		}
		if (other.tag == "PlayerLaser" || other.tag == "PlayerMissile")
		{
			//for explosion
			Instantiate(LaserGreenHit, transform.position, transform.rotation);
			// Damage per hit comes from PlayerController: bullet damage for lasers and missile
			// damage for missiles.
			if (health > 0)
			{
				if (other.tag == "PlayerLaser")
                {
					health = health - PlayerController.Instance.playerBulletDamage;
				}
                else
                {
					health = health - PlayerController.Instance.playerMissileDamage;
				}
			}
			// A killing shot stays out of its pool until DestroyMe returns it after the feedback
			// delay; a shot that does not kill goes back at once.
			if (health <= 0)
			{
				DisableMe();
				StartCoroutine(DestroyMe(other, feedbackDisplayDuration));
			}
			else
			{
				if (other.CompareTag("PlayerLaser"))
					BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerBullet);
				else if (other.CompareTag("PlayerMissile"))
					BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerMissile);
			}
		}
	}

    IEnumerator StartRotation()
	{
		while (true)
		{
			myFeedbackText.rectTransform.parent.rotation = myFeedbackText.rectTransform.root.transform.rotation;
			myFeedbackText.transform.rotation = Quaternion.identity;
			yield return null;
		}
	}
	void DisableMe()
	{
		isDead = true;
		shooting = false;
		// Only enemies named PatternEnemy(Clone) keep their popup text upright every frame through
		// StartRotation.
		if (gameObject.name == "PatternEnemy(Clone)")
		{
			StartCoroutine(StartRotation());
		}
		Quaternion feedbackRotation = transform.rotation;
		feedbackRotation.eulerAngles *= -1f;

		myFeedbackText.transform.rotation = Quaternion.identity;
		myFeedbackText.text = "+" + ScoreValue.ToString();
		myCollider.enabled = false;
		// The object stays alive but invisible and untouchable while the score popup shows.
		myRenderer.enabled = false;
		if (transform.Find("Shadow"))
			transform.Find("Shadow").GetComponent<SpriteRenderer>().enabled = false;

		myFeedbackText.enabled = true;
		// Random.Range with int bounds gives a yaw offset from -180 to 179 degrees.
		Instantiate(Explosion, transform.position, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + Random.Range(-180, 180), transform.eulerAngles.z));

		GameUIController.Instance.UpdateScore(ScoreValue);

		GameObjectPooling.Instance.enemyDestroyed++;
		if (Glow != null)
		{
			Glow.SetActive(false);
		}
		ShouldDropResource();
	}

	IEnumerator DestroyMe(Collider2D _other, float _sec)
	{

		yield return Yielders.Get(_sec);
		if (_other.CompareTag("PlayerLaser"))
			BulletPoolManager.Instance.ReturnObject(_other.gameObject, BulletPoolManager.BulletType.PlayerBullet);
		else if (_other.CompareTag("PlayerMissile"))
			BulletPoolManager.Instance.ReturnObject(_other.gameObject, BulletPoolManager.BulletType.PlayerMissile);

		myFeedbackText.enabled = false;

		Destroy(gameObject);
	}

    public void ShouldDropResource()
    {
		if (shouldDropPower)
        {
			GetDropItem();
			// Clearing the flag makes the drop happen at most once and tells OnDestroy that it
			// happened.
			shouldDropPower = false;
		}
    }

	private void GetDropItem()
	{
		if (dropType == GameObjectPooling.ObjectType.Resource)
		{
			PickupPowerup(GameObjectPooling.Instance.resourcePool);
		}
		else if (dropType == GameObjectPooling.ObjectType.Medal)
        {
			PickupPowerup(GameObjectPooling.Instance.medalPool);
		}

	}

	private void PickupPowerup(List<GameObject> pool)
	{
		if (pool.Count > 0)
		{
			// The item is taken out of the pool list, so no other enemy can drop the same object;
			// an empty pool drops nothing.
			int i = Random.Range(0, pool.Count);
			GameObject dropItem = pool[i];
			pool.RemoveAt(i);
			dropItem.transform.position = this.gameObject.transform.position;
			dropItem.SetActive(true);
			Debug.Log(dropItem.name + "Resources name");
		}
	}

	void OnDestroy()
	{
		// Runs only if the enemy is destroyed without having dropped, and clears
		// isResourceDropped.
		if (shouldDropPower)
		{
			GameObjectPooling.Instance.isResourceDropped = false;
		}
	}
}
