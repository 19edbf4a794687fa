/*
 * Moves a selection marker to a position and scales its radius child by 0.390625 per unit of
 * radius; radius 4 gives 1.5625 on x and y.
 */
using Valvalin;
using UnityEngine;

public class UITurretSelector : MonoBehaviour
{
    public GameObject RadiusGameObject;

    public void PlaceAndShow(Vector3 position, float radius)
    {
        gameObject.SetActive(true);
        transform.position = position;
        RadiusGameObject.transform.localScale = new Vector3(0.390625f * radius, 0.390625f * radius, 1);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
