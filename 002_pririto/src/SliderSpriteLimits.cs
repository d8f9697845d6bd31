/*
 * Scales a sprite along the slider's axis as the slider moves. The slider's 0 to 1 value is mapped
 * linearly into the range held in limits, with the subscription added in Awake and removed in
 * OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class SliderSpriteLimits : MonoBehaviour
{
	public UISprite sprite;
	
	UISlider slider;
	
    [Header("Note: X/Y = Min/Max")]
	public Vector2 limits = new Vector2(0f,1f);
	
	// Use this for initialization
	void Awake ()
    {
		slider = GetComponent<UISlider>();
		slider.onValueChange += OnSliderValueChange; // set delegate
	}

	// Sprite lenght limits
	float SpriteLengthFromPercent(float p)
    {
		// With limits (0.2, 0.8), a value of 0.5 gives 0.5 * 0.6 + 0.2 = 0.5; 0 gives 0.2 and 1
		// gives 0.8.
		return p * (limits.y - limits.x) + limits.x;
	}
	
	// Opposite from above
	float SpriteLenghtFromValue(float s)
    {
		return (s - limits.x) / (limits.y - limits.x);
	}

	void OnSliderValueChange(float p)
    {
		Vector3 scale = sprite.transform.localScale;
		// Horizontal sliders change only the x scale; every other direction changes only y.
		scale.x = (slider.direction == UISlider.Direction.Horizontal) ? SpriteLengthFromPercent(p) : scale.x;
		scale.y = (slider.direction == UISlider.Direction.Horizontal) ? scale.y : SpriteLengthFromPercent(p);
		sprite.transform.localScale = scale;
	}

	// Unregister
	void OnDestroy()
    {
		slider.onValueChange -= OnSliderValueChange;
	}
}
