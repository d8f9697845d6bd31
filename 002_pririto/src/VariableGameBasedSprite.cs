using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script changes the sprite as used as needed.
/// It's mainly used in Store related windows where the user wants to show different currencies: credits, keys, special currency types
/// We need this behavior since some game modes want, credits only, for example pet-training. This overrides this controller from randomly selecting and
/// showing an eggs / keys / creidts ect sprite. The only case where we want to use this script is for store windows.
/// </summary>
[ExecuteInEditMode]
public class VariableGameBasedSprite : MonoBehaviour
{
    private UISprite icon;
    private UITexture texture;
    
    [SerializeField]
    private VariableSpriteType iconType;
    
    public bool makePixelPerfect;
    
    private static Dictionary<string, int> kk;
    
    [SerializeField]
    private int spriteSuffixNumber = 1;
    
    [Tooltip("Sets sprite on enable (every time), if off it will only be set once on Start()")]
    public bool setSpriteOnEnable = true;
    private bool firstEnable = true;
    
    /// <summary>
    /// Unity calls OnEnable before Start. The first enable is skipped because Start does the
    /// initial set.
    /// </summary>
    private void OnEnable()
    {
        if (setSpriteOnEnable == true)
        {
            if (firstEnable == false)
            {
                ChangeSprite(iconType, spriteSuffixNumber);
            }
            
        }
    }
    
    private void Start()
    {
        ChangeSprite(iconType, spriteSuffixNumber);
        firstEnable = false;
    }
    
    /// <summary>
    /// Suffix 0 returns the bare enum name. Examples: keys with 3 gives "sprite_store_keys_3",
    /// coins with 2 gives "sprite_store_credits_2_gold". flat and face ignore the number. Types
    /// without a case, such as tickets, yield an empty string, so the sprite is left unchanged.
    /// </summary>
    private string selectIcon()
    {
        string iconString = iconType.ToString();
        
        string selectCurrency = string.Empty;
        
        if (spriteSuffixNumber == 0)
        {
            selectCurrency = iconType.ToString();
        }
        else
        {
            switch (iconString)
            {
                case "credits":
                    selectCurrency = App.StoreConfig.CurrencyTheme.GetCurrencySpriteName(spriteSuffixNumber);
            break;
                case "keys":
                    selectCurrency = "sprite_store_keys_"+spriteSuffixNumber.ToString();
                break;
                case "eggs":
                    selectCurrency = "sprite_store_eggs_"+spriteSuffixNumber.ToString();
                break;
                case "powerups":
                    selectCurrency = "sprite_store_powerups_"+spriteSuffixNumber.ToString();
                break;
                case "flat":
                    selectCurrency = "sprite_flat_credits"+App.StoreConfig.CurrencyTheme.GetCurrencySpriteSuffix();
                break;
                case "face":
                    selectCurrency = "sprite_face_credits"+App.StoreConfig.CurrencyTheme.GetCurrencySpriteSuffix();
                break;
                
                case "coins":
                    selectCurrency = "sprite_store_credits_"+spriteSuffixNumber.ToString()+"_gold";
                break;
            }
        }
        
        return selectCurrency;
    }
    
    /// <summary>
    /// Any consumable without a case falls back to the credits sprite.
    /// </summary>
    public static VariableSpriteType ConvertConsumableToSpriteType(Consumable c)
    {
        switch(c)
        {
            case Consumable.credits:
                return VariableSpriteType.credits;
            case Consumable.keys:
                return VariableSpriteType.keys;
            case Consumable.eggs:
                return VariableSpriteType.eggs;
            case Consumable.powerups:
                return VariableSpriteType.powerups;
            case Consumable.alternate_credits:
                return VariableSpriteType.coins;
            case Consumable.tickets:
                return VariableSpriteType.tickets;
        default:
                return VariableSpriteType.credits;
        }
    }
    
    /// <summary>
    /// Changes the sprite to selected currency / title
    /// </summary>
    public void ChangeSprite(Consumable currency, int suffixNumber = 1)
    {
        VariableSpriteType vS = ConvertConsumableToSpriteType(currency);
        
        ChangeSprite(vS, suffixNumber);
    }
    
    public void ChangeSprite(VariableSpriteType currency, int suffixNumber = 1)
    {
        // Caps at 6 with no lower bound: 9 becomes 6, 0 stays 0 and selects the bare name. Eggs
        // are then forced to 1.
        spriteSuffixNumber = Mathf.Min(suffixNumber, 6);
        iconType = currency;
        
        //don't allow selection of size for eggs, it's one egg per prefab
        if (currency == VariableSpriteType.eggs)
        {
            spriteSuffixNumber=1;
        }
        
        // Components are looked up once and cached. When neither exists, the lookup repeats on
        // every call.
        if (null == icon && texture==null)
        {
            icon = GetComponent<UISprite>();
            texture = GetComponent<UITexture>();
        }
        
        string currencyName = selectIcon();
        
        // The sprite is preferred, but only when its atlas has the name. Otherwise the texture is
        // used, if there is one.
        if ((bool)icon && !string.IsNullOrEmpty(currencyName)  && icon.atlas.GetListOfSprites().Contains(currencyName))
        {
            icon.spriteName = currencyName;
        }
        else if ((bool)texture && !string.IsNullOrEmpty(currencyName))
        {
            Texture t = GetTexture(iconType, spriteSuffixNumber);
            if ((bool)t)
            {
                texture.mainTexture = t;
                // A texture is always made pixel perfect. A sprite is made pixel perfect only when
                // makePixelPerfect is set.
                texture.MakePixelPerfect();
            }
        }

        if (makePixelPerfect == true && icon != null)
        {
            icon.MakePixelPerfect();
        }
    }
    
    /// <summary>
    /// Accesses store currency sprites/textures to update UI based on data sheets from SKU config (which reference app store currency sheets)
    /// </summary>
    /// <param name="currencyType"></param>
    /// <param name="packageScale"></param>
    /// <returns></returns>
    private Texture GetTexture(VariableSpriteType currencyType, int packageScale)
    {
        if (currencyType == VariableSpriteType.credits)
        {
            return App.StoreConfig.CurrencyTheme.GetCurrencyTexture(packageScale);
        }
        
        string suffix = App.StoreConfig.CurrencyTheme.GetCurrencySpriteSuffix();
        string scale = "_"+Mathf.Min(packageScale, 6);
        
        if (currencyType != VariableSpriteType.credits)
        {
            suffix = string.Empty;
            scale = string.Empty;
        }
        
        // Non-credit types clear both suffix and scale, so the path is only the type name, for
        // example "currencies/keys". Credits returned earlier from the currency theme.
        string spriteName = "currencies/" + currencyType.ToString() + suffix + scale;
        
        Texture t = Resources.Load(spriteName) as Texture;
        
        return t;
    }
    
    /// <summary>
    /// Names are used as strings in selectIcon and in Resources paths, so renaming a value changes
    /// which sprite or texture is found.
    /// </summary>
    public enum VariableSpriteType
    {
        credits,
        keys,
        eggs,
        powerups,
        flat,
        face,
        coins,
        tickets
    }
    
}
