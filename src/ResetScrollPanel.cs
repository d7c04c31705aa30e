/*
 * Saves the panel's local Y on Awake and puts it back on every enable, so reopening starts the
 * scroll from the top position.
 */
using UnityEngine;
public class ResetScrollPanel : MonoBehaviour
{
    float preReactPosY;
    private void Awake()
    {
        preReactPosY = this.transform.localPosition.y;
    }
    private void OnEnable()
    {
        Vector3 posicion = this.transform.localPosition;
        posicion.y = preReactPosY;
        this.transform.localPosition = posicion;
    }
}
