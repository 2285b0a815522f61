/*
 * Config asset that holds difficulty values for hoop spawning and movement, plus trajectory
 * values, all exposed read-only. BasketSpawner reads the vertical spawn range. BasketMovement
 * divides its tween time by the speed factors, so a larger factor moves hoops faster.
 */
using H.Games.Slings.Configs;
using H.Games.Slings.Utilities;
using UnityEngine;
using H.Framework.Config;

namespace H.Games.Slings.Configs
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "SlingsDifficultyConfig.asset", menuName = "Dorrania/Slings/SlingsDifficultyConfig")]
    public class SlingsDifficultyConfig : AbstractConfig
    {
        [Header("Baskets")]
        [SerializeField]
        private MinMax verticalSpawnRange;
        [SerializeField]
        private float horizontalBasketsSpeedFactor;
        [SerializeField]
        private float verticalBasketsSpeedFactor;

        [Space]
        [Header("Trajectory")]
        [SerializeField]
        private int trajectoryDotsCount;
        [SerializeField]
        private float trajectoryDotsStep;
        [SerializeField]
        private float trajectoryOriginStep;


        public MinMax VerticalSpawnRange => verticalSpawnRange;
        public float HorizontalBasketsSpeedFactor => horizontalBasketsSpeedFactor;
        public float VerticalBasketsSpeedFactor => verticalBasketsSpeedFactor;
        public int TrajectoryDotsCount => trajectoryDotsCount;
        public float TrajectoryDotsStep => trajectoryDotsStep;
        public float TrajectoryOriginStep => trajectoryOriginStep;
    }
}
