using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// On enable, emission of every child particle system is switched off, then re-enabled and replayed
/// one frame later.
/// </summary>
public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var ps in systems) {
            var em = ps.emission;
            em.enabled = false; //hack to disable emission
        }
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame() //wait a frame so the particle can initialize emission properly
    {
        // Yielding null waits exactly one frame.
        yield return null;
        foreach (var ps in systems) {
            var em = ps.emission;
            em.enabled = true; //enable emission again
            ps.Play(true);
        }
    }
}
