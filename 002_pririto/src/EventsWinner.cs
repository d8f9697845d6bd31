/*
 * One row of the winners list: rank, name and avatar.
 */
using UnityEngine;

public class EventsWinner : MonoBehaviour {
    public UILabel numLabel;
    public UISprite avatarSprite;
    public UILabel nameLabel;
    public UIAtlas avatarAtlas;

    public void setAvatar(int id)
    {
        // An id outside the atlas sprite list falls back to sprite 0. With 10 sprites, for
        // example, an id of 12 or -1 shows sprite 0.
        if (id < 0 || id > avatarAtlas.spriteList.Count - 1)
            id = 0;
        avatarSprite.spriteName = avatarAtlas.spriteList[id].name;
    }
}
