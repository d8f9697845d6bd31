/*
 * Profile panel that shows the player's name, with one button that switches between edit and save.
 * changeEditButton recolours the button, relabels it and points its UIButtonMessage at the next
 * handler, so clicks alternate between OnEditButton and OnSaveButton. Saving copies the input text
 * into profile_name and into the name label.
 */
using UnityEngine;

public class UIClubsProfile : MonoBehaviour {
    public UISprite playerAvatar;
    public UILabel nameLabel;
    public UILabel totalEarnedLabel;
	public UIInput editButton;
    private int playerID;
    #region Init
	void OnEnable()
    {
		// Each enable puts the button back in edit mode and reopens the profile with ID -1.
		changeEditButton(Color.white, Localization.Localize("edit_name"), "OnEditButton");
        OpenProfile(-1);
    }
    #endregion

    #region Interface
    public void OpenProfile(int ID = -1)
    {
        playerID = ID;
        gameObject.SetActive(true);
        nameLabel.text = App.Player.Properties.profile_name;
    }

    public void OnEditButton() {
        changeEditButton(Color.green, Localization.Localize("save_name"), "OnSaveButton");
    }

    public void OnSaveButton() {
        changeEditButton(Color.white, Localization.Localize("edit_name_lower"), "OnEditButton");
        editButton.selected = false;
        App.Player.Properties.profile_name = editButton.label.text;
        OnSubmit(editButton.label.text);
    }

	private void changeEditButton(Color color, string text, string functionName) {
		editButton.gameObject.GetComponentInChildren<UISlicedSprite>().color = color;
        editButton.gameObject.GetComponentInChildren<UILabel>().text = text;
        editButton.gameObject.GetComponent<UIButtonMessage>().functionName = functionName;
    }

    public void OnSubmit(string newName)
    {
        App.Player.Properties.profile_name = newName;
        nameLabel.text = newName;
    }

    public void SetAvatarSprite(string mName, bool makePixelPerfect)
    {
        SetSprite(playerAvatar, mName, makePixelPerfect);
    }

    void SetSprite(UISprite mSprite, string mName, bool makePixelPerfect) 
    {
        if (mSprite.atlas.GetSprite(mName) != null)
        {
            // Setting a component's name renames its GameObject. The sprite changes only when the
            // atlas has one of that name.
            mSprite.name = mName;
            mSprite.spriteName = mName;
        } else {
            return;
        }
        if (makePixelPerfect) 
        {
            mSprite.MakePixelPerfect();
        }
    }
    void SetAtlas(UISprite mSprite, UIAtlas mAtlas) 
    {
        mSprite.atlas = mAtlas;
    }
    #endregion
}
