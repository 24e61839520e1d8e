/*
 * Handles the move to the next level. OpenDoor, called on a win, opens the entrance door, pauses
 * every zombie AI and shows a camera for transitionTime before resuming the AI. When the player
 * enters the trigger, the door closes at speed 4. Its callback records the highest reached level
 * in "LastLevel", saves weapons and health to PlayerPrefs, and shows the HUD's level-passed panel.
 */
using UnityEngine;
using System.Collections;

public class LevelChanger : MonoBehaviour
{
    public DoorHandler entranceDoor;
    public DoorHandler exitDoor;

    public float transitionTime;

    public Camera camera;

    private int levelID;

    public void OpenDoor()
    {
        // The open state guards against repeats, so repeated win reports run the camera sequence
        // only once.
        if (entranceDoor.doorState != DoorHandler.DoorState.Open)
        {
            //Turn on camera
            PauseAllAI(true);
            entranceDoor.doorState = DoorHandler.DoorState.Open;
            camera.gameObject.SetActive(true);
            StartCoroutine(TurnOffCamera());
        }
    }

    private void PauseAllAI(bool pause)
    {
        SimpleZombieAI[] zombieAI = GameObject.FindObjectsOfType<SimpleZombieAI>();
        for (int i = 0; i < zombieAI.Length; i++)
        {
            zombieAI[i].PauseAI(pause);
        }
    }

    IEnumerator TurnOffCamera()
    {
        yield return new WaitForSeconds(transitionTime);
        PauseAllAI(false);
        camera.gameObject.SetActive(false);
    }
    
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            entranceDoor.doorSpeed = 4.0f;
            entranceDoor.ChangeState(DoorHandler.DoorState.Close, OnDoorClosed);
        }
    }

    private void OnDoorClosed()
    {
        //Change level
        levelID = Application.loadedLevel + 1;
        
        int lastLevel = PlayerPrefs.GetInt("LastLevel", 0);
        // Progress never goes down: from build index 2, the next level is 3, but a stored
        // LastLevel of 5 stays 5.
        levelID = levelID < lastLevel ? lastLevel : levelID;

        Debug.Log("LevelID" + levelID);
        PlayerPrefs.SetInt("LastLevel", levelID);
        SavePlayerData();
        
        //Display level passed UI panel
        HUDManager hudManager = (HUDManager)FindObjectOfType(typeof(HUDManager));
        hudManager.LevelPassed();
    }

    private void LoadLevel()
    {
        Application.LoadLevel(levelID);
    }
    

    /// <summary>
    /// Writes the keys that GameLogicMobile.LoadPlayerData reads. It assumes the inventory has at
    /// least three slots.
    /// </summary>
    private void SavePlayerData()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        vp_FPPlayerEventHandler _playerEventHandler = player.GetComponent<vp_FPPlayerEventHandler>();
        vp_SimpleInventory _playerInventory = player.GetComponent<vp_SimpleInventory>();

        for (int i = 0; i < 3; i++)
        {
            // Empty slots are not written, so a name saved earlier under that index is kept.
            if(!string.IsNullOrEmpty(_playerInventory.m_Inventory[i]))
                PlayerPrefs.SetString("weapon" + i, _playerInventory.m_Inventory[i]);
        }

        PlayerPrefs.SetString("currentWeapon", _playerEventHandler.CurrentWeaponName.Get());
        PlayerPrefs.SetInt("currentWeaponID", _playerInventory.m_CurrentInventorySlot);

        PlayerPrefs.SetFloat("health", _playerEventHandler.Health.Get());
    }
}
