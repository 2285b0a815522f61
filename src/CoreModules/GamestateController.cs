/*
 * Wraps the HCommon save, shop and leaderboard services for this game. The save data is fetched
 * from HCommon.Save on each access, and best-score checks compare against it. Shop picks of
 * backgrounds or baskets are written to the save and pushed to the customisation asset. The class
 * subscribes to the vanity-item click event in Start and unsubscribes in OnDestroy, except while
 * the application is quitting.
 */
using System;
using H.Common;
using H.Common.Progression;
using H.Common.Shop;
using H.Games.Slings.Configs;
using H.Games.Slings.Utilities;
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class GamestateController : SlingsSingleton<GamestateController>
    {
        #region Auxiliary
        /// <summary>
        /// Set in OnApplicationQuit, which Unity calls before objects are destroyed on exit.
        /// OnDestroy checks it to skip touching HCommon.Windows at that point.
        /// </summary>
        private bool isQuitting;
        #endregion

        #region Properties
        /// <summary>
        /// Each access calls GetGameSave again, so every Gamestate use in OnChooseItem is a
        /// separate fetch.
        /// </summary>
        public SlingsSaveData Gamestate { get => HCommon.Save.GetGameSave<SlingsSaveData>(); }
        #endregion
        #region Lifecycle

        void Start()
        {
            HCommon.Windows.OnVanityItemButtonClick += OnChooseItem;
        }
        #endregion
        #region Shop
        public long GetSoftCurrency()
        {
            return HCommon.Shop.GetSoftCurrency();
        }
        public bool TryAddSoftCurrency(long amount)
        {
            return HCommon.Shop.TryAddSoftCurrency(amount);
        }
        /// <summary>
        /// When the balance is too low, the in-game shop opens and false is returned.
        /// </summary>
        public bool TryConsumeSoftCurrency(int amount)
        {
            bool isEnough = HCommon.Shop.TryRemoveSoftCurrency(amount);
            if (!isEnough)
            {
                HCommon.Windows.OpenInGameShop();
            }
            return isEnough;
        }
        #endregion

        /// <summary>
        /// Saves and submits the score to the leaderboard only when it beats the stored best; it
        /// returns whether it did.
        /// </summary>
        public bool TrySetBestScore(long score)
        {
            SlingsSaveData save = Gamestate;
            // The comparison is strict, so a score equal to the stored best is not saved. For
            // example, with a best of 12, a score of 12 returns false.
            if (score > save.GetBestScore())
            {
                save.SetBestScore(score, true);
                Save(save);

                HCommon.Leaderboards.SetScoreDefault(score);
                return true;
            }

            return false;
        }

        public bool IsBestScore(long score)
        {
            // Uses the same strict comparison as TrySetBestScore.
            return score > Gamestate.GetBestScore();
        }
        public long GetBestScore()
        {
            return Gamestate.GetBestScore();
        }

        private void OnChooseItem(string itemCategory, string itemId)
        {
            // Item ids are passed on unchanged; SlingsCustomisation parses them as one-based list
            // positions.
            if (itemCategory.Equals(Gamestate.BackgroundsCategory))
            {
                Gamestate.SetCurrentBackground(itemId);
                Core.Customisation.SetBackground(itemId);
            }
            else if (itemCategory.Equals(Gamestate.BasketsCategory))
            {
                Gamestate.SetCurrentBasket(itemId);
                Core.Customisation.SetBasket(itemId);
            }
            else
            {
                // An unknown category throws before Save runs, so nothing is persisted.
                throw new Exception(string.Format("Wrong category ({0}) or item ID ({1}).", itemCategory, itemId));
            }
            Save(Gamestate);
        }

        #region Save/Load
        public void Save(SlingsSaveData gamestate)
        {
            HCommon.Save.SaveGame(gamestate, false);
        }
        #endregion

        #region Dispose
        void OnApplicationQuit()
        {
            isQuitting = true;
        }
        void OnDestroy()
        {
            if (!isQuitting)
            {
                HCommon.Windows.OnVanityItemButtonClick -= OnChooseItem;
            }
        }
        #endregion
    }
}
