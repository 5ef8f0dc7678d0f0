/*
 * Stores a list of per-scene lighting entries as a Unity asset; each entry pairs a config name
 * with tint, blend, intensity, scale and mix-color values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景对应灯光信息
/// </summary>
public class SceneLightSet : ScriptableObject
{
    public List<SceneLightDetail> _details;

    [System.Serializable]
    public class SceneLightDetail
    {
        public string cfgName = string.Empty;
        public float agonyTint = 1f;
        public float colorMixBlend = -0.4f;
        public float Intensity = 0.5f;
        public float colorScale = 1f;
        public Color colorMix;
    }
}
