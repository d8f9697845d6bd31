using UnityEngine;

[System.Serializable]
public class ReelDisplayConfig : ScriptableObject
{
	// Indicates if the symbol will have rank based frames.
	public bool useSymbolRankFrames = false;
	// Scale factor for all symbols, meant to make tweaking symbol size easier.
	public float symbolScale = 1.0f;
	// Aspect ratio for all symbols
	[ReadOnlyInInspector]
	public float symbolAspectRatio = 1.0f;
	/// <summary>
	/// Multiplier on symbol size for the highlight burst effect.
	/// </summary>
	public float highlightBurstScale = 1.22f;
	// Distance between symbols' edges.
	public float symbolSpacing = 150.0f;

	public bool useMotionBlur = true;
	public float motionBlurScale = 3.53f;
	public float motionBlurMaxWidth = 163.0f;
    public float motionBlurStretch = 1.0f;
	public float gridColumnWidth = 0.48f;

	[Tooltip( "Radius of the motion blur reel" )]
	public float motionBlurRadius = 4.5f;
	[Tooltip( "How many motion blur symbols to put on a reel, so it doesn't get too big if a reel has a large number of symbols" )]
	public int motionBlurSymbolsCount = 40;

	public float motionBlurFadeOutSpeed = 0.02f;

	/// <summary>
	/// Time between reels stopping, in seconds.
	/// </summary>
	public float stopDelay = 0.018f;
	[Tooltip( "When a scatter, star or special item is gotten, extend the spinning by this much time and play the star/scatter racer effect" )]
	public float spinLongerTime = 1.66f;
	
	
	//Returns the static ReelDisplayConfig for a given game
	public static ReelDisplayConfig GetReelDisplayConfig()
	{
		// Loaded from the Resources folder of the current game; returns null when that game has no
		// asset.
		string loadPath = "game/" + SlotsLiteConstants.getGame() + "/ReelDisplayConfig";
		ReelDisplayConfig oReelDisplayConfig = Resources.Load(loadPath, typeof(ReelDisplayConfig)) as ReelDisplayConfig;
		
		if (oReelDisplayConfig)
		{
			return oReelDisplayConfig;
		}
		else
		{
			return null;
		}
	}
}
