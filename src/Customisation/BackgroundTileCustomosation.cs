/*
 * Copies the selected background's tile sprite onto a renderer on each background change, and once
 * at Start through CustomisationItem.
 */
using UnityEngine;

namespace H.Games.Slings.Customisation
{
    public class BackgroundTileCustomosation : CustomisationItem
    {
        [SerializeField] private SpriteRenderer backgroundTile;

        protected override void OnBackgroundChanged(BackgroundCustomisationData backgroundData)
        {
            base.OnBackgroundChanged(backgroundData);
            backgroundTile.sprite = backgroundData.TileSprite;
        }
    }
}
