using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Populates the avatar selection grid
/// </summary>
public class AvatarPopulator : MonoBehaviour
{
    public UIGrid grid; // the uigrid to add the avatars to
    public GameObject prefab; // the avatar to instantiate as the base
    public int displayAmount = 10; // the amount of avatars to display
    public List<AvatarSlot> avatarSlots; // the list of all the avatar slots in the grid

    public GameObject editProfile; // the gameobject to call when an avatar is selected

    private bool isInit = false;

    // Update is called once per frame
    void Update()
    {
        // Polls until the manager has its list, then builds the grid once.
        if (AvatarManager.Instance != null && AvatarManager.Instance.IsReady && !isInit)
        {
            isInit = true;
            // Shows every avatar, overriding the inspector value.
            displayAmount = AvatarManager.Instance.AvatarList.Count;
            LoadAvatars();
        }
    }

    /// <summary>
    /// Loads a list of avatars
    /// </summary>
    public void LoadAvatars()
    {
        for (int i = 0; i < displayAmount; i++)
        {
            // One slot per avatar index; GetSpriteFromIndex keeps it in the same order as the
            // saved indexes.
            GameObject temp = NGUITools.AddChild(gameObject, prefab, false);
            NGUITools.SetActive(temp, true);
            // Keeps the prefab's scale on the new child.
            temp.transform.localScale = prefab.transform.localScale;
            AvatarSlot avatarSlot = temp.GetComponentInChildren<AvatarSlot>();
            avatarSlot.SetAvatarSprite(AvatarManager.Instance.GetSpriteFromIndex(i), false);
            avatarSlot.editProfilePanel = editProfile;
            avatarSlots.Add(avatarSlot);
        }

        // Lays out the new children immediately.
        grid.Reposition(false);
    }
}
