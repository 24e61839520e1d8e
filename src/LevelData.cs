/*
 * Holds a level's objective text, score and kill counts.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
    // Level properties
    public string m_levelObjectiveMessage;
    public int m_totalZombies;

    public int m_zombiesToKill;

    public int m_score;
    public int m_zombiesKilled;

    // Check if player has completed the level
    private bool m_checkWin = false;
    public bool CheckWin
    {
        get
        {
            // The level counts as won once kills reach the target, so a target of 0 counts as won
            // at once.
            if (m_zombiesKilled >= m_zombiesToKill)
                m_checkWin = true;
            else
                m_checkWin = false;

            return m_checkWin;
        }
    }

    public void AddScore(int _score)
    {
        m_score += _score;
    }

    public void RemoveEnemy ()
    {
        // Kills stop counting at the target, so the count never exceeds it.
        if(m_zombiesKilled < m_zombiesToKill)
            m_zombiesKilled++;
    }
}
