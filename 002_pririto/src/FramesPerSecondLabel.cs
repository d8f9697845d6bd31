using UnityEngine;

public class FramesPerSecondLabel : MonoBehaviour
{
    // Attach this to a UILabel to display frames-per-second
    public float updateInterval = 0.5f;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private UILabel label; // label object reference

	void Start() {
	    label = gameObject.GetComponent<UILabel>();
		
	    if (!label) {
	        enabled = false;
	        return;
	    }
	    
	    timeleft = updateInterval;
	}
	
	void Update() {
	    timeleft -= Time.deltaTime;
	    // Sums the frame rate of each frame in game time; at timeScale 0 it adds nothing but
	    // frames still count.
	    accum += Time.timeScale/Time.deltaTime;
	    ++frames;
	    
	    // Interval ended - update GUI text and start new interval
	    if (timeleft <= 0.0) {
	        // display two fractional digits (f2 format)
	        float fps = accum/frames;
	        string str = System.String.Format("{0:F2} FPS",fps);
	        label.text = str;
			
	        // Below 10 red, 10 up to 25 yellow, 25 and up green.
	        if ( fps < 10) {
	            label.color = Color.red;
			}
	        else 
				if ( fps < 25 ) {
	                label.color = Color.yellow;
				}
			else {
	                label.color = Color.green;
			}
	        
	        // Resets to the full interval, so time overrunning the interval is dropped rather than
	        // carried over.
	        timeleft = updateInterval;
	        accum = 0.0f;
	        frames = 0;
	    }
	}
}
