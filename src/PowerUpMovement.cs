/*
 * While movementToPlayerEnabled is set and a player exists, moves the power-up toward the player's
 * ship at 10 units per second.
 */
using UnityEngine;

public class PowerUpMovement : MonoBehaviour
{
    public bool movementToPlayerEnabled;
	
	// Update is called once per frame
	void Update ()
    {
		if(movementToPlayerEnabled)
        {
            if (PlayerManager.Instance.Player)
            {
                transform.Translate((PlayerManager.Instance.Player.transform.position - transform.position).normalized * Time.deltaTime * 10f);
            }
        }
	}
}
