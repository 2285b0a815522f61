/*
 * Serializable inspector record for one background option: bottom and tile sprites plus a glow
 * colour, exposed read-only. SlingsCustomisation keeps a list of these and looks entries up by
 * item id.
 */
using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Customisation
{
    [System.Serializable]
    public class BackgroundCustomisationData
    {
        [SerializeField] private Sprite bottomSprite;
        [SerializeField] private Sprite tileSprite;
        /// <summary>
        /// Defaults to white when not set in the inspector.
        /// </summary>
        [SerializeField] private Color glowColor = Color.white;

        public Sprite TileSprite { get { return tileSprite; } }
        public Sprite BottomSprite { get { return bottomSprite; } }
        public Color GlowColor { get { return glowColor; } }

    }
}
