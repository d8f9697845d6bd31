using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace pririto.storage
{
	/// <summary>
	/// Typed reads over a parsed JSON object. The dictionary passed in is wrapped, not copied, so
	/// Add writes through to it. A null source reads as empty. Numbers may arrive as any numeric
	/// type or as text; a missing or unconvertible value gives the default.
	/// </summary>
	public class JsonDictionary
	{
		public static readonly DateTime UnixTimeZero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private IDictionary data;

		public JsonDictionary()
		{
			data = new Dictionary<string, object>();
		}

		public JsonDictionary(IDictionary data)
		{
			this.data = data;
		}

		public IDictionary getData()
		{
			return data;
		}

		public void Add(string key, object value)
		{
			if (data == null)
			{
				data = new Dictionary<string, object>();
			}
			data[key] = value;
		}

		private object get(string key)
		{
			if (data == null || key == null || !data.Contains(key))
			{
				return null;
			}
			return data[key];
		}

		public string getString(string key)
		{
			return getString(key, null);
		}

		public string getString(string key, string defaultValue)
		{
			object value = get(key);
			if (value == null)
			{
				return defaultValue;
			}
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}

		public int getInt(string key, int defaultValue)
		{
			object value = get(key);
			try
			{
				if (value is string)
				{
					return (int)decimal.Parse((string)value, NumberStyles.Any, CultureInfo.InvariantCulture);
				}
				return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		public float getFloat(string key, float defaultValue)
		{
			object value = get(key);
			try
			{
				if (value is string)
				{
					return float.Parse((string)value, NumberStyles.Any, CultureInfo.InvariantCulture);
				}
				return value == null ? defaultValue : Convert.ToSingle(value, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// true, "true" (any case), or a non-zero number read as true; anything else is false.
		/// </summary>
		public bool getBool(string key)
		{
			object value = get(key);
			if (value is bool)
			{
				return (bool)value;
			}
			string text = value as string;
			if (text != null)
			{
				bool parsed;
				double number;
				if (bool.TryParse(text, out parsed))
				{
					return parsed;
				}
				return double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number) && number != 0;
			}
			try
			{
				return value != null && Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The stored list itself when it is a List&lt;object&gt;, otherwise a copy of its items; null
		/// when the key is missing or not a list.
		/// </summary>
		public List<object> getList(string key)
		{
			object value = get(key);
			List<object> list = value as List<object>;
			if (list != null)
			{
				return list;
			}
			IList other = value as IList;
			if (other == null)
			{
				return null;
			}
			list = new List<object>();
			foreach (object item in other)
			{
				list.Add(item);
			}
			return list;
		}

		public IDictionary getDictionary(string key)
		{
			return get(key) as IDictionary;
		}

		public JsonDictionary getJsonDictionary(string key)
		{
			IDictionary inner = getDictionary(key);
			return inner == null ? null : new JsonDictionary(inner);
		}
	}
}
