using System.Collections.Generic;
using System.IO;

// Stands in for the Unity engine: camera, input, layers, log and level loading, with only what
// the scripts call.
namespace UnityEngine {

    public class Camera : Component {
        public float orthographicSize = 5;

        // The Camera on the object tagged MainCamera.
        public static Camera main {
            get {
                foreach (GameObject g in Host.objects) {
                    Camera camera = g.GetComponent<Camera>();
                    if (g.tag == "MainCamera" && camera != null) {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public static class Input {
        // Set by the host, as a keyboard or pad would.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }
    }

    public struct LayerMask {
        static List<string> layers;

        // Looks the name up in the project's ProjectSettings/TagManager.asset; -1 when unknown.
        public static int NameToLayer(string layerName) {
            if (layers == null) {
                layers = new List<string>();
                bool inLayers = false;
                string file = Path.Combine(System.AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
                foreach (string line in File.ReadLines(file)) {
                    string entry = line.Trim();
                    if (inLayers && !entry.StartsWith("-")) {
                        break;
                    }
                    if (inLayers) {
                        layers.Add(entry.Substring(1).Trim());
                    }
                    inLayers |= entry == "layers:";
                }
            }
            return layerName == "" ? -1 : layers.IndexOf(layerName);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            System.Console.WriteLine(message);
        }
    }

    public static class Application {
        public static int loadedLevel { get; internal set; }

        // Inside a frame the level is reloaded at its end.
        public static void LoadLevel(int index) {
            Host.Load(index);
        }
    }
}
