using UnityEngine;

public class PowerUpPurchaseEffect : MonoBehaviour
{
    public GameObject boltGroup;                        //parent gameobject(used to diable the bolt group when showing the tank ui filled completely)
    public UISprite filledBolt;                         //used to display the fill%
    public ParticleSystem lightningGroup;               //particlesytem gameobject used when boosting up the fill%
    public UILabel powerupLabel;                        //used to display the number of power ups bought
    public GameObject labelGroup;                       //parent gameobject used to enable/disable the shown/hidden states of the label
    
    int powerUpTotal;                                   //local int for the total number of power ups player bought.

    float exitDuration = 0.5f;                          //exit duration of the window
    float timer;                                        //used to count for how many seconds the window has been active    
    bool pressed;

    GoTweenConfig slideConfig;
    
    /// <summary>
    /// Property used to animate the boost up of the energy cell fill amount
    /// </summary>
    public float fillTotal { get; set; }    
    
    void OnEnable()
    {
        // The effect starts one second after activation, so each ShowWindow restarts the delay
        // because the object is reactivated.
        Invoke("PlayEffect", 1.0f);
    }
    
    void OnPress(bool isPressed)
    {
        pressed = isPressed;
    }

    /// <summary>
    /// Closing needs the press held for at least exitDuration; releasing earlier resets the timer
    /// to zero, so short taps never close the window.
    /// </summary>
    void Update()
    {
        if (pressed)
        {
            timer += Time.deltaTime;

            //if timer has reached exit duration, then close window
            if (timer >= exitDuration)
            {
                CloseWindow();
            }
        }
        else
        {
            timer = 0.0f;
        }
    }
        
    /// <summary>
    /// Reset information when this gameobject will be deactivated
    /// </summary>
    void OnDisable()
    {
        // Notification is posted on every deactivation, whether from CloseWindow or from something
        // else disabling the object.
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        Reset();
    }

    #region Public APIs

    /// <summary>
    /// Show this gameobject with the number of power ups bought by the player
    /// </summary>
    /// <param name="powerupsPurchased"></param>
    public void ShowWindow(int powerupsPurchased)
    {                                       
        // Must be set before activation, since ShowLabel reads it later through the delayed chain
        // started in OnEnable.
        powerUpTotal = powerupsPurchased;                       
        NGUITools.SetActive(this.gameObject, true);                        
    }

    #endregion

    #region Private APIs

    /// <summary>
    /// Close the window
    /// </summary>
    void CloseWindow()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Method to yield close operation of the window
    /// </summary>
    void yieldCloseWindow()
    {
        Invoke("CloseWindow", exitDuration);
    }
           
    /// <summary>
    /// Setups the current energy to play the boost up effect
    /// </summary>
    void PlayEffect()
    {
        //setup sounds
        MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.POWERUP_CHARGING);

        //play particle group
        lightningGroup.Play();                       
        
        //create slider tween configuration
        slideConfig = new GoTweenConfig()
            .floatProp("fillTotal", 1.0f)               //property name is the name of the property which returns the value either from another component or from this component
            .setEaseType(GoEaseType.Linear)            
            .onUpdate((sliderUpdate) => UpdateFill(fillTotal))                
            .onComplete((complete) => OnFillComplete());        
                                            
        // Tween length is the particle duration plus start delay minus 1.2 seconds, so the fill
        // ends before the particles do; e.g. 3.0 + 0.2 - 1.2 gives a 2.0 second fill.
        Go.to(this, (lightningGroup.duration + lightningGroup.startDelay) - 1.2f, slideConfig);                  
    }

    /// <summary>
    /// Increment the fill sprite amount with this given fill amount
    /// </summary>
    /// <param name="fill"></param>
    void UpdateFill(float fill)
    {
        filledBolt.fillAmount = fill;
    }
    
    /// <summary>
    /// On fill complete, display the powerup label and hide the bolt sprite group.
    /// </summary>
    void OnFillComplete()
    {                        
        // Both fire together 0.4 seconds after the fill completes, swapping the bolt for the label
        // at the same moment.
        Invoke("yieldHideBoltSpriteGroup", 0.4f);  
        Invoke("ShowLabel", 0.4f);        
    }
    
    /// <summary>
    /// Show the powerup total label
    /// </summary>
    void ShowLabel()
    {
        powerupLabel.text = "+" + powerUpTotal;
        NGUITools.SetActive(labelGroup, true);
    }
    
    /// <summary>
    /// Hide the powerup total label
    /// </summary>
    void HideLabel()
    {
        NGUITools.SetActive(labelGroup, false);
    }
    
    /// <summary>
    /// Method to activate/deactivate the bolt sprite group
    /// </summary>
    /// <param name="isActive"></param>
    void SetActiveBoltSpritGroup(bool isActive)
    {
        NGUITools.SetActive(boltGroup, isActive);
    }

    /// <summary>
    /// Hide the bolt sprite group
    /// </summary>
    void yieldHideBoltSpriteGroup()
    {
        SetActiveBoltSpritGroup(false);
    }
    
    /// <summary>
    /// Reset this gameobject
    /// </summary>
    void Reset()
    {        
        // Tweens and invokes are cancelled first so that no pending callback re-shows the label or
        // refills the bolt after the reset.
        Go.killAllTweensWithTarget(this);                   //kill the tweens running on this component
        pressed = false;                                    //set pressed flag to false
        timer = 0.0f;                                       //reset timer
        this.CancelInvoke();                                //cancel all invokes
        HideLabel();                                        //hide label
        lightningGroup.Stop(true);                          //stop particle group
        lightningGroup.Clear();                             //clear particle group
        SetActiveBoltSpritGroup(true);                      //activate the bolt sprite group

        // Both the property and the sprite are zeroed, because the tween starts from the current
        // fillTotal value.
        fillTotal = 0.0f;                                    //reset value to 0
        UpdateFill(0.0f);                                    //reset energy cell bar fill each item                           
    }

    #endregion
}
