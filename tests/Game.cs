using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene and GroupManager are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads a scene built from the arena's pieces and runs it, as the example does.
public static class Game {

    public static void Load(Action build) {
        Input.axes.Clear();
        Host.RegisterLevel(0, build);
        Application.LoadLevel(0);
    }

    public static void Frames(int count) {
        for (int i = 0; i < count; i++) {
            Host.Frame();
        }
    }

    // Both ships, registered with GroupManager on the first frame.
    public static (GameObject, GameObject) Ships(float x1 = -5, float x2 = 5) {
        return (Arena.Ship(true, new Vector3(x1, 0, 0)), Arena.Ship(false, new Vector3(x2, 0, 0)));
    }

    // A cannon turned by degrees counter-clockwise from up.
    public static GameObject Cannon(float x, float y, float degrees, GameObject shot) {
        GameObject cannon = Arena.Cannon("Cannon", new Vector3(x, y, 0), shot);
        cannon.transform.rotation = Quaternion.Euler(0, 0, degrees);
        return cannon;
    }

    public static List<GameObject> Clones(string name) {
        return Host.objects.Where(g => g.name == name + "(Clone)").ToList();
    }

    public static StickyObject Sticky(GameObject g) => g.GetComponent<StickyObject>();

    public static float Thrust(GameObject ship) => ship.GetComponent<Ship_Propulsion>().thrust_force;
    public static float Spin(GameObject ship) => ship.GetComponent<Ship_Propulsion>().spin_torque;
    public static float Mass(GameObject g) => g.GetComponent<Rigidbody2D>().mass;

    public static void Near(Vector3 expected, Vector3 actual) {
        Assert.True(Mathf.Abs(expected.x - actual.x) < .01f && Mathf.Abs(expected.y - actual.y) < .01f, expected + " != " + actual);
    }
}
