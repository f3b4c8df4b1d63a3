/*
 * Each test loads its own small scene through Game.Load, steps it frame by frame and then checks
 * state. Because Load's build lambda is registered as level 0, a round reload runs it again and
 * reassigns the captured locals to the new objects. Health and HUD values are checked right after
 * a frame, and round end is timed in frames. Camera checks read CameraControl.GetCameraSize() and
 * the main camera's position. Spawner and kill zone checks compare the object list before and
 * after frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// Health, the HUD and round end, the camera, the spawner and the kill zone.
public class RoundTests {

    [Fact]
    public void DamageLowersHealthAndHealStopsAtMaxHealth() {
        GameObject ship1 = null;
        Load(() => (ship1, _) = Ships());
        // Ships register with GroupManager on the first frame, so the health calls come after it.
        Frames(1);
        PlayerDamage health = ship1.GetComponent<PlayerDamage>();
        health.Damage(30);
        Assert.Equal(70, health.getHealth());
        health.Heal(10);
        Assert.Equal(80, health.getHealth());
        // 80 + 50 would be 130, so the result shows Heal caps at 100.
        health.Heal(50);
        Assert.Equal(100, health.getHealth());
    }

    [Fact]
    public void DeathShowsTheOthersBannerFreesTheFleetAndReloadsAfter600Frames() {
        GameObject ship1 = null, part = null;
        UI hud = null;
        Load(() => {
            (ship1, GameObject ship2) = Ships();
            hud = Arena.Hud(ship1, ship2);
            part = Arena.Part("Part", new Vector3(-5, .9f, 0));
        });
        // Player 2 wins holding a part, which the next round's fleet must not count.
        Arena.Part("Part", new Vector3(5, .9f, 0));
        Frames(2);
        // Copies of the first round's objects: the reload reruns the build lambda, which points
        // ship1 and part at new objects.
        GameObject dead = ship1, freed = part;
        dead.GetComponent<PlayerDamage>().Damage(25);
        Frames(1);
        // The slider takes the new health only after a frame has run.
        Assert.Equal(75, hud.p1HealthSlider.value);
        dead.GetComponent<PlayerDamage>().Damage(75);
        Frames(1);

        Assert.Single(Clones("Player 2 wins"));
        Assert.Empty(Clones("Player 1 wins"));
        Assert.Equal(0, hud.p1HealthSlider.value);
        Assert.False(dead.activeInHierarchy);
        // The part touched the dead ship at .9 units, so it is detached and given the neutral
        // layer.
        Assert.Null(freed.transform.parent);
        Assert.Equal(LayerMask.NameToLayer("neutral"), freed.layer);
        Frames(599);
        // A destroyed Unity object compares false, so this checks that the first round is still
        // present 599 frames after the death.
        Assert.True(dead);
        Frames(1);
        Assert.False(dead);
        Assert.Empty(Clones("Player 2 wins"));
        Assert.True(ship1.activeInHierarchy);
        Frames(1);
        // The rebuilt part counts for player 1, and player 2's extra part from the first round is
        // not rebuilt.
        Assert.Equal((1, 0), (GroupManager.GetPlayer1NumParts(), GroupManager.GetPlayer2NumParts()));
    }

    [Fact]
    public void CameraCentresOnTheShipsAndZoomsToHalfTheirDistance() {
        GameObject ship2 = null;
        Load(() => {
            GameObject ship1 = Arena.Ship(true, new Vector3(-8, 2, 0));
            ship2 = Arena.Ship(false, new Vector3(8, -6, 0));
            Arena.MainCamera(ship1, ship2);
        });
        Frames(1);
        // The midpoint of (-8, 2) and (8, -6) is (0, -2), and the camera keeps z at -10.
        Near(new Vector3(0, -2, -10), Camera.main.transform.position);
        // The ships are 16 apart in x and 8 in y, so the size is sqrt(320) / 2 ≈ 8.94.
        Assert.Equal(Mathf.Sqrt(16 * 16 + 8 * 8) / 2, CameraControl.GetCameraSize(), 4);
        Object.Destroy(ship2);
        Frames(2);
        // With one ship left, the camera centres on that ship alone.
        Near(new Vector3(-8, 2, -10), Camera.main.transform.position);
    }

    [Fact]
    public void CameraIsCappedAt10AndItsFloorFollowsTheLargerFleet() {
        GameObject ship1 = null, ship2 = null;
        Load(() => {
            (ship1, ship2) = Ships(-15, 16);
            Arena.MainCamera(ship1, ship2);
        });
        Frames(1);
        // Half of the 31 units between the ships is 15.5, so 10 shows the cap.
        Assert.Equal(10, CameraControl.GetCameraSize());

        ship1.transform.position = new Vector3(0, 0, 0);
        ship2.transform.position = new Vector3(2, 0, 0);
        // With the ships only 2 apart, the fleet floor is now the larger limit.
        Camera.main.orthographicSize = 5;
        // A column of parts, each touching the one below, grows player 1's fleet past 10.
        for (int i = 1; i <= 20; i++) {
            Arena.Part("Part", new Vector3(0, .9f * i, 0));
            // One frame per part lets each part join the fleet before the next one is added.
            Frames(1);
        }
        float floor = System.Math.Max(GroupManager.GetPlayer1NumParts(), GroupManager.GetPlayer2NumParts()) * .3f;
        // 20 parts at .3 each give at least 6.
        Assert.True(floor >= 6);
        Frames(10);
        // After 10 frames the size has left 5 but not reached the floor, so it moves in steps over
        // frames.
        Assert.True(CameraControl.GetCameraSize() > 5.1f && CameraControl.GetCameraSize() < floor);
        Frames(200);
        // Given time, the size settles within .05 above the floor.
        Assert.InRange(CameraControl.GetCameraSize(), floor, floor + .05f);
    }

    [Fact]
    public void SpawnerSpawnsEveryItemBeyondTheViewPassingTheWalls() {
        Load(Arena.Build);
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int frame = 0; frame < 3000 && seen.Count < 6; frame++) {
            var before = Host.objects.ToHashSet();
            // Read before the frame, as the spawn positions were chosen against that size.
            float size = CameraControl.GetCameraSize();
            Host.Frame();
            // Read after the frame: a round that ends reloads the arena.
            Spawner spawner = Host.objects.Select(g => g.GetComponent<Spawner>()).First(s => s != null);
            GameObject[] items = { spawner.engineObject, spawner.meteorObject, spawner.bombGunObject,
                                   spawner.cannonObject, spawner.splitCannonObject, spawner.extragun };
            GameObject[] walls = { spawner.wall1, spawner.wall2, spawner.wall3, spawner.wall4 };
            foreach (GameObject item in Host.objects.Where(g => !before.Contains(g) && items.Any(i => g.name == i.name + "(Clone)"))) {
                seen.Add(item.name);
                Vector3 at = item.transform.position;
                // With size 10, for example, an item must be at least 25 away in x and 17.5 away
                // in y.
                Assert.True(Mathf.Abs(at.x) >= size * 2.5f && Mathf.Abs(at.y) >= size * 1.75f, at.ToString());
                Assert.All(walls, wall => Assert.True(Physics2D.GetIgnoreCollision(item.GetComponent<Collider2D>(), wall.GetComponent<Collider2D>())));
            }
        }
        // Six distinct clone names mean each item kind spawned at least once.
        Assert.Equal(6, seen.Count);
    }

    [Fact]
    public void KillZoneDestroysWhatEntersIt() {
        GameObject ship1 = null;
        Load(() => {
            (ship1, _) = Ships();
            GameObject zone = new GameObject("Kill zone");
            zone.transform.position = new Vector3(-6.5f, 0, 0);
            zone.AddComponent<CircleCollider2D>().isTrigger = true;
            zone.AddComponent<killScript>();
        });
        // At 3 units a second for 30 sixtieth-second frames, the ship covers 1.5 units and reaches
        // the zone's centre at x -6.5.
        ship1.GetComponent<Rigidbody2D>().velocity = new Vector2(-3, 0);
        Frames(30);
        Assert.False(ship1);
    }
}
