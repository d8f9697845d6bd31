using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Changes the player's avatar for a new spite
/// </summary>
public class AvatarManager : MonoBehaviour
{
    //gets the instance of AvatarManager
    private static AvatarManager mIntance = null;
    public static AvatarManager Instance
    {
        get
        {
            // Found lazily on first access; returns null while no AvatarManager is in the scene.
            if (mIntance == null)
            {
                mIntance = (AvatarManager)FindObjectOfType(typeof(AvatarManager));
            }
            return mIntance;
        }
    }

    public UIAtlas avatarAtlas; //atlas to reference
    public UISprite playerIcon; //UISprite that uses the avatarAtlas
    public UISprite playerIcon2; //cloned UISprite
    public GameObject avatarSelection; //gameobject containing the avatar selection panel

    //list of sprites to be references.
    //filled from the sprites of avatarAtlas by GetAvatarList()
    private List<string> avatarList = new List<string>();
    private string playerAvatar = string.Empty;
    private bool isReady = false; // false until the avatarlist is ready

    void Awake()
    {
        GetAvatarList();
    }
    
    /// <summary>
    /// Returns true when the list of avatar names exists
    /// </summary>
    public bool IsReady
    {
        get { return isReady; }
    }

    /// <summary>
    /// The current player avatar
    /// </summary>
    public string PlayerAvatar
    {
        get
        {
            // Resolves from the saved index only while no name is cached and a player exists.
            if (string.IsNullOrEmpty(playerAvatar) && App.Player != null)
            {
                playerAvatar = GetSpriteFromIndex(App.Player.Properties.profile_avatar_id);
            }

            return playerAvatar;
        }
        set
        {
            // Stores the index, not the name, so the saved value depends on the atlas order
            // staying the same.
            if (App.Player != null)
            {
                App.Player.Properties.profile_avatar_id = GetIndexFromSprite(value);
                App.Player.SaveState();
            }

            playerAvatar = value;
            SetProfileIcon(value);
        }
    }

    /// <summary>
    /// Obtains a list of avatar sprite names
    /// </summary>
    public List<string> AvatarList
    {
        get { return avatarList; }
    }

    /// <summary>
    /// Finds a sprite by the index of its name on the list
    /// </summary>
    public string GetSpriteFromIndex(int index)
    {
        string sprite = string.Empty;

        // Out-of-range indexes give an empty name instead of throwing.
        if(index >= avatarList.Count || index < 0)
            return sprite;

        sprite = avatarList[index];
        return sprite;
    }

    /// <summary>
    /// Finds the index of a sprite by sprite name
    /// </summary>
    public int GetIndexFromSprite(string spriteName)
    {
        // Unknown names map to index 0, so they save as the first avatar.
        int index = 0;

        for (int i = 0; i < avatarList.Count; i++)
        {
            if (avatarList[i] == spriteName)
            {
                index = i;
                break;
            }
        }

        return index;
    }

    //sets the avatar
    private void SetProfileIcon(string SpriteName)
    {
        playerAvatar = SpriteName;
        if (null != playerIcon)
            playerIcon.spriteName = SpriteName;
        if (null != playerIcon2)
            playerIcon2.spriteName = SpriteName;
    }

    /// <summary>
    /// Sets whether the selection panel is active or not
    /// </summary>
    public void SelectionWindowSetActive(bool isActive)
    {
        avatarSelection.SetActive(isActive);
    }

    /// <summary>
    /// Creates the default avatar list
    /// </summary>
    private void GetAvatarList()
    {
        // List order follows the atlas sprite order, which is what saved avatar indexes refer to.
        for (int i = 0; i < avatarAtlas.spriteList.Count; i++)
        {
            avatarList.Add(avatarAtlas.spriteList[i].name);
        }

        //remove unused sprite
        avatarList.Remove("bigstar");

        // An empty atlas leaves IsReady false, so the grid is never populated.
        if (avatarList.Count > 0)
        {
            SetProfileIcon(PlayerAvatar);
            isReady = true;
        }
    }
}
