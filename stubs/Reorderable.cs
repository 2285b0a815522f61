// Stand-in for the Reorderable inspector attribute (SubjectNerd.Utilities): inspector only.
using UnityEngine;

namespace SubjectNerd.Utilities
{
    /// <summary>
    /// Shows a list as reorderable in the inspector; it changes nothing at run time.
    /// </summary>
    public class ReorderableAttribute : PropertyAttribute
    {
        public ReorderableAttribute() { }
        public ReorderableAttribute(string elementHeader, bool isSingleLine) { }
    }
}
