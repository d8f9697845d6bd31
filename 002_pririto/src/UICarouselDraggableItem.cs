/*
 * Forwards an item's press events to its carousel, so pressing an item acts like pressing the
 * hinge. The handler is added at most once, either in Start when a carousel is already assigned or
 * whenever SetCarousel is called.
 */
using UnityEngine;

public class UICarouselDraggableItem : MonoBehaviour
{
	public UICarousel _carousel;
	bool isRegistered;
    
	void OnHingePress(GameObject sender, bool isPressed)
	{
		if (_carousel == null) return;
		_carousel.OnHingePress(sender, isPressed);
	}
	
	public void SetCarousel(UICarousel carousel)
	{
		_carousel = carousel;
		Register();
	}
	
	void Start()
	{
		if(_carousel != null)
			Register();
	}
	
	void Register()
	{
		if(isRegistered == false)
		{
			UIEventListener.Get(gameObject).onPress += OnHingePress;
			isRegistered = true;
		}
	}
}
