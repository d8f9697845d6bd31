using UnityEngine;

/// <summary>
/// Small helpers the screens call on strings and transforms.
/// </summary>
public static class Extensions
{
	/// <summary>
	/// The localized text of this key.
	/// </summary>
	public static string Localized(this string key)
	{
		return Localization.Localize(key);
	}

	/// <summary>
	/// The localized text of this key, or the fallback when the key has no text.
	/// </summary>
	public static string Localized(this string key, string fallback)
	{
		return Localization.Localize(key, fallback);
	}

	public static void DestroyChildren(this Transform parent)
	{
		foreach (Transform child in parent)
			Object.Destroy(child.gameObject);
	}

	public static T GetOrAddComponent<T>(this Component component) where T : Component
	{
		T found = component.GetComponent<T>();
		if (found == null)
			found = component.gameObject.AddComponent<T>();
		return found;
	}
}
