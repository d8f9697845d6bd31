/*
 * Window offering a rewarded video. When offers are ready, a click on the video button shows the
 * rewards at once. Otherwise the window switches to a loading state, waits for a download
 * callback, and falls back to a disabled button after 5 seconds. A static caller context is set
 * with SetContext before the window opens. If it is OutOfCredits and the window closes without a
 * video click, an interstitial is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EarnMoreWindow : MonoBehaviour
{
    public enum Context
    {
        None,
        OutOfCredits
    }
    
    /// <summary>
    /// Reset to false on each enable and set by a video click. OnDisable checks it to skip the
    /// interstitial.
    /// </summary>
    public bool watchedVideoWhileThisWasLastOpen = false;
    
    [SerializeField]
    private GameObject videoButton_enabled;
    [SerializeField]
    private GameObject videoButton_loading;
    [SerializeField]
    private GameObject videoButton_disabled;
    [SerializeField]
    private GameObject closeButton;
    private bool gameHasVideos = true;
    /// <summary>
    /// Static, so every instance shares it, and it keeps its value across openings until OnDisable
    /// resets it.
    /// </summary>
    private static Context callerContext = Context.None;
    
    private bool VideosAvailable
    { 
        get
        {
            return AdsWrapper.VideoRewardsAvailable();
        }
    }
    
    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnVideoFinished");
        Redraw();
    }
    
    void OnVideoFinished()
    {
        Redraw();
    }
    
    private void OnEnable()
    {
        this.watchedVideoWhileThisWasLastOpen = false;
        Redraw();
    }

    private void OnDisable()
    {
        if(this.watchedVideoWhileThisWasLastOpen)
        {
            // Returning here skips the reset below, so the context stays set for the next close.
            return;
        }

        if(callerContext == Context.None)
        {
            return;
        }

        if (callerContext == Context.OutOfCredits)
        {
            AdsWrapper.ShowInterstitial(InterstitialContext.EXTERNAL_FEATURE);
        }

        SetContext(Context.None);
    }
    
    public static void SetContext(Context theCallerContext)
    {
        callerContext = theCallerContext;
    }

    /// <summary>
    /// Always restores the idle state: video button enabled, loading and disabled buttons hidden,
    /// close button shown.
    /// </summary>
    private void Redraw()
    {
        // sanity
        NGUITools.SetActive(videoButton_enabled, true);
        NGUITools.SetActive(videoButton_loading, false);
        NGUITools.SetActive(videoButton_disabled, false);
        if(null != closeButton)
        {
            NGUITools.SetActive(closeButton, true);
        }
    }
    
    private void OnApplicationPause(bool pauseStatus)
    {
        // Runs on resume, and also clears any loading or disabled state left from a pending
        // download.
        if (pauseStatus == false)
        {
            Redraw();
        }
    }
    
    
    
    private void videoClicked()
    {
        this.watchedVideoWhileThisWasLastOpen = true;

        if(true == SponsorPayPlugin.OffersAvailable)
        {
            watchVideoCallback(true);
        } else {
            NGUITools.SetActive(videoButton_enabled, false);
            if(null != closeButton)
            {
                NGUITools.SetActive(closeButton, false);
            }

            NGUITools.SetActive(videoButton_loading, true);
            
            SponsorPayPlugin.Instance.SubscribeToDownload(watchVideoCallback);
            // The download callback and this timeout both end in watchVideoCallback. Its
            // StopAllCoroutines cancels the timeout if the download answers first.
            StartCoroutine(waitForTimeout(5.0f));
        }
        
        
    }
    
    System.Collections.IEnumerator waitForTimeout(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        watchVideoCallback(false);
    }
    
    void watchVideoCallback(bool success)
    {	
        if(this.gameObject == null)
            return; // if this is no longer needed
        
        StopAllCoroutines();
        if (true == success)
        {
            AdsWrapper.ShowVideoRewards();
        }
        else
        {
            NGUITools.SetActive(videoButton_loading, false);
            if(null != closeButton)
            {
                NGUITools.SetActive(closeButton, true);
            }
            
            NGUITools.SetActive(videoButton_disabled, true);
           
        }
    }
}
