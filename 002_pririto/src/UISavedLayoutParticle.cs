/*
 * Applies a portrait or landscape local position, rotation and scale to the particle system's
 * transform on each layout change, and can clear and restart the system if it is playing.
 */
using System;

using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Particle System")]
[RequireComponent(typeof(ParticleSystem))]
[ExecuteInEditMode]
public class UISavedLayoutParticle : UISavedLayout
{
	private UISavedLayoutParticleData currentParticles;	
	private ParticleSystem particles;
	
	public UISavedLayoutParticleData portraitParticles;
	public UISavedLayoutParticleData landscapeParticles;
	public bool resetParticlesOnChange;
	
	protected override void Awake()
	{
		base.Awake();
		particles = GetComponent<ParticleSystem>();
	}
	
	private void Update()
	{
	}
	
	protected override void Reposition(UISavedLayoutType layout)
	{
		base.Reposition(layout);
		
		if(layout == UISavedLayoutType.Portrait)
		{
			currentParticles = portraitParticles;
		}
		else
		{
			currentParticles = landscapeParticles;
		}
		
		transform.localPosition = currentParticles.position;
		// Rotation is stored as Euler angles in degrees and converted to a quaternion here.
		transform.localRotation = Quaternion.Euler(currentParticles.rotation);
		transform.localScale = currentParticles.scale;
		
		// Clearing removes particles emitted under the old layout before Play starts emission
		// again; a stopped system is left stopped.
		if(resetParticlesOnChange && particles != null && particles.isPlaying)
		{
			particles.Clear();
			particles.Play();
		}
	}
	
	/// <summary>
	/// Captures the transform's current local values into the given data set, storing rotation as
	/// Euler angles, and clears saveNow.
	/// </summary>
	private void saveNow(UISavedLayoutParticleData layoutParticle)
	{		
		layoutParticle.saveNow = false;
		
		layoutParticle.position = transform.localPosition;
		layoutParticle.rotation = transform.localRotation.eulerAngles;
		layoutParticle.scale = transform.localScale;
	}
	
	[System.Serializable]
	public class UISavedLayoutParticleData
	{
		public bool saveNow = false;
		public Vector3 position;
		public Vector3 rotation;
		public Vector3 scale = new Vector3(1,1,1);
		public Vector3 velocityOverLifetimeRandomMin;
		public Vector3 velocityOverLifetimeRandomMax;
	}
}
