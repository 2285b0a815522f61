/*
 * Holds a scorable hoop's box, colliders and mask, and lets the hoop drive them. It plays a score
 * bounce on the box, switches all listed colliders together and forwards mask changes when a mask
 * is assigned.
 */
using System.Collections.Generic;
using DG.Tweening;
using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    public class BasketOrgans : MonoBehaviour
    {
        [SerializeField]
        private List<Collider2D> colliders;
        [SerializeField]
        private BasketMask mask;
        [SerializeField]
        private Transform box;

        public void Animate()
        {
            // Runs at the same time as the sequence below, giving a squash-stretch during the bob.
            box.transform.DOPunchScale(new Vector3(0.4f, -0.3f), 0.4f, 1, 2);

            Sequence showSequence = DOTween.Sequence();
            // Each target is computed from the box's y when Animate is called. For example,
            // starting at y=0 the box goes to -0.6, then 0.8, then back to 0, 0.2 s each.
            showSequence.Append(box.transform.DOLocalMoveY(box.transform.localPosition.y - 0.6f, 0.2f))
                .Append(box.transform.DOLocalMoveY(box.transform.localPosition.y + 0.8f, 0.2f))
                .Append(box.transform.DOLocalMoveY(box.transform.localPosition.y, 0.2f));
        }

        public void SetColliders(bool isActive)
        {
            for (int i = 0; i < colliders.Count; i++)
            {
                colliders[i].enabled = isActive;
            }
        }

        public void DeactivateMask()
        {
            if (mask)
            {
                mask.Deactivate();
            }
        }

        public void ActivateMask()
        {
            if (mask)
            {
                mask.Activate();
            }
        }
    }
}
