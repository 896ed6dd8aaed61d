using System.Collections;
using UnityEngine;

/// <summary>
/// Game state kept across scene loads: score, kills, level, health, the key, ammo per WeaponType
/// and rage. Ammo arrays are indexed by WeaponType; the knife always holds 1 and is never spent.
/// </summary>
public class GameController : Singleton<GameController>
{
    [Header("Player")]
    public int playerHealth = 100;
    public int maxHealth = 100;
    public bool playerDead;
    public bool playerHasKey;

    [Header("Progress")]
    public int playerScore;
    public int kills;
    public int level;
    public float speedMod;

    [Header("Ammo")]
    public int[] startingAmmo = { 1, 50, 0, 0, 0, 0, 0 };
    public int[] maxAmmo = { 1, 200, 50, 300, 30, 20, 20 };
    public int[] ammo;
    public WeaponType heldWeapon = WeaponType.knife;
    public AudioSource weaponClickSound;

    [Header("Rage")]
    public int rage;
    public int rageKills = 10;
    public float rageTime = 10f;
    public bool rageOn;

    private GameObject player;

    protected override void Awake()
    {
        base.Awake();
        ResetGameController();
    }

    public GameObject GetPlayer()
    {
        // The player object is replaced on every scene load, so a missing one is found again.
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        return player;
    }

    public void FindAllWeapons()
    {
        foreach (Weapon weapon in GetPlayer().GetComponentsInChildren<Weapon>(true))
        {
            weapon.gameObject.SetActive(weapon.weaponType == heldWeapon);
        }
    }

    public void RemoveHealth(int amount)
    {
        playerHealth -= amount;
        if (playerHealth <= 0)
        {
            playerHealth = 0;
            playerDead = true;
        }
    }

    public int GetAmmo(WeaponType weaponType)
    {
        return ammo[(int)weaponType];
    }

    public int GetMaxAmmo(WeaponType weaponType)
    {
        return maxAmmo[(int)weaponType];
    }

    public bool WeaponAmmoFull(WeaponType weaponType)
    {
        return GetAmmo(weaponType) >= GetMaxAmmo(weaponType);
    }

    /// <summary>
    /// Adds ammo up to the maximum; a weapon pickup also hands over that weapon as the held one.
    /// </summary>
    public void AddAmmo(WeaponType weaponType, int amount, bool weaponPickup)
    {
        ammo[(int)weaponType] = Mathf.Min(GetAmmo(weaponType) + amount, GetMaxAmmo(weaponType));
        if (weaponPickup)
        {
            heldWeapon = weaponType;
            FindAllWeapons();
        }
    }

    public void RemoveAmmo(WeaponType weaponType, int amount)
    {
        if (weaponType != WeaponType.knife)
        {
            ammo[(int)weaponType] = Mathf.Max(GetAmmo(weaponType) - amount, 0);
        }
    }

    /// <summary>
    /// Each kill fills the meter; a full meter turns rage on for rageTime seconds.
    /// </summary>
    public void AddRage(bool kill)
    {
        if (kill && !rageOn)
        {
            rage++;
            if (rage >= rageKills)
            {
                StartCoroutine(Rage());
            }
        }
    }

    IEnumerator Rage()
    {
        rageOn = true;
        rage = 0;
        // Clearing rageOn elsewhere, as a level change does, ends it early.
        for (float end = Time.time + rageTime; rageOn && Time.time < end;)
        {
            yield return null;
        }
        rageOn = false;
    }

    public void ResetGameController()
    {
        playerHealth = maxHealth;
        playerDead = false;
        playerHasKey = false;
        playerScore = 0;
        kills = 0;
        level = 0;
        rage = 0;
        rageOn = false;
        ammo = (int[])startingAmmo.Clone();
        heldWeapon = WeaponType.knife;
    }
}
