/*
 * Starts or stops an energy-orb particle system together with optional scale, alpha and color
 * tweens. StartEffect and StopEffect both route to PowerUpSliderEffect. Starting resets each tween
 * and plays it forward; stopping plays it in reverse from where it is.
 */
using UnityEngine;

public class SliderParticleEffect : MonoBehaviour
{
	public TweenAlpha energyOrbsAlpha = null;
	public TweenScale energyOrbsScale = null;
	public ParticleSystem energyOrbs = null;
	public TweenColor energyOrbsColor = null;
	public Transform minVisiblePoint = null;
	
	// Use this for initialization
	public void Start()
	{

	}
	
	// Update is called once per frame
	public void Update()
	{

	}
	
	public void StartEffect()
	{
		PowerUpSliderEffect(true);
	}
	
	public void StopEffect()
	{
		PowerUpSliderEffect(false);
	}

	// Triggers the particle effect which accompanies the power-up slider when CARDSOVER
	public void PowerUpSliderEffect(bool trueFalse)
	{
		// Each tween is checked before use, but energyOrbs is used without a check in both
		// branches and must be assigned.
		if (trueFalse)
		{
			energyOrbs.Play();

			if (energyOrbsScale)
			{
				// Resetting before a forward play restarts the tween from its beginning, even if
				// an earlier run stopped midway.
				energyOrbsScale.Reset();
				energyOrbsScale.Play(trueFalse);
			}
			
			if (energyOrbsAlpha)
			{
				energyOrbsAlpha.Reset();
				energyOrbsAlpha.Play(trueFalse);
			}
			
			if (energyOrbsColor)
			{
				energyOrbsColor.Reset();
				energyOrbsColor.Play(trueFalse);
			}
		}
		else
		{
			energyOrbs.Stop();
			
			if (energyOrbsScale)
			{
				energyOrbsScale.Play(trueFalse);
			}
			
			if (energyOrbsAlpha)
			{
				energyOrbsAlpha.Play(trueFalse);
			}
			
			if (energyOrbsColor)
			{
				energyOrbsColor.Play(trueFalse);
			}
		}
	}
	
	private bool isMinVisible()
	{
		if (minVisiblePoint == null)
			return true;
		
		if (minVisiblePoint.position.x < transform.position.x)
			return true;

		return false;
	}
}
