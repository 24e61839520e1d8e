/*
 * Slides this object along its local z axis between closePosition and openPosition. Update notices
 * when doorState differs from its last seen value and starts a transition. Each frame it then
 * moves doorSpeed units per second toward the target. On reaching or passing the target it snaps
 * there and fires the callback given to ChangeState.
 */
using UnityEngine;

public class DoorHandler : MonoBehaviour {
	
	public DoorState doorState;
	
	public delegate void OnStateComplete();

	public enum DoorState
	{
		Close,
		Open
	}

	public float openPosition;
	public float closePosition;
	private float currentPosition;
	/// <summary>
	/// Defaults to Close, the first enum value, so a door whose doorState is also Close at start
	/// does not move until the state changes.
	/// </summary>
	private DoorState innerDoorState;	
		
	public float doorSpeed = 0.1f;
	// Use this for initialization
	void Awake () {
		currentPosition = transform.localPosition.z;
	}
	
	private bool inTransition;
	
	private OnStateComplete callback; 
	// Update is called once per frame
	void Update () {
	
		// Comparing against this copy catches changes made through ChangeState and also direct
		// writes to the public doorState field.
		if (innerDoorState != doorState)
		{
			innerDoorState = doorState;
			inTransition = true;
			
		}
		
		if (inTransition)
		{
			switch (doorState)
			{
			case DoorState.Close:
				if (closePosition < currentPosition)
				{
					// At doorSpeed 0.1 and 50 frames per second, each step is 0.002; a step that
					// overshoots is snapped back to the target by StateFinished on the next frame.
					currentPosition -= doorSpeed * Time.deltaTime;			
				}
				else
				{
					StateFinished(closePosition);
				}
				break;
			case DoorState.Open:
				if (openPosition > currentPosition)
				{
					currentPosition += doorSpeed * Time.deltaTime;
				}
				else
				{
					StateFinished(openPosition);
				}
				break;
			}
			
			// Only z is driven, so x and y keep whatever values they have.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, currentPosition);
			
		}
	}
	
	public void ChangeState(DoorState _state, OnStateComplete  _callback)	
	{
		doorState = _state;
		callback = _callback;
	}
	
	private void StateFinished(float finalStatePos)
	{
		currentPosition = finalStatePos;
		inTransition = false;
		if (callback != null)
		{
			OnStateComplete finished = callback;
			// Cleared before the call so each callback fires only once, and one set by it stays.
			callback = null;
			finished();
		}
		
	}
}
