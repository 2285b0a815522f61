/*
 * Destroys its own GameObject in Awake, so the button never stays in a running scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace H.Games.Slings.Development
{
    public class CheatButton : MonoBehaviour
    {
        #region Unity Methods
        private void Awake()
        {
            Destroy(gameObject);
        }
        #endregion

        private void OnClickAction()
        {
        }
    }
}
