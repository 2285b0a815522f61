/*
 * Sets a renderer's sprite to the chosen basket's top sprite, at Start and on each basket change.
 */
using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Customisation
{
    public class TopBoxCustomisation : CustomisationItem
    {
        [SerializeField] private SpriteRenderer topBoxSprite;

        protected override void OnBasketChanged(BasketCustomisationData basketData)
        {
            base.OnBasketChanged(basketData);
            topBoxSprite.sprite = basketData.TopSprite;
        }
    }
}
