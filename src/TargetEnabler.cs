/*
 * On touching the object named DestroyByBoundary, returns the target to the pool if the pool
 * reports no active target. Otherwise it runs the target's ShowTarget coroutine on this component.
 */
using UnityEngine;

public class TargetEnabler : MonoBehaviour
{
    public TargetScript target;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "DestroyByBoundary")
        {
            if(!GameObjectPooling.Instance.isTargetActive)
            {
                GameObjectPooling.Instance.ReturnObject(target.gameObject, GameObjectPooling.ObjectType.Target);
                Debug.Log(other.name);
            }
            else
                StartCoroutine(target.ShowTarget());
        }
    }

}
