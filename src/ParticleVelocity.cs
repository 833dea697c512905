using UnityEngine;

public class ParticleVelocity : MonoBehaviour
{
    public ParticleSystem particles; // The particles you want to change the velocity of.
    public Transform particlesAttractor; // The transform you want to send your particles to

    void Start()
    {
        
    }

    void Update()
    {
        // A fresh array sized to the live count each frame, so particles spawned in between are
        // not lost.
        ParticleSystem.Particle[] particlesInCurrentFrame = new ParticleSystem.Particle[particles.particleCount]; // This will store all your particles
        particles.GetParticles(particlesInCurrentFrame); // Grabs this frame's particles

        for (int i = 0; i < particlesInCurrentFrame.Length; i++)
        {
            //Change each particle's velocity.
            //You can change the 0.1 to be higher to boost their speed.
            particlesInCurrentFrame[i].velocity = Vector3.Lerp(particlesInCurrentFrame[i].velocity, (particlesAttractor.position - particlesInCurrentFrame[i].position).normalized, 0.1f);
        }

        // Writing back is required; edits to the copied array do not reach the system.
        particles.SetParticles(particlesInCurrentFrame, particlesInCurrentFrame.Length); // Sets the particles once you have changed them all
        
    }
}
