/*
 * Each enable returns this pooled explosion to GameObjectPooling as type Explosion after one
 * second, using a wait from Yielders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionDestroy : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(DestroyMyself());
    }

    IEnumerator DestroyMyself()
    {
        yield return Yielders.Get(1f);
        GameObjectPooling.Instance.ReturnObject(this.gameObject, GameObjectPooling.ObjectType.Explosion);

    }
}
