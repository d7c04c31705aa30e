/*
 * Fires pairs of towerBullet clones from a tower. When the tower is above the player it uses Gun_1
 * and Gun_2, and when below it uses Gun_3 and Gun_4. Each pair fires once the timer exceeds
 * bulletInterval.
 */
using UnityEngine;

public class TowerGun : MonoBehaviour {

    public GameObject towerBullet;
    GameObject PlayerShip;
    float current;
    public float bulletInterval;
    public Transform Gun_1,Gun_2, Gun_3, Gun_4;

	// Use this for initialization
	void Start () {
        // Found once by name; Update needs an active object named PlayerShip to exist at Start.
        PlayerShip = GameObject.Find("PlayerShip");
        }
	
	// Update is called once per frame
	void Update () {
        current += Time.deltaTime;
        // Only y positions are compared, and the timer keeps running across both branches, so
        // moving past the tower can fire the other pair at once; equal heights reset the timer.
        if (this.transform.position.y > PlayerShip.transform.position.y)
        {
            if(current> bulletInterval)
            {
                Instantiate(towerBullet, Gun_1.transform.position, Quaternion.identity);
                Instantiate(towerBullet, Gun_2.transform.position, Quaternion.identity);
                current = 0f;
                 
            }
        }
        else if(this.transform.position.y < PlayerShip.transform.position.y)
        {
            if (current > bulletInterval)
            {
                Instantiate(towerBullet, Gun_3.transform.position, Quaternion.identity);
                Instantiate(towerBullet, Gun_4.transform.position, Quaternion.identity);
                current = 0f;
            }
        }
        else
        {
            current = 0f;
        }
	}
}
