// Stand-in for UFPS's vp_SimpleInventory: three weapon slots, the one in hand, ammo, clips and clip types.
using UnityEngine;

public class vp_SimpleInventory : MonoBehaviour
{
    public string[] m_Inventory = new string[3];
    public int m_CurrentInventorySlot = 0;
    public int[] m_Ammo = new int[3];
    public int[] m_Clips = new int[3];
    public string[] m_ClipTypes = new string[3];
    public int[] m_ClipSizes = new int[] { 10, 10, 10 };

    public string CurrentWeaponName
    {
        get
        {
            if (m_CurrentInventorySlot < 0 || m_CurrentInventorySlot >= m_Inventory.Length)
                return null;
            return m_Inventory[m_CurrentInventorySlot];
        }
    }

    // The ammo and clip type of the weapon in hand; 0 and null with none.
    public int CurrentWeaponAmmo
    {
        get { return string.IsNullOrEmpty(CurrentWeaponName) ? 0 : m_Ammo[m_CurrentInventorySlot]; }
    }

    public string CurrentWeaponClipType
    {
        get { return string.IsNullOrEmpty(CurrentWeaponName) ? null : m_ClipTypes[m_CurrentInventorySlot]; }
    }

    int SlotOf(string name)
    {
        if (string.IsNullOrEmpty(name))
            return -1;
        return System.Array.IndexOf(m_Inventory, name);
    }

    // A weapon already held is accepted without taking a second slot.
    public bool AddItem(string name, int amount)
    {
        if (string.IsNullOrEmpty(name))
            return false;
        if (SlotOf(name) >= 0)
            return true;
        for (int i = 0; i < m_Inventory.Length; i++)
        {
            if (string.IsNullOrEmpty(m_Inventory[i]))
            {
                m_Inventory[i] = name;
                m_Ammo[i] = 0;
                m_Clips[i] = 0;
                return true;
            }
        }
        return false;
    }

    public bool SetWeaponByName(string name)
    {
        int slot = SlotOf(name);
        if (slot < 0)
            return false;
        m_CurrentInventorySlot = slot;
        return true;
    }

    public bool AddAmmo(string name, int amount)
    {
        int slot = SlotOf(name);
        if (slot < 0)
            return false;
        m_Ammo[slot] += amount;
        return true;
    }

    public bool AddClipsToActiveWeapons()
    {
        if (string.IsNullOrEmpty(CurrentWeaponName))
            return false;
        m_Clips[m_CurrentInventorySlot]++;
        return true;
    }

    // Moves one of the weapon in hand's clips into it.
    public void Reload()
    {
        if (string.IsNullOrEmpty(CurrentWeaponName) || m_Clips[m_CurrentInventorySlot] <= 0)
            return;
        m_Clips[m_CurrentInventorySlot]--;
        m_Ammo[m_CurrentInventorySlot] += m_ClipSizes[m_CurrentInventorySlot];
    }
}
