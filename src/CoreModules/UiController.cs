/*
 * Turns the tutorial object on or off; Core shows it at start and after a zero-score loss.
 */
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class UiController : MonoBehaviour
    {
        #region Variables
        [SerializeField] private GameObject tutorial;
        #endregion

        public void ShowTutorial()
        {
            tutorial.gameObject.SetActive(true);
        }
        public void HideTutorial()
        {
            tutorial.gameObject.SetActive(false);
        }
    }
}
