using UnityEngine;
using UnityEngine.UI;

public class PatternEnemyController : MonoBehaviour {

	public int health;
	public GameObject LaserGreenHit;
	public GameObject Explosion;
	public int ScoreValue;

	public GameObject shot;
	public Transform shotSpawn;
	public Collider2D myCollider;
	public float fireRate = 0.5f;

    void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("PlayerTargetMissile"))
			return;
		
		if (other.tag == "PlayerLaser" || other.tag == "PlayerMissile")
		{
			//for explosion
			Instantiate(LaserGreenHit, transform.position, transform.rotation);
			// Each player shot takes one health and goes back to its pool; at zero the object gives
			// its score and explosion and is destroyed.
			if (health > 0)
				health--;
			if (health <= 0)
			{
				Instantiate(Explosion, transform.position, transform.rotation);
				GameUIController.Instance.UpdateScore(ScoreValue);
				Destroy(this.gameObject);
			}
			if (other.CompareTag("PlayerLaser"))
				BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerBullet);
			else
				BulletPoolManager.Instance.ReturnObject(other.gameObject, BulletPoolManager.BulletType.PlayerMissile);
		}
	}
}
