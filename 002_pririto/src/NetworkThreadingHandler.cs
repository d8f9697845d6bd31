/*
 * Runs one JSON request per game object across frames: Idle waits until a Request is assigned,
 * Running polls for completion, and Finished destroys the object and dequeues from the app's
 * request queue.
 */
using System;
using UnityEngine;
using pririto.net;

public class NetworkThreadingHandler : MonoBehaviour {
    private enum StateHandler {
        Idle,
        Running,
        Finished
    }

    public pririto.net.JsonRequest Request;
    private StateHandler currentState;
	private string loadedScene = String.Empty;

	private void Awake()
	{
		// Records the starting scene and keeps the object alive across scene loads, so a later
		// load can be compared against it.
		this.loadedScene = Application.loadedLevelName;
		DontDestroyOnLoad(this.gameObject);
	}
	
    private void Start() {
		this.currentState = StateHandler.Idle;
    }

	private void OnLevelWasLoaded()
	{
		// Only requests flagged destroy are dropped on a real scene change; they are cleaned up
		// and dequeued without their callback firing.
		if (this.Request != null && this.Request.destroy && this.loadedScene != Application.loadedLevelName)
		{
			this.Request.Cleanup();
			this.Request = null;
			App.ApiRequester.Dequeue();
			Destroy(gameObject);
		}
	}

    private void Update() {
        switch(this.currentState) {
            case StateHandler.Finished:
                this.Request = null;
                Destroy(this.gameObject);
			    App.ApiRequester.Dequeue();
                break;

            case StateHandler.Running:
                if (this.Request.completed == true) {
                    // Moving to Finished before firing the callback means teardown runs on the
                    // next frame's Update.
                    this.currentState = StateHandler.Finished;
                    this.Request.fireCallback();
                }

                break;

            case StateHandler.Idle:
                if (this.Request != null) {
                    this.currentState = StateHandler.Running;
                    this.Request.execute();
                }

                break;
        }
    }
}
