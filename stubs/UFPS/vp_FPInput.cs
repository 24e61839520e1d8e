// Stand-in for UFPS's vp_FPInput: turns the input each frame into requests to the player.
using UnityEngine;

/// <summary>
/// Only movement, interact, attack and zoom are read here. UFPS's vp_FPInput also handles looking,
/// running, jumping, crouching, reloading and weapon switching.
/// </summary>
public class vp_FPInput : MonoBehaviour
{
    public vp_FPPlayerEventHandler Player;
    public vp_SimpleInventory Inventory;
    public bool ForceCursor = false;

    protected virtual void Awake()
    {
        FindParts();
    }

    protected virtual void Start()
    {
        FindParts();
    }

    void FindParts()
    {
        if (Player == null)
            Player = GetComponent<vp_FPPlayerEventHandler>();
        if (Inventory == null)
            Inventory = GetComponent<vp_SimpleInventory>();
    }

    protected virtual void Update()
    {
        if (Player == null || Player.Pause.Get())
            return;
        InputMove();
        InputInteract();
        InputAttack();
        InputZoom();
    }

    protected virtual void InputMove()
    {
        Player.InputMoveVector.Set(new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")));
    }

    protected virtual void InputInteract()
    {
        if (Input.GetKey(KeyCode.F))
            Player.Interact.TryStart();
        else
            Player.Interact.TryStop();
    }

    protected virtual void InputAttack()
    {
        if (Input.GetButton("Fire1"))
            Player.Attack.TryStart();
        else
            Player.Attack.TryStop();
    }

    protected virtual void InputZoom()
    {
        if (Input.GetButton("Fire2"))
            Player.Zoom.TryStart();
        else
            Player.Zoom.TryStop();
    }

    public void EquipWeapon1() { EquipSlot(0); }
    public void EquipWeapon2() { EquipSlot(1); }
    public void EquipWeapon3() { EquipSlot(2); }

    void EquipSlot(int slot)
    {
        FindParts();
        if (Inventory != null && Player != null)
            Player.SetWeaponByName.Try(Inventory.m_Inventory[slot]);
    }
}
