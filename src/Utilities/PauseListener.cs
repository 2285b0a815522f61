using UnityEngine;
using UnityEngine.Events;

namespace H.Games.Slings.Utilities
{
    /// <summary>
    /// Passes the application's pause and resume to every added action.
    /// </summary>
    public class PauseListener : MonoBehaviour
    {
        private UnityAction<bool> pauseActions;

        public void AddPauseAction(UnityAction<bool> action)
        {
            pauseActions += action;
        }

        private void OnApplicationPause(bool isPaused)
        {
            if (pauseActions != null)
            {
                pauseActions(isPaused);
            }
        }
    }
}
