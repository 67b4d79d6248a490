/*
 * Logs the first particle's energy every LateUpdate, and logs "Hit Surface." when that energy
 * exceeds maxEnergy; with no particles nothing is logged.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class ParticleHit : MonoBehaviour
{
        public virtual void LateUpdate()
        {
                var particles = particleEmitter.particles;
                if(particles.Length == 0)
                        return;
                // The 1 is joined as text, giving "Particle1energy is" followed by the value.
                print((("Particle" + 1) + "energy is") + particles[0].energy);

                if(!(particles[0].energy <= particleEmitter.maxEnergy))
                        print("Hit Surface.");
        }
public ParticleHit() {}
}
