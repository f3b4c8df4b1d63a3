/*
 * Cannons fire shot prefabs from Arena, then frames are stepped to check where shots spawn, their
 * heading and speed, layers, hits and timed effects. Heading compares velocity directions rounded
 * to whole degrees, counter-clockwise from up as Game.Cannon turns cannons. Speed is the expected
 * speed of a fired shot, and Speed / 60 is the distance it covers in one frame. Cannons placed on
 * a ship join that player's fleet, so their shots take that player's layer and pass that player's
 * parts. The bomb test swaps Console.Out to capture the log and restores it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// Cannons and the four shot types.
public class ShotTests {

    /// <summary>
    /// 50 / .1 / 60 ≈ 8.33 units per second.
    /// </summary>
    const float Speed = 50 / .1f / 60;

    static float Heading(GameObject shot) {
        // Rounding lets float headings be compared exactly, such as 45 or 315.
        return (float)Math.Round(Program.Heading(shot.GetComponent<Rigidbody2D>().velocity));
    }

    [Fact]
    public void CannonFiresEachRateAheadAlongItsFacingAndTellsEveryShotType() {
        GameObject cannon = null;
        GameObject shot = Arena.SplitShot();
        shot.AddComponent<BulletBehavior>();
        shot.AddComponent<Boomerang_Behavior>();
        // One prefab carries all four shot behaviours, so a single shot shows that each one is
        // given its cannon.
        shot.AddComponent<Bomb_Behaviour>().bulletReference = Arena.Bullet();
        Load(() => {
            cannon = Cannon(0, 0, 90, shot);
            cannon.transform.localScale = new Vector3(2, 2, 1);
            cannon.GetComponent<Cannon_Fire>().fireRate = .25f;
        });
        Frames(1);

        GameObject fired = Assert.Single(Clones("Split shot"));
        // Turned 90 degrees, the cannon faces left, and at scale 2 one unit ahead lands at (-2,
        // 0).
        Near(new Vector3(-2, 0, 0), fired.transform.position);
        Assert.Equal((90f, Speed), (Heading(fired), fired.GetComponent<Rigidbody2D>().velocity.magnitude));
        Assert.Equal(new[] { cannon, cannon, cannon, cannon }, new[] {
            fired.GetComponent<BulletBehavior>().myCannon, fired.GetComponent<splitShot_Behavior>().myCannon,
            fired.GetComponent<Boomerang_Behavior>().myCannon, fired.GetComponent<Bomb_Behaviour>().myCannon });
        Frames(15);
        // A fire rate of .25 seconds is 15 frames, so a second shot exists 15 frames later.
        Assert.Equal(2, Clones("Split shot").Count);
    }

    [Fact]
    public void BulletPassesItsCannonAndItsLayerAndHitsTheOtherShip() {
        GameObject ship2 = null, cannon = null, part = null;
        Load(() => {
            (_, ship2) = Ships(-5, 2);
            // A tiny cannon on player 1's ship, so its bullet starts inside it and inside part.
            cannon = Cannon(-4.5f, 0, -90, Arena.Bullet());
            // At scale .1 the bullet spawns .1 ahead, at x -4.4.
            cannon.transform.localScale = new Vector3(.1f, .1f, 1);
            part = Arena.Part("Part", new Vector3(-4, 0, 0));
        });
        Frames(2);
        GameObject bullet = Assert.Single(Clones("Bullet"));
        Assert.Equal(LayerMask.NameToLayer("player1"), bullet.layer);
        Frames(50);

        Assert.False(bullet);
        // The shared parent shows the cannon and the part joined player 1's ship.
        Assert.Same(cannon.transform.parent, part.transform.parent);
        Assert.Equal(LayerMask.NameToLayer("player1"), part.layer);
        // The other ship takes 10 damage from one bullet.
        Assert.Equal(90, ship2.GetComponent<PlayerDamage>().getHealth());
    }

    [Fact]
    public void NeutralBulletHitsPartsOnItsOwnLayer() {
        GameObject part = null;
        Load(() => {
            Ships();
            // Turned 0 degrees, the cannon fires up at the part 2 units above it, and neither is
            // on a ship.
            Cannon(0, 10, 0, Arena.Bullet());
            part = Arena.Part("Part", new Vector3(0, 12, 0));
        });
        Frames(10);

        Assert.Empty(Clones("Bullet"));
        // The part is pushed in the bullet's direction.
        Assert.True(part.GetComponent<Rigidbody2D>().velocity.y > 0);
    }

    [Fact]
    public void SplitShotSplitsIntoTwoBulletsThatPassEachOtherAndHitsFor20() {
        GameObject ship2 = null;
        GameObject shot = Arena.SplitShot();
        // Slow enough that the two bullets still overlap after a frame.
        shot.GetComponent<splitShot_Behavior>().bulletSpeed = 1;
        Load(() => {
            (_, ship2) = Ships(-5, 20);
            ship2.transform.position = new Vector3(20, 2.5f, 0);
            // On player 1's ship, so the bullets it splits into take player 1's layer.
            Cannon(-5, .9f, 0, shot);
            // This cannon fires straight into ship2 at 2.5 above it.
            Cannon(20, 0, 0, shot);
        });
        Frames(2);
        Assert.All(Clones("Split shot"), shot => Assert.Equal(11, shot.layer));
        Frames(30);

        Assert.Empty(Clones("Split shot"));
        // 100 - 20: ship2 was hit once by the second cannon's split shot.
        Assert.Equal(80, ship2.GetComponent<PlayerDamage>().getHealth());
        // One unit ahead of where the shot flew for 31 frames.
        Assert.Equal(new[] { 45f, 315f }, Clones("Bullet").Select(Heading).OrderBy(h => h));
        // It spawned at .9 + 1 = 1.9 and moved 31 frames at Speed / 60 per frame.
        Assert.All(Clones("Bullet"), b => Near(new Vector3(-5, 1.9f + 31 * Speed / 60 + 1, 0), b.transform.position));
        Frames(2);
        Assert.All(Clones("Bullet"), b => Assert.Equal(LayerMask.NameToLayer("player1"), b.layer));
        // Both bullets outlive the two frames after their overlap, so they pass each other.
        Assert.Equal(2, Clones("Bullet").Count);
    }

    [Fact]
    public void BoomerangTurns45DegreesEverySecondAndHitsAllButItsCannon() {
        GameObject ship2 = null;
        Load(() => {
            (_, ship2) = Ships(-5, 20);
            ship2.transform.position = new Vector3(20, 5, 0);
            // Tiny cannons, so each boomerang starts inside its own.
            Cannon(0, 0, 0, Arena.Boomerang()).transform.localScale = new Vector3(.1f, .1f, 1);
            Cannon(20, 0, 0, Arena.Boomerang()).transform.localScale = new Vector3(.1f, .1f, 1);
        });
        Frames(1);
        // Picks the boomerang of the cannon at x 0; the other starts at x 20.
        GameObject boomerang = Clones("Boomerang").First(b => b.transform.position.x < 10);
        Frames(61);
        Assert.True(boomerang);
        // The other boomerang hit ship2 while passing its own cannon.
        Assert.Equal(90, ship2.GetComponent<PlayerDamage>().getHealth());
        // 61 frames is about one second, so the heading has turned 45 degrees counter-clockwise
        // from up while the speed stays Speed.
        Assert.Equal((45f, Speed), (Heading(boomerang), boomerang.GetComponent<Rigidbody2D>().velocity.magnitude));
        Frames(60);
        // One more second adds another 45 degrees.
        Assert.Equal(90f, Heading(boomerang));
    }

    [Fact]
    public void BombLogsBoomAndBurstsIntoEightBulletsAfterThreeSeconds() {
        TextWriter screen = Console.Out;
        StringWriter log = new StringWriter();
        Load(() => {
            Ships();
            // On player 1's ship, so the burst takes player 1's layer and its bullets pass each other.
            Cannon(-5, .9f, 0, Arena.Bomb());
        });
        Frames(2);
        Assert.Equal(11, Assert.Single(Clones("Bomb")).layer);
        Console.SetOut(log);
        try {
            // No burst yet, so a frame earlier is too soon.
            Frames(179);
            Assert.Empty(Clones("Bullet"));
            Frames(1);
        } finally {
            Console.SetOut(screen);
        }

        // Trim removes the line ending, so the log holds BOOM once.
        Assert.Equal("BOOM", log.ToString().Trim());
        // Eight bullets, one every 45 degrees.
        Assert.Equal(new[] { 0f, 45f, 90f, 135f, 180f, 225f, 270f, 315f }, Clones("Bullet").Select(Heading).OrderBy(h => h));
        Frames(3);
        // All eight still exist three frames later, so they did not hit each other.
        Assert.Equal(8, Clones("Bullet").Count);
        Assert.All(Clones("Bullet"), b => Assert.Equal(LayerMask.NameToLayer("player1"), b.layer));
    }
}
