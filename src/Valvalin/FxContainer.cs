/*
 * Serializable pair linking an effect name to its particle system.
 */
using System;
using UnityEngine;

namespace Valvalin
{
    [Serializable]
    public class FxContainer
    {
        public string FxName;
        public ParticleSystem System;
    }
}
