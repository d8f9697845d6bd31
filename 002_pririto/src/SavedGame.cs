using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base save game, inherited by all saved game objects that serialize/deserialize data to physical media.
/// </summary>
[Serializable]
public class SavedGame : ScriptableObject {
	/// <summary>
	/// Every saved field is stored under this prefix plus the field name, so renaming a field
	/// orphans its stored value.
	/// </summary>
	protected const string prefix = "saved_game_";

	/// <summary>
	/// True if the game needs to restore the lobby and cash game.
	/// </summary>
	public bool MustRestore;
	
	public virtual void Init()
	{
		// MustRestore is written as a string by SaveState, so it is read back as a string and
		// parsed; a missing key reads as false.
		MustRestore = bool.Parse(PlayerPrefs.GetString(prefix + "MustRestore", "false"));
		
		// Load data that needs to be brought back in again in between sessions
		if (MustRestore)
			Restore();
	}

	
	public virtual void SaveState()
	{
		
		// Saves every field found by reflection, including MustRestore, except those whose name
		// contains "Unity".
		foreach (FieldInfo fieldInfo in SoundManagerTools.GetAllFieldInfos(GetType()))
		{
			if (fieldInfo.Name.Contains("Unity")) continue;
			SaveProperty(fieldInfo);
		}
		
		// Flushes to disk once after all fields are written rather than once per field.
		PlayerPrefs.Save();
	}
	
	
	/// <summary>
	/// Restores any properties that need to be restored via JSON.
	/// </summary>
	protected virtual void Restore()
	{
		foreach (FieldInfo fieldInfo in SoundManagerTools.GetAllFieldInfos(GetType()))
		{
			if (fieldInfo.Name.Contains("Unity")) continue;
			SetProperty(fieldInfo);
		}
	}

	
	protected void SetProperty(FieldInfo fieldInfo)
	{
		// Create the name of serialized property
		string name = prefix + fieldInfo.Name;
		Type fieldInfoType = fieldInfo.FieldType;
		
		// Parse basic types
		if (fieldInfoType == typeof(string)){
			fieldInfo.SetValue(this, PlayerPrefs.GetString(name, string.Empty));
		} else if (fieldInfoType == typeof(float)){
			fieldInfo.SetValue(this, PlayerPrefs.GetFloat(name, 0));
		} else if (fieldInfoType == typeof(int)){
			fieldInfo.SetValue(this, PlayerPrefs.GetInt(name, 0));
		} else if (fieldInfoType == typeof(IDictionary) || (fieldInfoType.IsGenericType && fieldInfoType.GetGenericTypeDefinition() == typeof(Dictionary<,>))){
			// Only the type of the field is checked; MiniJSON returns its own collection types,
			// and assigning one to a field of a different concrete type throws.
			fieldInfo.SetValue(this, MiniJSON.Json.Deserialize(PlayerPrefs.GetString(name, "{}")));
		} else if (fieldInfoType == typeof(IList) || (fieldInfoType.IsGenericType && fieldInfoType.GetGenericTypeDefinition() == typeof(List<>))) {
			fieldInfo.SetValue(this, MiniJSON.Json.Deserialize(PlayerPrefs.GetString(name, "[]")));
		} else if (fieldInfoType == typeof(bool)){
			// Booleans and decimals are stored as strings by SaveProperty, so they are parsed
			// here; a stored value that does not parse throws.
			fieldInfo.SetValue(this, bool.Parse(PlayerPrefs.GetString(name, "False")));
		} else if (fieldInfoType == typeof(decimal)){
			// NumberStyles.Any accepts currency symbols and thousands separators, matching what
			// decimal.ToString can produce.
			fieldInfo.SetValue(this, decimal.Parse(PlayerPrefs.GetString(name, "0"), System.Globalization.NumberStyles.Any));
		} else {
			// Can't serialize this field... its not implemented above.
		}
	}
	
	
	protected void SaveProperty(FieldInfo fieldInfo)
	{
		string name = prefix + fieldInfo.Name;
		Type fieldInfoType = fieldInfo.FieldType;
		
		// Parse basic types
		if (fieldInfoType == typeof(string) || fieldInfoType == typeof(decimal) || fieldInfoType == typeof(bool)){
			// A null string field throws here, since ToString is called on the value.
			PlayerPrefs.SetString(name, fieldInfo.GetValue(this).ToString());
		} else if (fieldInfoType.ToString().Contains("IDictionary") || fieldInfoType.ToString().Contains("IList") || (fieldInfoType.IsGenericType && (fieldInfoType.GetGenericTypeDefinition() == typeof(Dictionary<,>) || fieldInfoType.GetGenericTypeDefinition() == typeof(List<>)))){
			PlayerPrefs.SetString(name, MiniJSON.Json.Serialize(fieldInfo.GetValue(this)));
		} else if (fieldInfoType == typeof(int)){
			PlayerPrefs.SetInt(name, (int)fieldInfo.GetValue(this));
		} else if (fieldInfoType == typeof(float) || fieldInfoType == typeof(float)){
			PlayerPrefs.SetFloat(name, (float)fieldInfo.GetValue(this));
		} else {
			// Can't serialize this field
		}
	}
}
