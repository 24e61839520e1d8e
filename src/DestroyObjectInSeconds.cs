/*
 * Destroys its GameObject the given number of seconds after it starts.
 */
using UnityEngine;

public class DestroyObjectInSeconds : MonoBehaviour {

	public float time = 3f;
	
	void Start ()
	{
		Destroy(gameObject,time);
	}
}
