/*
 * Gives the game one scene-persistent access point to a SavedGame asset assigned in the inspector.
 * Typed Get and Set pairs read and write that asset's fields by name through reflection, in memory
 * only. SaveState copies MustResume into MustRestore, then has the asset write its fields to
 * PlayerPrefs. Start calls Load once, which runs the asset's Init to restore earlier values and
 * seeds MustResume from them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

using pririto.storage;

/// <summary>
/// A Singleton proxy that acts as the single access point for any saved game object.
/// </summary>
public class SavedGameProxy : MonoBehaviour 
{
	[SerializeField]
	private SavedGame currentSavedGame;
	private bool saving, loaded;
	
	
	public bool MustResume { get; set; }
	
	public void SaveState()
	{
		// Only request a save on one frame. If it is already set to save then return.
		if (saving)
			return;
		
		if (currentSavedGame == null)
		{
			return;
		}

		saving = true;
		// Copied before saving so that the resume flag is written along with the other fields.
		currentSavedGame.MustRestore = MustResume;
		currentSavedGame.SaveState();
		saving = false;
	}
	
	
	void Awake() 
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}
	
	
	void Start()
	{
		Load();
	}
	
	
	void Load()
	{
		// Makes Load idempotent, so a second call neither re-runs Init nor resets MustResume.
		if (loaded)
			return;

		if (currentSavedGame != null)
		{
			currentSavedGame.Init();
		}

		loaded = true;

		MustResume = currentSavedGame.MustRestore;
	}
	
	
	void SetProperty(string propertyName, object value)
	{
		try
		{
			if (currentSavedGame == null)
			{
				return;
			}
			
			// DeclaredOnly limits the lookup to fields declared on the asset's runtime type, so
			// fields inherited from a base class are not found, and the get or set quietly does
			// nothing.
			FieldInfo fieldInfo = currentSavedGame.GetType().GetField(propertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (fieldInfo == null)
			{
				return;
			}
			
			
			// A value whose type doesn't fit the field makes SetValue throw. The catch below logs
			// it and leaves the field as it was.
			fieldInfo.SetValue(currentSavedGame, value);
		} catch (Exception ex)
		{
			Debug.LogException(ex);
		}
	}
	
	
	
	object GetProperty(string propertyName)
	{
		try
		{
			if (currentSavedGame == null)
			{
				return null;
			}
			
			FieldInfo fieldInfo = currentSavedGame.GetType().GetField(propertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (fieldInfo == null)
			{
				return null;
			}
			
			return fieldInfo.GetValue(currentSavedGame);
		} catch (Exception ex)
		{
			Debug.LogException(ex);
			return null;
		}
	}
	
	
	public void SetString(string propertyName, string value)
	{
		SetProperty(propertyName, value);
	}
	
	
	public string GetString(string propertyName, string defaultValue = null)
	{
		// This cast sits outside the try, so a non-string field throws here instead of returning
		// defaultValue.
		string result = (string)GetProperty(propertyName);
		return ( result ?? defaultValue );
	}
	
	
	public void SetDecimal(string propertyName, decimal value)
	{
		SetProperty(propertyName, value);
	}
	
	public decimal GetDecimal(string propertyName, decimal defaultValue = 0)
	{
		object result = GetProperty(propertyName);
		// Unboxing needs the exact stored type: a field holding an int makes this decimal cast
		// throw.
		return ( result == null ? defaultValue : (decimal)result );
	}
	
	
	public void SetInt(string propertyName, int value)
	{
		SetProperty(propertyName, value);
	}
	
	
	public int GetInt(string propertyName, int defaultValue = 0)
	{
		object result = GetProperty(propertyName);
		return ( result == null ? defaultValue : (int)result );
	}

	public void SetFloat(string propertyName, float value)
	{
		SetProperty(propertyName, value);
	}
	
	
	public float GetFloat(string propertyName, float defaultValue = 0)
	{
		object result = GetProperty(propertyName);
		return ( result == null ? defaultValue : (float)result );
	}

	public void SetBool(string propertyName, bool value)
	{
		SetProperty(propertyName, value);
	}

	public bool GetBool(string propertyName, bool defaultValue = false)
	{
		object result = GetProperty(propertyName);
		return ( result == null ? defaultValue : (bool)result );
	}

	public void SetList(string propertyName, IList value)
	{
		SetProperty(propertyName, value);
	}

	public IList GetList(string propertyName, IList defaultValue = null)
	{
		object result = GetProperty(propertyName);
		// A missing or null field gives a fresh empty List<object>.
		return ( result == null ? (new List<object>()) : (IList)result );
	}

	public void SetDictionary(string propertyName, IDictionary value)
	{
		SetProperty(propertyName, value);
	}
	
	public IDictionary GetDictionary(string propertyName, IDictionary defaultValue = null)
	{
		object result = GetProperty(propertyName);
		// A missing or null field gives a fresh empty Dictionary<string, object>.
		return ( result == null ? (new Dictionary<string, object>()) : (IDictionary)result );
	}

	public JsonDictionary GetJSONDictionary(string propertyName)
	{
		IDictionary result = GetDictionary(propertyName);
		// GetDictionary already substitutes an empty dictionary for a null field, so a missing
		// field yields a JsonDictionary over an empty Dictionary<string, object>.
		return ( result == null ? (new JsonDictionary(new Dictionary<string, object>())) : (new JsonDictionary(result)) );
	}
}
