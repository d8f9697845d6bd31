/*
 * Shows a collection grid for one of two rooms and animates the items won in the last game into
 * it. On enable, unless inMenu is set, it picks the room's picture list, fills the cells through
 * updatePopup, hides the close button and schedules jackpotCollection or petsRockCollection. Those
 * scan every board and start one staggered coroutine per hit, which records the gain and updates
 * its cell. They then schedule a final check that may open CollectionsLevelUpPopup and shows the
 * close button again. Per-item counts come from player properties; the current tier is a 0-based
 * PlayerPrefs value keyed by the collection name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectionsPopup : MonoBehaviour
{
	public enum CollectionType
	{
		PetsRock,
		HighStakes
	}

    private const string petsSubheaderText = "Collect all 12\nAdorable Rockin' Pet Pictures!";
	
	/// <summary>
	/// One cell per collectible, indexed by picture position, so it needs at least as many entries
	/// as the active picture list.
	/// </summary>
	public CollectionsObject[] collectionsObjects;
    
    public UILabel titleLabel;
	public UILabel subHeaderLabel;
	public UILabel explanationLabel;
	
	public GameObject closeButton;
	
	/// <summary>
	/// Picture names of the active collection, assigned only in OnEnable; the coroutines map item
	/// indexes and background names to cells through it.
	/// </summary>
	private string[] pictures;
	
	private CollectionType collectionType;
	
	/// <summary>
	/// When true, OnEnable only refreshes the tier labels and skips room setup and the gain
	/// animations.
	/// </summary>
	private bool inMenu = false;
	
	[SerializeField] private UILabel[] tiersLabels;
	
	//show question mark if a collection has not been completed
	public bool questionMarkNoCollect = true;


    void OnEnable() 
	{
		//localize tier rewards
		for(int i = 0; i < tiersLabels.Length; i++)
		{
			tiersLabels[i].text = string.Format(Localization.Localize("tier{0}", "Tier {0} - {1}")
			                                    , (i+1).ToString(), Economy.collectionTierRewardsPRnJ[i]);
		}
		
		if(inMenu) return;
		
		if(GameRoom.room == GameRoom.Room.PetsRock)
		{
			collectionType = CollectionType.PetsRock;
			pictures = GameRoom.PetsRock.PICTURES;
			//the petsrock job only show the pic when player captures the pets
			questionMarkNoCollect = true;
			
			// The stored tier is 0-based, so a stored 0 displays as 1, giving "Collect 1 of all
			// N".
			subHeaderLabel.text = string.Format(Localization.Localize("petscollectionheader", "Collect {0} of all {1}\nAdorable Rockin' Pet Pictures!"),
				PlayerPrefs.GetInt(GameRoom.PetsRock.COLLECTION_NAME) + 1, GameRoom.PetsRock.PICTURES.Length);
			explanationLabel.text = "Every Blackout gives a different Collection Item!";
		}
		else if(GameRoom.room == GameRoom.Room.HighStakes)
		{
			collectionType = CollectionType.HighStakes;
			pictures = GameRoom.HighStakes.ITEMS;
			//we do not show question mark for the high stake items
			questionMarkNoCollect = false;
			subHeaderLabel.text = string.Format(Localization.Localize("othercollectionheader", "Collect {0} of all {1} items!!!"),
			                                   PlayerPrefs.GetInt(GameRoom.HighStakes.COLLECTION_NAME) + 1, GameRoom.HighStakes.ITEMS.Length);
			explanationLabel.text = "Every Bingo gives a different Collection Item!";
		}
		
		// In any other room, pictures keeps whatever value it had before, possibly null, and cell
		// setup is skipped.
		if(pictures != null)
		{
			for(int i=0; i<pictures.Length; i++)
			{
				var sprite = collectionsObjects[i].collectionSprite;
				var spriteName = pictures[i];
				collectionsObjects[i].HSCollectSprite.spriteName = spriteName;
				sprite.spriteName = spriteName;
				// The collect-effect object starts hidden, so only cells later toggled by
				// collectJPItem show it.
				collectionsObjects[i].HSCollectObject.SetActive(false);
			}
			
			updatePopup();
		}
		
		// Only afterGainJackpotItem and afterGainPetsRockBG show this again, so the player waits
		// for the gain sequence to finish.
		closeButton.SetActive(false);
		if(GameRoom.room == GameRoom.Room.HighStakes)
		{
            // Invoke by string: renaming jackpotCollection breaks this call without a compile
            // error; the scan starts after delayGainItem, 1s.
            Invoke("jackpotCollection", delayGainItem);
		}
		
		if(GameRoom.room == GameRoom.Room.PetsRock)
		{
            Invoke("petsRockCollection", delayGainItem);
		}
	}
	
	public void setInMenu(bool isInMenu)
	{
		inMenu = isInMenu;
	}
	
	/// <summary>
	/// Sets inMenu so a later OnEnable skips the gain animations; any location other than petsRock
	/// is treated as HighStakes.
	/// </summary>
	public void onMenuActivate(string location)
	{
		inMenu = true;
		
		if(location == "petsRock")
		{
			collectionType = CollectionType.PetsRock;
			questionMarkNoCollect = true;
			subHeaderLabel.text = string.Format(Localization.Localize("petscollectionheader", "Collect {0} of all {1}\nAdorable Rockin' Pet Pictures!"),
				PlayerPrefs.GetInt(GameRoom.PetsRock.COLLECTION_NAME) + 1, GameRoom.PetsRock.PICTURES.Length);
			explanationLabel.text = "Every Blackout gives a different Collection Item!";
		}
		else 
		{
			collectionType = CollectionType.HighStakes;
			//we do not show question mark for the high stake items
			questionMarkNoCollect = false;
			subHeaderLabel.text = string.Format(Localization.Localize("othercollectionheader", "Collect {0} of all {1} items!!!"),
			                                   PlayerPrefs.GetInt(GameRoom.HighStakes.COLLECTION_NAME) + 1, GameRoom.HighStakes.ITEMS.Length);
			explanationLabel.text = "Every Bingo gives a different Collection Item!";
		}
		
		onActivate();
	}
	
	/// <summary>
	/// When pictures is still null, the loop is skipped, and updatePopup still reads its own list
	/// from GameRoom.
	/// </summary>
	private void onActivate()
	{
		if(pictures != null)
		{
			for(int i=0; i<pictures.Length; i++)
			{
				var sprite = collectionsObjects[i].collectionSprite;
				var spriteName = pictures[i];
				collectionsObjects[i].HSCollectSprite.spriteName = spriteName;

				sprite.spriteName = spriteName;
				collectionsObjects[i].HSCollectObject.SetActive(false);
			}
		}
		updatePopup();
	}
	
	/// <summary>
	/// Rebuilds every cell from saved counts: GetItemsByLocation maps item name to count, and an
	/// item missing from the dictionary is drawn as count 0.
	/// </summary>
	void updatePopup()
	{
		Dictionary<string, int> items = new Dictionary<string, int>();
		string[] pics;
		
		//Non Jackpot Items
		if(collectionType == CollectionType.PetsRock)
		{
			items = App.Player.Properties.GetItemsByLocation(GameRoom.PetsRock.COLLECTION_NAME);
            titleLabel.text = Localization.Localize("collection_tier", "") + " " + (PlayerPrefs.GetInt(GameRoom.PetsRock.COLLECTION_NAME) + 1).ToString();
            pics = GameRoom.PetsRock.PICTURES;
			
			// Here pics is indexed by cell index, so the PetsRock picture list must be at least as
			// long as collectionsObjects.
			for(int i=0; i<collectionsObjects.Length; i++)
			{
				collectionsObjects[i].LOMSprite.spriteName = "signature_" + pics[i];
				collectionsObjects[i].LOMLabelObject.gameObject.SetActive(true);
				collectionsObjects[i].HSLabelObject.gameObject.SetActive(false);
				collectionsObjects[i].LOMSpriteObject.gameObject.SetActive(true);
				collectionsObjects[i].HSSpriteObject.gameObject.SetActive(false);
			}	
		}
		//High Stakes Items
		else //Jackpot Items
		{
			items = App.Player.Properties.GetItemsByLocation(GameRoom.HighStakes.COLLECTION_NAME);
            titleLabel.text = Localization.Localize("collection_tier", "") + " " + (PlayerPrefs.GetInt(GameRoom.HighStakes.COLLECTION_NAME) + 1).ToString();
			pics = GameRoom.HighStakes.ITEMS;
			
			for(int i=0; i<collectionsObjects.Length; i++)
			{
				collectionsObjects[i].LOMLabelObject.gameObject.SetActive(false);
				collectionsObjects[i].HSLabelObject.gameObject.SetActive(true);
				collectionsObjects[i].LOMSpriteObject.gameObject.SetActive(false);
				collectionsObjects[i].HSSpriteObject.gameObject.SetActive(true);
			}	
		}
		
		for(int i=0; i<pics.Length; i++)
		{
			// Pattern sprites are 1-based: cell 0 uses jackpot_pattern1.
			collectionsObjects[i].HSPatternSprite.spriteName = "jackpot_pattern" + (i+1);
			
			if(items.ContainsKey(pics[i]))
			{
				if(collectionType == CollectionType.PetsRock)
				{
					collectionsObjects[i].collectionLOMLabel.text = items[pics[i]].ToString();
					collectionsObjects[i].collectionSprite.color = new Color(1f,1f,1f);
				}
				else
				{
					int currLvl = PlayerPrefs.GetInt(GameRoom.HighStakes.COLLECTION_NAME);
					// At tier 0 the label is a bare count such as X 2; from tier 1 on, it reads
					// count over tier + 1, so stored tier 2 with one item gives 1/3.
					collectionsObjects[i].collectionHSLabel.text = currLvl == 0 ? "X " + items[pics[i]] : items[pics[i]] + "/" + (currLvl + 1).ToString();
					
					// Entries with a count of 0 or less look like missing ones: silhouette
					// background and a 0.2 grey tint.
					if(items[pics[i]] <= 0)
					{
						collectionsObjects[i].HSBGSprite.spriteName = "jackpot_bg_sil";
						collectionsObjects[i].collectionSprite.color = new Color(0.2f,0.2f,0.2f);
					}
					else
					{
						collectionsObjects[i].HSBGSprite.spriteName = "jackpot_bg";
						collectionsObjects[i].collectionSprite.color = new Color(1f,1f,1f);
					}
				}
				
				//if the item has never been collected, the sprite will be the question mark if self set to true
				if(items[pics[i]] == 0 && questionMarkNoCollect)
				{
					collectionsObjects[i].collectionSprite.spriteName = "QuestionMark";

				}
				else
				{
					collectionsObjects[i].collectionSprite.spriteName = pics[i];

				}
			}
			else
			{
				if(collectionType == CollectionType.PetsRock)
				{
					collectionsObjects[i].collectionLOMLabel.text = "0";
					collectionsObjects[i].collectionSprite.color = new Color(1f,1f,1f);
				}
				else
				{
					int currLvl = PlayerPrefs.GetInt(GameRoom.HighStakes.COLLECTION_NAME);
					// Missing items use the same formats with a count of 0, for example 0/3 at
					// stored tier 2.
					collectionsObjects[i].collectionHSLabel.text = currLvl == 0 ? "X 0" : "0" + "/" + (currLvl + 1).ToString();
					collectionsObjects[i].HSBGSprite.spriteName = "jackpot_bg_sil";
					collectionsObjects[i].collectionSprite.color = new Color(0.2f,0.2f,0.2f);
				}
				
				//if the item has never been collected, the sprite will be the question mark
                if (questionMarkNoCollect)
				{
					collectionsObjects[i].collectionSprite.spriteName = "QuestionMark";
				}
				else
				{
					collectionsObjects[i].collectionSprite.spriteName = pics[i];
				}
			}
		}
	}

    /// <summary>
    /// Number of hits so far in the current scan; gainJackpotItem reads it as the stagger slot, so
    /// it must be read before the increment.
    /// </summary>
    private int jpCount = 0;
    public void jackpotCollection()
	{
        int gainItemIndex = -1;
        jpCount = 0;

        for (int i=0; i<Game.getInstance().getBoardCount(); i++)
        {
            // checkJackpotPattern returns the item index won on that board, or -1 for none; if two
            // boards return the same index, that item is gained twice.
            gainItemIndex = Game.getInstance().getBoardAtIndex(i).checkJackpotPattern();
            if (gainItemIndex > -1)
            {
                gainJackpotItem(gainItemIndex);
                jpCount++;
            }
        }

        // This runs one slot after the last reveal would end: with 2 hits, reveals start at 0s and
        // 1s and the level check runs at 3s; with none, it runs after 1s.
        Invoke("afterGainJackpotItem", (jpCount + 1) * delayGainItem);
	}

    private float delayGainItem = 1f;
    private void gainJackpotItem(int itemNo)
    {
        // The delay is jpCount slots, so the first hit waits 0s and the second waits 1s.
        StartCoroutine(UpdateJackpotItemStats(delayGainItem * jpCount, itemNo));
    }

	private void afterGainJackpotItem()
	{
        // Runs after all gains are recorded; on a level-up it opens the level-up popup and redraws
        // the grid for the new tier.
        bool levelUp = GameRoom.HighStakes.checkCollectionLevel();
		
		if(levelUp)
		{
			ConnectionlessPopupManager.GetWindow<CollectionsLevelUpPopup>().showPopup(GameRoom.HighStakes.CollectionLevel);
			updatePopup();
		}
			// Shown whether or not a level-up happened, ending the wait that began in OnEnable.
			closeButton.SetActive(true);
	}

    private IEnumerator UpdateJackpotItemStats(float delay, int itemNo)
    {
        yield return new WaitForSeconds(delay);

        MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BEEP_28);
        // The gain is recorded before the dictionary is re-read, so the label includes this item,
        // in the same format as updatePopup.
        GameRoom.HighStakes.gainItem(itemNo);

        collectionsObjects[itemNo].collectJPItem(0f);
        collectionsObjects[itemNo].collectionSprite.color = new Color(1f, 1f, 1f);
        collectionsObjects[itemNo].HSBGSprite.spriteName = "jackpot_bg";

        var items = App.Player.Properties.GetItemsByLocation(GameRoom.HighStakes.COLLECTION_NAME);
        int currLvl = PlayerPrefs.GetInt(GameRoom.HighStakes.COLLECTION_NAME);
        collectionsObjects[itemNo].collectionHSLabel.text = currLvl == 0 ? "X " + items[pictures[itemNo]] : items[pictures[itemNo]] + "/" + (currLvl + 1).ToString();
    }

    int prCount = 0;
    public void petsRockCollection()
    {
        prCount = 0;

        for (int i = 0; i < Game.getInstance().getBoardCount(); i++)
        {
            // Each winning board gives one background gain, staggered by delayGainItem; the level
            // check again waits one slot past the last.
            if (Game.getInstance().getBoardAtIndex(i).getGotWin())
            {
                StartCoroutine(UpdatePetsRockBGStats(delayGainItem * prCount, i));
                prCount++;
            }
        }

        Invoke("afterGainPetsRockBG", (prCount + 1) * delayGainItem);
    }

    private void afterGainPetsRockBG()
    {
        bool gotItem = GameRoom.PetsRock.checkRoomLevel();

        if (gotItem)
        {
            // Passing false makes CollectionsLevelUpPopup use the PetsRock claimed flag.
            ConnectionlessPopupManager.GetWindow<CollectionsLevelUpPopup>().showPopup(GameRoom.PetsRock.RoomLevel, false);
            updatePopup();
        }
        closeButton.SetActive(true);
    }

    private IEnumerator UpdatePetsRockBGStats(float delay, int boardIndex)
    {
        yield return new WaitForSeconds(delay);

        MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BEEP_28);
        // The returned picture name is matched against pictures to find its cell; if no name
        // matches, picNo stays 0 and the first cell is updated.
        string bgName = BingoCardBackgroundController.Instance.gainBackground(boardIndex);
        var items = App.Player.Properties.GetItemsByLocation(GameRoom.PetsRock.COLLECTION_NAME);
        int picNo = 0;
        for (int i = 0; i < pictures.Length; i++ )
        {
            if(bgName == pictures[i])
            {
                picNo = i;
                break;
            }
        }

        collectionsObjects[picNo].collectJPItem(0f);
        collectionsObjects[picNo].collectionSprite.color = new Color(1f, 1f, 1f);
        collectionsObjects[picNo].collectionSprite.spriteName = pictures[picNo];
        collectionsObjects[picNo].collectionLOMLabel.text = items[pictures[picNo]].ToString();
    }


    /// <summary>
    /// Runs only when AllowedDevices.CompanyDevice passes. It adds one of every item in the current
    /// room's collection, redraws, then runs the same level check used after a game, which may open
    /// the level-up popup.
    /// </summary>
    private void QAHackAddCollectionItem()
    {
        if(!AllowedDevices.CompanyDevice())
        {
            return;
        }

        if(GameRoom.room == GameRoom.Room.PetsRock)
        {
            for(int i=0; i<GameRoom.PetsRock.PICTURES.Length; i++)
            {
                App.Player.Properties.PurchasedLOMHSItem(GameRoom.PetsRock.PICTURES[i], GameRoom.PetsRock.COLLECTION_NAME);
            }
            
            updatePopup();
            afterGainPetsRockBG();
        }
        else if(GameRoom.room == GameRoom.Room.HighStakes)
        {
            for(int i=0; i<GameRoom.HighStakes.ITEMS.Length; i++)
            {
                App.Player.Properties.PurchasedLOMHSItem(GameRoom.HighStakes.ITEMS[i], GameRoom.HighStakes.COLLECTION_NAME);
            }

            updatePopup();
            afterGainJackpotItem();
        }
    }
}
