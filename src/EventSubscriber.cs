/*
 * Logs the file name and folders of each MoveFile event from the assigned publisher, subscribing
 * in Start and unsubscribing when K is pressed.
 */
using UnityEngine;

public class EventSubscriber : MonoBehaviour {

    public EventsScript eventPublisher;
	// Use this for initialization
	private void Start () {
        eventPublisher.MoveFile +=
            new EventsScript.MoveFileEventHandler(fileMover_MoveFile);
	}

    private void fileMover_MoveFile(object sender, MoveFileEventArgs e) {
        Debug.Log("Event arguments");
        Debug.Log(e.FileName + " - " + e.DestinationFolder + " - " + e.SourceFolder);
    }
	
	// Update is called once per frame
	private void Update () {
        //Scoatem subscriberul la eveniment
        if (Input.GetKeyDown(KeyCode.K)) {
            // A fresh delegate with the same target and method detaches the Start subscription;
            // later presses remove nothing.
            eventPublisher.MoveFile -=
                new EventsScript.MoveFileEventHandler(fileMover_MoveFile);

            Debug.Log("event removed");
        }
	}
}
