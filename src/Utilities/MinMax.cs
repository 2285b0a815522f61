using UnityEngine;

namespace H.Games.Slings.Utilities
{
    /// <summary>
    /// A range of floats.
    /// </summary>
    [System.Serializable]
    public struct MinMax
    {
        public float min;
        public float max;
    }

    /// <summary>
    /// Shows a Vector2 as a range slider between the limits in the inspector.
    /// </summary>
    public class MinMaxSliderAttribute : PropertyAttribute
    {
        public MinMaxSliderAttribute(float min, float max)
        {
        }
    }

    /// <summary>
    /// Which side of the current basket a preset spawns on.
    /// </summary>
    public enum SpawnType
    {
        OnLeft,
        OnRight,
        Both
    }
}
