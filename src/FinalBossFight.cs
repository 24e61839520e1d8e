/*
 * Runs a boss encounter as a per-frame state machine that starts once the start trigger fires. It
 * plays the opening cutscene with the player hidden and AI paused, then spawns the boss from the
 * prefab and hands it the Gamelogic. When the spawned object is gone, it plays the end cutscene.
 * The three public flags record progress, and Reset rewinds them and the cutscenes so the fight
 * can run again.
 */
using UnityEngine;

public class FinalBossFight : MonoBehaviour 
{
 	private Gamelogic gamelogic;

	public GameObject prefab;
	public Transform spawnPosition;
	public GameObject bossObject;
	public CutsceneTrigger startTrigger;
	public CutsceneHandler startCutscene;
	public CutsceneHandler endCutscene;
	public bool bossActivated;
	public bool bossDead;
	public bool endCutsceneFinished;

	private void Start()
	{
		gamelogic = (Gamelogic)FindObjectOfType(typeof(Gamelogic));
	}

	private void  Update ()
	{
		if(startTrigger.triggered)
		{
			if(!startCutscene.IsStarted())
			{
				gamelogic.player.SetActive(false);
				startCutscene.StartCutscene();
				gamelogic.PauseAllAI(true);
			}
			else if(startCutscene.IsFinished() && !bossActivated)
			{
				bossActivated = true;
				gamelogic.player.SetActive(true);
				gamelogic.PauseAllAI(false);
				bossObject = (GameObject)Instantiate(prefab,spawnPosition.position,spawnPosition.rotation);
				bossObject.SendMessage("SetGamelogic", gamelogic, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				// The boss counts as dead once its spawned object is destroyed, because Unity's ==
				// null is true for destroyed objects.
				if(bossActivated && !bossDead && bossObject == null)
				{
					bossDead = true;
					gamelogic.player.SetActive(false);
					gamelogic.PauseAllAI(true);
					endCutscene.StartCutscene();
				}
				if(endCutscene.IsFinished())
				{
					endCutsceneFinished = true;
				}
			}
		}
	}

	public bool  IsFinished (){	return endCutsceneFinished;}

	public void  Reset ()
	{
		startTrigger.Reset();
		startCutscene.Reset();
		endCutscene.Reset();
		bossActivated = false;
		bossDead = false;
		endCutsceneFinished = false;
		if(bossObject != null)
		{
			Destroy(bossObject);
		}
		bossObject = null;
	}

	public void PauseBoss(bool pause)
	{
		if(bossObject)
		{
			bossObject.SendMessage("PauseAI",pause,SendMessageOptions.DontRequireReceiver);
		}
	}
}
