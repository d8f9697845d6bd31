/*
 * Shows one store item as a value label plus currency art: an optional variable sprite and a set
 * of UITextures that all receive one texture loaded from Resources. SetSprite builds that
 * texture's path from the consumable, the currency theme suffix and the package scale, and Hide
 * and Show toggle the whole object.
 */
using UnityEngine;

public class ItemDisplay : MonoBehaviour
{
	#region Public Serialized Fields
	[SerializeField]
	private UILabel itemValue;

	[SerializeField]
	private VariableGameBasedSprite itemSprite;

	[SerializeField]
	private UITexture[] textures;
	#endregion

	#region Public Actions
	public void SetValue(string value)
	{
		itemValue.text = value;
	}

	public void SetSprite(Consumable consumable, int packageScale)
	{
		if(itemSprite)
		{
			itemSprite.ChangeSprite(consumable, packageScale);
		}

		Texture texture = null;

		foreach(UITexture tex in textures)
		{
			// A texture is loaded only while none has been found, so a failed load is retried for
			// the next UITexture and a successful one is shared by the rest.
			if(texture == null)
			{
				texture = GetTexture(consumable, packageScale);
			}

			if(texture)
			{
				tex.mainTexture = texture;
				tex.MakePixelPerfect();

				// Scale-1 credits art is shrunk to 70% after being made pixel perfect.
				if(packageScale == 1 && consumable == Consumable.credits)
				{
					tex.transform.localScale *= 0.7f;
				}
			}
		}
	}
	#endregion

	#region Private Impl
	private Texture GetTexture(Consumable consumable, int packageScale)
	{
		string suffix = App.StoreConfig.CurrencyTheme.GetCurrencySpriteSuffix();
		// Scale is capped at 6, so scale 9 gives "_6".
		string scaleSuffix = "_" + Mathf.Min(packageScale, 6);

		// Alt currencies don't involve themes, nor package scale, at the moment.
		// Tickets needs package scale, but not theme, because there are only 6 tickets.
		if(consumable != Consumable.credits && consumable != Consumable.alternate_credits)
		{
			suffix = string.Empty;

			if(consumable != Consumable.tickets)
			{
				scaleSuffix = string.Empty;
			}
		}

		// Example: tickets at scale 8 load "currencies/tickets_6", with no theme suffix; keys load
		// "currencies/keys".
		string loadStr = "currencies/" + TrySpecialToString(consumable) + suffix + scaleSuffix;

		// Gives null when nothing at that path loads as a Texture, and SetSprite then leaves that
		// UITexture unchanged.
		var tex = Resources.Load(loadStr) as Texture;

		return tex;
	}

	private string TrySpecialToString(Consumable consumable)
	{
		if(consumable == Consumable.alternate_credits)
		{
			return "credits_gold";
		}
		else
		{
			return consumable.ToString();
		}
	}

	public void Hide()
	{
		NGUITools.SetActive(this.gameObject, false);
	}

	public void Show()
	{
		NGUITools.SetActive(this.gameObject, true);
	}
	#endregion
}
