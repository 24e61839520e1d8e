using UnityEngine;

public class Follower : MonoBehaviour {
	public enum CellState {
		Follow,
		Flee,
		Arrive
	}
	public CellState state;

	public Target target;
	private Vector3 _v3TargetPosition = new Vector3(0.0f, 0.0f, 0.0f);

	public Vector3 desiredVelocity;
	public Vector3 velocity;
	public Vector3 steering;

	public float maxSteeringForce;
	public float maxVelocity;
	public float maxSpeed;
	public float mass;
	public float slowingRadius;

	/// <summary>
	/// target must be assigned before Start, or the subscription throws. Until the first event
	/// arrives, the target position stays at the origin.
	/// </summary>
	void Start () {
		// handle an event that is broadcast by target
		target.MoveTarget += new Target.TargetMovedEventHandler (target_TargetMoved);
	}

	void OnDestroy () {
		if (target) target.MoveTarget -= new Target.TargetMovedEventHandler (target_TargetMoved);
	}

	private void FixedUpdate() {
		// basic switch on the states
		switch(state) {
		case Follower.CellState.Flee:
			Flee();
			break;
		case Follower.CellState.Follow:
			Follow();
			break;
		case Follower.CellState.Arrive:
			Arrive();
			break;
		default:
			Follow();
			break;
		}

		// velocity is added unscaled each physics step, so it is a displacement per fixed step,
		// not per second.
		transform.position += velocity;
	}

	private void target_TargetMoved(object sender, TargetMovedEvent e){
		Debug.Log ("target moved");
		// update target position to the new position from Target script
		targetPosition = e.V3Position;
	}

	/// <summary>
	/// distance is squared and also scales the desired speed. With slowingRadius 4 and a squared
	/// distance of 1, desired speed is a quarter of maxVelocity, so the agent slows as it closes
	/// in.
	/// </summary>
	private void Arrive() {
		// get the distance between this gameobject and the target
		float distance = (transform.position - targetPosition).sqrMagnitude;
		// add steering force to desired velocity taking into account the distance from target
		desiredVelocity = (targetPosition - transform.position).normalized * maxVelocity * distance / slowingRadius;
		//calculate steering based on current velocity and required velocity
		steering = desiredVelocity - velocity;
		// clamp steering power
		steering = Vector3.ClampMagnitude (steering, maxSteeringForce);
		// scale the steering by the mass of this object
		steering = steering / mass;
		// clamp the velocity vector to be within a specified speed (max speed)
		velocity = Vector3.ClampMagnitude (velocity + steering, maxSpeed);
		// if the distance between this gameobject and the target is
		// greater than the slowing radius, go back to the 'follow' state
		if (distance > slowingRadius) {
			state = Follower.CellState.Follow;
		} 
	}
	
	private void Follow() {
		desiredVelocity = (targetPosition - transform.position).normalized * maxVelocity;
		steering = desiredVelocity - velocity;
		steering = Vector3.ClampMagnitude (steering, maxSteeringForce);
		// mass must be non-zero. With maxSteeringForce 0.2 and mass 2, velocity changes by at most
		// 0.1 per step.
		steering = steering / mass;
		velocity = Vector3.ClampMagnitude (velocity + steering, maxSpeed);
		// Same squared-distance threshold that Arrive leaves by, so the two states switch at one
		// boundary.
		if ((transform.position - targetPosition).sqrMagnitude <= slowingRadius) {
			state = Follower.CellState.Arrive;
		}
	}
	
	private void Flee() {
		// Flee never changes state on its own.
		desiredVelocity = (transform.position - targetPosition).normalized * maxVelocity;
		steering = desiredVelocity - velocity;
		steering = Vector3.ClampMagnitude (steering, maxSteeringForce);
		steering = steering / mass;
		velocity = Vector3.ClampMagnitude (velocity + steering, maxSpeed);
	}

	// target position property
	private Vector3 targetPosition {
		get {
			return _v3TargetPosition;
		}
		set {
			_v3TargetPosition = value;
		}
	}
}
