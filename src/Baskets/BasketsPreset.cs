/*
 * Asset holding an ordered list of hoops that the spawner places in order once the preset is
 * chosen. AddBasket creates the list if none exists yet and then appends the hoop.
 */
using System.Collections.Generic;
using SubjectNerd.Utilities;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    [CreateAssetMenu(fileName = "PresetBasketsConfig", menuName = "Dorrania/Slings/PresetBasketsConfig")]
    public class BasketsPreset : ScriptableObject
    {
        [HideInInspector]
        public bool isLocked;

        [Reorderable]
        [SerializeField]
        private List<BasketSpawnData> basketsList;
        public List<BasketSpawnData> BasketsList => basketsList;

        public void AddBasket(BasketSpawnData b)
        {
            if (basketsList == null)
            {
                basketsList = new List<BasketSpawnData>();
            }
            basketsList.Add(b);
        }
    }
}
