/*
 * Moves the particle renderer to the Above enemies sorting layer once at start; Update does
 * nothing.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    void Start()
    {
        ParticleSystem particleSystem = GetComponent<ParticleSystem>();
        particleSystem.GetComponent<Renderer>().sortingLayerName = "Above enemies";
    }

    void Update()
    {
        

    }
}
