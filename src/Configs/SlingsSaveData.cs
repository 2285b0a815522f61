/*
 * Game save holding the chosen background and hoop IDs, reported as selected vanity items by
 * category. When merged with another save, only the best score is combined, and the higher one is
 * kept. The save reports itself as not local and saves through the shared save service.
 */
using H.Common;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Configs
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "SlingsGameSave.asset", menuName = "Dorrania/Save/SlingsGameSave")]
    public class SlingsSaveData : GameSaveData
    {
        /// <summary>
        /// Both selections start at "1" until the player changes them.
        /// </summary>
        [SerializeField]
        private string currentBackground = "1";
        [SerializeField]
        private string currentBasket = "1";

        private const string BACKGROUNDS_CATEGORY = "Backgrounds";
        private const string BASKETS_CATEGORY = "Baskets";

        public string BackgroundsCategory => BACKGROUNDS_CATEGORY;
        public string BasketsCategory => BASKETS_CATEGORY;

        public string GetCurrentBasket => currentBasket;
        public string GetCurrentBackground => currentBackground;

        public void SetCurrentBackground(string itemId)
        {
            currentBackground = itemId;
        }

        public void SetCurrentBasket(string itemId)
        {
            currentBasket = itemId;
        }

        /// <summary>
        /// Each category maps to a one-item list, since only one item per category is selected at a
        /// time.
        /// </summary>
        public override Dictionary<string, List<string>> GetSelectedVanityItems()
        {
            return new Dictionary<string, List<string>>
            {
                { BACKGROUNDS_CATEGORY, new List<string>{ currentBackground } },
                { BASKETS_CATEGORY, new List<string>{ currentBasket } }
            };
        }

        /// <summary>
        /// A missing save leaves this one unchanged. The current selections and other fields are
        /// never taken from mergeWith.
        /// </summary>
        public override void MergeSave(AbstractSaveData mergeWith)
        {
            if (!mergeWith)
            {
                return;
            }

            SlingsSaveData mergeData = (SlingsSaveData)mergeWith;
            if (!mergeData)
            {
                return;
            }

            // record, take the one with higher score
            SetBestScore((long)Mathf.Max(GetBestScore(), mergeData.GetBestScore()), false);
        }

        public override bool IsLocal
        {
            get { return false; }
        }

        public override void SaveLocally()
        {
            HCommon.Save.SaveGame(this, true);
        }
    }
}
