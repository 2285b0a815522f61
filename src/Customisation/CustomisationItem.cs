/*
 * Base for components that restyle themselves from the selected background and basket. While
 * enabled they subscribe to SlingsCustomisation's delegates, and in Start they apply the saved
 * selection once. Subclasses override one or both virtual handlers.
 */
using H.Games.Slings.CoreModules;
using H.Games.Slings.Utilities;
using UnityEngine;

namespace H.Games.Slings.Customisation
{
    public class CustomisationItem : MonoBehaviour
    {
        private void OnEnable()
        {
            Core.Customisation.OnBackgroundChanged += OnBackgroundChanged;
            Core.Customisation.OnBasketChanged += OnBasketChanged;
        }

        private void OnDisable()
        {
            // Core.Customisation goes through Core's Instance, so unsubscribing is skipped once
            // Core is gone; Core's OnDisable clears both delegates anyway.
            if (SlingsSingleton<Core>.Instance != null)
            {
                Core.Customisation.OnBackgroundChanged -= OnBackgroundChanged;
                Core.Customisation.OnBasketChanged -= OnBasketChanged;
            }
        }

        /// <summary>
        /// The delegates only fire on later changes, so the current saved choice is applied here
        /// once.
        /// </summary>
        private void Start()
        {
            OnBackgroundChanged(Core.Customisation.GetCurrentBackgroundData());
            OnBasketChanged(Core.Customisation.GetCurrentBasketData());
        }

        protected virtual void OnBackgroundChanged(BackgroundCustomisationData backgroundData)
        {
        }
        protected virtual void OnBasketChanged(BasketCustomisationData basketData)
        {
        }
    }
}
