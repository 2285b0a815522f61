/*
 * Applies the selected background's bottom sprite to a renderer on each background change, and
 * once at Start through CustomisationItem.
 */
using UnityEngine;

namespace H.Games.Slings.Customisation
{
    public class BackgroundBottonCustomisation : CustomisationItem
    {
        [SerializeField] private SpriteRenderer backgroudBotton;

        protected override void OnBackgroundChanged(BackgroundCustomisationData backgroundData)
        {
            base.OnBackgroundChanged(backgroundData);
            backgroudBotton.sprite = backgroundData.BottomSprite;
        }
    }
}
