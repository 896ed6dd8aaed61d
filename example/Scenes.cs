/*
 * Each scene is assembled in code. Obj makes and places a named object, while Panel and Field make
 * a child named after a script's public field and store it there by reflection; the name must
 * match that field exactly. Prefab objects are flagged isPrefab and handed to scripts as
 * templates. Clip makes mono 44.1 kHz clips whose length in seconds sets timing: Clip("pickup",
 * 0.5f) holds 22050 samples, and a taken pickup is destroyed that long after its sound starts.
 * Only scene 2 builds a live GameController; the menu keeps one as a prefab, and later levels use
 * one kept from an earlier load or Singleton's fallback.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds the scene of each build index from the game's own classes: 0 main menu, 2 endless level,
/// 3 endless finale, 4 to 11 campaign levels (one level builder serves 2 to 11), 12 epilogue. Any
/// other index loads empty. Objects are named after the fields that hold them.
/// </summary>
public static class Scenes
{
    public static void Build(int index)
    {
        // The checks run in order, so index 3 goes to the HUD-only finale before the 2-to-11 range
        // could send it to Level.
        if (index == 0) Menu();
        else if (index == 3) Hud(false);
        else if (index == 12) Epilogue();
        else if (index >= 2 && index <= 11) Level(index);
    }

    static void Menu()
    {
        // The menu and the epilogue each add an EventSystem; Level and Hud add none.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var menu = new GameObject("Menu").AddComponent<MainMenuScript>();
        // Panel makes mainMenuPanel first, and highScoreText becomes its child.
        Field<Text>(menu, "highScoreText", Panel(menu, "mainMenuPanel", menu.gameObject));
        // These panels start hidden, leaving only the main panel visible.
        foreach (string panel in new[] { "controlsPanel", "creditsPanel", "LevelPanel", "introPanel", "settingsMenuPanel" })
            Panel(menu, panel, menu.gameObject).SetActive(false);
        // menu.introPanel is read here, so the loop above must already have set it.
        Field<ScrollRect>(menu, "scrollRect", menu.introPanel);
        Settings(menu, menu.settingsMenuPanel);
        menu.gameControllerPrefab = GameControllerObject();
        menu.gameControllerPrefab.isPrefab = true;
        // After the menu, whose Start writes the default settings that this one reads.
        new GameObject("DiscordHandler").AddComponent<DiscordHandler>();
    }

    static void Epilogue()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var epilogue = new GameObject("Epilogue").AddComponent<EpilogueScript>();
        // A normalized position of (0, 1) puts the scroll view at its top.
        Field<ScrollRect>(epilogue, "scrollRect", epilogue.gameObject).normalizedPosition = new Vector2(0, 1);
    }

    static GameObject GameControllerObject()
    {
        // Named and tagged GameController, the same way Singleton's fallback names and tags a
        // controller it creates.
        var go = new GameObject("GameController") { tag = "GameController" };
        go.AddComponent<GameController>().weaponClickSound = Sound(go, Clip("click", 0.2f));
        return go;
    }

    /// <summary>The HUD with the pause, settings and death screens.</summary>
    static void Hud(bool campaign)
    {
        // HudScript and PauseMenu sit on this one object, and every panel is its child.
        var hud = new GameObject("HUD");
        Panel(hud.AddComponent<HudScript>(), "loadingPanel", hud);
        var pause = hud.AddComponent<PauseMenu>();
        pause.campaignHud = campaign;
        foreach (string panel in new[] { "hudPanel", "pauseMenuPanel", "controlsPanel" })
            Panel(pause, panel, hud);
        // The player's HUD: a campaign level starts with it hidden, and its PlayerWeaponFinder shows it.
        pause.hudPanel.tag = "PlayerHUD";
        // Endless levels and the finale show the HUD from the start.
        pause.hudPanel.SetActive(!campaign);
        GameObject deathScreen = Panel(pause, "deathScreen", hud);
        foreach (string text in new[] { "deathScore", "deathKills", "deathLevels" })
            Field<Text>(pause, text, deathScreen);
        // The pause menu gets the same settings controls as the main menu.
        Settings(pause, Panel(pause, "settingsMenuPanel", hud));
    }

    /// <summary>
    /// Settings works on any script by reflection, so both MainMenuScript and PauseMenu must
    /// declare every field named here, including masterMixer.
    /// </summary>
    static void Settings(MonoBehaviour menu, GameObject panel)
    {
        foreach (string text in new[] { "musicVolumeText", "soundVolumeText", "fovText", "sensitivityText" })
            Field<Text>(menu, text, panel);
        Slider(menu, "musicVolumeSlider", panel, 0.0001f, 1);
        Slider(menu, "soundVolumeSlider", panel, 0.0001f, 1);
        Slider(menu, "fovSlider", panel, 60, 120);
        Slider(menu, "sensitivitySlider", panel, 1, 100);
        Field<Toggle>(menu, "headbobToggle", panel);
        Field<Toggle>(menu, "invertMouseToggle", panel);
        menu.GetType().GetField("masterMixer").SetValue(menu, new AudioMixer { name = "Master" });
    }

    static void Level(int index)
    {
        // Index 2 is the endless level; 4 to 11 are campaign levels.
        bool campaign = index >= 4;
        // A mask with only the Default layer's bit set, shared by every ground check below.
        int ground = LayerMask.GetMask("Default");
        new GameObject("Sky").AddComponent<SkyboxRotator>();
        RenderSettings.skybox = new Material { name = "Skybox" };
        new GameObject("Stats").AddComponent<CalculateScripts>();
        // Campaign levels build no controller here and use the one that survives scene loads.
        if (index == 2) GameControllerObject();
        // A box 1 high centred at y -0.5 puts the ground's top surface at y 0.
        Box(Obj("Ground", null, 0, -0.5f, 0), new Vector3(200, 1, 200));

        // Prefabs, kept out of the scene.
        GameObject explosion = Prefab("Explosion");
        Box(explosion, Vector3.one).isTrigger = true;
        // Unlike Sound's default, this plays on awake, so every copy of the explosion sounds as it
        // appears.
        Sound(explosion, Clip("boom", 1)).playOnAwake = true;
        var blast = explosion.AddComponent<ExplosionScript>();
        blast.explosionDamage = 40;
        blast.explosionSphere = Obj("Sphere", explosion.transform);
        GameObject bullet = Projectile("Bullet", ProjectileType.bullet, 10, null);
        var holes = bullet.AddComponent<BulletHoleCreator>();
        holes.bulletHole = Prefab("BulletHole");
        holes.layerMask = ground;
        GameObject piercing = Projectile("PiercingBullet", ProjectileType.bullet, 30, null);
        piercing.GetComponent<ProjectileScript>().canPierce = true;
        // Rockets and grenades deal no direct damage; their harm comes from the explosion prefab
        // they carry.
        GameObject rocket = Projectile("Rocket", ProjectileType.rocket, 0, explosion);
        GameObject grenade = Projectile("Grenade", ProjectileType.grenade, 0, explosion);
        // Unlike the other projectiles, the grenade's box is solid rather than a trigger.
        grenade.GetComponent<Collider>().isTrigger = false;
        GameObject enemyShot = Projectile("EnemyShot", ProjectileType.enemy, 10, null);
        // The enemy shot leaves the PlayerProjectile layer that Projectile gave it for layer 0.
        enemyShot.layer = 0;
        GameObject score = Prefab("FloatingScore");
        var floating = score.AddComponent<FloatScoreText>();
        floating.textMesh = score.AddComponent<TextMeshPro>();
        floating.movement = new Vector3(0, 0.02f, 0);
        GameObject blood = Prefab("BloodSplat");
        blood.AddComponent<DecalScript>().groundLayer = ground;
        GameObject gibs = Prefab("Gibs");
        GameObject drop = Pickup("HealthDrop", 0, 0);
        drop.AddComponent<HealthPickup>();
        // The flag is set after Pickup built the object, keeping it out of play as the template
        // for enemy drops.
        drop.isPrefab = true;

        // The player, its camera, one weapon of each type (the knife held) and a pickup for each gun.
        GameObject player = Obj("Player", null, 0, 0.9f, 0);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        // A controller 1.8 high, centred at y 0.9, rests exactly on the ground at y 0.
        player.AddComponent<CharacterController>().height = 1.8f;
        var move = player.AddComponent<FPSMovement>();
        move.speedNormal = 10;
        move.deceleration = 0.5f;
        move.jumpSpeed = 20;
        move.crouchSpeed = 4;
        move.gravity = 50;
        move.bhopMultiplier = 1;
        move.upDownRange = 80;
        move.ignoreLayer = move.crouchLayerMask = ground;
        move.AudioSource = Sound(player, null);
        move.LandingAudioSource = Sound(player, null);
        move.slideAudioSource = Sound(player, Clip("slide", 1));
        move.FootstepSounds = new[] { Clip("step1", 0.4f), Clip("step2", 0.4f) };
        move.JumpSound = Clip("jump", 0.3f);
        move.LandSound = Clip("land", 0.3f);
        player.AddComponent<CameraFovLoader>();
        // The camera sits 0.8 above the player's centre, at y 1.7 in the world.
        GameObject camera = Obj("MainCamera", player.transform, 0, 0.8f, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Obj("WeaponCamera", camera.transform).AddComponent<Camera>();
        foreach (WeaponType type in Enum.GetValues<WeaponType>())
        {
            var weapon = Obj(type.ToString(), camera.transform, 0.3f, -0.3f, 0.5f).AddComponent<Weapon>();
            weapon.weaponType = type;
            // Rocketlauncher fires rockets, grenadelauncher grenades and sniper piercing bullets;
            // every other type, the knife included, fires plain bullets.
            weapon.projectile = type == WeaponType.rocketlauncher ? rocket : type == WeaponType.grenadelauncher ? grenade : type == WeaponType.sniper ? piercing : bullet;
            weapon.projectileSpawn = Obj("Spawn", weapon.transform, 0, 0, 0.5f).transform;
            Obj("Pivot", weapon.transform);
            weapon.firerate = 4;
            weapon.projectileSpeed = 40;
            weapon.spreadFactor = 0.05f;
            weapon.audioSource = Sound(weapon.gameObject, null);
            weapon.firingSound = Clip("shot", 0.3f);
            weapon.muzzleFlash = weapon.gameObject.AddComponent<ParticleSystem>();
            weapon.meleeLayermask = LayerMask.GetMask("Default", "Enemy");
            weapon.meleeDamage = 25;
            weapon.meleeHit = Clip("hit", 0.2f);
            weapon.meleeHitMisc = Clip("thud", 0.2f);
            // Only the knife starts active, matching GameController's default held weapon.
            weapon.gameObject.SetActive(type == WeaponType.knife);
            if (type == WeaponType.knife) continue;
            // Gun pickups stand in a row at z -10 with x = 4 × enum value − 14, so value 1 lands
            // at x -10, value 2 at x -6, and so on, 4 apart.
            var pickup = Pickup(type + "Pickup", 4 * (int)type - 14, -10).AddComponent<WeaponPickup>();
            pickup.WeaponType = type;
            pickup.AmmoCount = 10;
            // Only these gun pickups set weaponPickup; the ammo pickups below leave it false.
            pickup.weaponPickup = true;
        }
        Hud(campaign);
        new GameObject("WeaponFinder").AddComponent<PlayerWeaponFinder>().EnableForCampaign = campaign;
        var shadow = Obj("Shadow").AddComponent<ShadowQuad>();
        shadow.playerTransform = player.transform;
        shadow.shadowLayerMask = ground;
        shadow.yOffset = 0.01f;

        // Enemies: one of each kind, in front of the player.
        foreach (string name in new[] { "Zombie", "Imp", "Bomber" })
        {
            // Zombie stands at x 0, Imp at x 8 and Bomber at x -8, all at y 1 and z 12.
            GameObject go = Obj(name, null, name == "Imp" ? 8 : name == "Bomber" ? -8 : 0, 1, 12);
            go.tag = "Enemy";
            go.layer = LayerMask.NameToLayer("Enemy");
            go.AddComponent<CapsuleCollider>();
            if (name == "Bomber")
            {
                // A hitbox on a child, tagged like its enemy.
                GameObject head = Obj("BomberHead", go.transform, 0, 0.8f, 0);
                head.tag = go.tag;
                head.layer = go.layer;
                Box(head, Vector3.one * 0.4f);
            }
            go.AddComponent<Rigidbody>().isKinematic = true;
            // The ranged Imp stops 8 units away; the melee enemies close to 2.
            go.AddComponent<NavMeshAgent>().stoppingDistance = name == "Imp" ? 8 : 2;
            var enemy = go.AddComponent<EnemyScript>();
            enemy.enemyName = name;
            // Imp is the only ranged kind. Bomber explodes, and only Zombie drops the health item.
            enemy.enemyType = name == "Imp" ? EnemyType.ranged : EnemyType.melee;
            enemy.exploding = name == "Bomber";
            enemy.spawnItemOnDeath = name == "Zombie";
            enemy.rangedShots = 3;
            enemy.enemyHealth = 20;
            enemy.damage = 10;
            enemy.score = 100;
            enemy.campaignEnemy = campaign;
            enemy.raycastMask = LayerMask.GetMask("Default", "Player");
            enemy.animator = go.AddComponent<Animator>();
            enemy.enemyAudioSource = Sound(go, null);
            enemy.enemyIdle = Clip("idle", 1);
            enemy.enemyHit = Clip("ouch", 0.3f);
            enemy.enemyAttack = Clip("attack", 0.3f);
            enemy.enemyDie = Clip("die", 1);
            enemy.bloodParticle = go.AddComponent<ParticleSystem>();
            enemy.bloodSplat = blood;
            enemy.gibs = gibs;
            enemy.floatingScore = score;
            enemy.explosion = explosion;
            // Explosions and respawns both use the enemy's own transform.
            enemy.explosionSpawn = enemy.spawnPosition = go.transform;
            enemy.item = drop;
            enemy.projectile = enemyShot;
            enemy.projectileSpeed = 15;
            enemy.rangedAttackSpawn = Obj("Spawn", go.transform, 0, 0.5f, 0.6f).transform;
        }

        // Pickups and the key.
        var ammo = Pickup("AmmoPickup", 5, 0).AddComponent<WeaponPickup>();
        ammo.WeaponType = WeaponType.pistol;
        ammo.AmmoCount = 20;
        Pickup("HealthPickup", 5, 5).AddComponent<HealthPickup>();
        Pickup("Key", -5, 5).AddComponent<KeyScript>();
        GameObject bonus = Pickup("BonusAmmo", 5, -5);
        var bonusAmmo = bonus.AddComponent<WeaponPickup>();
        bonusAmmo.WeaponType = WeaponType.pistol;
        bonusAmmo.AmmoCount = 10;
        bonus.AddComponent<EnablePickup>();

        // Triggers: the exit, the pit, the door button, music and sounds.
        var exit = Trigger("Exit", 0, 30).AddComponent<ChangeLevel>();
        exit.campaign = campaign;
        // The exit points one level on, so level 11's exit leads to 12, the epilogue.
        exit.campaignLevel = index + 1;
        Trigger("Pit", 0, -20).AddComponent<PitDeath>();
        GameObject door = Obj("Door", null, 10, 1, 20);
        Box(door, new Vector3(2, 2, 0.2f));
        var button = Trigger("DoorButton", 12, 20).AddComponent<Buttonscript>();
        // SetParent without a second argument keeps world position, so the button stays at (12, 1,
        // 20) under Switch.
        button.transform.SetParent(Obj("Switch").transform);
        button.doorAnimation = door.AddComponent<Animation>();
        button.doorAnimation.clip = new AnimationClip { name = "open", length = 1 };
        button.doorSound = Sound(door, Clip("creak", 1));
        button.light = Obj("ButtonLight", button.transform).AddComponent<Light>();
        button.campaignButton = campaign;
        var music = Trigger("MusicTrigger", 0, 5).AddComponent<MusicPlayer>();
        music.songs = new[] { Clip("song1", 120), Clip("song2", 120) };
        music.musicSource = Sound(music.gameObject, null);
        music.deathMusic = Clip("dirge", 30);
        var sound = Trigger("SoundTrigger", -10, 10).AddComponent<PlaySoundOnTrigger>();
        // The script's trigger field is its own trigger box.
        sound.trigger = sound.GetComponent<Collider>();
        sound.audioSource = Sound(sound.gameObject, Clip("roar", 2));
        GameObject wall = Obj("Wall", null, 0, 1, 40);
        Box(wall, new Vector3(4, 2, 1));
        // Entering this trigger at x 10 removes the wall at z 40.
        Trigger("DestroyTrigger", 10, 0).AddComponent<DestroyOnTrigger>().objectToBeDestroyed = wall;
        GameObject roomObject = Obj("Room", null, 0, 0, 0);
        // Layer 2 is Ignore Raycast, as for every trigger.
        roomObject.layer = 2;
        var room = roomObject.AddComponent<Room>();
        room.meshCollider = roomObject.AddComponent<MeshCollider>();
        room.meshCollider.isTrigger = true;
        // A mesh with only bounds set: 100 by 10 by 100, centred at y 5, spanning y 0 to 10 and
        // -50 to 50 in x and z.
        room.meshCollider.sharedMesh = new Mesh { bounds = new Bounds(new Vector3(0, 5, 0), new Vector3(100, 10, 100)) };
        // The doorway sits at z 50, on the room's far edge.
        room.doorways = new[] { Obj("Doorway", roomObject.transform, 0, 1, 50).AddComponent<Doorway>() };
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // Passing false keeps the local values set below; with no parent, the local position is
        // the world position.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Prefab(string name) => new GameObject(name) { isPrefab = true };

    static BoxCollider Box(GameObject go, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    /// <summary>A trigger box on the Ignore Raycast layer.</summary>
    static GameObject Trigger(string name, float x, float z)
    {
        GameObject go = Obj(name, null, x, 1, z);
        go.layer = 2;
        Box(go, new Vector3(2, 2, 2)).isTrigger = true;
        return go;
    }

    static GameObject Pickup(string name, float x, float z)
    {
        GameObject go = Trigger(name, x, z);
        go.tag = "Pickup";
        Sound(go, Clip("pickup", 0.5f));
        Obj("Mesh", go.transform).AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject Projectile(string name, ProjectileType type, int damage, GameObject explosion)
    {
        GameObject go = Prefab(name);
        go.layer = LayerMask.NameToLayer("PlayerProjectile");
        Box(go, Vector3.one * 0.2f).isTrigger = true;
        go.AddComponent<Rigidbody>();
        var projectile = go.AddComponent<ProjectileScript>();
        projectile.projectileType = type;
        projectile.damage = damage;
        projectile.explosion = explosion;
        projectile.trail = go.AddComponent<TrailRenderer>();
        return go;
    }

    /// <summary>
    /// Sample count is seconds × 44100, so Clip("click", 0.2f) holds 8820 mono samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static AudioSource Sound(GameObject go, AudioClip clip)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = clip;
        // Every source starts silent; callers that need autoplay, like the explosion, turn it back
        // on.
        source.playOnAwake = false;
        return source;
    }

    /// <summary>A child named after the script's field, which is set to it.</summary>
    static GameObject Panel(MonoBehaviour script, string field, GameObject parent)
    {
        GameObject go = Obj(field, parent.transform);
        // GetField finds public fields only; a wrong name gives null, and SetValue then throws.
        script.GetType().GetField(field).SetValue(script, go);
        return go;
    }

    static T Field<T>(MonoBehaviour script, string field, GameObject parent) where T : Component
    {
        var component = Obj(field, parent.transform).AddComponent<T>();
        script.GetType().GetField(field).SetValue(script, component);
        return component;
    }

    static void Slider(MonoBehaviour script, string field, GameObject parent, float min, float max)
    {
        var slider = Field<Slider>(script, field, parent);
        slider.minValue = min;
        slider.maxValue = max;
    }
}
