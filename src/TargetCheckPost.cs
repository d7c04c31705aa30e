/*
 * StopShoot turns the gun off and turns the collider back on after waiting on Yielders.Get(1).
 * SendBackToParent puts this object back under checkPostParent at that object's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetCheckPost : MonoBehaviour {

    public GameObject checkPostParent;
    public GunTurret gun;

    public Collider2D checkPostCollider;

    public void StopShoot() {
        StartCoroutine(StopGunShoot());
    }

    IEnumerator StopGunShoot() {
        yield return Yielders.Get(1);
        gun.gunTrigger = false;
        checkPostCollider.enabled = true;
    }

    public void SendBackToParent() {
        // The parent is set first, so the position assigned next puts this object exactly at the
        // parent's origin.
        transform.parent = checkPostParent.transform;
        transform.position = checkPostParent.transform.position;
    }
}
