/*
 * Holds one collection cell's UI references and replays its collect effect after a delay.
 */
using UnityEngine;

public class CollectionsObject : MonoBehaviour
{
	public	UISprite	collectionSprite;
	
	public UILabel	collectionLOMLabel;
	public GameObject	LOMLabelObject;
	public GameObject	LOMSpriteObject;
	public UISprite LOMSprite; //signature_...
	
	public UILabel	collectionHSLabel;
	public GameObject	HSLabelObject;
	public GameObject	HSSpriteObject;
	
	public UISprite HSBGSprite;
	public UISprite HSPatternSprite;
	
	public GameObject HSCollectObject;
	public UISprite HSCollectSprite;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void collectJPItem (float delayTime)
	{
        Invoke("collectJPItemAni", delayTime);
	}

    /// <summary>
    /// Turning it off then on makes Unity run OnDisable and OnEnable again, so the effect restarts
    /// even if it was already active.
    /// </summary>
    private void collectJPItemAni()
    {
        HSCollectObject.SetActive(false);
        HSCollectObject.SetActive(true);
    }
}
