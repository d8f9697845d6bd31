/**
* Automaticly sets position and scale saved earlier in UISavedLayout Editor (Window -> UI Saved Layout Editor) 
* This handles the visibility of this item dependent on player lvl
* Extends UISavedLayout
*/

using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Bingo Button")]
[ExecuteInEditMode]
public class UISavedLayoutBingoButton : UISavedLayout 
{    
    /// <summary>
    /// Tablet layouts always hide the button. Otherwise it is shown only during play with at least
    /// 3 boards.
    /// </summary>
    protected override void Reposition(UISavedLayoutType layout, UISavedLayoutDevice device)
    {
        base.Reposition(layout, device);
        
        if(device == UISavedLayoutDevice.Tablet)
        {
            gameObject.SetActive(false);
        }
        else
        {
            bool activeButton = true;

            // In edit mode the board count check is skipped.
            if(Application.isPlaying && Game.getInstance().getBoardCount() < 3) activeButton = false;
            if(!Game.getInstance().isPlaying())                                 activeButton = false;

            gameObject.SetActive(activeButton);
        }
    }
}
