/*
 * Each time it is enabled, colors the attached label and its outline from the first room scheme
 * whose room matches GameRoom.room. It falls back to the default scheme when none match. The
 * nested serializable classes let both be set in the inspector.
 */
using UnityEngine;
 
[RequireComponent(typeof(UILabel))]
public class TextColorSchemeBasedOnGameRoom : MonoBehaviour {
    UILabel textLabel;

    [SerializeField] ColorScheme defaultColorScheme;
    [SerializeField] RoomColorScheme[] roomColorSchemes;
 
    void Awake()
    {
        textLabel = gameObject.GetComponent<UILabel>();
    }

    void OnEnable()
    {
        bool foundCorrectRoomScheme = false;
        for (int i = 0; i < roomColorSchemes.Length; i++)
        {
            // Only the first matching entry is used; later entries for the same room are ignored.
            if (GameRoom.room == roomColorSchemes[i].room)
            {
                textLabel.color = roomColorSchemes[i].colorScheme.labelColor;
                textLabel.effectColor = roomColorSchemes[i].colorScheme.labelOutlineColor;
                foundCorrectRoomScheme = true;
                break;
            }
        }

        if (!foundCorrectRoomScheme)
        {
            textLabel.color = defaultColorScheme.labelColor;
            textLabel.effectColor = defaultColorScheme.labelOutlineColor;
        }
    }

    [System.Serializable]
    private class RoomColorScheme
    {
        public GameRoom.Room room;
        public ColorScheme colorScheme;
    }

    [System.Serializable]
    private class ColorScheme
    {
        /// <summary>
        /// Both colors default to opaque white until set in the inspector.
        /// </summary>
        public Color labelColor = new Color(1, 1, 1, 1);
        public Color labelOutlineColor = new Color(1, 1, 1, 1);
    }
}
