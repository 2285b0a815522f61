/*
 * Shows a masking object while something enters this trigger after the ball has been thrown, and
 * hides it on any exit. It starts hidden, and other code can switch it directly.
 */
using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    public class BasketMask : MonoBehaviour
    {
        [SerializeField]
        private GameObject mask;

        private void Start()
        {
            Deactivate();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // No tag check, so any collider entering counts, but only while a throw is in
            // progress.
            if (Core.Player.isBallThrown)
            {
                Activate();
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            Deactivate();
        }

        public void Activate()
        {
            mask.SetActive(true);
        }

        public void Deactivate()
        {
            mask.SetActive(false);
        }
    }
}
