/*
 * Sets up one wheel wedge and stores the angle the wheel uses to stop on it. `SetWedge` either
 * shows a jackpot sprite or lists the wedge's positive resource amounts in the icon slots. It
 * turns the second and third icon groups on by how many icons were filled. Both branches record
 * the angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelWedgeData : MonoBehaviour {
    public UISprite wedgeSprite;
    public GameObject resourcesGroup;
    public GameObject resource2Group;
    public GameObject resource3Group;
    public UISprite[] resourcesSprites;
    public GameObject jackpotGroup;
    public UISprite jackpotSprite;

    public float angle = 0;

    public void SetWedge(int creditsAmt, int coinsAmt, int keysAmt, int powerupsAmt, Color wColor, float inAngle, bool jackpot, string jackpotSpriteName = "")
    {
        // Jackpot wedges skip the resource icons and the colour tint. The jackpot objects are
        // optional and checked for null.
        if(jackpot) {
            NGUITools.SetActive(resourcesGroup, false);
            if (jackpotGroup != null)
                NGUITools.SetActive(jackpotGroup, true);

            if (jackpotSprite != null) {
                jackpotSprite.spriteName = jackpotSpriteName;
                jackpotSprite.MakePixelPerfect();
            }
        }
        else {
            if (jackpotGroup != null)
                NGUITools.SetActive(jackpotGroup, false);
            NGUITools.SetActive(resourcesGroup, true);

            // The list order (credits, coins, keys, powerups) matches the indexes that `setSprite`
            // maps to icons.
            List<int> resourcesValues = new List<int>();
            resourcesValues.Add(creditsAmt);
            resourcesValues.Add (coinsAmt);
            resourcesValues.Add (keysAmt);
            resourcesValues.Add (powerupsAmt);

            int numVisibleItems = 0;
            // Each icon slot takes the first positive amount at or after its own index and zeroes
            // it so no later slot reuses it. For example, credits and keys fill slot 0 with
            // credits and slot 1 with keys, while coins alone fill only slot 0.
            for (int i = 0; i < resourcesSprites.Length; i++) {
                for (int j = i; j < resourcesValues.Count; j++) {
                    if (resourcesValues [j] > 0) {
                        setSprite (resourcesSprites [i], j);
                        resourcesValues [j] = 0;
                        numVisibleItems++;
                        break;
                    }
                }
            }

            // The extra groups are toggled only when both are assigned. More than two icons shows
            // both groups and exactly two shows the second group only.
            if (resource2Group != null && resource3Group != null)
            {
                if(numVisibleItems > 2) {
                    NGUITools.SetActive(resource2Group, true);
                    NGUITools.SetActive(resource3Group, true);
                }
                else if(numVisibleItems > 1) {
                    NGUITools.SetActive(resource2Group, true);
                    NGUITools.SetActive(resource3Group, false);
                }
                else {
                    NGUITools.SetActive(resource2Group, false);
                    NGUITools.SetActive(resource3Group, false);
                }
            }

            // Only resource wedges are tinted. Jackpot wedges keep their current colour.
            wedgeSprite.color = wColor;
        }
        // Set in both branches, because the wheel reads this angle to line up its start position
        // and its stop on the winning wedge.
        this.angle = inAngle;
    }

    void setSprite(UISprite sprite, int resourceNum)
    {
        switch (resourceNum) {
        case 0:
            sprite.spriteName = "credit_fx";
            break;
        case 1:
            sprite.spriteName = "coin_fx";
            break;
        case 2:
            sprite.spriteName = "key_fx";
            break;
        case 3:
            sprite.spriteName = "powerup_fx";
            break;
        }
        sprite.MakePixelPerfect();
    }
}
