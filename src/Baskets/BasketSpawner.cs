/*
 * Creates the next hoop and maybe a coin. Hoops come from a queue that is refilled from one
 * randomly chosen preset whenever it runs empty, so a preset's hoops appear in order. Each hoop's
 * position comes from its data or from random ranges around the current hoop. The coin step first
 * clears any old coins, so at most one coin from this spawner is in the scene. SpawnNext returns
 * the vertical gap to the current hoop.
 */
using System.Linq;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Utilities;
using UnityEngine;
using System.Collections.Generic;
using H.Games.Slings.Development;
using H.Games.Slings.Environment;

namespace H.Games.Slings.Baskets
{
    public class BasketSpawner : MonoBehaviour
    {
        [SerializeField] BasketsDataAsset baskets;
        [SerializeField] BasketsDataAsset presets;
        [SerializeField] private Coin coin;
        [SerializeField, MinMaxSlider(0, 1f)]
        private Vector2 xRange;
        /// <summary>
        /// Copied once in Awake from the difficulty config, so later changes to the config are not
        /// seen here.
        /// </summary>
        private MinMax yRange;

        [SerializeField]
        private BasketOrgans basketOrgansPrefab;
        public BasketOrgans BasketOrgansPrefab => basketOrgansPrefab;

        [SerializeField]
        private PresetName presetName;

        private Queue<BasketSpawnData> basketsQueue = new Queue<BasketSpawnData>();

        void Awake()
        {
            yRange = Core.Difficulty.VerticalSpawnRange;
        }

        /// <summary>
        /// Relies on Core.Game.CurrentBasket being set, because the position and the returned gap
        /// are measured from it.
        /// </summary>
        public float SpawnNext()
        {
            if(!basketsQueue.Any())
            {
                SetUpQueue();
            }


            BasketSpawnData data = basketsQueue.Dequeue();

            Vector2 spawnPosition = GetPosition(data);
            Instantiate(data.Basket, spawnPosition, Quaternion.identity);
            SpawnCoin(spawnPosition);

            return spawnPosition.y - Core.Game.CurrentBasket.transform.position.y;
        }

        private void SetUpQueue()
        {
            BasketSpawnConfig presetConfig;
            // The preset set is used about 30% of the time and the plain set the rest.
            if(Random.value > 0.7f)
            {
                presetConfig = presets.GetRandomBasket(GetSpawnType());
            }
            else
            {
                presetConfig = baskets.GetRandomBasket(GetSpawnType());
            }
            
            var data = presetConfig.BasketsPreset.BasketsList;
            for(int i = 0; i < data.Count; i++)
            {
                basketsQueue.Enqueue(data[i]);
            }


            if(presetName != null)
            {
                presetName.SetPresetName(presetConfig.BasketsPreset.name);
            }
        }

        /// <summary>
        /// A hoop on the left (x&lt;0) asks for presets that spawn on the right, and any other hoop
        /// asks for the left.
        /// </summary>
        private SpawnType GetSpawnType()
        {
            return Core.Game.CurrentBasket.transform.position.x < 0f ? SpawnType.OnRight : SpawnType.OnLeft;
        }

        private Vector2 GetPosition(BasketSpawnData spawnData)
        {
            float x = spawnData.Randomize ? GetSpawnPosition().x : spawnData.XPosition;

            float y;
            if(Mathf.Approximately(spawnData.YOffset, 0f))
            {
                y = GetSpawnPosition().y;
            }
            else
            {
                // For example, with the current hoop at y=10 and YOffset 25, the new hoop sits at
                // y=35.
                y = spawnData.YOffset + Core.Game.CurrentBasket.transform.position.y;
            }

            return new Vector2(x, y);
        }

        /// <summary>
        /// Picks a point on the side away from the current hoop, at least 15 units from it and 8
        /// units from the edge. For example, with a width of 100 the limit is 42, and a hoop at
        /// x=20 gives x between -42 and 5.
        /// </summary>
        private Vector2 GetSpawnPosition()
        {
            Vector3 basketPosition = Core.Game.CurrentBasket.transform.position;

            float bounduaryWidth = Core.Bounduary.GameplayWidth / 2 - 8f;

            float x;
            if(basketPosition.x > 0f)
            {
                x = UnityEngine.Random.Range(-bounduaryWidth, basketPosition.x - 15);
            }
            else
            {
                x = UnityEngine.Random.Range(basketPosition.x + 15f, bounduaryWidth);
            }

            float y = basketPosition.y + UnityEngine.Random.Range(yRange.min, yRange.max);
            return new Vector3(x, y, 0);
        }

        private void SpawnCoin(Vector3 position)
        {
            var oldCoins = FindObjectsOfType<Coin>();

            foreach (Coin oldCoin in oldCoins)
            {
                Destroy(oldCoin.gameObject);
            }

            // About 65% of spawns give no coin, and old coins are removed either way.
            if(Random.value < 0.65) return;

            // The coin is pushed toward the center by 0 to 34 units and raised 5 to 39 units,
            // since integer Random.Range excludes its max.
            if (position.x > 0f)
            {
                Instantiate(coin, position + new Vector3(-UnityEngine.Random.Range(0, 35), UnityEngine.Random.Range(5, 40), 0), Quaternion.identity);
            }
            else
            {
                Instantiate(coin, position + new Vector3(UnityEngine.Random.Range(0, 35), UnityEngine.Random.Range(5, 40), 0), Quaternion.identity);

            }
        }
    }
}
