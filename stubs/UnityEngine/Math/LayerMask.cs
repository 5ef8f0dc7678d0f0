// Stand-in for UnityEngine.LayerMask: a fixed table of layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, the game's Layer enum and GameLayer, and the names the code looks up.
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Trigger", 8 },
            { "Hero", 9 },
            { "Effect", 10 },
            { "PLANE", 11 },
            { "Player_Weapon", 12 },
            { "Enemy_Weapon", 13 },
            { "Enemy", 14 },
            { "None", 15 },
            { "Weakness", 16 },
            { "drops", 17 },
            { "Boss", 18 },
            { "building", 19 },
            { "Closeup", 20 },
        };

        private int _mask;

        public int value
        {
            get { return _mask; }
            set { _mask = value; }
        }

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && _layers.TryGetValue(layerName, out layer) ? layer : -1;
        }

        /// <summary>
        /// Only int converts to LayerMask implicitly here. Unity also converts LayerMask back to
        /// int, which this stub leaves to value.
        /// </summary>
        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask._mask = intVal;
            return mask;
        }
    }
}
