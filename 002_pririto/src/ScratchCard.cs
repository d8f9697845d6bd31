/*
 * Runs one scratch-off card. SetUpScratcher calls Init, which once copies the theme's scratch
 * texture and hooks the press and upsell handlers, then ResetCard makes the copy opaque before the
 * prize group for the card type is shown. A press starts ProcessDragging, which each frame maps
 * the last UI hit's texture coordinate to pixels and clears a disc of alpha; once 90% of the
 * pixels are cleared HandleReveal hides the scratch layer and plays the prize animation, then
 * shows the close and new-card buttons. Closing slides the card out with cardTweenPos and
 * deactivates it when the tween is done.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ScratchCard : MonoBehaviour
{
		/// <summary>
		/// Half-width of the square scanned around a touch; ScratchPoint keeps only offsets whose
		/// squared distance is under this value.
		/// </summary>
		private const int TOUCHSIZE = 300;
		public GameObject scratchButton;
		public GameObject newCardButton;
		public GameObject closeButton;
		public UILabel closeButtonLabel;
		public TweenPosition cardTweenPos;
		public ParticleSystem scratchDust;
		public ParticleSystem currencyEmitter;
		public ParticleSystem confettiEmitter;

		public UITexture cardBG;
		public UITexture uiTexture;
		public UILabel rewardLabel;
		public UILabel amountLabel;
		public UILabel costLabel;
		public GameObject instantUpsellButton;

		public GameObject scratcherUpsellWindow;

		public UnityEngine.Color unScratchColor = Color.gray;
		public GameObject[] prizeGroup = new GameObject[3];
		public GameObject[] animationGroup = new GameObject[3];

		public AudioSource audioSource;
		public AudioClip[] scratchSounds;

		private Vector3 prevMousePos = Vector3.zero;
		private Vector3 localPoint = Vector3.zero;
		
		private int revealScratchCount;
		/// <summary>
		/// Pixel count that triggers the reveal, set in Init to 90% of the texture area.
		/// </summary>
		private int scratchRevealThreshold;
	
		/// <summary>
		/// Instance copy of the theme's scratch layer, so clearing its pixels leaves the source
		/// texture asset as it was.
		/// </summary>
		private UnityEngine.Texture2D textureF;
		private int scratchWidth;
		private int scratchHeight;
		
		private GameObject scratchAreaGO;

		private bool isDragging;
		private bool _isRevealed;
		private bool isInitialized;
		
		private decimal reward;

		// play sound every 0.42 seconds while scratching.  This is roughly how long the sounds are
		private float timeStartedScratch = 0f;
		private int animationIndex;
		private ScratchCardType scratchCardType;
		private bool prohibitScratching;

		private Vector3 startPosition = new Vector3(0f, 991f, 0f);
		private Vector3 endPosition = new Vector3(0f, -1075f, 0f);
 
		private void Init()
		{
				// The emitter choice runs on every call, unlike the rest of Init, so it follows
				// the current currency theme.
				NGUITools.SetActive (currencyEmitter.gameObject, App.StoreConfig.CurrencyTheme.mainCurrencyType == StoreCurrencySprites.Cash);
				NGUITools.SetActive (confettiEmitter.gameObject, !(App.StoreConfig.CurrencyTheme.mainCurrencyType == StoreCurrencySprites.Cash));

				// Guarded so the click and press handlers are added once and the texture is copied
				// once, however many cards are set up.
				if (!isInitialized)
				{					
						cardBG.mainTexture = GameColorTheme.currentGameColorTheme.ScratchCardTexture;
						scratchAreaGO = uiTexture.gameObject;
						UIEventListener.Get(instantUpsellButton).onClick += OnClickInstantUpsell;
						UIEventListener.Get(scratchAreaGO).onPress += OnTouchDown;

						textureF = UnityEngine.Object.Instantiate (GameColorTheme.currentGameColorTheme.ScratchLayerTexture) as UnityEngine.Texture2D;

						// Other formats set prohibitScratching, which stops touches from starting
						// a drag and skips the alpha reset in ResetCard.
						if(textureF.format != TextureFormat.RGBA32
                                && textureF.format != TextureFormat.ARGB32
                                && textureF.format != TextureFormat.RGB24
                                && textureF.format != TextureFormat.Alpha8
                        )
                        {
                                // error
                                prohibitScratching = true;
                        }

						scratchWidth = textureF.width;
						scratchHeight = textureF.height;
						// Example: a 512 by 256 layer has 131072 pixels, and 0.9 of that truncates
						// to 117964.
						scratchRevealThreshold = (int)(scratchWidth * scratchHeight * .9f);

						uiTexture.mainTexture = textureF;
						isInitialized = true;
				}
		}


		public void ResetCard ()
		{
				NGUITools.SetActive (scratchAreaGO, true);
				NGUITools.SetActive (newCardButton, false);
				NGUITools.SetActive (closeButton, false);
				_isRevealed = false;
				revealScratchCount = 0;

				for (int i = 0; i < prizeGroup.Length; i++)
						NGUITools.SetActive (prizeGroup [i], false);

				if (!prohibitScratching)
				{
						// Alpha 1 makes every pixel opaque again; Apply uploads the edited pixels
						// so the layer shows.
						SetAllPixelAlpha (1);
						textureF.Apply();
				}

				NGUITools.SetActive (scratchButton, true);
		}
	
		public void SetUpScratcher (PurchaseModel purchase, ScratchCardType scratchCardType)
		{
				// Init must run first because ResetCard uses scratchAreaGO and textureF, which
				// Init assigns.
				Init ();
				ResetCard ();


				//show necessary parts
				MonoSingleton<StatViewDisplay>.Instance.ShowStatView (false);
				closeButtonLabel.text = Localization.Localize ("collect");
		
				// For INSTANT_BONUS_UPSELL the label shows double this amount, while reward keeps
				// the single amount later passed to PurchaseCurrentUpsell.
				reward = purchase.ScratchCardAmount;
				this.scratchCardType = scratchCardType;

				switch (scratchCardType) 
				{

				case ScratchCardType.FREE_CREDITS_10:
						NGUITools.SetActive (prizeGroup [0], true);
						rewardLabel.text = "+" + reward.ToString ("#,##0");
						animationIndex = 0;
				    	break;

				case ScratchCardType.FREE_CREDITS_25:
					
						NGUITools.SetActive (prizeGroup [1], true);
						rewardLabel.text = "+" + reward.ToString ("#,##0");
						animationIndex = 1;
					break;

				case ScratchCardType.FREE_CREDITS_50:
						
						NGUITools.SetActive (prizeGroup [2], true);
						rewardLabel.text = "+" + reward.ToString ("#,##0");
						animationIndex = 2;
					break;

				case ScratchCardType.JACKPOT:
					
						NGUITools.SetActive (prizeGroup [3], true);
						rewardLabel.text = "+" + reward.ToString ("#,##0");
						animationIndex = 3;
					break;

				case ScratchCardType.INSTANT_BONUS_UPSELL:
						
						NGUITools.SetActive (prizeGroup [4], true);
						rewardLabel.text = Localization.Localize ("two_for_one");
						amountLabel.text = (purchase.ScratchCardAmount * 2).ToString ("#,##0");
						costLabel.text = string.Format(Localization.Localize("for_amount"), purchase.SalePrice);
						animationIndex = 4;
						closeButtonLabel.text = Localization.Localize ("continue");
					break;

				// An unlisted card type zeroes the reward and shows no prize group.
				default:
						reward = 0;
						break;
				}
		}

		private void OnTouchDown (GameObject sender, bool isDown)
		{
				// Release sets isDragging false, which ends the ProcessDragging loop on its next
				// frame.
				isDragging = isDown;
				if (isDown && !prohibitScratching)
						StartCoroutine (ProcessDragging ());
		}

		IEnumerator ProcessDragging ()
		{
				while (isDragging) {
						ProcessTouch ();
						yield return null;
				}
		}
		
		private void ProcessTouch ()
		{
				localPoint = UICamera.lastTouchPosition;
				var hit = UICamera.lastHit;

				// textureCoord runs from 0 to 1, so on a 512-wide layer u = 0.5 maps to pixel 256.
				var textureCoord = hit.textureCoord;
				textureCoord.x *= scratchWidth;
				textureCoord.y *= scratchHeight;

				ScratchPoint ((int)textureCoord.x, (int)textureCoord.y);
		}
		
	private void SetAllPixelAlpha(int alphaValue)
	{
		for(int i = 0; i < scratchWidth; i++)
		{
			for(int j = 0; j < scratchHeight; j++ )
			{
						Color c = textureF.GetPixel(i, j);
						c.a = alphaValue;
						textureF.SetPixel(i, j, c);
			}
		}
	}


		
		/// <summary>
		/// Each kept offset satisfies i*i + j*j &lt; 300, so (17, 0) at 289 is cleared and (18, 0)
		/// at 324 is not, a disc of radius about 17 pixels; one Apply per call uploads the stroke.
		/// </summary>
		private void ScratchPoint (int uvCoordX, int uvCoordY)
		{
				int size = TOUCHSIZE;
	
				for (int i = -size; i <= size; i++) {
						for (int j = -size; j <= size; j++) {
								//Ensure the pixel is round
								
								int curCoordX = uvCoordX + i;
								int curCoordY = uvCoordY + j;
								float distToCenter = new Vector2 (i, j).sqrMagnitude;
								if (distToCenter < size) {
										ClampPixels (curCoordX, curCoordY);
								}
						}
				}
				textureF.Apply ();
		}
		
		/// <summary>
		/// Offsets past an edge are pulled onto the edge pixel rather than skipped, so strokes near
		/// the border clear edge pixels.
		/// </summary>
		private void ClampPixels (int X, int Y)
		{
				if (X <= 0) {
						X = 0;
				}
		
				if (X >= scratchWidth) {
						X = scratchWidth - 1;
				} 
		
				if (Y <= 0) {
						Y = 0;
				}
				if (Y >= scratchHeight) {
						Y = scratchHeight - 1;
				} 
		
				ClearPixelAt (X, Y);
		}
		
		//Clean Single Pixel
		private void ClearPixelAt (int X, int Y)
		{
				Color pixelColor = textureF.GetPixel (X, Y);
				// Only pixels not yet clear count toward the reveal, so scratching the same spot
				// twice adds nothing; _isRevealed lets the threshold trigger HandleReveal once per
				// card.
				if (pixelColor.a != 0) {
						PlayScratchDust ();
						PlayRandomScratchSound ();
						pixelColor.a = 0;
						textureF.SetPixel (X, Y, pixelColor);
                        revealScratchCount++;
						if (!_isRevealed && revealScratchCount >= scratchRevealThreshold) 
						{
		                    HandleReveal();
		                }
				}

		}

		void HandleReveal ()
		{
				_isRevealed = true;
				NGUITools.SetActive(scratchButton, false);
		        NGUITools.SetActive (scratchAreaGO, false);
	           	OnCompleteReveal();
		}

		void OnCompleteReveal()
		{
				StartCoroutine (yieldOnComplete ());
		}

		/// <summary>
		/// After one frame the prize animation for the card's animationIndex plays, and the close
		/// and new-card buttons appear three seconds later.
		/// </summary>
		IEnumerator yieldOnComplete()
		{
				Resources.UnloadUnusedAssets ();
				yield return new WaitForEndOfFrame ();
				
				NGUITools.SetActive (animationGroup [animationIndex], true);
				
				yield return new WaitForSeconds (3f);
				
				TurnOnCloseButton ();
		}


		private void NoRewardAnimateOut()
		{
				PlayCloseAnimation ();
				ScratchCardHandler.Instance.Clear ();
		}

		/// <summary>
		/// Pays out through RewardAnimateOut, then queues the upsell window with
		/// StoreWindowManager.
		/// </summary>
		private void RewarAndNewScratchCard()
		{
				RewardAnimateOut();
				StoreWindowManager.Instance.Add(scratcherUpsellWindow);
		}

		private void RewardAnimateOut()
		{
				PlayCloseAnimation ();
		
				// Upsell cards grant nothing here; the other types add reward to the player and
				// post "UpdatePlayerStats" so listening CurrencyStatView instances can tick up.
				if (scratchCardType != ScratchCardType.INSTANT_BONUS_UPSELL) 
				{
						App.Player.AddCredits (reward);
						NotificationCenter.DefaultCenter.PostNotification (this, "UpdatePlayerStats");
				}
		
				ScratchCardHandler.Instance.Clear ();
		}


		private void PlayCloseAnimation()
		{
				NGUITools.SetActive (closeButton, false);
				NGUITools.SetActive (newCardButton, false);
				NGUITools.SetActive (animationGroup [animationIndex], false);


				cardTweenPos.from = Vector3.zero;
				cardTweenPos.to = endPosition;
				cardTweenPos.Reset ();
				cardTweenPos.Play (true);
				// CancelInvoke drops any CloseWindow still pending from an earlier close, so only
				// this one fires, after the tween's duration and delay plus 0.1 s.
				CancelInvoke ();
				Invoke ("CloseWindow", cardTweenPos.duration + cardTweenPos.delay + 0.1f);
		}

		private void OnClickScratchButton()
		{
				// Reveals at once, whatever share of the layer has been cleared.
				HandleReveal ();
		}

		private void OnClickInstantUpsell (GameObject sender)
		{
				PlayCloseAnimation ();
				ScratchCardHandler.Instance.PurchaseCurrentUpsell (reward);	
		}

		private void CloseWindow()
		{
				// Restores the tween to slide in from startPosition for the next showing, since
				// PlayCloseAnimation replaced from and to.
				cardTweenPos.from = startPosition;
				cardTweenPos.to = Vector3.zero;
				NGUITools.SetActive (gameObject, false);
		}

		private void TurnOnCloseButton ()
		{
				NGUITools.SetActive (closeButton, true);
				NGUITools.SetActive (newCardButton, true);
		}


		#region sound and FX
		
		private void PlayRandomScratchSound ()
		{
				// wait a bit to play sound so it doesn't repeat so often
				if (Time.time - timeStartedScratch > 0.42f) 
				{
						// Range with int arguments excludes the upper bound, so only clip 0 or 1
						// is picked.
						int soundToPlay = UnityEngine.Random.Range (0, 2);
						audioSource.PlayOneShot (scratchSounds [soundToPlay]);
						timeStartedScratch = Time.time;
				}
		}

		private void PlayScratchDust ()
		{
				// Moves the dust to the last UI hit point but keeps the emitter's own z.
				Vector3 dustPos = UICamera.lastHit.point;
				dustPos.z = scratchDust.transform.position.z;
				scratchDust.transform.position = dustPos;
				scratchDust.Play ();
		}
		#endregion
}
