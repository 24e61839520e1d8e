/*
 * Publishes the transforms under this object as a static waypoint array, filled in Awake and
 * refreshed on each gizmo draw, and marks each one.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
	
    public static Transform[] waypoints;
	public Color WaypointsColor = new Color(1.0f,0.0f,0.0f,1.0f);
	public bool draw = true;

	private void Awake() {
		// The array also includes this object's own transform, so it is a waypoint too.
		waypoints = gameObject.GetComponentsInChildren<Transform>();
	}
	
	void OnDrawGizmos() {
        if (draw)
        {
			waypoints = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform position in waypoints)
            {
                Gizmos.color = WaypointsColor;
                Gizmos.DrawSphere(position.position, 1);

                Gizmos.color = WaypointsColor;
                Gizmos.DrawWireSphere(position.position, 6);
            }
        }
    }
}
