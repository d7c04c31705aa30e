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
			// Every player shot destroys this object, whether or not its health reached zero;
			// score and the explosion are given only at zero.
			if (health > 0)
				health--;
			if (health <= 0)
			{
				Instantiate(Explosion, transform.position, transform.rotation);
				GameUIController.Instance.UpdateScore(ScoreValue);
			}
			Destroy(this.gameObject);
		}
	}
}
