/*
 * Sets the sprite's sorting order once, to -100 times y, so lower sprites draw in front.
 */
using UnityEngine;

public class LayerOrderController : MonoBehaviour
{
    void Start()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sortingOrder = (int)(this.transform.position.y * -100);
    }
}
