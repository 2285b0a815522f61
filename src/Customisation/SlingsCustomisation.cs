/*
 * Asset holding every background and basket option and broadcasting selection changes. Item ids
 * are decimal strings turned into zero-based list indices. SetBasket and SetBackground look up the
 * entry and invoke the matching delegate. The GetCurrent methods read the selected ids from the
 * save through GamestateController.
 */
using System.Collections.Generic;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Utilities;
using SubjectNerd.Utilities;
using UnityEngine;
using UnityEngine.Events;
namespace H.Games.Slings.Customisation
{
    [CreateAssetMenu(fileName = "SlingsCustomisation.asset", menuName = "Dorrania/Slings/SlingsCustomisation")]
    public class SlingsCustomisation : ScriptableObject
    {
        /// <summary>
        /// These are plain delegate fields rather than events, so Core can assign null to clear
        /// them. CustomisationItem instances add and remove handlers here.
        /// </summary>
        public UnityAction<BackgroundCustomisationData> OnBackgroundChanged;
        public UnityAction<BasketCustomisationData> OnBasketChanged;

        [SerializeField, Reorderable("Background", true)] private List<BackgroundCustomisationData> backgrounds;
        [SerializeField, Reorderable("Baskets", true)] private List<BasketCustomisationData> baskets;

        private BackgroundCustomisationData GetBackground(int idx)
        {
            return backgrounds[idx];
        }
        private BasketCustomisationData GetBasket(int idx)
        {
            return baskets[idx];
        }

        public void SetBasket(string itemId)
        {
            BasketCustomisationData basket = GetBasket(GetItemIndex(itemId));
            // With no subscribers the null-conditional call does nothing.
            OnBasketChanged?.Invoke(basket);
        }

        public void SetBackground(string itemId)
        {
            BackgroundCustomisationData background = GetBackground(GetItemIndex(itemId));
            OnBackgroundChanged?.Invoke(background);
        }

        private int GetItemIndex(string itemId)
        {
            // Ids are one-based, so "3" becomes index 2. A non-numeric id makes int.Parse throw
            // FormatException, and "0" gives -1, which the list indexer rejects with
            // ArgumentOutOfRangeException.
            return int.Parse(itemId) - 1;
        }

        public BasketCustomisationData GetCurrentBasketData()
        {
            string basket = SlingsSingleton<GamestateController>.Instance.Gamestate.GetCurrentBasket;
            return GetBasket(GetItemIndex(basket));
        }

        public BackgroundCustomisationData GetCurrentBackgroundData()
        {
            string background = SlingsSingleton<GamestateController>.Instance.Gamestate.GetCurrentBackground;
            return GetBackground(GetItemIndex(background));
        }
    }
}
