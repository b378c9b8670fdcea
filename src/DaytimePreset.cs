using UnityEngine;

// SCRIPTABLE OBJECT:: A point on the day/night cycle for what color to display the scene
[System.Serializable]
[CreateAssetMenu(fileName = "Daytime Preset", menuName = "Color Refs/Daytime Preset", order = 1)]
public class DaytimePreset : ScriptableObject
{
    /// <summary>
    /// Each gradient is sampled across the day to tint the ambient light, the sun light and the
    /// fog.
    /// </summary>
    public Gradient AmbientColor;
    public Gradient DirectionalColor;
    public Gradient FogColor;

}
