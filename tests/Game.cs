using System;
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
    public static (GameObject, GameObject) Ships() {
        return (Arena.Ship(true, new Vector3(-5, 0, 0)), Arena.Ship(false, new Vector3(5, 0, 0)));
    }
}
