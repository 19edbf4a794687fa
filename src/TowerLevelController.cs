/*
 * One visual level of a tower: it pauses or resumes its animation and particles, and offers an
 * overridable Shot that does nothing here.
 */
using UnityEngine;

public class TowerLevelController : MonoBehaviour
{
    public Animator AnimatorController;
    public ParticleSystem ParticleSystem;

    public void StartAnimations()
    {
        AnimatorController.speed = 1;
        ParticleSystem.Play();
    }

    public void StopAnimations()
    {
        // Speed 0 freezes the animator on its current frame rather than resetting it.
        AnimatorController.speed = 0;
        ParticleSystem.Stop();
    }

    public virtual void Shot(float damage, float splashDamage, int penetrationCount, DistructableObject target, Quaternion rotation)
    {
    }
}
