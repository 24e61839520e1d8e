/*
 * Flips the active state of each listed object on the first activation only. After that, the
 * switch turns itself off, so later calls do nothing.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public GameObject[] m_gameObjectsToSwitch;
    
    private bool m_enabled = true;
    
	public void ActivateSwitch()
    {
        if (!m_enabled) return;

        Debug.Log("Switch activated");
	    
        for (int i = 0; i < m_gameObjectsToSwitch.Length; i++)
        {
            m_gameObjectsToSwitch[i].SetActive(!m_gameObjectsToSwitch[i].activeSelf);
        }

        m_enabled = false;
    }
}
