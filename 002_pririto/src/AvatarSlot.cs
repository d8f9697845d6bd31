using UnityEngine;

/// <summary>
/// This is used as the container for any avatar in the list
/// </summary>
public class AvatarSlot : MonoBehaviour
{
    public UISprite icon; // the sprite icon from the atlas that is in the holder
    public int selectionIndex = 0; // the index of the sprite (not needed for now)
    [HideInInspector]
    public GameObject editProfilePanel; // the profile that should be reopened after selection

    /// <summary>
    /// Called when the user clicks on an avatar
    /// </summary>
    void OnClick()
    {
        SendSelection();

        // Reopens the profile panel after the selection panel closes.
        if (editProfilePanel)
        {
            editProfilePanel.SetActive(true);
        }
    }
    /// <summary>
    /// Sends a selected sprite to the avatar manager
    /// </summary>
    public void SendSelection()
    {
        AvatarManager.Instance.PlayerAvatar = icon.spriteName;
        AvatarManager.Instance.SelectionWindowSetActive(false);
    }

    /// <summary>
    /// Sets the avatar sprite icon
    /// </summary>
    public void SetAvatarSprite(string mName, bool makePixelPerfect)
    {
        SetSprite(icon, mName, makePixelPerfect);
    }

    /// <summary>
    /// Sets the sprite to a mSprite
    /// </summary>
    private void SetSprite(UISprite mSprite, string mName, bool makePixelPerfect)
    {
        // Names missing from the atlas leave the slot unchanged and skip the pixel-perfect step.
        if (mSprite.atlas.GetSprite(mName) != null)
        {
            // Renames the GameObject too, so the slot can be found by avatar name.
            mSprite.name = mName;
            mSprite.spriteName = mName;
        }
        else
        {
            return;
        }

        if (makePixelPerfect)
        {
            mSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Sets the Atlas to be used in the UISprite
    /// </summary>
    private void SetAtlas(UISprite mSprite, UIAtlas mAtlas)
    {
        mSprite.atlas = mAtlas;
    }
}
