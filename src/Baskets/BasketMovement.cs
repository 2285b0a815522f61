/*
 * Moves a hoop back and forth between its spawn point and that point plus an offset, forever, and
 * draws a line for the path. The speed is scaled by difficulty factors. A pause listener pauses
 * and resumes the tween. Disabling the component, as a score does, hides the line and kills the
 * tween for good.
 */
using DG.Tweening;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Utilities;
using UnityEngine;
using UnityEngine.Assertions;

namespace H.Games.Slings.Baskets
{
    [RequireComponent(typeof(LineRenderer))]
    [RequireComponent(typeof(Basket))]
    public class BasketMovement : MonoBehaviour
    {
        /// <summary>
        /// Offset from the start position to the far end of the path.
        /// </summary>
        [SerializeField]
        private Vector3 distance;
        [SerializeField]
        private float speed;

        private LineRenderer line;
        private Tweener movement;

        private LineRenderer Line
        {
            get
            {
                if (!line)
                {
                    line = GetComponent<LineRenderer>();
                }

                return line;
            }
        }

        private Vector3 GetShift => transform.position + distance;

        /// <summary>
        /// Any nonzero x picks the horizontal factor, even if y is also nonzero. Only a purely
        /// vertical offset uses the vertical factor, and a zero offset uses 1.
        /// </summary>
        private float GetSpeedFactor()
        {
            return distance.x != 0 ? Core.Difficulty.HorizontalBasketsSpeedFactor :
                   distance.y != 0 ? Core.Difficulty.VerticalBasketsSpeedFactor : 1f;
        }

        private void Awake()
        {
            PauseListener pauseListener = gameObject.GetOrAddComponent<PauseListener>();
            pauseListener.AddPauseAction(OnGamePaused);
        }

        private void OnGamePaused(bool isPaused)
        {
            if (isPaused)
            {
                movement.Pause();
            }
            else
            {
                movement.Play();
            }
        }

        private void Start()
        {
            ActivateMovement();
        }

        private void OnDisable()
        {
            HideLine();
            StopMovement();
        }

        private void ActivateMovement()
        {
            StartMovement();

            // GetShift is read before the tween moves the hoop, so both ends are taken from the
            // spawn position.
            Vector3[] pts = {GetShift, transform.position};
            ShowLine(pts);
        }

        private void ShowLine(Vector3[] pts)
        {
            Line.positionCount = pts.Length;
            Line.SetPositions(pts);
        }

        private void HideLine()
        {
            Line.enabled = false;
        }

        private void StartMovement()
        {
            // Time for one leg. For example, an offset of (20,0,0) with speed 10 and a horizontal
            // factor of 2 gives 20/(10·2) = 1 s each way. Yoyo looping with -1 repeats forever.
            float duration = distance.magnitude / (speed * GetSpeedFactor());
            movement = transform.DOMove(GetShift, duration)
                .SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }

        private void StopMovement()
        {
            movement.Kill();
        }
    }
}
