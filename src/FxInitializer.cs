/*
 * On Start, clears FxManager's registry and registers each inspector-listed particle system under
 * its name; a duplicate name makes Dictionary.Add throw.
 */
using System.Collections.Generic;
using Valvalin;
using UnityEngine;

public class FxInitializer : MonoBehaviour
{
    public List<FxContainer> ParticleSystems = new List<FxContainer>(); 

    // Use this for initialization
    void Start()
    {
        FxManager.Reset();

        foreach (var fxContainer in ParticleSystems)
        {
            FxManager.AddParticleSystem(fxContainer.FxName, fxContainer.System);
        }
    }
}
