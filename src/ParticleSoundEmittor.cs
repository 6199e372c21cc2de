/*
 * Plays one sound when a particle system's count rises or falls between frames.
 */
using UnityEngine;

public class ParticleSoundEmittor : MonoBehaviour
{
    [SerializeField]
    private string birthSound;

    [SerializeField]
    private string deathSound;

    [SerializeField]
    private ParticleSystem ps;

    private int _numberOfParticles;

    private int count;

    void Update()
    {
        count = ps.particleCount;

        // The previous count starts at 0, so the first frame with particles plays the birth sound.
        if (count < _numberOfParticles)
        {
            AudioController.Play(deathSound);
        }
        else if (count > _numberOfParticles)
        {
            AudioController.Play(birthSound);
        }

        _numberOfParticles = count;
    }

}
