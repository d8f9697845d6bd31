/*
 * Moves driver around the locations in a loop. Each iTween MoveTo calls nextPoint when it
 * completes, which sets the rotation and starts the next leg.
 */
using System.Collections;
using UnityEngine;

public class particleAnimation : MonoBehaviour {
    public GameObject driver;
    public Transform[] locations;
    public float time = 1.0f;
    public iTween.EaseType easeType = iTween.EaseType.linear;
    public bool isLocal;
    public Color color = Color.white;
    public bool ignoreTimeScale;
    public bool useColor;
    public float[] driverRotations;

    private int _index;
    private Transform _nextPosition;
    private UITexture _driverTexture;
    private ParticleSystem[] _particleSystem;
    private Hashtable _param;
    private bool _isReady = false;

    void Start() {
        _index = 0;
        nextPoint();
    }

    void OnEnable() {
        ResetandPlay();
    }

    private void ResetandPlay() {
        _index = 0;
        // Snaps to the first point, so each enable restarts the loop from there.
        driver.transform.position = locations[0].position;
        nextPoint();
    }

    private void nextPoint() {
        // Advances and wraps: with 3 locations, the targets go 1, 2, 0, 1. driverRotations needs
        // an entry for every location index.
        _index = ++_index % locations.Length;
        _nextPosition = locations[_index];
        driver.transform.localRotation = Quaternion.Euler(0, 0, driverRotations[_index]);
        iTween.MoveTo(driver, iTween.Hash("position", _nextPosition, "easetype", easeType, "time", time, "isLocal", isLocal, "ignoretimescale", ignoreTimeScale, "oncomplete", "nextPoint", "oncompletetarget", gameObject));
    }
}
