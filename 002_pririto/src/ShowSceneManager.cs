/*
 * Launches a location scene. When the player's level is below the scene's unlock level, it also
 * records a temporary unlock stamped with the current UTC time. The unlock map is loaded lazily
 * from PlayerPrefs JSON, kept in a static cache and saved back after each change.
 * IsTemporaryUnlockScene treats entries up to 24 hours old as valid and removes older ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class ShowSceneManager
{

	public const string TEMPORARY_UNLOCKED_SCENES = "promo_unlocked_scenes";
	public const int UNLOCK_VALID_TIME_MIN = 24 * 60;

	/**
     * Dictionary<sceneName, Time stamp for how long scene should be unlocked>
     */
	private static Dictionary<string, string> temporaryUnlockScenes;

	public static bool ShowScene(string scene) {

		// Returns false only when no LocationsController exists; an unknown scene name still
		// returns true, without launching.
		if(LocationsController.Instance == null)
			return false;

		LocationDefinition ld = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationByName(scene);
		if(ld != null) {
			int requiredLevel = ld.unlockLevel;
			if(App.Player.level < requiredLevel) {
				
				LoadTemporaryUnlockScene();
				temporaryUnlockScenes[scene] = DateTime.UtcNow.ToString();
				SaveTemporaryUnlockScene();

				LocationsController.Instance.LaunchLevel(scene);
			}
			else LocationsController.Instance.LaunchLevel(scene);
		} 

		return true;
	}

	public static bool IsTemporaryUnlockScene(string sceneName) {
		LoadTemporaryUnlockScene();
		if (!temporaryUnlockScenes.ContainsKey(sceneName)) {
			return false;
		}
		DateTime timeStamp = DateTime.Parse(temporaryUnlockScenes[sceneName]);
		TimeSpan timeSpan = DateTime.UtcNow - timeStamp;
		// Example: a stamp 1441 minutes old is removed and saved, and the method returns false;
		// one exactly 1440 minutes old is still valid.
		if(timeSpan.TotalMinutes > UNLOCK_VALID_TIME_MIN) {
			temporaryUnlockScenes.Remove(sceneName);
			SaveTemporaryUnlockScene();
		}
		return timeSpan.TotalMinutes <= UNLOCK_VALID_TIME_MIN;
	}

	private static void LoadTemporaryUnlockScene() {
		// PlayerPrefs is read only once per run; later calls use the cache.
		if (temporaryUnlockScenes != null) {
			return;
		}
		string json = PlayerPrefs.GetString(TEMPORARY_UNLOCKED_SCENES, "{}");
		IDictionary dic = Json.Deserialize(json) as IDictionary;

		temporaryUnlockScenes = new Dictionary<string, string>();
		foreach(KeyValuePair<string,object> tl in dic as Dictionary<string, object>) {
			temporaryUnlockScenes.Add(tl.Key, tl.Value.ToString());
		}
	}

	private static void SaveTemporaryUnlockScene() {
		if(temporaryUnlockScenes == null)
			return;
		string json = Json.Serialize(temporaryUnlockScenes);
		PlayerPrefs.SetString(TEMPORARY_UNLOCKED_SCENES, json);
	}
}
