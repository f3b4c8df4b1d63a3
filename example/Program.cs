using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The host: loads the arena, reads standard input as the keyboard and prints what the screen
// would show, one line a second of game time.
public static class Program {

    public static void Main() {
        Host.RegisterLevel(0, Arena.Build);
        Application.LoadLevel(0);
        string line;
        // Each line is `FRAMES [AXIS=VALUE ...]`; the axes it names are held for those frames.
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) {
                continue;
            }
            Input.axes.Clear();
            foreach (string axis in words.Skip(1)) {
                string[] pair = axis.Split('=');
                Input.axes[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
            }
            for (int frames = int.Parse(words[0]); frames > 0; frames--) {
                Host.Frame();
                if (Host.frameCount % 60 == 0) {
                    Report();
                }
            }
        }
    }

    static void Report() {
        UI hud = Host.objects.Select(g => g.GetComponent<UI>()).First(u => u != null);
        GameObject banner = Host.objects.FirstOrDefault(g => g.name.EndsWith("wins(Clone)"));
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "t={0}s  P1 {1}  P2 {2}  health {3}/{4}  parts {5}/{6}  camera {7:F1}{8}",
            Host.frameCount / 60, Ship(hud.player1), Ship(hud.player2),
            hud.p1HealthSlider.value, hud.p2HealthSlider.value,
            GroupManager.GetPlayer1NumParts(), GroupManager.GetPlayer2NumParts(),
            CameraControl.GetCameraSize(), banner ? "  " + banner.name.Replace("(Clone)", "") : ""));
    }

    // Position and heading.
    static string Ship(GameObject ship) {
        if (!ship || !ship.activeInHierarchy) {
            return "gone";
        }
        return string.Format(CultureInfo.InvariantCulture, "{0} {1:F0}deg", (Vector2)ship.transform.position, Heading(ship.transform.up));
    }

    // Degrees counter-clockwise from up, 0 to 360.
    public static double Heading(Vector2 direction) {
        return (Math.Atan2(-direction.x, direction.y) * 180 / Math.PI + 360) % 360;
    }
}
