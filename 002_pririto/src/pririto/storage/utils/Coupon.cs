/*
 * Holds one store coupon: its type, reward amount and bonus, linked purchase id, sale price and
 * expiry time. It is built either from a server-style definition, where missing keys fall back to
 * defaults and the expiry is relative to now, or by Decode from the dictionary that Encode
 * produces, where every key must be present. Name and Description come from localization keys that
 * CouponsHandler derives from the type.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using pririto;
using pririto.storage;

namespace pririto.storage.utils
{
	public class Coupon
	{
		private string id;
		private string type;
		private string purchaseId;
		private DateTime expirationDate;
		private bool expired;
		private int amount;
		private int bonus;
		private float price;

		public Coupon ()
		{
		}

		public Coupon (Dictionary<string, object> definition)
		{
			type = definition.ContainsKey("type") ? definition["type"].ToString() : definition.ContainsKey("couponType") ? definition["couponType"].ToString() : string.Empty;
			// AllowDecimalPoint lets a value such as "5.00" parse as 5, but a nonzero fraction
			// such as "5.5" throws an OverflowException.
			amount =  definition.ContainsKey("amount") ? int.Parse(definition["amount"].ToString(), NumberStyles.AllowDecimalPoint) : 0;
			bonus = definition.ContainsKey( "bonus" ) ? int.Parse(definition["bonus"].ToString(), NumberStyles.AllowDecimalPoint) : 0;
			purchaseId = definition.ContainsKey( "id" ) ? definition["id"].ToString() : "null";
			price = definition.ContainsKey ("sale_price") ? float.Parse (definition ["sale_price"].ToString ()) : 0;
			float exp = float.Parse (definition.ContainsKey ("expiration") ? definition ["expiration"].ToString() : "0");
			// The product is passed to TimeSpan as minutes, so expiration is read as hours: "1.5"
			// gives 90 minutes, and the int cast drops any fraction of a minute.
			float exp_secnod = exp * 60;
			var currdate = new TimeSpan (0, (int)exp_secnod, 0);
			expirationDate = DateTime.UtcNow.Add(currdate);
			// Without an id, the id is built from the type followed by the current time's text,
			// and purchaseId is the literal string "null".
			id = definition.ContainsKey( "id" ) ? definition["id"].ToString() : type + DateTime.UtcNow.ToString();
		}

		public void ExpireCoupon()
		{
			expired = true;
			// Moving the expiry 10 seconds into the past keeps the coupon expired by date even
			// after an Encode and Decode round trip, since Decode does not restore the expired
			// flag.
			expirationDate = DateTime.UtcNow.AddSeconds( -10 );
		}

		public void Decode( Dictionary< string, object > coupon )
		{
			// Every key is read with the indexer, so a missing key throws; the expected keys are
			// the ones Encode writes.
			id = coupon["id"].ToString();
			purchaseId = coupon["purchaseId"].ToString();
			type = coupon["type"].ToString();
			amount = int.Parse( coupon["amount"].ToString());
			bonus = int.Parse(coupon["bonus"].ToString());
			expirationDate = DateTime.Parse( coupon["expiration"].ToString() );
			price = float.Parse(coupon["sale_price"].ToString());
		}

		public Dictionary< string, object > Encode()
		{
			Dictionary< string, object > dictionary = new Dictionary< string, object >();
			dictionary.Add( "id", id );
			dictionary.Add( "type", type );
			dictionary.Add( "amount", amount );
			dictionary.Add( "bonus", bonus );
			// The expiry is stored as default-format text and read back with DateTime.Parse, so
			// fractions of a second are lost in the round trip.
			dictionary.Add( "expiration", expirationDate.ToString() );
			dictionary.Add( "purchaseId", purchaseId );
			dictionary.Add( "sale_price", price);
			return dictionary;
		}

		public override string ToString()
		{
			return "id = " + id + ", type = " + type + ", purchaseId = " + purchaseId + ", expDate = " + expirationDate.ToString() + ", amount = " + amount + ", bonus = " + bonus + "\nName = " + Name + ", Description = " + Description + ", UiName = " + UiName + ", Price = " + Price;
		}

		public string Id
		{
			get
			{
				return id;
			}
		}

		public DateTime ExpirationDate
		{
			get
			{
				return expirationDate;
			}
		}

		public int Amount
		{
			get
			{
				return amount;
			}
		}

		public int Bonus
		{
			get
			{
				return bonus;
			}
		}

		public string CouponType
		{
			get
			{
				return type;
			}
		}

		public float Price
		{
			get
			{
				return price;
			}
		}

		public string Name
		{
			get
			{
				return Localization.Localize(CouponsHandler.GetNameKeyFromType(type));
			}
		}

		public string Description
		{
			get
			{
				return Localization.Localize(CouponsHandler.GetDescriptionKeyFromType(type));
			}
		}
		
		public string UiName
		{
			get
			{
				return CouponsHandler.GetUiKeysFromType(type);
			}
		}

		public string PurchaseId
		{
			get
			{
				return purchaseId;
			}
			set
			{
				purchaseId = value;
			}
		}
		public bool Expired
		{
			get
			{
				return expired;
			}
		}
	}
}
