/*
 * Renders a two-stage progress bar from a 0–100 percent. Up to the percentBGSpriteFull threshold
 * the background sprite fills. Past that point the background stays full while an overlay sprite
 * shrinks along its height or width. Negative input is ignored. When the overlay would shrink
 * below overlaySpriteMin, it is held at that minimum and its parent is scaled down instead, so the
 * visible size keeps falling.
 */
using UnityEngine;

public class SpriteOverlayProgressBar : MonoBehaviour {

    public UISprite backgroundSprite;
    public float percentBGSpriteFull;
    public GameObject parentOverlaySprite;
    public UISprite overlaySprite;
    public float parentOverlaySpriteScale;
    public float overlaySpriteMin;
    public float overlaySpriteMaxWidth;
    public float overlaySpriteMaxHeight;
    public bool vertical = true;

    /// <summary>
    /// With a threshold of 60 in vertical mode, 30 gives fillAmount 0.5 and a full-height overlay.
    /// With 80, 0.2 of the remaining 0.4 range is used, so the overlay becomes half of
    /// overlaySpriteMaxHeight.
    /// </summary>
    public void adjustProgress(float percent){
        if(percent < 0.0f)
            return;
        percent = percent / 100;
        if(vertical){
            float newOverlaySpriteDim = 0.01f;
            if(percent > percentBGSpriteFull/100){
                percent = percent - (percentBGSpriteFull/100);
                // At or past 100% this formula is skipped and the dimension keeps its starting
                // value.
                if(percent < 1 - percentBGSpriteFull/100)
                    newOverlaySpriteDim = ((1 - percentBGSpriteFull/100) - percent)/(1 - percentBGSpriteFull/100) * overlaySpriteMaxHeight;
                // Below the minimum, the parent's Y scale is dim/min times
                // parentOverlaySpriteScale, so half the minimum gives half the parent scale.
                if(newOverlaySpriteDim < overlaySpriteMin)
                    parentOverlaySprite.gameObject.transform.localScale = new Vector3(parentOverlaySpriteScale, newOverlaySpriteDim/overlaySpriteMin * parentOverlaySpriteScale, 1.0f);
                else
                    parentOverlaySprite.gameObject.transform.localScale = new Vector3(parentOverlaySpriteScale, parentOverlaySpriteScale, 1.0f);
                // The clamp comes after the parent scale is set, so the ratio above uses the
                // unclamped value.
                newOverlaySpriteDim = (newOverlaySpriteDim < overlaySpriteMin) ? overlaySpriteMin : newOverlaySpriteDim;
                backgroundSprite.fillAmount = 1.0f;
            }
            else{
                parentOverlaySprite.gameObject.transform.localScale = new Vector3(parentOverlaySpriteScale, parentOverlaySpriteScale, 1.0f);
                newOverlaySpriteDim = overlaySpriteMaxHeight;
                // Below the threshold the background fills in proportion to the threshold, and the
                // overlay stays at full size.
                backgroundSprite.fillAmount = percent / (percentBGSpriteFull/100);
            }
            // Only the Y scale changes; X and Z are copied from the current transform.
            overlaySprite.gameObject.transform.localScale = new Vector3(overlaySprite.gameObject.transform.localScale.x, newOverlaySpriteDim, overlaySprite.gameObject.transform.localScale.z);
        }
        else{
            // Horizontal mode mirrors the vertical one, using width, the parent's X scale and a
            // starting dimension of zero.
            float newOverlaySpriteDim = 0.0f;
            if(percent > percentBGSpriteFull/100){
                percent = percent - (percentBGSpriteFull/100);
                if(percent < 1 - percentBGSpriteFull/100)
                    newOverlaySpriteDim = ((1 - percentBGSpriteFull/100) - percent)/(1 - percentBGSpriteFull/100) * overlaySpriteMaxWidth;
                if(newOverlaySpriteDim < overlaySpriteMin)
                    parentOverlaySprite.gameObject.transform.localScale = new Vector3(newOverlaySpriteDim/overlaySpriteMin * parentOverlaySpriteScale, parentOverlaySpriteScale, 1.0f);
                else
                    parentOverlaySprite.gameObject.transform.localScale = new Vector3(parentOverlaySpriteScale, parentOverlaySpriteScale, 1.0f);
                newOverlaySpriteDim = (newOverlaySpriteDim < overlaySpriteMin) ? overlaySpriteMin : newOverlaySpriteDim;
                backgroundSprite.fillAmount = 1.0f;
            }
            else{
                parentOverlaySprite.gameObject.transform.localScale = new Vector3(parentOverlaySpriteScale, parentOverlaySpriteScale, 1.0f);
                newOverlaySpriteDim = overlaySpriteMaxWidth;
                backgroundSprite.fillAmount = percent / (percentBGSpriteFull/100);
            }
            // Only the X scale changes here.
            overlaySprite.gameObject.transform.localScale = new Vector3(newOverlaySpriteDim, overlaySprite.gameObject.transform.localScale.y, overlaySprite.gameObject.transform.localScale.z);
        }
    }
}
