/*
 * Tests player-side pickups and input: the ammo box, the speed pickup, the weapon pickup, a
 * periodic damage zone and the mobile input controller. Player spawns a player whose inventory
 * slot 0 holds the given weapon with clip type AmmoClip, and returns its event handler; tests read
 * states and health through it. Box builds an ammo box at (1, 0, 0) with one visual group per
 * clip. The pickups are driven by OnTriggerEnter and OnTriggerExit messages sent with the player's
 * collider.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    static vp_FPPlayerEventHandler Player(string weapon = "Gun")
    {
        GameObject p = Spawn(PlayerPrefab(true));
        p.GetComponent<vp_SimpleInventory>().m_Inventory[0] = weapon;
        p.GetComponent<vp_SimpleInventory>().m_ClipTypes[0] = "AmmoClip";
        return p.GetComponent<vp_FPPlayerEventHandler>();
    }

    /// <summary>
    /// hideAt lists the clip counts at which a visual group is switched off. Box(3, 0, 0, 2, 1)
    /// hides group 2 when 2 clips remain and group 1 when 1 remains.
    /// </summary>
    static vp_Ammobox Box(int clips, float min = 0, float max = 0, params int[] hideAt)
    {
        GameObject go = Make("Ammobox", new Vector3(1, 0, 0));
        vp_Ammobox box = Add<vp_Ammobox>(go);
        box.clipCount = clips;
        box.minRechargeTime = min;
        box.maxRechargeTime = max;
        box.visualGroups = new GameObject[clips];
        for (int i = 0; i < clips; i++) box.visualGroups[i] = Make("Group" + i, parent: go.transform);
        box.disableVisualGroupAtClipsRemaining = hideAt;
        go.SetActive(true);
        return box;
    }

    /// <summary>
    /// A Gamelogic with no waves and the main menu turned off, so tests can call ResetGame to
    /// refill the ammo box.
    /// </summary>
    static Gamelogic Logic()
    {
        GameObject go = Make("GameLogic");
        Gamelogic logic = Add<Gamelogic>(go);
        logic.waves = new Wave[0];
        InGameGUI gui = Add<InGameGUI>(go);
        gui.showMainMenu = false;
        gui.skin = Skin();
        go.SetActive(true);
        Engine.Frame();
        return logic;
    }

    /// <summary>
    /// Press and release each get their own frame, so the key counts as a single tap.
    /// </summary>
    static void Tap(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame();
        Engine.Release(key);
        Engine.Frame();
    }

    [Fact]
    public void PressingFAtTheAmmoboxGivesAClipReloadsAnEmptyWeaponHidesGroupsAndResetRefills()
    {
        Gamelogic logic = Logic();
        vp_SimpleInventory inventory = Player().GetComponent<vp_SimpleInventory>();
        vp_Ammobox box = Box(3, 0, 0, 2, 1);
        Tap(KeyCode.F);
        Assert.Equal(2, box.clipsRemaining);
        // The weapon is empty, so the clip is loaded at once: ammo becomes 10 and no clip is kept.
        Assert.True(inventory.m_Clips[0] == 0 && inventory.m_Ammo[0] == 10);
        Assert.False(box.visualGroups[2].activeSelf);
        Assert.True(box.visualGroups[1].activeSelf);
        inventory.m_Ammo[0] = 0;
        Tap(KeyCode.F);
        Assert.Equal(1, box.clipsRemaining);
        Assert.True(inventory.m_Clips[0] == 0 && inventory.m_Ammo[0] == 10);
        Assert.False(box.visualGroups[1].activeSelf);
        // ResetGame refills the box to its clip count and shows all visual groups again.
        logic.ResetGame();
        Assert.Equal(3, box.clipsRemaining);
        Assert.True(box.visualGroups[1].activeSelf && box.visualGroups[2].activeSelf);
    }

    [Fact]
    public void AmmoboxRefusesEmptyBoxDeadPlayerOrNoWeaponAndReloadsOnlyAnEmptyMatchingWeapon()
    {
        vp_FPPlayerEventHandler player = Player();
        vp_SimpleInventory inventory = player.GetComponent<vp_SimpleInventory>();
        vp_Ammobox box = Box(1);
        // With 5 rounds left, the clip is stored instead of loaded; a second try on the now empty
        // box fails.
        inventory.m_Ammo[0] = 5;
        Assert.True(box.TryInteract(player));
        Assert.True(inventory.m_Clips[0] == 1 && inventory.m_Ammo[0] == 5);
        Assert.False(box.TryInteract(player));
        vp_Ammobox other = Box(3);
        inventory.m_Ammo[0] = 0;
        // With the clip type changed to Shells, the clip no longer matches the weapon. It is
        // stored, giving 2 clips, and the empty weapon stays empty.
        inventory.m_ClipTypes[0] = "Shells";
        Assert.True(other.TryInteract(player));
        Assert.True(inventory.m_Clips[0] == 2 && inventory.m_Ammo[0] == 0);
        // A player without a weapon and a dead player are both refused, and the box keeps its 2
        // clips.
        Assert.False(other.TryInteract(Player(null)));
        player.Dead.Start();
        Assert.False(other.TryInteract(player));
        Assert.Equal(2, other.clipsRemaining);
    }

    [Fact]
    public void AmmoboxRechargesBetweenMinAndMaxTime()
    {
        vp_FPPlayerEventHandler player = Player();
        // Recharge takes 1 to 2 seconds: after two takes, neither clip is back at 0.95 seconds and
        // both are back by 2.05.
        vp_Ammobox box = Box(3, 1, 2);
        box.TryInteract(player);
        box.TryInteract(player);
        Engine.Run(0.95f);
        Assert.Equal(1, box.clipsRemaining);
        Engine.Run(1.1f);
        Assert.Equal(3, box.clipsRemaining);
    }

    static vp_SpeedPickup Speed()
    {
        GameObject go = Make("Speed");
        vp_SpeedPickup pickup = Add<vp_SpeedPickup>(go);
        pickup.RespawnDuration = 3;
        // RespawnDuration of 3 seconds and a pickup sound 1 second long.
        pickup.PickupSound = new AudioClip { length = 1 };
        go.SetActive(true);
        return pickup;
    }

    [Fact]
    public void SpeedPickupGivesMegaSpeedForRespawnDurationAndGoesAfterItsSound()
    {
        vp_FPPlayerEventHandler player = Player();
        vp_SpeedPickup first = Speed(), second = Speed();
        Engine.Frame();
        first.SendMessage("OnTriggerEnter", ColliderOf(player.gameObject));
        Assert.Contains("MegaSpeed", player.States);
        Engine.Run(0.9f);
        Assert.True(first.gameObject.activeSelf);
        second.SendMessage("OnTriggerEnter", ColliderOf(player.gameObject));
        // A second pickup touched while MegaSpeed is active is not used up.
        Assert.False(second.m_Depleted);
        Engine.Run(0.2f);
        // The first pickup's object is hidden once its 1 second sound ends: still shown at 0.9
        // seconds, gone by 1.1.
        Assert.False(first.gameObject.activeSelf);
        // MegaSpeed lasts RespawnDuration: still on at 2.9 seconds and off by 3.1.
        Engine.Run(1.8f);
        Assert.Contains("MegaSpeed", player.States);
        Engine.Run(0.2f);
        Assert.DoesNotContain("MegaSpeed", player.States);
    }

    [Fact]
    public void WeaponPickupAddsSelectsAndLoadsTheWeaponButNotForTheDead()
    {
        vp_FPPlayerEventHandler player = Player(), dead = Player();
        dead.Dead.Start();
        GameObject go = Make("Rifle");
        vp_WeaponPickup pickup = Add<vp_WeaponPickup>(go);
        pickup.InventoryName = "Rifle";
        pickup.AmmoIncluded = 30;
        go.SetActive(true);
        go.SendMessage("OnTriggerEnter", ColliderOf(dead.gameObject));
        Assert.DoesNotContain("Rifle", dead.GetComponent<vp_SimpleInventory>().m_Inventory);
        go.SendMessage("OnTriggerEnter", ColliderOf(player.gameObject));
        vp_SimpleInventory inventory = player.GetComponent<vp_SimpleInventory>();
        Assert.Equal("Rifle", inventory.CurrentWeaponName);
        Assert.Equal(30, inventory.m_Ammo[1]);
    }

    [Fact]
    public void DamageZoneHurtsEachPeriodWhileThePlayerIsInside()
    {
        vp_FPPlayerEventHandler player = Player();
        GameObject go = Make("Zone");
        PeriodicalDamage zone = Add<PeriodicalDamage>(go);
        zone.damage = 0.2f;
        go.SetActive(true);
        go.SendMessage("OnTriggerEnter", ColliderOf(player.gameObject));
        GameObject crate = Make("Crate");
        go.SendMessage("OnTriggerEnter", ColliderOf(crate));
        // A crate entering and leaving must not change the zone's hold on the player.
        go.SendMessage("OnTriggerExit", ColliderOf(crate));
        Engine.Run(2.5f);
        Assert.Equal(0.4f, player.Health.Get(), 3);
        go.SendMessage("OnTriggerExit", ColliderOf(player.gameObject));
        Engine.Run(3);
        // Health is 0.4 after 2.5 seconds and still 0.4 three seconds after leaving, so damage
        // stops when the player exits.
        Assert.Equal(0.4f, player.Health.Get(), 3);
    }

    [Fact]
    public void MobileInputMovesInteractsAttacksAndTogglesZoom()
    {
        // hasMoved is static, so it is cleared both before and after the test so that it does not
        // carry over into others.
        TutorialFOG.hasMoved = false;
        vp_FPPlayerEventHandler player = Player();
        PlayerControllerMobile input = player.GetComponent<PlayerControllerMobile>();
        input.movementVector = new Vector2(0, 1);
        Engine.Frame();
        Assert.Equal(new Vector2(0, 1), player.InputMoveVector.Get());
        Assert.True(TutorialFOG.hasMoved);
        input.movementVector = Vector2.zero;
        // Keyboard axis input takes over once the touch movement vector is zero.
        Engine.SetAxis("Horizontal", -1);
        Engine.Press(KeyCode.F);
        Engine.PressButton("Fire1");
        Engine.PressButton("Fire2");
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(new Vector2(-1, 0), player.InputMoveVector.Get());
        Assert.True(player.Interact.Active && player.Attack.Active && player.Zoom.Active);
        Engine.Release(KeyCode.F);
        Engine.ReleaseButton("Fire1");
        Engine.ReleaseButton("Fire2");
        Engine.Frame();
        Assert.False(player.Interact.Active || player.Attack.Active);
        // Zoom toggles: releasing Fire2 keeps it on and the next press turns it off, while
        // Interact and Attack last only while held.
        Assert.True(player.Zoom.Active);
        Engine.PressButton("Fire2");
        Engine.Frame();
        Assert.False(player.Zoom.Active);
        TutorialFOG.hasMoved = false;
    }
}
