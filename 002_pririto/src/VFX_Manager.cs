/*
 * Spawns and times in-game visual effects and runs the end-of-game and buy-more-balls flow. Each
 * effect coroutine clones a prefab chosen by sprite type under parentObject. It waits out the
 * clone's TweenAlpha delay plus duration and then destroys the clone. endGameCountdown stops ball
 * calling and every board, saves, and opens the countdown window. MoreBallsPurchased undoes that
 * and resumes calling, while OnBallsPurchaseFailed only clears the purchase lock and stops the
 * countdown.
 */
using UnityEngine;
using System.Collections;


public class VFX_Manager : MonoBehaviour
{
	/// <summary>
	/// CREDIT is set to 0 and the rest follow in order. Only some of these values have effect
	/// prefabs.
	/// </summary>
	public enum E_SPRITE_TYPE
	{
		CREDIT = 0,
		COIN,
		KEY,
		EXP,
		TREASURE,
		INSTANT_WIN,
		FREE_DAUBS,
        FREE_DAUBS_2X
	}

	public delegate void ReadyGoDelegate();
	/// <summary>
	/// Called with no null check at the end of DoReadyGOEffect, so it must be assigned before that
	/// coroutine starts.
	/// </summary>
	public ReadyGoDelegate readyGoComplete;

	private static VFX_Manager m_instance;
	/// <summary>
	/// Finds the scene's VFX_Manager on first use and caches it. The result is null while none
	/// exists.
	/// </summary>
	public static VFX_Manager Instance
	{
		get{
			if (m_instance == null)
				m_instance = (VFX_Manager)FindObjectOfType(typeof(VFX_Manager));
			return m_instance;
		}
	}

	public Transform parentObject;

	public GameObject coinSelectionPrefab,
		treasureSelectionPrefab,
		instwinSelectionPrefab;
	public GameObject coinPopulatePrefab,
		treasurePopulatePrefab,
		instwinPopulatePrefab,
		freedaubPopulatePrefab,
        doubledaubPopulatePrefab;
	public GameObject doublePayOutActivePrefab;
	
	public GameObject readyGoPrefab;
	public GameObject readyGoTabletPrefab;

	public UIButtonTween highlightAutoDaub;

	/// <summary>
	/// Only COIN, TREASURE and INSTANT_WIN have selection effects. Any other type returns null,
	/// which makes DoSelectionEffect end at once.
	/// </summary>
	private GameObject GetSelectionEffectPrefab (E_SPRITE_TYPE spriteType)
	{
		GameObject effect = null;

		switch(spriteType)
		{
		case E_SPRITE_TYPE.COIN: 			effect = coinSelectionPrefab; 		break;
		case E_SPRITE_TYPE.TREASURE:		effect = treasureSelectionPrefab; 	break;
		case E_SPRITE_TYPE.INSTANT_WIN:		effect = instwinSelectionPrefab; 	break;
		}

		return effect;
	}

	/// <summary>
	/// Covers the selection types plus the two free-daub types; CREDIT, KEY and EXP have no
	/// populate effect.
	/// </summary>
	private GameObject GetPopulateEffectPrefab (E_SPRITE_TYPE spriteType)
	{
		GameObject effect = null;

		switch(spriteType)
		{
		case E_SPRITE_TYPE.COIN: 			effect = coinPopulatePrefab; 		break;
		case E_SPRITE_TYPE.TREASURE:		effect = treasurePopulatePrefab; 	break;
		case E_SPRITE_TYPE.INSTANT_WIN:		effect = instwinPopulatePrefab; 	break;
		case E_SPRITE_TYPE.FREE_DAUBS:		effect = freedaubPopulatePrefab; 	break;
        case E_SPRITE_TYPE.FREE_DAUBS_2X: effect = doubledaubPopulatePrefab; break;
		}

		return effect;
	}

	private void Awake()
	{
		// Subscribes this object to the data-ready event that BingoApp posts.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}
	
	// Use this for initialization
	private void Start ()
	{
		ballPackageBought = false;
	}
	
	/// <summary>
	/// Runs as a coroutine through StartCoroutine. The wait uses the first TweenAlpha found in the
	/// clone or its children, so one must exist.
	/// </summary>
	public IEnumerator DoSelectionEffect (E_SPRITE_TYPE spriteType, Vector3 startPos)
	{
		GameObject effect = GetSelectionEffectPrefab (spriteType);
		
		if (effect != null && parentObject != null)
		{
			GameObject effectClone = NGUITools.AddChild (parentObject.gameObject, effect);
			
			Vector3 newPos = effectClone.transform.position;
			effectClone.transform.position = newPos;
			
			var TA = effectClone.transform.GetComponentInChildren<TweenAlpha>();
			
			//Wait till the fade out is done
			yield return new WaitForSeconds(TA.duration + TA.delay);
			
			Destroy(effectClone);
		}
		
		else
			yield break;
	}
	
	public IEnumerator DoReadyGOEffect()
	{
		// A fixed two-second lead-in comes before the effect appears.
		yield return new WaitForSeconds(2);
		
		GameObject effectClone;
		
		// Tablet layouts get their own prefab. Here the TweenAlpha must sit on the clone's root
		// object, not on a child.
		if(UISavedLayoutsManager.currentLayoutDevice == UISavedLayoutDevice.Tablet) 
			effectClone = NGUITools.AddChild (parentObject.gameObject, readyGoTabletPrefab); 
		else 
			effectClone = NGUITools.AddChild (parentObject.gameObject, readyGoPrefab);
		
		NGUITools.SetActive(effectClone, true);
		var TA = effectClone.GetComponent<TweenAlpha>();
		
		float delay = TA.delay + TA.duration;
		
		yield return new WaitForSeconds(delay);
		Destroy(effectClone);
		
		readyGoComplete();
	}
	
	/// <summary>
	/// Works like DoSelectionEffect, but the clone is placed at the given world position.
	/// </summary>
	public IEnumerator DoPopulateEffect (E_SPRITE_TYPE spriteType, Vector3 position)
	{
		GameObject effect = GetPopulateEffectPrefab (spriteType);
		
		if (effect != null && parentObject != null)
		{
			GameObject effectClone = NGUITools.AddChild (parentObject.gameObject, effect);
			
			effectClone.transform.position = position;

			var TA = effectClone.transform.GetComponentInChildren<TweenAlpha>();

			//Wait till the fade out is done
			yield return new WaitForSeconds(TA.duration + TA.delay);

			// The clone may already be gone after the wait, so it is checked before Destroy.
			if (effectClone)
			{
				Destroy(effectClone);
			}
		}
		
		else
			yield break;
	}
	
	public void DoDoublePayOutEffect()
	{
		// Calling this again does nothing extra: a missing or already active object is left alone.
		if (doublePayOutActivePrefab == null) return;
		if (doublePayOutActivePrefab.activeSelf) return;
		NGUITools.SetActive(doublePayOutActivePrefab,true);;
	}

	public void closeVFXEffects()
	{
		NGUITools.SetActive(doublePayOutActivePrefab, false);
	}
	
	public void endGameCountdown()
	{
		// Ball calling is stopped first. Then each board from 0 to boardsLength - 1 is marked as
		// ended, and the state is saved before the countdown window opens.
		if(Balls.getInstance() != null) Balls.getInstance().setGameEnded(true);
		
		Game t_game = Game.getInstance();
		for (int t_iterator = 0; t_iterator < t_game.boardsLength; t_iterator++)
		{	
			t_game.getBoardAtIndex(t_iterator).setEndGame(true);
		}

		App.Player.SaveState();

        ConnectionlessPopupManager.EnableWindow<EndGameCountdown>();
	}
	
	public void MoreBallsPurchased()
	{
		// Undoes endGameCountdown in steps. It hides the buy window and cancels every pending
		// Invoke on the singleton. It then records the purchase, restarts ball calling, resets the
		// countdown and bingos, reopens each board, and checks again whether the game is complete.
		NGUITools.SetActive(ConnectionlessPopupManager.GetWindow<BuyMoreBallsWindow>().gameObject, false); 
		m_instance.CancelInvoke();
		m_instance.ballPackageBought = true;
		m_instance.autoBingoPackageBought = true;
		Balls.getInstance ().boughtBallsPackage ();
		Balls.getInstance ().startCalling ();
		ConnectionlessPopupManager.GetWindow<EndGameCountdown>().Reset();

		Game t_game = Game.getInstance();
		t_game.resetBingos();
		Balls.getInstance().setGameEnded(false);
		NGUITools.SetActive(Balls.getInstance().bingoBallsObj, true);
		
		for (int t_iterator = 0; t_iterator < t_game.boardsLength; t_iterator++)
		{	
			t_game.getBoardAtIndex(t_iterator).setEndGame(false);
		}
		
		t_game.checkGameComplete();

        // Game.inPurchase is cleared only after the 0.1-second wait in ReleaseControl, while the
        // failure path clears it at once.
        StartCoroutine(ReleaseControl());
	}

    private IEnumerator ReleaseControl()
    {
        yield return new WaitForSeconds(0.1f);
        Game.inPurchase = false;
    }

	public void OnBallsPurchaseFailed()
	{
		// Returns early when no VFX_Manager is in the scene, since the flag it resets lives on the
		// singleton.
		if(Instance == null) return;
		Game.inPurchase = false;
		m_instance.ballPackageBought = false;
		
		ConnectionlessPopupManager.GetWindow<EndGameCountdown>().toggleCountdown(false);
	}

	public string packageString;
	/// <summary>
	/// Read and written both directly and through getBuyMoreBalls and setBuyMoreBalls; Start resets
	/// it to false.
	/// </summary>
	public bool ballPackageBought;
	private bool autoBingoPackageBought;

	public bool getBuyMoreBalls()
	{
		return ballPackageBought;
	}

	public void setBuyMoreBalls(bool b)
	{
		ballPackageBought = b;
	}

}
