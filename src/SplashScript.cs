using UnityEngine;

[System.Serializable]
public class SplashScript : MonoBehaviour
{
        public Transform splash;

        public virtual void LateUpdate(){
                // This array is a copy. Changes to it only take effect when it is written back
                // after the loop.
                var particles = particleEmitter.particles;
                for(int i = 0; i < particleEmitter.particleCount; i++){
                         // A collision pushes energy above maxEnergy, which marks the hit. Zeroing
                         // it below is what stops the same particle from spawning more splashes.
                         if(!(particles[i].energy <= particleEmitter.maxEnergy)){
                                Transform splashClone = (Transform)Instantiate(splash,particles[i].position,Quaternion.identity);
                                 // We must set the energy to 0 after each splash is spawned or the particle will keep spawning additional splashes.
                                particles[i].energy = 0;                               
                                // Destroy after half second.
                                Destroy(splashClone.gameObject, 0.5f);
                        }
                }
                //apply to rain
                particleEmitter.particles = particles;
        }
}
