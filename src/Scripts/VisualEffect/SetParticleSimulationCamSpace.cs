/*
 * At start, makes each listed particle system simulate in the space of the main camera's parent,
 * so its particles move with that transform.
 */
using UnityEngine;

public class SetParticleSimulationCamSpace : MonoBehaviour
{
    public ParticleSystem[] listParticle;
    private void Start()
    {
        for (int i = 0; i < listParticle.Length; i++)
        {
            var main = listParticle[i].main;
            main.simulationSpace = ParticleSystemSimulationSpace.Custom;
            main.customSimulationSpace = Camera.main.transform.parent;
        }
    }
}
