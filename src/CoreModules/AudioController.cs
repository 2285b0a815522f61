/*
 * Plays the game's music and sound effects. Each public method maps one gameplay event to one
 * serialized clip and hands it to the shared HCommon audio service. The three bounce sounds are
 * gated on the player's current speed, so slow contacts stay silent. That speed is read through
 * Core.Player on every call, so the gate relies on the Core singleton being in place.
 */
using H.Common;
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class AudioController : MonoBehaviour
    {
        [Header("Music"), SerializeField]
        private AudioSource background;
        [Header("SFX"), SerializeField]
        private AudioClip wallBounce;
        [SerializeField]
        private AudioClip blockerBounce;
        [SerializeField]
        private AudioClip boxBounce;
        [SerializeField]
        private AudioClip death;
        [SerializeField]
        private AudioClip jump;
        [SerializeField]
        private AudioClip score;
        [SerializeField]
        private AudioClip basketDunk;
        [SerializeField]
        private AudioClip higscore;

        /// <summary>
        /// Speed threshold for bounce sounds. A bounce plays only when the magnitude of
        /// Core.Player.GetVelocity is strictly greater than this. For example, with a value of 2, a
        /// speed of 1.5 stays silent and 2.5 plays.
        /// </summary>
        [SerializeField]
        private float minAudioVelocity;

        public void PlayBackground()
        {
            background.Play();
        }
        public void PlayWallBounce()
        {
            if (IsMinVelocity)
            {
                Play(wallBounce);
            }
        }

        public void PlayBlockerBounce()
        {
            if (IsMinVelocity)
            {
                Play(blockerBounce);
            }
        }

        public void PlayBoxBounce()
        {
            if (IsMinVelocity)
            {
                Play(boxBounce);
            }
        }

        public void PlayDeath()
        {
            Play(death);
        }
        public void PlayJump()
        {
            Play(jump);
        }
        public void PlayScore()
        {
            Play(score);
        }
        public void PlayBasketDunk()
        {
            Play(basketDunk);
        }
        public void PlayHighscore()
        {
            Play(higscore);
        }
        /// <summary>
        /// Static because effects go through the HCommon audio service rather than an AudioSource
        /// on this object; only the background music uses its own source.
        /// </summary>
        private static void Play(AudioClip clip)
        {
            HCommon.Audio.PlaySFX(clip);
        }
        private bool IsMinVelocity
        {
            get { return Core.Player.GetVelocity.magnitude > minAudioVelocity; }
        }
    }
}
