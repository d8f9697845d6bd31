/*
 * Holds the game's audio clips and plays them on request. PlaySound maps each SoundType to one
 * clip and plays it through SoundManager as a capped effect in the "UI" group, reapplying the
 * stored volume first. Sound on and off comes from the AudioPlaybackEnabled preference read at
 * start and from the OnSoundOnOffToggled notification, which mute or restore the global audio
 * listener and NGUI's sound volume. The saved OtherSFX value is applied to every SoundManager
 * channel and to NGUI.
 */
using System;
using UnityEngine;

public class SoundManagerLocal : MonoSingleton<SoundManagerLocal>
{    	
    /// <summary>
    /// Public PlayerPrefs key names; KEY_OtherSFX holds the single volume that SetSoundVolume
    /// applies to all channels.
    /// </summary>
    public const string KEY_OtherSFX = "OtherSFX";
    public const string KEY_BallsCalled = "BallsCalled";
    public const string KEY_BallVolume = "BallVolume";

    // names of the sounds
    public AudioClip lobbyMusic;
    /// <summary>
    /// Clips are assigned in the inspector, and each is passed to SoundManager as it stands when
    /// its sound type is requested.
    /// </summary>
    public AudioClip gameMusic;
    public AudioClip purchaseComplete;
    public AudioClip levelup;
    public AudioClip buyKey;
    public AudioClip openChest;
    public AudioClip earnWinnings;
    public AudioClip addUpWinnings;
    public AudioClip daubSuccessful;
    public AudioClip daubFail;
    public AudioClip daubChest;
    public AudioClip daubCoin;
    public AudioClip bingoWin;
    public AudioClip bingoLose;
    public AudioClip tournamentBingoWin;

    // powerups
    public AudioClip powerupCharge1;
    public AudioClip powerupCharge2;
    public AudioClip powerupCharge3;
    public AudioClip powerupCharging;

    // tower fall game
    public AudioClip towerFallBoom;
    public AudioClip towerFallHooray;

    // Event Machine with multiple customer
    public AudioClip eventsBonk;

    //Wishing Well
    public AudioClip waterWellDrop;
    public AudioClip waterWellSplash;

    // Thanksgiving 2013
    public AudioClip turkeyDaub1;
    /// <summary>
    /// The turkey daub and bingo sets each hold three variants, and PlaySound picks one at random.
    /// </summary>
    public AudioClip turkeyDaub2;
    public AudioClip turkeyDaub3;

    public AudioClip turkeyBingo1;
    public AudioClip turkeyBingo2;
    public AudioClip turkeyBingo3;

    // Play Button
    public AudioClip enterRoom;

    // Failed Purchase
    public AudioClip failedPurchase;

    //WinStairway
    public AudioClip winStairway;

    //BigWin
    public AudioClip bigWin;

    //WinBingo
    public AudioClip winBingo;

    public AudioClip beep;
    public AudioClip beep2;
    public AudioClip buttonCute;
    public AudioClip select03;
    public AudioClip select60;
    public AudioClip winTiny03;
    public AudioClip beep1;
    
    // Xmas 2014
    public AudioClip beep28;

    private void Awake()
    {
        // The notification name matches the public method OnSoundOnOffToggled, which receives the
        // toggle state.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSoundOnOffToggled");
    }

    private void Start()
    {
        // A stored AudioPlaybackEnabled of 0 starts with the listener volume at 0; a missing key
        // or any other value leaves it unchanged. The saved volume is applied afterwards either
        // way.
        if (PlayerPrefs.HasKey("AudioPlaybackEnabled"))
        {
            if (PlayerPrefs.GetInt("AudioPlaybackEnabled") == 0)
            {
                AudioListener.volume = 0f;
            }
        }

        SetSoundVolume();
    }

    public void OnSoundOnOffToggled(Notification notification)
    {
        // The notification data must hold a boolean under "state"; otherwise this line throws.
        bool isChecked = (bool)notification.data["state"];
        OnSoundOnOffPressed(isChecked);
    }

    /// <summary>
    /// True sets listener volume 1, unpauses it and sets NGUI volume to 1. False pauses the
    /// listener and sets both volumes to 0. Turning sound on sets NGUI to 1 whatever OtherSFX
    /// holds, until SetSoundVolume next runs, which PlaySound does on every call.
    /// </summary>
    private void OnSoundOnOffPressed(bool isChecked)
    {
        // enable/mute audio sources when opt out is deselected
        // see AudioListener reference: http://docs.unity3d.com/Documentation/ScriptReference/AudioListener-volume.html
        if (isChecked)
        {
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            NGUITools.soundVolume = 1f;
        }
        // disable/unmute audio sources when opt out is selected
        else
        {
            AudioListener.pause = true;
            AudioListener.volume = 0f;
            NGUITools.soundVolume = 0f;
        }
    }

    public void SetSoundVolume()
    {
        // With no saved OtherSFX the volumes are left as they are; otherwise one value, such as
        // 0.5, goes to the overall, music and effect channels and to NGUI.
        if (PlayerPrefs.HasKey(KEY_OtherSFX))
        {
            float val = PlayerPrefs.GetFloat(KEY_OtherSFX);
            SoundManager.SetVolume(val);
            SoundManager.SetVolumeMusic(val);
            SoundManager.SetVolumeSFX(val);
            NGUITools.soundVolume = val;
        }
    }

    // plays the respective sound for the given sound type
    public void PlaySound(SoundType st)
    {
        // The volume is reapplied before each sound, so a changed preference takes effect on the
        // next sound played.
        SetSoundVolume();

        // A SoundType without a case plays nothing.
        switch (st)
        {
            // Each case plays one clip field in the "UI" group, so a new sound needs a SoundType
            // value, a clip field and a case here.
            case SoundType.PURCHASE:
                SoundManager.PlayCappedSFX(purchaseComplete, "UI");
                break;
            case SoundType.LEVEL_UP:
                SoundManager.PlayCappedSFX(levelup, "UI");
                break;
            case SoundType.BUY_KEY:
                SoundManager.PlayCappedSFX(buyKey, "UI");
                break;
            case SoundType.OPEN_CHEST:
                SoundManager.PlayCappedSFX(openChest, "UI");
                break;
            case SoundType.ADD_UP_WINNINGS:
                SoundManager.PlayCappedSFX(addUpWinnings, "UI");
                break;
            case SoundType.EARN_WINNINGS:
                SoundManager.PlayCappedSFX(earnWinnings, "UI");
                break;
            case SoundType.DAUB_SUCCESS:
                SoundManager.PlayCappedSFX(daubSuccessful, "UI");
                break;
            case SoundType.DAUB_FAIL:
                SoundManager.PlayCappedSFX(daubFail, "UI");
                break;
            case SoundType.DAUB_CHEST:
                SoundManager.PlayCappedSFX(daubChest, "UI");
                break;
            case SoundType.DAUB_COIN:
                SoundManager.PlayCappedSFX(daubCoin, "UI");
                break;
            case SoundType.BINGO_WIN:
                SoundManager.PlayCappedSFX(bingoWin, "UI");
                break;
            case SoundType.BINGO_LOSE:
                SoundManager.PlayCappedSFX(bingoLose, "UI");
                break;
            case SoundType.TOURNAMENT_BINGO_WIN:
                SoundManager.PlayCappedSFX(tournamentBingoWin, "UI");
                break;
            case SoundType.POWERUP_CHARGE_1:
                SoundManager.PlayCappedSFX(powerupCharge1, "UI");
                break;
            case SoundType.POWERUP_CHARGE_2:
                SoundManager.PlayCappedSFX(powerupCharge2, "UI");
                break;
            case SoundType.POWERUP_CHARGE_3:
                SoundManager.PlayCappedSFX(powerupCharge3, "UI");
                break;
            case SoundType.POWERUP_CHARGING:
                SoundManager.PlayCappedSFX(powerupCharging, "UI");
                break;
            case SoundType.TOWERFALL_BOOM:
                SoundManager.PlayCappedSFX(towerFallBoom, "UI");
                break;
            case SoundType.TOWERFALL_HOORAY:
                SoundManager.PlayCappedSFX(towerFallHooray, "UI");
                break;
            case SoundType.EVENTS_BONK:
                SoundManager.PlayCappedSFX(eventsBonk, "UI");
                break;
            case SoundType.WATERWELL_DROP:
                SoundManager.PlayCappedSFX(waterWellDrop, "UI");
                break;
            case SoundType.WATERWELL_SPLASH:
                SoundManager.PlayCappedSFX(waterWellSplash, "UI");
                break;
            case SoundType.TURKEY_DAUB:
                // The integer Random.Range excludes its maximum, so daub is 1, 2 or 3 with equal
                // chance and exactly one branch plays.
                int daub = UnityEngine.Random.Range(1, 4);

                if (daub == 1)
                    SoundManager.PlayCappedSFX(turkeyDaub1, "UI");

                if (daub == 2)
                    SoundManager.PlayCappedSFX(turkeyDaub2, "UI");

                if (daub == 3)
                    SoundManager.PlayCappedSFX(turkeyDaub3, "UI");

                break;

            case SoundType.TURKEY_BINGO:
                // Same draw as the daub case, choosing one of the three bingo clips.
                int bingo = UnityEngine.Random.Range(1, 4);

                if (bingo == 1)
                    SoundManager.PlayCappedSFX(turkeyBingo1, "UI");

                if (bingo == 2)
                    SoundManager.PlayCappedSFX(turkeyBingo2, "UI");

                if (bingo == 3)
                    SoundManager.PlayCappedSFX(turkeyBingo3, "UI");

                break;

            case SoundType.ENTER_ROOM:
                SoundManager.PlayCappedSFX(enterRoom, "UI");
                break;
            case SoundType.FAILED_PURCHASE:
                SoundManager.PlayCappedSFX(failedPurchase, "UI");
                break;
            case SoundType.WIN_STAIRWAY:
                SoundManager.PlayCappedSFX(winStairway, "UI");
                break;
            case SoundType.BIG_WIN:
                SoundManager.PlayCappedSFX(bigWin, "UI");
                break;
            case SoundType.WIN_BINGO:
                SoundManager.PlayCappedSFX(winBingo, "UI");
                break;
            // BEEP plays beep, while BEEP_1 and BEEP_2 play beep1 and beep2.
            case SoundType.BEEP:
                SoundManager.PlayCappedSFX(beep, "UI");
                break;
            case SoundType.BEEP_1:
                SoundManager.PlayCappedSFX(beep1, "UI");
                break;
            case SoundType.BEEP_2:
                SoundManager.PlayCappedSFX(beep2, "UI");
                break;
            case SoundType.BEEP_28:
                SoundManager.PlayCappedSFX(beep28, "UI");
                break;
            case SoundType.BUTTON_CUTE:
                SoundManager.PlayCappedSFX(buttonCute, "UI");
                break;
            case SoundType.SELECT03:
                SoundManager.PlayCappedSFX(select03, "UI");
                break;
            case SoundType.SELECT60:
                SoundManager.PlayCappedSFX(select60, "UI");
                break;
            case SoundType.WIN_TINY03:
                SoundManager.PlayCappedSFX(winTiny03, "UI");
                break;
        }
    }
}
