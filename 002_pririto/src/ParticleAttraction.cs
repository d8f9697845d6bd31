/*
 * While the particle system plays, moves each live particle toward endPoint by at most
 * attractionSpeed times the frame time, then writes them back.
 */
using UnityEngine;

public class ParticleAttraction : MonoBehaviour {
	public Transform endPoint;
	public ParticleSystem PS;
	public float attractionSpeed = 1.0f;
	
	void Update () {	
		Attract();
	}
	
	public void Attract() {
		if (PS.isPlaying)
		{
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[PS.particleCount];

			// GetParticles returns how many entries it filled, and only that many are moved and
			// written.
			int curPartCount = PS.GetParticles(particles);

			for(int i = 0; i<curPartCount; i++)
			{
				particles[i].position = Vector3.MoveTowards(particles[i].position, endPoint.position, Time.deltaTime * attractionSpeed);
			}

			PS.SetParticles(particles, curPartCount);
		}
	}
}
