/*
 * Tracks which basket the player is in and decides what a landing means. Landing back in the same
 * basket only resets the bounce count. A new basket becomes current and the old one is dropped.
 * Unless the new basket is marked isFirst, the next basket is spawned, the boundary moves up by
 * the returned height, and the score rises. Continue re-seats the player in the current basket
 * after a miss.
 */
using H.Games.Slings.Baskets;
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class GameMaster:MonoBehaviour
    {
        private Basket currentBasket;
        public Basket CurrentBasket { get { return currentBasket; } }


        /// <summary>
        /// Goes through the normal landing path. With no current basket the landing always counts
        /// as new, so the basket's isFirst flag is the only thing that keeps this from spawning and
        /// scoring.
        /// </summary>
        public void SetFirstBasket(Basket newBasket)
        {
            OnBasketScore(newBasket);
        }

        public void OnBasketScore(Basket newBasket)
        {
            // Unity object equality. While currentBasket is null, any basket counts as a different
            // one.
            bool isBouncedSameBasket = newBasket == currentBasket;
            if (!isBouncedSameBasket)
            {
                ChangeBaskets(newBasket);
            }
            Core.Player.SetBasketAndReset(newBasket.transform);
            Core.Audio.PlayBasketDunk();

            if (isBouncedSameBasket)
            {
                Core.ScoreController.ResetBounces();
            }
            else
            {
                // After ChangeBaskets, CurrentBasket is newBasket, so this checks the basket just
                // landed in.
                if (!CurrentBasket.isFirst)
                {
                    var yMoveAmount = Core.BasketSpawner.SpawnNext();
                    Core.Bounduary.MoveUp(yMoveAmount);
                    Core.ScoreController.UpdateScore();
                    Core.Audio.PlayScore();
                }
            }
        }

        private void ChangeBaskets(Basket newBasket)
        {
            if (currentBasket != null)
            {
                currentBasket.Drop();
            }
            currentBasket = newBasket;
        }

        public void Continue()
        {
            // A basket must already be current; this runs after a miss (the zero-score loss or
            // HCommon continue).
            currentBasket.SetCollidersActive(false);
            currentBasket.ResetRotation();
            Core.Player.SetBasketAndReset(currentBasket.transform);
            Core.Player.isBallThrown = false;
        }
    }
}
