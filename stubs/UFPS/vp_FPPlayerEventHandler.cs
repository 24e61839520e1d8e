// Stand-in for UFPS's vp_FPPlayerEventHandler: the player's values, activities and requests.
using System.Collections.Generic;
using UnityEngine;

public class vp_FPPlayerEventHandler : MonoBehaviour
{
    public vp_Value<float> Health = new vp_Value<float>();
    public vp_Value<bool> Pause = new vp_Value<bool>();
    public vp_Value<Vector2> InputMoveVector = new vp_Value<Vector2>();
    public vp_Value<string> CurrentWeaponName = new vp_Value<string>();
    public vp_Value<int> CurrentWeaponAmmoCount = new vp_Value<int>();
    public vp_Value<string> CurrentWeaponClipType = new vp_Value<string>();

    public vp_Activity Dead = new vp_Activity();
    public vp_Activity Interact = new vp_Activity();
    public vp_Activity Attack = new vp_Activity();
    public vp_Activity Zoom = new vp_Activity();
    public vp_Activity Reload = new vp_Activity();

    public vp_Attempt AddItem = new vp_Attempt();
    public vp_Attempt AddAmmo = new vp_Attempt();
    public vp_Attempt SetWeaponByName = new vp_Attempt();
    public vp_Attempt AddClipsToActiveWeapons = new vp_Attempt();

    public vp_Message<float> GroundStomp = new vp_Message<float>();

    // The names of the enabled states, e.g. "MegaSpeed".
    public HashSet<string> States = new HashSet<string>();

    // Looked up on each use, so the order the components were added in does not matter.
    vp_DamageHandler DamageHandler { get { return GetComponent<vp_DamageHandler>(); } }
    vp_SimpleInventory Inventory { get { return GetComponent<vp_SimpleInventory>(); } }

    /// <summary>
    /// UFPS's event handler binds each of these events by reflection to methods named after it,
    /// such as OnValue_Health, on its registered components. This stub wires them here by hand
    /// instead.
    /// </summary>
    protected virtual void Awake()
    {
        Health.Get = delegate() { return DamageHandler != null ? DamageHandler.m_CurrentHealth : 0f; };
        Health.Set = delegate(float value) { if (DamageHandler != null) DamageHandler.m_CurrentHealth = value; };

        // Pausing stops game time.
        Pause.Get = delegate() { return Time.timeScale == 0f; };
        Pause.Set = delegate(bool paused) { Time.timeScale = paused ? 0f : 1f; };

        CurrentWeaponName.Get = delegate() { return Inventory != null ? Inventory.CurrentWeaponName : null; };
        CurrentWeaponAmmoCount.Get = delegate() { return Inventory != null ? Inventory.CurrentWeaponAmmo : 0; };
        CurrentWeaponClipType.Get = delegate() { return Inventory != null ? Inventory.CurrentWeaponClipType : null; };
        // A reload moves a clip into the weapon and is over.
        Reload.OnStart = delegate() { if (Inventory != null) Inventory.Reload(); Reload.Stop(); };
        AddItem.Handler = delegate(object[] a)
        {
            return Inventory != null && Inventory.AddItem((string)a[0], a.Length > 1 ? System.Convert.ToInt32(a[1]) : 1);
        };
        AddAmmo.Handler = delegate(object[] a)
        {
            return Inventory != null && Inventory.AddAmmo((string)a[0], a.Length > 1 ? System.Convert.ToInt32(a[1]) : 0);
        };
        SetWeaponByName.Handler = delegate(object[] a) { return Inventory != null && Inventory.SetWeaponByName((string)a[0]); };
        AddClipsToActiveWeapons.Handler = delegate(object[] a) { return Inventory != null && Inventory.AddClipsToActiveWeapons(); };

        Interact.OnStart = InteractWithNearest;
    }

    /// <summary>
    /// Only the state's name is recorded, and recursive and includeDisabled are ignored. UFPS's
    /// SetState enables the state's preset on the component and, when asked, on its children.
    /// </summary>
    public void SetState(string state, bool enabled, bool recursive, bool includeDisabled)
    {
        if (enabled)
            States.Add(state);
        else
            States.Remove(state);
    }

    // Stands in for UFPS's look-at ray: the nearest active interactable within 2 units.
    void InteractWithNearest()
    {
        vp_Interactable nearest = null;
        float best = 2f;
        foreach (vp_Interactable i in FindObjectsOfType<vp_Interactable>())
        {
            float d = Vector3.Distance(i.transform.position, transform.position);
            if (i.enabled && d <= best)
            {
                nearest = i;
                best = d;
            }
        }
        if (nearest != null)
            nearest.TryInteract(this);
    }
}
