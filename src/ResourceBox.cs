/*
 * Turns a box into whichever resource GameObjectPooling's resourceType calls for. On enable it
 * picks the oil, food or water entry (indexes 0, 1, 2), moves it onto the box, hides the box
 * sprite and shows the resource. On disable it shows the sprite again and puts every resource back
 * at its local origin, hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceBox : MonoBehaviour
{
    public List<GameObject> resources;
    int resourceNo;

    private void OnEnable()
    {
        if (resources.Count != 0)
        {
            // If the type matches none of the three, resourceNo keeps its last value, which is 0
            // on first use. The list needs three entries for water to be found.
            if (GameObjectPooling.Instance.resourceType == GameObjectPooling.ResourceType.Oil)
                resourceNo = 0;
            else if (GameObjectPooling.Instance.resourceType == GameObjectPooling.ResourceType.Food)
                resourceNo = 1;
            else if (GameObjectPooling.Instance.resourceType == GameObjectPooling.ResourceType.Water)
                resourceNo = 2;

            GameObject resource = resources[resourceNo];
            resource.transform.position = gameObject.transform.position;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            resource.SetActive(true);
        }
    }

    private void OnDisable()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        foreach (GameObject resource in resources)
        {
            if (resource)
            {
                resource.transform.localPosition = Vector3.zero;
                resource.SetActive(false);
            }
        }
    }
}
