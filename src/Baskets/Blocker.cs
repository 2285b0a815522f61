/*
 * Obstacle on a hoop that plays a sound when the player hits it. It pops in and out with scale
 * tweens and is hidden at start. Show first activates it and scales it up from zero. Hide scales
 * it away before deactivating it.
 */
using DG.Tweening;
using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    public class Blocker : MonoBehaviour
    {
        private Vector3 defaultScale;
        private void Start()
        {
            Deactivate();
            // The scale set in the scene is saved as the size the tweens return to.
            defaultScale = transform.localScale;
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                Core.Audio.PlayBlockerBounce();
            }
        }

        public void Hide()
        {
            Sequence sequence = DOTween.Sequence();
            // Grows to 1.3× and then shrinks to zero over 0.2 s each, and is switched off only
            // after that.
            sequence.Append(transform.DOScale(defaultScale * 1.3f, 0.2f))
                .Append(transform.DOScale(Vector3.zero, 0.2f))
                .OnComplete(Deactivate);
        }

        public void Show()
        {
            Activate();
            transform.localScale = Vector3.zero;

            Sequence sequence = DOTween.Sequence();

            // Pops to 1.3× and then settles to the saved size over 0.2 s each.
            sequence.Append(transform.DOScale(defaultScale * 1.3f, 0.2f))
                .Append(transform.DOScale(defaultScale, 0.2f));

        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public void Activate()
        {
            gameObject.SetActive(true);
        }
    }
}
