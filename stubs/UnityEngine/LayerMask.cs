// Stand-in for the Unity engine: LayerMask. Unity's built-in layers; a layer name not yet known takes the next
// free user layer (8 up), as if the project's settings named it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0 || string.IsNullOrEmpty(layerName)) return i;
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < names.Count ? names[layer] : "";
    }
}
