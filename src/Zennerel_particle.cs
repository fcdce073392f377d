using ParticlesSystem;
using UnityEngine;

/// <summary>
/// One particle of a Zennerel_emitter. Nothing is drawn: it lives its life, counted in fixed
/// ticks as the emitter counts them, then leaves its emitter's count and is destroyed.
/// </summary>
public class Zennerel_particle : MonoBehaviour
{
    public ParticleData PartData = new ParticleData();

    void FixedUpdate()
    {
        if (EmitterGlobalData.FreezeEmmiter)
        {
            return;
        }
        PartData.ParticleLifeFloat -= EmitterGlobalData.TimeLapse;
        if (PartData.ParticleLifeFloat <= 0)
        {
            if (PartData.ParentEmitter != null)
            {
                PartData.ParentEmitter.DecreaseParticleCount();
            }
            Destroy(gameObject);
        }
    }
}
