/**
* Automaticly sets position and scale saved earlier in UISavedLayout Editor (Window -> UI Saved Layout Editor) 
* Extends UISavedLayout
*/
using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Transform Based on Room")]
[ExecuteInEditMode]
public class UISavedLayoutTransformBasedOnRoom : UISavedLayout {
    
    /// <summary>
    /// Set by Reposition to either the matching room layout or landscapeLayout.
    /// </summary>
    private UISavedLayoutData currentLayout;
    /// <summary>
    /// Fallback used when no entry in roomsLayouts matches the current room.
    /// </summary>
    public UISavedLayoutData landscapeLayout;
    public UISavedLayoutDataRoom[] roomsLayouts;
       
    [System.Serializable]
    public class UISavedLayoutData {
        public bool saveNow;
        public Vector3 position;
        public Vector3 rotation;
        /// <summary>
        /// Defaults to unit scale so a new entry does not shrink the object to zero.
        /// </summary>
        public Vector3 scale = new Vector3(1, 1, 1);
    }
    [System.Serializable]
    public class UISavedLayoutDataRoom {
        public GameRoom.Room room;
        public UISavedLayoutData landscapeLayout;
    }
        
    protected void Update()
    {
    }

    protected override void Reposition(UISavedLayoutType layout, UISavedLayoutDevice device)
    {
        base.Reposition(layout, device);

		bool found = false;
        // There is no break, so if several entries share a room, the last match wins.
        foreach(UISavedLayoutDataRoom roomsLayout in roomsLayouts)
        {
            if(roomsLayout.room == GameRoom.room)
            {
                found = true;
                currentLayout = roomsLayout.landscapeLayout;
            }
        }
		if(!found) currentLayout = landscapeLayout;
        transform.localPosition = currentLayout.position;
        // Rotation is stored as Euler angles and converted back to a quaternion here.
        transform.localRotation = Quaternion.Euler(currentLayout.rotation);
        transform.localScale = currentLayout.scale;
    }

    /// <summary>
    /// Copies the current local position, rotation and scale into the given layout and clears its
    /// saveNow flag.
    /// </summary>
    void saveNow(UISavedLayoutData layout)
    {
        layout.saveNow = false;
        layout.position = transform.localPosition;
        layout.rotation = transform.localRotation.eulerAngles;
        layout.scale = transform.localScale;
    }
}
