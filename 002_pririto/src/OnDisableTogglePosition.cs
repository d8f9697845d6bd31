/*
 * Switches a target transform between two saved local poses: the enabled pose when this component
 * is enabled and the disabled pose when it is disabled. It runs in edit mode, so the poses also
 * apply in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OnDisableTogglePosition : MonoBehaviour {
	
	
	public Transform transformToEffect;
	
	public SavedTransformData disabled;
	public SavedTransformData enabled;
	
	public enum SavedTransformMode {
		disabled,
		enabled
	}
	
	[System.Serializable]
	public class SavedTransformData {
		
		public bool saveNow = false;
		public Vector3 position;
		public Vector3 rotation;
		public Vector3 scale = new Vector3(1,1,1);
	}
	
	void Update() {
		
	}
	
	void OnDisable() {
		if (transformToEffect) {
			transformToEffect.localPosition = disabled.position;
			// Rotation is stored as Euler angles in degrees and is converted back to a quaternion
			// here.
			transformToEffect.localRotation = Quaternion.Euler(disabled.rotation);
			transformToEffect.localScale = disabled.scale;
		}
	}
	
	void OnEnable() {
		if (transformToEffect) {
			transformToEffect.localPosition = enabled.position;
			transformToEffect.localRotation = Quaternion.Euler(enabled.rotation);
			transformToEffect.localScale = enabled.scale;
		}
	}
	
	private void saveNow(SavedTransformData mode) {
		mode.saveNow = false;
		mode.position = transformToEffect.localPosition;
		mode.rotation = transformToEffect.localRotation.eulerAngles;
		mode.scale = transformToEffect.localScale;
	}
	
}
