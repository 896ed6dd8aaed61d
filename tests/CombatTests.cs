/*
 * xUnit tests that play the game through the Play base's scripted host. Every test first calls
 * Endless(), then mixes Run steps (axes, held buttons, touches, moves and frame counts) with
 * direct writes to static game state such as Game.playerHealth, Game.rageOn and
 * DataController.invertMouse. The asserts then check player movement, ammo and pickups, pooled
 * projectiles, enemy damage and death, explosions and level decoration against exact figures. A
 * Unity object tested for truth gives false once it has been destroyed, and several tests use this
 * to check that something has gone.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class CombatTests : Play
{
    [Fact]
    public void MouseTurnsTheBodyAndTiltsTheCameraWithinRange()
    {
        Endless();
        Transform body = Host.Find("Player").transform, camera = Host.Find("MainCamera").transform;
        // Euler angles read back in 0..360, so 280 is a tilt of -80 degrees. The inverted run
        // below starts from 280 and still ends at +80, so the tilt stops at 80 degrees either way.
        Run("axis Mouse X 10", "axis Mouse Y 100", "frames 1", "axis Mouse X 0", "axis Mouse Y 0");
        Assert.Equal(20, body.localEulerAngles.y, 2);
        Assert.Equal(280, camera.localEulerAngles.x, 2);
        DataController.invertMouse = true;
        Run("axis Mouse Y 100", "frames 1");
        Assert.Equal(80, camera.localEulerAngles.x, 2);
    }

    [Fact]
    public void AxesWalkJumpCrouchAndRageRun()
    {
        Endless();
        var move = Get<FPSMovement>("Player");
        var controller = Get<CharacterController>("Player");
        // Walking backward for 40 frames reaches a horizontal speed of 10 and carries the player
        // past z = -3, with the footstep source playing.
        Run("axis Vertical -1", "frames 40");
        Assert.Equal(10, move.horizontalSpeed, 2);
        Assert.True(Host.Find("Player").transform.position.z < -3);
        Assert.True(move.AudioSource.isPlaying);

        // Two frames after the jump the player is airborne above 1.2 and moving at 11. Fifty
        // frames later it has landed and the landing sound is playing.
        Run("hold Jump", "frames 1", "release Jump", "frames 2");
        Assert.True(move.jumping);
        Assert.True(Host.Find("Player").transform.position.y > 1.2f);
        Assert.Equal(11, move.horizontalSpeed, 2);
        Run("frames 50");
        Assert.False(move.jumping);
        Assert.True(move.LandingAudioSource.isPlaying);

        // Crouching at speed starts a slide: the controller is 0.9 high, half of the 1.8 it
        // returns to after release, and the camera is lowered to 0.3. After 30 frames the slide is
        // over and the speed is the crouch speed of 4.
        Run("hold Crouch", "frames 2");
        Assert.Equal((0.9f, 0.3f, true), (controller.height, Host.Find("MainCamera").transform.localPosition.y, move.crouchSliding));
        Assert.True(move.slideAudioSource.isPlaying);
        Run("frames 30");
        Assert.Equal((false, 4f), (move.crouchSliding, move.horizontalSpeed));
        Run("release Crouch", "frames 40");
        Assert.Equal(1.8f, controller.height);

        // Rage is a static flag, so setting it takes effect from the next frame and raises the run
        // speed to 14.
        Game.rageOn = true;
        Run("frames 2");
        Assert.Equal(14, move.horizontalSpeed, 2);
    }

    [Fact]
    public void PickupsGiveAmmoWeaponsHealthAndTheKey()
    {
        Endless();
        GameObject ammo = Host.Find("AmmoPickup");
        Game.playerHealth = 50;
        // Starting from 50 health, the four pickups leave 70 pistol rounds, 10 shells, 75 health
        // and the key. The shotgun pickup also switches the active weapon away from the knife.
        Run("touch Player AmmoPickup", "touch Player shotgunPickup", "touch Player HealthPickup", "touch Player Key");
        Assert.Equal((70, 10, 75, true), (Game.GetAmmo(WeaponType.pistol), Game.GetAmmo(WeaponType.shotgun), Game.playerHealth, Game.playerHasKey));
        Assert.True(Host.Find("shotgun").activeSelf);
        Assert.False(Host.Find("knife").activeSelf);
        Assert.True(ammo.GetComponent<AudioSource>().isPlaying);
        // The ammo pickup survives while its sound plays and is destroyed within 35 frames.
        // Host.Find throws ArgumentException for a name that no longer exists, which shows that
        // the key has gone too.
        Run("frames 35");
        Assert.False(ammo);
        Assert.Throws<System.ArgumentException>(() => Host.Find("Key"));
    }

    [Fact]
    public void FullAmmoLeavesThePickupAndAmmoStaysWithinItsMaximum()
    {
        Endless();
        // Adding 1000 rounds stops at the pistol maximum of 200. A pickup touched at full ammo
        // keeps its collider enabled, so it stays in the level.
        Game.AddAmmo(WeaponType.pistol, 1000, false);
        Assert.Equal(200, Game.GetAmmo(WeaponType.pistol));
        Run("touch Player AmmoPickup", "frames 60");
        Assert.True(Get<Collider>("AmmoPickup").enabled);
    }

    [Fact]
    public void FireShootsPooledProjectilesAtTheFireRate()
    {
        Endless();
        Run("touch Player pistolPickup");
        // Three shots were fired, each moving at 40 along +z, and 57 rounds remain.
        Fire(40);
        Assert.Equal(57, Game.GetAmmo(WeaponType.pistol));
        var shots = Object.FindObjectsOfType<ProjectileScript>();
        Assert.Equal(3, shots.Length);
        Assert.All(shots, s => Assert.Equal(40, s.GetComponent<Rigidbody>().velocity.z, 3));

        GameObject used = Host.Find("Bullet(Clone)");
        // A bullet that hits an enemy is only deactivated. The next shot reuses that same object,
        // so the count including inactive objects stays at 3.
        Run("touch Bullet(Clone) Zombie");
        Assert.False(used.activeSelf);
        Run("frames 20");
        Fire();
        Assert.True(used.activeSelf);
        Assert.Equal(3, Object.FindObjectsOfType<ProjectileScript>(true).Length);
    }

    [Fact]
    public void ShotgunFiresEightPelletsAndEmptyWeaponsClick()
    {
        Endless();
        Run("touch Player shotgunPickup");
        // One shell fires eight pellets. With none left, firing only plays the click and spawns
        // nothing.
        Game.ammo[(int)WeaponType.shotgun] = 1;
        Fire();
        Assert.Equal(8, Object.FindObjectsOfType<ProjectileScript>().Length);
        Assert.Equal(0, Game.GetAmmo(WeaponType.shotgun));
        Run("frames 30");
        Fire();
        Assert.True(Game.weaponClickSound.isPlaying);
        Assert.Equal(8, Object.FindObjectsOfType<ProjectileScript>().Length);
    }

    [Fact]
    public void KnifeDamagesEnemiesInFrontAndTriplesInRage()
    {
        Endless();
        var zombie = Get<EnemyScript>("Zombie");
        zombie.enemyHealth = 1000;
        // The zombie is placed 1.3 ahead of the player. The first stab takes 25 health and the
        // stab under rage takes 150, six times as much. Knife ammo stays at 1 throughout.
        Run("move Zombie 0 1 1.3");
        Fire();
        Assert.Equal(975, zombie.enemyHealth);
        Game.rageOn = true;
        Run("frames 20");
        Fire();
        Assert.Equal(825, zombie.enemyHealth);
        Assert.Equal(1, Game.GetAmmo(WeaponType.knife));
    }

    [Fact]
    public void ProjectilesHitExplodeAndTimeOut()
    {
        Endless();
        var zombie = Get<EnemyScript>("Zombie");
        Run("touch Player pistolPickup");
        Fire();
        GameObject bullet = Host.Find("Bullet(Clone)");
        // The zombie starts at 20 (see the flinch test), so one bullet deals 10.
        Run("touch Bullet(Clone) Zombie");
        Assert.Equal(10, zombie.enemyHealth);
        Assert.False(bullet.activeSelf);
        Run("frames 20");
        Fire();
        Run("touch Bullet(Clone) BomberHead");
        Assert.Equal(10, Get<EnemyScript>("Bomber").enemyHealth);
        Run("frames 20");
        Fire();
        GameObject missed = Host.Find("Bullet(Clone)");
        // An unused bullet is still active after 1195 frames and is back in the pool, with zero
        // velocity, by 1205 frames.
        Run("frames 1195");
        Assert.True(missed.activeSelf);
        Run("frames 10");
        Assert.False(missed.activeSelf);
        Assert.Equal(0, missed.GetComponent<Rigidbody>().velocity.z);

        Run("touch Player rocketlauncherPickup");
        Fire();
        Run("touch Rocket(Clone) Wall");
        Assert.Single(Object.FindObjectsOfType<ExplosionScript>());
        Assert.False(Host.Find("Rocket(Clone)").activeSelf);

        Run("frames 20", "touch Player grenadelauncherPickup");
        Fire();
        GameObject grenade = Host.Find("Grenade(Clone)");
        // A grenade that touches a wall keeps going: it is still active 55 frames later and has
        // exploded by 65, leaving one explosion. A grenade that touches an enemy is gone at once.
        Run("touch Grenade(Clone) Wall", "frames 55");
        Assert.True(grenade.activeSelf);
        Run("frames 10");
        Assert.False(grenade.activeSelf);
        Assert.Single(Object.FindObjectsOfType<ExplosionScript>());
        Run("frames 10");
        Fire();
        Run("touch Grenade(Clone) Imp");
        Assert.False(grenade.activeSelf);
    }

    [Fact]
    public void PiercingBulletsGoBackToThePoolHalfTheTime()
    {
        Endless();
        Run("touch Player sniperPickup");
        Fire();
        GameObject bullet = Host.Find("PiercingBullet(Clone)");
        int hits = 0;
        // The loop stops at 50 touches. The range requires the first touch to leave the bullet
        // flying and some touch up to the 49th to send it back to the pool.
        while (bullet.activeSelf && hits < 50)
        {
            Run("touch PiercingBullet(Clone) Imp");
            hits++;
        }
        Assert.InRange(hits, 2, 49);
    }

    [Fact]
    public void EnemyProjectilesHurtThePlayer()
    {
        Endless();
        // Forty frames after the imp is placed 6 ahead, three projectiles are out and the enemy
        // shot moves toward the player faster than 14. One hit takes the player to 90 and removes
        // that shot.
        Run("frames 60", "move Imp 0 1 6", "frames 40");
        Assert.Equal(3, Object.FindObjectsOfType<ProjectileScript>().Length);
        Assert.True(Get<Rigidbody>("EnemyShot(Clone)").velocity.z < -14);
        Run("touch EnemyShot(Clone) Player");
        Assert.Equal(90, Game.playerHealth);
        Assert.Equal(2, Object.FindObjectsOfType<ProjectileScript>().Length);
    }

    [Fact]
    public void ExplosionsDamageShrinkAndGoWhenTheirSoundEnds()
    {
        Endless();
        var zombie = Get<EnemyScript>("Zombie");
        zombie.enemyHealth = 100;
        Get<EnemyScript>("Bomber").TakeDamage(100);
        GameObject blast = Host.Find("Explosion(Clone)");
        // The blast takes 40 from the zombie (100 to 60) and leaves the player at 80 after two
        // touches. Its sphere has shrunk to between 3 and 4.5 by 10 frames. The object outlives
        // frame 50 and is gone by frame 65.
        Run("touch Explosion(Clone) Zombie", "touch Explosion(Clone) Player", "touch Explosion(Clone) Player", "frames 10");
        Assert.Equal((60, 80), (zombie.enemyHealth, Game.playerHealth));
        Assert.InRange(Host.Find("Sphere").transform.localScale.x, 3, 4.5f);
        Run("frames 40");
        Assert.True(blast);
        Run("frames 15");
        Assert.False(blast);
    }

    [Fact]
    public void ReverseExplosionsGrow()
    {
        Endless();
        GameObject blast = Object.Instantiate(Get<EnemyScript>("Bomber").explosion);
        blast.GetComponent<ExplosionScript>().reverse = true;
        Run("frames 60");
        // A reversed blast grows instead: after 60 frames its sphere is between 6 and 9 across.
        Assert.InRange(blast.transform.Find("Sphere").localScale.x, 6, 9);
    }

    [Fact]
    public void EnemiesChaseStrikeFlinchAndDie()
    {
        Endless();
        var zombie = Get<EnemyScript>("Zombie");
        Run("move Player 0 0.9 -3", "frames 60");
        // The chasing zombie walks and steers its agent to the player's z of -3. Once placed 3
        // ahead it strikes, taking the player to 90.
        Assert.True(zombie.animator.GetBool("Walking"));
        Assert.Equal(-3, zombie.GetComponent<NavMeshAgent>().destination.z, 2);
        Run("move Player 0 0.9 0", "frames 1", "move Zombie 0 1 3", "frames 5");
        Assert.Equal(90, Game.playerHealth);

        // The zombie starts at 20: 5 damage leaves 15, sets Flinch and plays the hit clip.
        zombie.TakeDamage(5);
        Assert.Equal(15, zombie.enemyHealth);
        Assert.True(zombie.animator.GetBool("Flinch"));
        Assert.Equal((zombie.enemyHit, true), (zombie.enemyAudioSource.clip, zombie.enemyAudioSource.isPlaying));

        // The killing blow scores 100, counts one kill and adds one rage, shows "+100" and drops
        // health at the zombie's z of 3. The corpse lasts past 900 frames and is gone by 1000.
        zombie.TakeDamage(15);
        Assert.Equal((100, 1, 1), (Game.playerScore, Game.kills, Game.rage));
        Assert.Equal("+100", Get<TMPro.TextMeshPro>("FloatingScore(Clone)").text);
        Assert.Equal(3, Host.Find("HealthDrop(Clone)").transform.position.z, 2);
        Run("frames 900");
        Assert.True(zombie);
        Run("frames 100");
        Assert.False(zombie);

        var imp = Get<EnemyScript>("Imp");
        // The imp overkill adds 200 (total 300) and leaves gibs, and the imp is removed the next
        // frame. The bomber's death spawns an explosion, which brings kills to 3.
        imp.TakeDamage(60);
        Assert.Equal(300, Game.playerScore);
        Assert.True(Host.Find("Gibs(Clone)"));
        Get<EnemyScript>("Bomber").TakeDamage(20);
        Assert.True(Host.Find("Explosion(Clone)"));
        Run("frames 1");
        Assert.False(imp);
        Assert.Equal(3, Game.kills);
    }

    [Fact]
    public void KillsFillRageWhichDoublesDamageUntilItsTimeRunsOut()
    {
        Endless();
        // Nine rage plus one kill turns rage on. Under rage, 5 damage leaves the imp at 10. Rage
        // is still on after 590 frames and off by 610.
        Game.rage = 9;
        Get<EnemyScript>("Zombie").TakeDamage(20);
        Assert.True(Game.rageOn);
        var imp = Get<EnemyScript>("Imp");
        imp.TakeDamage(5);
        Assert.Equal(10, imp.enemyHealth);
        Run("frames 590");
        Assert.True(Game.rageOn);
        Run("frames 20");
        Assert.False(Game.rageOn);
    }

    [Fact]
    public void LevelDressingLogsScattersAndMarks()
    {
        Endless();
        // Level setup logs the room bounds and a line holding just 3. The skybox rotation is twice
        // the game time.
        Assert.Contains("Room bounds: Center: (0.00, 5.00, 0.00), Extents: (50.00, 5.00, 50.00)", output.ToString());
        Assert.Contains("\n3\n", output.ToString().Replace("\r", ""));
        Assert.Equal(Time.time * 2, RenderSettings.skybox.GetFloat("_Rotation"), 3);

        Run("move Player 3 5 4", "frames 1");
        // The shadow follows the player's x and z but stays at 0.01, just above the floor.
        Assert.Equal((3f, 0.01f, 4f), (Host.Find("Shadow").transform.position.x, Host.Find("Shadow").transform.position.y, Host.Find("Shadow").transform.position.z));

        Get<EnemyScript>("Zombie").TakeDamage(5);
        Run("frames 1");
        // A hit leaves a blood decal on the floor, within 1 of the zombie's x and scaled between
        // 0.5 and 1.5. It is gone after 15600 frames.
        Transform decal = Host.Find("BloodSplat(Clone)").transform;
        Assert.Equal(0, decal.position.y, 3);
        Assert.InRange(decal.position.x, -1, 1);
        Assert.InRange(decal.localScale.x, 0.5f, 1.5f);

        Run("touch Player pistolPickup");
        Fire();
        // A bullet moved from z 39.2 back to 30 leaves a bullet hole at z 39.5.
        Run("move Bullet(Clone) 0 1 39.2", "frames 1", "move Bullet(Clone) 0 1 30");
        Assert.Equal(39.5f, Host.Find("BulletHole(Clone)").transform.position.z, 3);

        Run("frames 15600");
        Assert.False(decal);
    }

    [Fact]
    public void FloatingScoreDriftsFacesAwayKeepsItsSizeAndFades()
    {
        Endless();
        Get<EnemyScript>("Imp").TakeDamage(20);
        Transform score = Host.Find("FloatingScore(Clone)").transform;
        Run("frames 2");
        // Over 30 frames the score rises and turns to face directly away from the player. Its
        // scale tracks the camera's z distance within 0.1, and its alpha drops below 0.7. It is
        // gone 40 frames later.
        float y = score.position.y;
        Run("frames 30");
        Assert.True(score.position.y > y);
        Vector3 away = (score.position - Host.Find("Player").transform.position).normalized;
        Assert.Equal(1, Vector3.Dot(score.forward, away), 3);
        Vector3 camera = Host.Find("MainCamera").transform.position;
        Assert.Equal(score.position.z - camera.z, score.localScale.x, 1);
        Assert.True(score.GetComponent<TMPro.TextMeshPro>().color.a < 0.7f);
        Run("frames 40");
        Assert.False(score);
    }

    [Fact]
    public void EnablePickupKeepsItsObjectOneTimeInN()
    {
        Endless();
        var kept = new GameObject("Kept").AddComponent<EnablePickup>();
        // Each EnablePickup makes its roll on its first frame. Seed 14 keeps the object active and
        // seed 0 deactivates it.
        Random.InitState(14);
        Run("frames 1");
        var gone = new GameObject("Gone").AddComponent<EnablePickup>();
        Random.InitState(0);
        Run("frames 1");
        Assert.Equal((true, false), (kept.gameObject.activeSelf, gone.gameObject.activeSelf));
    }
}
