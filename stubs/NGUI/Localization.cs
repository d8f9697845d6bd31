// Stand-in for NGUI (Localization, UILocalize): key = value language files read from Resources, and labels that show them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Holds the strings of the current language. A language is a text asset of "key = value" lines named after it
/// (from the languages array, else Resources); "\n" in a value is a line break, lines starting with "//" are comments.</summary>
public class Localization : MonoBehaviour
{
	static Localization mInst;
	bool mAuto;

	public string startingLanguage = "en";
	public TextAsset[] languages;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	/// <summary>The live instance, created (and kept across level loads) when there is none.</summary>
	public static Localization instance
	{
		get
		{
			if (mInst == null)
			{
				mInst = Object.FindObjectOfType<Localization>();
				if (mInst == null)
				{
					GameObject go = new GameObject("_Localization");
					Object.DontDestroyOnLoad(go);
					mInst = go.AddComponent<Localization>();
					mInst.mAuto = true;
				}
			}
			return mInst;
		}
	}

	/// <summary>Name of the loaded language; setting it loads that file, remembers it in PlayerPrefs ("Language") and sends OnLocalize to every root object's hierarchy.</summary>
	public string currentLanguage
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage)) Load(PlayerPrefs.GetString("Language", startingLanguage));
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			Load(value);
			PlayerPrefs.SetString("Language", mLanguage);
			foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
				if (go.transform.parent == null) go.BroadcastMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The first instance is kept across level loads; a later one replaces an auto-created instance, else it removes itself.</summary>
	protected virtual void Awake()
	{
		if (mInst != null && mInst != this && mInst.mAuto) { string lang = mInst.mLanguage; Object.Destroy(mInst.gameObject); mInst = null; mLanguage = null; if (!string.IsNullOrEmpty(lang)) Load(lang); }
		if (mInst == null) { mInst = this; Object.DontDestroyOnLoad(gameObject); }
		else if (mInst != this) Object.Destroy(this);
	}

	protected virtual void OnDestroy() { if (mInst == this) mInst = null; }

	void Load(string language)
	{
		mLanguage = language;
		mDictionary.Clear();
		if (string.IsNullOrEmpty(language)) return;
		TextAsset asset = null;
		if (languages != null)
			foreach (TextAsset ta in languages)
				if (ta != null && ta.name == language) { asset = ta; break; }
		if (asset == null) asset = Resources.Load<TextAsset>(language);
		if (asset == null || asset.text == null) return;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	/// <summary>The value of key in the current language, or null when it has none.</summary>
	public string Get(string key)
	{
		if (key == null) return null;
		if (mLanguage == null) { string l = currentLanguage; }
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : null;
	}

	/// <summary>The localized text, or the key itself when the language has no such entry.</summary>
	public static string Localize(string key) { string v = instance.Get(key); return v ?? key; }

	/// <summary>The localized text, or fallback when the language has no such entry.</summary>
	public static string Localize(string key, string fallback) { string v = instance.Get(key); return v ?? fallback; }
}

/// <summary>Sets the label on this object to the localized text of key (the label's own text when key is empty).</summary>
public class UILocalize : MonoBehaviour
{
	public string key;
	bool mStarted;

	protected virtual void Start() { mStarted = true; Localize(); }
	protected virtual void OnEnable() { if (mStarted) Localize(); }
	protected virtual void OnLocalize(Localization loc) { Localize(); }

	public void Localize()
	{
		UILabel lbl = GetComponent<UILabel>();
		if (lbl == null) return;
		if (string.IsNullOrEmpty(key)) key = lbl.text;
		string val = string.IsNullOrEmpty(key) ? null : Localization.instance.Get(key);
		if (val != null) lbl.text = val;
	}
}
