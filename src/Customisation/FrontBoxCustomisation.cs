/*
 * Sets a renderer's sprite to the chosen basket's front sprite, at Start and on every basket
 * change.
 */
using UnityEngine;

namespace H.Games.Slings.Customisation
{
    public class FrontBoxCustomisation : CustomisationItem
    {
        [SerializeField] private SpriteRenderer frontBox;

        protected override void OnBasketChanged(BasketCustomisationData basketData)
        {
            base.OnBasketChanged(basketData);
            frontBox.sprite = basketData.FrontSprite;
        }
    }
}
