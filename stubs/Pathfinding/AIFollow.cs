// Stand-in for A* Pathfinding's AIFollow: walks straight at its target (no navmesh, no path search).
using UnityEngine;

public class AIFollow : MonoBehaviour
{
	public Transform target;
	public float speed = 3f;
	public bool canSearch = true;
	public bool canMove = true;

	bool stopped;

	// Restarts on the current target; the engine also calls it before the first Update.
	public void Start () { stopped = false; }

	public bool HasPath () { return canSearch && target != null; }

	public void Stop () { stopped = true; }

	public void Resume () { stopped = false; }

	// Drops the way to the target: stays still until Resume or Start.
	public void Reset () { stopped = true; }

	void Update ()
	{
		if (!canMove || stopped || target == null) return;
		Vector3 d = target.position - transform.position;
		float step = speed * Time.deltaTime;
		transform.position = d.magnitude <= step ? target.position : transform.position + d.normalized * step;
	}
}
