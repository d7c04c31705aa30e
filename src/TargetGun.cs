/*
 * Acts as a one-shot launcher that fires each time it is enabled. It takes two target missiles
 * from the bullet pool, places and rotates them at the left and right spawn points, and activates
 * them. It then disables itself so that the next enable fires again.
 */
using UnityEngine;

public class TargetGun : MonoBehaviour {

    private GameObject missileL;
    private GameObject missileR;

    public Transform spwnL, spwnR;

    void OnEnable() {
        missileL = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.PlayerTargetMissile);
        if(missileL == null) {
            // An empty pool ends the method early, which leaves this object active. If only the
            // right missile is missing, the left one has already been launched.
            return;
        }
        missileL.transform.position = spwnL.position;
        missileL.transform.rotation = spwnL.rotation;
        missileL.SetActive(true);

        missileR = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.PlayerTargetMissile);
        if(missileR == null) {
            return;
        }
        missileR.transform.position = spwnR.position;
        missileR.transform.rotation = spwnR.rotation;
        missileR.SetActive(true);

        gameObject.SetActive(false);
    }

}
