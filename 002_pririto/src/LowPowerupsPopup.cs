/*
 * Closes a low-powerups prompt and resumes play. This happens when the player calls
 * continueToGame, or automatically when the store closes with powerups at or above
 * Economy.minimalLowPowerups.
 */
using UnityEngine;

public class LowPowerupsPopup : MonoBehaviour {
	
	private void Awake(){
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
	}
	
	private void OnStoreClose() {
		if(App.Player.Properties.powerups_count >= Economy.minimalLowPowerups){
			continueToGame();
		}
	}
	
	public void continueToGame(){
		NGUITools.SetActive(this.gameObject, false);
		
		if (GameRoom.room == GameRoom.Room.WaterWell) {
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WATERWELL_DROP);
		}
		// These four rooms open a waiting-for-players popup instead of starting the game directly.
		if (GameRoom.room == GameRoom.Room.Tournament || GameRoom.room == GameRoom.Room.TowerFall || GameRoom.room == GameRoom.Room.WaterWell || GameRoom.room == GameRoom.Room.Loteria) {
			ConnectionlessPopupManager.EnableWindow<WaitingPlayersPopup>(128, true);
		}
		else {
			Game.getInstance().startGame();
		}
	}
}
