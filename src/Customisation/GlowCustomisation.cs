/*
 * Tints a renderer with the chosen background's glow colour, at Start and on every background
 * change.
 */
using UnityEngine;

namespace H.Games.Slings.Customisation
{
    public class GlowCustomisation : CustomisationItem
    {
        [SerializeField] private SpriteRenderer glow;

        protected override void OnBackgroundChanged(BackgroundCustomisationData backgroundData)
        {
            base.OnBackgroundChanged(backgroundData);
            glow.color = backgroundData.GlowColor;
        }
    }
}
