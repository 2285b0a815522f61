/*
 * One hoop within a preset, with its prefab and placement rules. The spawner reads XPosition,
 * YOffset and Randomize to place it.
 */
using H.Games.Slings.Utilities;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    [System.Serializable]
    public class BasketSpawnData
    {
        [SerializeField]
        private Basket basket;
        /// <summary>
        /// Zero means "pick a random height". Any other value is added to the current hoop's y.
        /// </summary>
        [SerializeField]
        private float yOffset;
        [SerializeField]
        private float xPosition;
        /// <summary>
        /// When true, the spawner ignores xPosition and picks a random x.
        /// </summary>
        [SerializeField]
        private bool randomize;


        public BasketSpawnData(Basket basket, Vector2 position)
        {
            this.basket = basket;
            Position = position;
        }

        public Basket Basket => basket;
        /// <summary>
        /// Auto-property with no serialized backing field, so it is not saved with the asset, and
        /// only the constructor sets it.
        /// </summary>
        public Vector2 Position { get; private set; }

        public float YOffset { get => yOffset; set => yOffset = value; }
        public float XPosition { get => xPosition; set => xPosition = value; }
        public bool Randomize { get => randomize; set => randomize = value; }
    }
}
