/*
 * Draws a highlight box and a raised copy of a winning symbol over one reel cell. CreateTopSymbol
 * must run before Start, because SetupReelPos reads the top symbol it creates. That top symbol is
 * made hidden, with its particle systems, its swap animation and a box effect child.
 * ActivateTopSymbol shows it and hides the reel's own symbol underneath. Winning-line colour
 * notifications then drive UpdateColors, which lights the box while one of its connected lines
 * flashes and dims it otherwise. Hide clears the box for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WinBoxHighlighter : MonoBehaviour
{
	private int reelPosX;
	private int reelPosY;
	private bool showing;
	private ReelSymbol topSymbolSprite;
	private TweenScale topSymbolTweener;
	private AnimatedSwapReelSymbol swapReelSymbol;

	/// <summary>
	/// Paylines this box belongs to; UpdateColors lights the box only while one of these is the
	/// flashing line.
	/// </summary>
	private List<int> lineConnections = new List<int>();

	/// <summary>
	/// Starts fully transparent black so the first comparison in UpdateColors sees a change.
	/// </summary>
	Color color = new Color(0, 0, 0, 0);

	private ParticleSystem specialParticles;
	private ParticleSystem specialParticlesBurst;
	[Tooltip("The effect prefab to be shown on a win")]
	[SerializeField] private GameObject boxEffectPrefab;
	private WinBoxParticleEffect winBoxParticleEffect;
	[HideInInspector] public Transform flyFromPos;
	SymbolPositions2D symbolsPos2D;
	public bool locked = false;

	[SerializeField]
	[Tooltip("Alpha value to use when not lit, 0 makes it invisible")]
	private float unlitAlpha=.5f;

	/// <summary>
	/// Symbol last shown with the start effect; UpdateColors reuses it when re-lighting.
	/// </summary>
	string lastItem = string.Empty;

	void Awake()
	{
		symbolsPos2D = FindObjectOfType(typeof(SymbolPositions2D)) as SymbolPositions2D;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnWinningLineColorChange");
	}
	void Start()
	{
		SetupReelPos();
	}

	void SetupReelPos()
	{
		topSymbolTweener = topSymbolSprite.gameObject.GetComponent(typeof(TweenScale)) as TweenScale;

		// The scale tween plays from the configured burst scale.
		topSymbolTweener.from = Vector3.one * ReelsManager.Instance.reelDisplayConfig.highlightBurstScale;

		if (symbolsPos2D != null)
		{
			flyFromPos = symbolsPos2D.GetSymbolPosition(reelPosX, reelPosY);
		}
	}

	private void SpawnBoxEffect()
	{
		GameObject tempObj = NGUITools.AddChild(WinBoxes.Instance.winBoxesRoot.gameObject, boxEffectPrefab, false);
		tempObj.transform.position = this.transform.position;
		// Zeroing local z keeps the effect on the root's plane after copying the world position.
		tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 0.0f);

		tempObj.transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1.0f);


		winBoxParticleEffect = tempObj.GetComponentInChildren<WinBoxParticleEffect>();

		if(winBoxParticleEffect)
			winBoxParticleEffect.gameObject.SetActive(false);

	}

	public void ConnectLineToWinBox(int line)
	{
		lineConnections.Add(line);
	}

	public void ActivateTopSymbol(string item, bool playStartEffect, int reel, int pos, bool playFullEffect)
	{
		NGUITools.SetActive(topSymbolSprite.gameObject, true);

		if (playStartEffect)
		{
			// The scale is set here, then SetTopSprite multiplies it by symbolScale; with
			// symbolScale 0.8 it becomes 0.976.
			topSymbolSprite.transform.localScale = new Vector3(1.22f, 1.22f, 1);
			topSymbolTweener.Reset();
			topSymbolTweener.Play(true);
			SetTopSprite(item);
			// Non-line symbols loop their particles until stopped; line symbols play once, using
			// the burst system when one exists.
			if (!SlotsEngine.Instance.machine.IsLineSymbol(item))
			{
				specialParticles.loop = true;
        		specialParticles.Play();
				if(specialParticlesBurst != null)
					specialParticlesBurst.Play();
			}
			else
			{
				specialParticles.loop = false;
				if(specialParticlesBurst!=null)
					specialParticlesBurst.Play();
				else
					specialParticles.Play();
				
			}
			
			lastItem = item;
		}
		else
		{
			// Without the start effect, any running particles are stopped instead.
			if(specialParticlesBurst != null)
				specialParticlesBurst.Stop();
			specialParticles.Stop();
		}
		
		// On FiveStar machines a free-spin symbol with the full effect animates into a wild.
		if (playFullEffect && item == SlotMachine.SYMBOL_FREESPIN && SlotsEngine.Instance.machine.type == SlotMachine.MachineType.FiveStar)
		{
			swapReelSymbol.Play(SlotMachine.SYMBOL_WILD);
		}
		
		showing = true;

		// Hides the reel's own symbol so only the raised copy shows; DisableTopSymbol restores it
		// using reelPosX and reelPosY, so callers should pass those same coordinates.
		ReelsManager.Instance.reels[reel].reel2DSymbolStrips[0].HideSymbol(pos);
		
	}

	public void DisableTopSymbol()
	{
		ReelsManager.Instance.reels[reelPosX].reel2DSymbolStrips[0].ShowSymbol(reelPosY);

		NGUITools.SetActive(topSymbolSprite.gameObject, false);
	}

	void SetTopSprite(string spriteName)
	{
		topSymbolSprite.SetSprite(spriteName);

		topSymbolSprite.transform.localScale = topSymbolSprite.transform.localScale * ReelsManager.Instance.reelDisplayConfig.symbolScale;
	}
	public void CreateTopSymbol(int posX, int posY)
	{
		reelPosX = posX;
		reelPosY = posY;

        GameObject tempObj = NGUITools.AddChild(WinBoxes.Instance.topSymbolRoot.gameObject, WinBoxes.Instance.topSymbolPrefab.gameObject, false);
		topSymbolSprite = tempObj.GetComponent<ReelSymbol>();
		topSymbolSprite.transform.position = new Vector3(transform.position.x, transform.position.y, WinBoxes.Instance.topSymbolRoot.position.z);

		InitializeTopSymbol();
	}

	void InitializeTopSymbol()
	{
		NGUITools.SetActive(topSymbolSprite.gameObject, false);	// don't show it just yet

		topSymbolSprite = topSymbolSprite.gameObject.GetComponent<ReelSymbol>();
		if (topSymbolSprite)
		{
	        UISprite spriteWidget = topSymbolSprite.sprite;
	        spriteWidget.depth = spriteWidget.depth + 1;
		}

		// The top symbol prefab needs a child with this name, since the result is used without a
		// check; the burst child below is optional.
		Transform particleObj = topSymbolSprite.transform.FindChild("Particle System");
		specialParticles = particleObj.GetComponent(typeof(ParticleSystem)) as ParticleSystem;

		Transform burstParticleObj = topSymbolSprite.transform.FindChild("Particle Burst");
		specialParticlesBurst = burstParticleObj != null ? burstParticleObj.GetComponent(typeof(ParticleSystem)) as ParticleSystem : null;

		swapReelSymbol = topSymbolSprite.GetComponent<AnimatedSwapReelSymbol>();
		if (swapReelSymbol)
		{
			swapReelSymbol.SetupReelPos(reelPosX, reelPosY, true);
		}

		SpawnBoxEffect();
	}

	public void OnWinningLineColorChange(Notification notification)
	{
		UpdateColors();
	}

	public void UpdateColors()
	{

		if (lineConnections.Count > 0 && showing)
		{
			if (lineConnections.Contains(LinesManager.Instance.GetCurrentFlashingLine()))
			{
				// Re-lights only when the colour differs. The unlit branch lowers color.a, so a
				// later flash of this box's line re-lights it unless that line colour already has
				// that alpha. A repeat notification for a line that is already lit does nothing.
				if (color != LinesManager.Instance.GetLineColor(LinesManager.Instance.GetCurrentFlashingLine()))
				{
					color = LinesManager.Instance.GetLineColor(LinesManager.Instance.GetCurrentFlashingLine());
                if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.BlazingSevens) TweenColor.Begin(this.gameObject, 0.25f, color);
					if (winBoxParticleEffect != null)
						winBoxParticleEffect.gameObject.SetActive(true);
					// Passes false for the start effect, so particles stop while the reel symbol
					// is hidden again.
					ActivateTopSymbol(lastItem, false, reelPosX, reelPosY, false);

				}

			}
			else
			{
				// Keeps the last line colour but dims it to unlitAlpha, and also puts the reel's
				// own symbol back.
				color.a = unlitAlpha;
                if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.BlazingSevens) TweenColor.Begin(this.gameObject, 0, new Color(color.r, color.g, color.b, unlitAlpha));

				if (winBoxParticleEffect != null)
					winBoxParticleEffect.gameObject.SetActive(false);
				DisableTopSymbol();

			}
		}
	}

	public void ShowReelSymbolValue(decimal value)
	{
		topSymbolSprite.ShowValue(value);
	}

	public void Hide()
	{
		UISprite spr = gameObject.GetComponent(typeof(UISprite)) as UISprite;
		// Fades the box to transparent white at once, and sets the sprite's alpha to zero
		// directly.
		TweenColor tw = TweenColor.Begin(this.gameObject, 0.01f, new Color(1, 1, 1, 0));
		if(tw) tw.Reset();

		spr.alpha = 0;
		if (winBoxParticleEffect != null)
				winBoxParticleEffect.gameObject.SetActive(false);
		showing = false;
		// Dropping the connected lines stops UpdateColors from acting until lines are connected
		// again and the box is shown.
		lineConnections.Clear();
		
	}
}
