/*
 * When disabled, clears every assigned ParticleSystem, including its child systems, so no
 * particles are left over.
 */
using UnityEngine;

public class OnDisableDestroyParticles : MonoBehaviour
{
    public OnDisableDestroyParticles()
    {
    }

    public ParticleSystem[] particleSystems;

    void OnDisable()
    {
        DestroyParticles();
    }

    public void DestroyParticles()
    {
        // A null or empty array does nothing.
        if ((particleSystems != null) && particleSystems.Length > 0)
        {
            for (int i = 0; i < particleSystems.Length; i++){
                particleSystems[i].Clear(true);
            }
        }
    }
}
