/*
 * Runs the location progress popup, where a character walks across postcard maps and reaches a
 * reward at the end of each map. On enable it picks one map per reward by node count and opens the
 * page of the first unfinished reward. It then either walks the character one node per
 * StartProgress call or shows the present of a ready reward. Collecting chains CollectEffect's
 * count-down tween, OnCompleteCollectEffect granting the reward, waitForTimeout and
 * AfterCollectPresent, which turns the page and runs GetProgress again. pageIndex is the page on
 * screen and charPageIndex the page holding the character.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerProgressPopup : MonoBehaviour 
{
	public List<PlayerProgressMap> progressMapList = new List<PlayerProgressMap>();

	public UnityEngine.GameObject characterNode;
	private static float CHAR_MOVE_DELAY = 0.1f;
	private static float CHAR_MOVE_MAX_DELAY = 0.75f;
	private static float CHAR_NEXT_PAGE_DELAY = 1f;	
	public UITexture postcardBGTexture;
	public GameObject[] leftRightArrow = new GameObject[2];
	public GameObject buttonsGroup;
	public UILabel infoLabel;

	public GameObject presentGroup;
	public TweenPosition presentTP;
	public UILabel presentAmtLabel;
	public GameObject collectButton;
	public GameObject presentCoinsGroup;
	public GameObject presentPowerupsGroup;

	[SerializeField] private TweenPosition statViewTweenPos;
	[SerializeField] private ParticleSystem coinSystem;
	[SerializeField] private Material creditMat;
	[SerializeField] private Material powerupMat;
	private CurrencyStatView currencyStatView;

	public int creditAnimValue{ get; set;}
	private int pageIndex;
	private int charPageIndex;
	private LocationProgress locationProgress;
	private PlayerProgressMap currentMap;
	private List<PlayerProgressMap> currMapList = new List<PlayerProgressMap>();
	private int progressLeft;
	private TweenPosition charTP;
	private LocationReward currReward;
	private bool pageLock;
	private float progress_delay;
	private static float PAGE_CHANGE_DELAY;

	void Awake()
	{
		PlayerProgress.init();
		charTP = characterNode.GetComponent<TweenPosition>();
		charTP.duration = CHAR_MOVE_DELAY;

		currencyStatView = statViewTweenPos.GetComponent<CurrencyStatView>();
	}
	
	void OnDisable(){
		// Dropping the reference lets the next Resources.UnloadUnusedAssets free the postcard
		// texture.
		postcardBGTexture.mainTexture = null;
	}
	
	void OnEnable(){
		charTP.enabled = false;
		characterNode.SetActive(true);
		// Order matters: PrepareMaps rebuilds currMapList and sets locationProgress and pageIndex,
		// which UpdatePostcardBG and GetProgress read.
		currMapList.Clear();
		PrepareMaps();
		UpdatePostcardBG();
		GetProgress();
		ResetTweenPos();
	}

	public bool checkIfAnyMoreProgress()
	{
		// True while fewer rewards are completed than exist for the current location.
		return PlayerProgress.getLocationProgress(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex)).getNumCompleted() < PlayerProgress.getLocationProgress(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex)).locationRewards.Count ? true : false;
	}

	public void addProgress(int progressBingos, int queueNo)
	{
		progressLeft = progressBingos;
		// Spreads the walk over at most 0.75 seconds: 10 bingos give 0.075 per step and 5 give the
		// 0.1 cap. 0 bingos divides to infinity and also yields 0.1.
		progress_delay = Math.Min(CHAR_MOVE_DELAY, CHAR_MOVE_MAX_DELAY / progressBingos);
		AbstractWindowsManager.Instance.AddToQueue(gameObject, queueNo);
	}
	
	private void GetProgress()
	{
		UpdateInfoLabel();
		// With every reward completed there is no node left to walk to, so pending steps are
		// dropped.
		if(locationProgress.getNumCompleted() >= currMapList.Count){
			progressLeft = 0;
		}
		buttonsGroup.SetActive(false);
		GetStartingMap();
		// A ready reward stops the walk and shows the present instead; needsCollecting is cleared
		// as soon as it is shown.
		if(locationProgress.getReadyReward() == null)
		{
			Invoke("StartProgress", progress_delay);
		}else{
			collectButton.SetActive(false);
			currReward = locationProgress.getReadyReward();
			presentAmtLabel.text = "+" + currReward.amount.ToString();
			currReward.needsCollecting = false;
			if(currReward.type == LocationReward.Type.Powerups){
				presentPowerupsGroup.SetActive(true);
				presentCoinsGroup.SetActive(false);
			}else if(currReward.type == LocationReward.Type.Credits){
				presentPowerupsGroup.SetActive(false);
				presentCoinsGroup.SetActive(true);
			}
			currentMap.ShowPresent(presentGroup, presentTP);
		}
	}

	private void StartProgress()
	{
		if(progressLeft > 0)
		{
			locationProgress.addProgress(1);
			currentMap.MoveCharInMapOnce(charTP);
			progressLeft -= 1;
		}else
		{
			if(locationProgress.getNumCompleted() >= currMapList.Count){ //if it is at the last node of the progress
				characterNode.SetActive(false);
			}
			buttonsGroup.SetActive(true);
			progress_delay = 0;
			PlayerProgress.storeData();
		}
	}
	
	private void PrepareMaps(){
		for(int i = 0; i < progressMapList.Count; ++i)
		{
			progressMapList[i].gameObject.SetActive(false);
		}

		locationProgress = PlayerProgress.getLocationProgress(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex));
		// For each reward, picks the first map whose node count equals its targetSteps. Two
		// rewards with equal targetSteps share one map object, and at least one match is needed
		// for the indexing below.
		for(int i = 0; i < locationProgress.locationRewards.Count; ++i)
		{
			for(int j = 0; j < progressMapList.Count; ++j)
			{
				//Progress Map nodes don't always equal the targetSteps.
				if(progressMapList[j].mapNodes.Count == locationProgress.locationRewards[i].targetSteps)
				{
					currMapList.Add(progressMapList[j]);
					break;
				}
			}
		}
		//Allows us to see past maps
		pageIndex = charPageIndex = locationProgress.getNumCompleted() >= currMapList.Count ? currMapList.Count - 1 : locationProgress.getNumCompleted();
		currentMap = currMapList[pageIndex];
	}

	private void GetStartingMap()
	{
		for(int i = 0; i < currMapList.Count; ++i){
			currMapList[i].playerProgressLevel = locationProgress.locationRewards[i].progress;
			if(i < charPageIndex){
				NGUITools.SetActive(currMapList[i].gameObject, false);
			}else if(i == charPageIndex){
				NGUITools.SetActive(currMapList[i].gameObject, true);
			}else{
				NGUITools.SetActive(currMapList[i].gameObject, false);
			}
			currMapList[i].Refresh();
		}
		PageOver(0,false);
		UpdateInfoLabel();
		currentMap.SetCharPos(characterNode);
	}

	/// <summary>
	/// Left, 0
	/// </summary>
	public void PageDown()
	{
		if(pageIndex > 0){
			PageOver(-1, true);
			//Check if this page contains the character
			if(pageIndex == charPageIndex && locationProgress.getNumCompleted() < currMapList.Count){
				characterNode.SetActive(true);
			}else{
				characterNode.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Right, 1
	/// </summary>
	public void PageUp()
	{
		if(pageIndex < currMapList.Count - 1)
		{
			PageOver(1, true);
			if(pageIndex == charPageIndex && locationProgress.getNumCompleted() < currMapList.Count){
				characterNode.SetActive(true);
			}else{
				characterNode.SetActive(false);
			}
		}
	}

	private void PageOver(int increment, bool activatePage)
	{
		pageIndex += increment;
		// Right is hidden on the last page and on any page at or past the completed count. With 1
		// reward completed, the arrows reach pages 0 and 1 only.
		if(pageIndex >= locationProgress.getNumCompleted() || pageIndex >= currMapList.Count - 1){
			leftRightArrow[1].SetActive(false);//Right
		}else{
			leftRightArrow[1].SetActive(true);
		}
		if(pageIndex <= 0){
			leftRightArrow[0].SetActive(false);//Left
		}else{
			leftRightArrow[0].SetActive(true);
		}
		if(activatePage)
			StartCoroutine(YieldActivate(currMapList[pageIndex], PAGE_CHANGE_DELAY));
	}

	IEnumerator YieldActivate(PlayerProgressMap map, float delay)
	{
		// The old page is hidden at once, and the new one appears after PAGE_CHANGE_DELAY with its
		// level read from pageIndex at that time.
		NGUITools.SetActive(currentMap.gameObject, false);
		yield return new WaitForSeconds(delay);
		currentMap = map;
		currentMap.playerProgressLevel = locationProgress.locationRewards[pageIndex].progress;
		NGUITools.SetActive(map.gameObject, true);
		currentMap.Refresh();
		UpdatePostcardBG();
		UpdateInfoLabel();
		currentMap.SetCharPos(characterNode);
	}

	private void UpdatePostcardBG()
	{
		if(postcardBGTexture != null){
			Resources.UnloadUnusedAssets();
			Texture currTexture = null;
			// Looks for a cached file named card_<location>_<cardNo>.png first. Without it,
			// "florida" loads its bundled card, for example PostcardTextures/card_florida_2 for
			// card 2, and every other location loads the default card.
			string pcName = "card_" + MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(
				BingoApp.Data.GetCurrentGame().LocationIndex) + "_" + locationProgress.locationRewards[pageIndex].cardNo + ".png";
			
			if(pririto.net.ImageRequest.ImageInLocal(pcName))
			{
				currTexture = pririto.net.ImageRequest.LoadLocally(string.Empty, pcName);
			}else{
				string path = "PostcardTextures/card_default";
				if(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(
					BingoApp.Data.GetCurrentGame().LocationIndex) == "florida"){
					path = "PostcardTextures/card_" + MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(
					BingoApp.Data.GetCurrentGame().LocationIndex) + "_" + locationProgress.locationRewards[pageIndex].cardNo;
				}
				 
				currTexture = Resources.Load(path) as Texture;
			}
			postcardBGTexture.mainTexture = currTexture;
		}
	}

	private void ShowCollectButton()
	{
		MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WIN_BINGO);
		collectButton.SetActive(true);
		if(currReward.type == LocationReward.Type.Credits){
			currencyStatView.currency = VariableGameBasedSprite.VariableSpriteType.credits;
			coinSystem.renderer.material = creditMat;
		}else{
			currencyStatView.currency = VariableGameBasedSprite.VariableSpriteType.powerups;
			coinSystem.renderer.material = powerupMat;
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	private void CollectPresent()
	{
		collectButton.SetActive(false);
		CollectEffect();
		if(locationProgress.getNumCompleted() >= currMapList.Count){ //if it is at the last node of the progress
			characterNode.SetActive(false);
		}
	}

	private void AfterCollectPresent(){
		presentGroup.SetActive(false);
		if(pageIndex < currMapList.Count - 1){
			// Moves the character to the page after the completed rewards before paging up, so
			// PageUp shows it there.
			charPageIndex = locationProgress.getNumCompleted();
			PageUp();
		}
		// GetProgress then resumes walking or shows the next ready reward once the page change has
		// had time to finish.
		Invoke("GetProgress",PAGE_CHANGE_DELAY + 0.1f);
	}

	private void UpdateInfoLabel(){
		// Produces the localized text followed by, for example, "   3/5" for progress 3 of 5
		// steps.
		infoLabel.text = string.Format(Localization.Localize("player_progress_bingo_info", string.Empty), locationProgress.locationRewards[pageIndex].targetSteps) 
			+ "   " + locationProgress.locationRewards[pageIndex].progress + "/" + locationProgress.locationRewards[pageIndex].targetSteps;
	}

	IEnumerator waitForTimeout(float seconds){
		// The first wait is a fixed 1 second whatever the argument. With 1.5, AfterCollectPresent
		// runs 1 + 1.5 + 1 = 3.5 seconds after the start.
		yield return new WaitForSeconds(1);
		statViewTweenPos.Play(false);
		yield return new WaitForSeconds(seconds);
		Invoke("AfterCollectPresent", CHAR_NEXT_PAGE_DELAY);
	}

	private void CollectEffect(){
		statViewTweenPos.Play();
		creditAnimValue = currReward.amount;
		// Go tweens the public creditAnimValue property by name from the reward amount down to 0
		// over half a second, after a 1 second delay. Each update emits one coin and shows the
		// remaining value.
		GoTweenConfig gtc = new GoTweenConfig().intProp("creditAnimValue", 0).setDelay(1f).onUpdate((animUpdate)=>{
			EmitCoin(creditAnimValue);						
		}).onComplete((animComplete)=>{
			OnCompleteCollectEffect();
		});
		Go.to(this,1/2f,gtc);		
	}

	private void EmitCoin(int val){
		coinSystem.Emit(1);
		presentAmtLabel.text = "" + val;
	}

	private void OnCompleteCollectEffect(){
		//give the currReward to the player
		if(currReward.type == LocationReward.Type.Credits){
			App.Player.AddCredits(currReward.amount, true);
		}else{
			App.Player.Properties.PurchasedPowerups(currReward.amount);
		}
		// Observers such as NewPurchasesPopup tick their counters up on this notification.
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		StartCoroutine(waitForTimeout(1.5f));
	}

	private void ResetTweenPos(){
		statViewTweenPos.enabled = false;
		statViewTweenPos.gameObject.transform.localPosition = statViewTweenPos.from;
	}
}
