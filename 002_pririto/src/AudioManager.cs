/*
 * Announces a called ball as a letter clip followed, after a fixed delay, by its number clip, and
 * plays a start cue. Volume comes from saved preferences when they are present.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public AudioClip[] CallAlphabets;
    public AudioClip[] CallNumbers;
    public AudioClip ReadyGo;
    private int numberToCall;

    private static float delayNumberToCall = 1.25f;
    private static AudioManager m_instance;
    public static AudioManager Instance {
        get {
            if (m_instance == null) {
                // Found lazily on first access and cached; it returns null if no instance is in
                // the scene.
                m_instance = (AudioManager)GameObject.FindObjectOfType(typeof(AudioManager));
            }
            return m_instance;
        }
    }
    
    public void PlayBallCall(int number) {
        if (CallNumbers.Length > 0 && number <= CallNumbers.Length && number > 0) {
            if (PlayerPrefs.HasKey("BallVolume"))
                this.audio.volume = PlayerPrefs.GetFloat("BallVolume");

            // The first character of letterFor's result picks the clip by its offset from 'A', so
            // "B" uses index 1.
            this.audio.PlayOneShot(CallAlphabets[GameRoom.letterFor(number)[0] - 'A']);
            numberToCall = number;
            // numberToCall is shared, so a second call inside the delay changes which number the
            // pending callback plays.
            Invoke("PlayNumberAfter", delayNumberToCall);
        }
    }

    private void PlayNumberAfter() {
        // Clips are zero-based: ball 7 plays CallNumbers[6].
        this.audio.PlayOneShot(CallNumbers[numberToCall - 1]);
    }

    public void PlayReadyGo() {
        if (PlayerPrefs.HasKey("OtherSFX"))
            this.audio.volume = PlayerPrefs.GetFloat("OtherSFX");

        this.audio.PlayOneShot(ReadyGo);
    }
}
