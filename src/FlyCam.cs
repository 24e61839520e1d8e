/*
 * Flies the object forward at moveSpeed while slerping its rotation toward the current waypoint
 * from WaypointCam's static list, moving on to the next once it comes within magnitudeMax.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {
	int currentWaypoint=0;
	public float rotateSpeed=1;
	public float moveSpeed=10;
	public float magnitudeMax=10;

    // Update is called once per frame
    void Update() {
		if(WaypointCam.waypoints.Length > 0){
			
		Vector3 relativePos=transform.InverseTransformPoint(WaypointCam.waypoints[currentWaypoint].position);
		Vector3 waypointPosition=WaypointCam.waypoints[currentWaypoint].position;
		
		Quaternion targetRotation=Quaternion.LookRotation(waypointPosition -transform.position);
		transform.rotation=Quaternion.Slerp(transform.rotation,targetRotation,Time.deltaTime *rotateSpeed);
			
		Vector3 fwd=transform.TransformDirection(Vector3.forward);
        transform.position +=fwd*moveSpeed*Time.deltaTime;
			
			if(relativePos.magnitude<magnitudeMax){
				currentWaypoint++;
				// With four waypoints, index 3 advances to 4 and wraps back to 0, looping forever.
				if(currentWaypoint >= WaypointCam.waypoints.Length){
					currentWaypoint=0;
				}
			}
		}
    }
}
