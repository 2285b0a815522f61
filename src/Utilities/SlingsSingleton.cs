using UnityEngine;

namespace H.Games.Slings.Utilities
{
    /// <summary>
    /// Gives the scene's live T; it is found once and kept, and is null when there is none or it was
    /// destroyed.
    /// </summary>
    public class SlingsSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }
    }
}
