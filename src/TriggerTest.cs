using UnityEngine;

public class TriggerTest : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	  /// <summary>
	  /// Unity calls this when a 2D collider enters this trigger; only the event is logged.
	  /// </summary>
	  void OnTriggerEnter2D() {
    Debug.Log("ENTER");
  }

 void OnCollisionEnter2D(Collision2D coll) {
    Debug.Log("COLISION");
  }
}
