/*
 * Asset holding a list of spawn entries. It picks one at random from the entries whose side
 * matches the request and whose score range includes the current score, each chance in proportion
 * to its weight.
 */
using System.Collections.Generic;
using System.Linq;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Development;
using H.Games.Slings.Utilities;
using SubjectNerd.Utilities;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    [CreateAssetMenu(fileName = "BasketsDataAsset", menuName = "Dorrania/Slings/BasketsDataAsset")]
    public class BasketsDataAsset : ScriptableObject
    {
        [SerializeField][Reorderable]
        private List<BasketSpawnConfig> basketsPresets = new List<BasketSpawnConfig>();


        public BasketSpawnConfig GetRandomBasket(SpawnType type)
        {
            var possiblePresets = basketsPresets
                .Where(x => x.IsTypeOf(type) && Core.ScoreController.CurrentScore.IsInRange(x.SpawnPointsRange));

            return GetRandomByType(possiblePresets.ToList());
        }

        /// <summary>
        /// Draws a number below the weight total and walks the list subtracting weights. For
        /// example, with weights 5 and 3 (total 8), a draw of 6 skips the first (6-5=1) and returns
        /// the second. The list is expected to hold at least one entry.
        /// </summary>
        private static BasketSpawnConfig GetRandomByType(List<BasketSpawnConfig> data)
        {
            int total = 0;
            for (int i = 0; i < data.Count; i++)
            {
                total += data[i].SpawnPropabilityWeight;
            }

            var selected = Random.Range(0, total);
            for (int i = 0; i < data.Count; i++)
            {
                if (selected < data[i].SpawnPropabilityWeight)
                {
                    return data[i];
                }
                selected -= data[i].SpawnPropabilityWeight;
            }
            return data[data.Count - 1];
        }
    }
}
