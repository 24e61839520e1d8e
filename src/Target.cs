/*
 * Moves this object to a random point with x in [-4, 4] and y in [-5, 5], then raises MoveTarget
 * with the new position. Update and the coroutine share bIsMoving, so only one move runs at a
 * time, about every half second.
 */
using UnityEngine;
using System.Collections;


public class TargetMovedEvent : System.EventArgs{
	private Vector3 v3Position = Vector3.zero;

	public TargetMovedEvent(Vector3 _position){
		v3Position = _position;
	}

	public Vector3 V3Position{
		get{return v3Position;}
	}

}

public class Target : MonoBehaviour {
	private bool bIsMoving = true;

	// will create an event delegate type
	public delegate void TargetMovedEventHandler(object source, TargetMovedEvent e);
	// raised each time the target moves
	public event TargetMovedEventHandler MoveTarget;


	private void Update() {
		if (bIsMoving) {
			// Cleared first so later frames start no second coroutine until this one sets it back
			// after its wait.
			bIsMoving = false;
			StartCoroutine ("MoveToRandomPosition");
		}
	}

	IEnumerator MoveToRandomPosition() {
		float rx = Random.Range(-4f, 4f);
		float ry = Random.Range(-5f, 5f);
		transform.position = new Vector3 (rx, ry, 0f);
		// actually invoke the event
		if (MoveTarget != null) {
			MoveTarget (this, new TargetMovedEvent (transform.position));
		}
		yield return new WaitForSeconds (0.5f);
		bIsMoving = true;
	}
}
