/*
 * Static registry of named particle systems, with helpers that emit from them at a given place.
 * FxInitializer rebuilds the registry per scene through Reset and AddParticleSystem, and
 * AddParticleSystem throws on a duplicate name. The first two EmitCount overloads move the shared
 * system's transform and then emit in bulk, so the last caller's position stays. The third emits
 * particles one at a time with a position and velocity, without moving the system.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valvalin
{
    public static class FxManager
    {
        public static Dictionary<string, ParticleSystem> Particles = new Dictionary<string, ParticleSystem>();

        private static Color32 defaultColor = new Color32 { r = 255, g = 255, b = 255, a = 255 };

        public static void Reset()
        {
            Particles = new Dictionary<string, ParticleSystem>();
        }

        public static void AddParticleSystem(string name, ParticleSystem system)
        {
            Particles.Add(name, system);
        }

        public static void EmitCount(string systemName, Vector3 position, int count)
        {
            // A null or empty name means no effect; an unregistered name makes the dictionary
            // indexer throw KeyNotFoundException.
            if (string.IsNullOrEmpty(systemName))
            {
                return;
            }

            var part = Particles[systemName];
            if (part != null)
            {
                part.transform.position = position;
                part.Emit(count);
            }
        }

        public static void EmitCount(string systemName, Vector3 position, Quaternion rotation, int count)
        {
            if (string.IsNullOrEmpty(systemName))
            {
                return;
            }

            var part = Particles[systemName];
            if (part != null)
            {
                part.transform.position = position;
                part.transform.rotation = rotation;
                part.Emit(count);
            }
        }

        public static void EmitCount(string systemName, Vector3 position, Vector3 velocity, float size, int count)
        {
            if (string.IsNullOrEmpty(systemName))
            {
                return;
            }

            var part = Particles[systemName];
            if (part != null)
            {
                for (var i = 0; i < count; i++)
                {
                    // Each particle uses the system's start lifetime and opaque white.
                    part.Emit(position, velocity, size, part.startLifetime, defaultColor);
                }
            }

        }
    }
}
