/*
 * Enables each zombie in zombieReferences the first time the player comes within range. isAlive,
 * sized in Start, marks those already enabled so they are activated once. Nothing here disables
 * them again.
 */
using UnityEngine;

public class ZombieSpawner : MonoBehaviour {
	
	public Transform playerTransform;
	public float zombieActivityRange;
    public AIFollow[] zombieReferences;
	
	private bool[] isAlive;
	
	// Use this for initialization
	void Start () {
		
		isAlive = new bool[zombieReferences.Length];
		// Runs the check at once so zombies already in range are enabled without waiting a frame.
		if (playerTransform != null) CheckZombiesState();
	
	}
	
	// Update is called once per frame
	void Update () {
		if (playerTransform != null)
		{
			CheckZombiesState();
		}
	}
	
	private void CheckZombiesState()
	{
		for (int i = 0; i < zombieReferences.Length; i++)
		{
			if (PlayerInRange(zombieReferences[i].transform.position) && !isAlive[i])
			{
				zombieReferences[i].gameObject.SetActive(true);
                zombieReferences[i].Start();
				isAlive[i] = true;					
			}
		}
			
	}
	
	bool PlayerInRange(Vector3 currentPosition)
	{
		// zombieActivityRange is compared with squared distance, so it is a squared radius: 100
		// means 10 units, which is why the gizmo draws its square root.
		if ((playerTransform.position - currentPosition).sqrMagnitude < zombieActivityRange)
		{
			return true;
		}
		
		return false;
	}
	
	void OnDrawGizmos()
	{
		for (int i =0 ; i < zombieReferences.Length; i++)
		{
			Gizmos.DrawWireSphere(zombieReferences[i].transform.position, Mathf.Sqrt(zombieActivityRange));
		}
	}
}
