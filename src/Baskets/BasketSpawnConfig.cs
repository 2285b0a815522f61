/*
 * Inspector entry that ties a preset of hoops to the side it may spawn on, a score range and a
 * relative weight. BasketsDataAsset filters entries by side and score, then picks one by weight.
 */
using H.Games.Slings.CoreModules;
using H.Games.Slings.Environment;
using H.Games.Slings.Utilities;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    [System.Serializable]
    public class BasketSpawnConfig
    {
        [SerializeField]
        private BasketsPreset basketsPreset;
        [SerializeField]
        private SpawnType type;
        /// <summary>
        /// Passed to the score's IsInRange check, which decides when this entry is eligible.
        /// </summary>
        [SerializeField]
        private Vector2 spawnPointsRange = new Vector2(0f, -1f);

        /// <summary>
        /// Relative weight. An entry with 10 is twice as likely to be chosen as one with 5 among
        /// the eligible entries.
        /// </summary>
        [SerializeField][Range(1, 10)]
        private int spawnPropabilityWeight = 5;


        public BasketsPreset BasketsPreset => basketsPreset;
        public Vector2 SpawnPointsRange => spawnPointsRange;
        public int SpawnPropabilityWeight => spawnPropabilityWeight;

        public SpawnType Type => type;

        public bool IsTypeOf(SpawnType t)
        {
            // An entry marked Both matches a request for either side.
            return type == t || type == SpawnType.Both;
        }
    }
}
