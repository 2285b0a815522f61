/*
 * Destroys its own GameObject in Awake, so the label never stays in a running scene. DestroyMe is
 * public and can also be called directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.Slings.Development
{
    public class PresetName : MonoBehaviour
    {
        private Text t;

        #region Lifecycle
        private void Awake()
        {
            DestroyMe();
        }
        #endregion

        #region Auxiliary Methods
        public void SetPresetName(string name)
        {
            t.text = name;
        }
        public void DestroyMe()
        {
            Destroy(gameObject);
        }
        #endregion
    }
}
