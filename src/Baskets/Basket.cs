/*
 * Runs one hoop from spawn until it is scored or dropped. Start registers the hoop or builds its
 * box, tilts it and scales it in, and the blocker appears once that scale-in ends. When the player
 * enters the trigger, OnScore reports the shot once and disables the hoop's colliders. It also
 * plays smoke and box effects, notifies the game, straightens the hoop and stops any movement.
 * Other code later switches the box mask with the waiting and pulling calls, or drops the hoop,
 * which shakes it, sends it down and destroys it.
 */
using System.Collections.Generic;
using DG.Tweening;
using H.Games.Slings.Configs;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Environment;
using H.Games.Slings.Utilities;
using UnityEngine;

namespace H.Games.Slings.Baskets
{
    public class Basket : MonoBehaviour
    {
        /// <summary>
        /// Tilt angles in degrees. One is picked at random on spawn, and an empty list leaves the
        /// hoop level.
        /// </summary>
        [SerializeField]
        List<int> rotationAngles;

        [SerializeField]
        public bool isFirst;

        [SerializeField]
        private Blocker blocker;

        /// <summary>
        /// Stays null on the first hoop, so every use checks it first.
        /// </summary>
        private BasketOrgans organs;

        private bool isScored = false;
        /// <summary>
        /// Starts true and is only ever cleared by ResetClearShot. It is reported with the score.
        /// </summary>
        private bool isClearShot = true;

        /// <summary>
        /// The first hoop registers itself with the game and starts with its colliders off, so it
        /// cannot be scored. Every other hoop gets a box instance as a child, placed at the hoop's
        /// origin with no world rotation.
        /// </summary>
        private void Initialize()
        {
            if (isFirst)
            {
                Core.Game.SetFirstBasket(this);
                SetCollidersActive(false);
            }
            else
            {
                organs = Instantiate(Core.BasketSpawner.BasketOrgansPrefab, transform);
                organs.transform.localPosition = Vector3.zero;
                organs.transform.rotation = Quaternion.identity;
            }
        }
        /// <summary>
        /// Initialize runs before SetRotation and the show animation, so the box already exists
        /// when the hoop is tilted and scaled.
        /// </summary>
        private void Start()
        {
            Initialize();
            SetRotation();
            PlayShowAnimation();
        }

        /// <summary>
        /// The sign faces the tilt away from the current hoop. For example, an angle of 20 with
        /// this hoop at x=10 and the current hoop at x=-5 gives +20°, and at x=-20 it gives -20°.
        /// </summary>
        private void SetRotation()
        {
            float angle = rotationAngles.Count == 0 ? 0 : rotationAngles.GetRandom() *
                                                          Mathf.Sign(transform.position.x - Core.Game.CurrentBasket.transform.position.x);
            transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        }

        private void PlayShowAnimation()
        {
            transform.localScale = Vector3.zero;
            // The blocker waits until the hoop reaches full size before it appears.
            transform.DOScale(Vector3.one, 0.3f).OnComplete(ShowBlocker);
        }

        private void ShowBlocker()
        {
            if (blocker)
            {
                blocker.Show();
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Player"))
            {
                OnScore();
            }
        }

        /// <summary>
        /// isScored guards only the score report. Re-entry is mostly prevented by switching the
        /// colliders off right after.
        /// </summary>
        private void OnScore()
        {
            if (!isScored)
            {
                Core.ScoreController.CountClearShot(isClearShot);
            }

            isScored = true;
            SetCollidersActive(false);
            SpawnSmoke();
            Animate();
            Core.Game.OnBasketScore(this);
            ResetRotation();

            BasketMovement movement = GetComponent<BasketMovement>();
            if (movement)
            {
                movement.enabled = false;
            }

            if (blocker)
            {
                blocker.Hide();
            }
        }

        /// <summary>
        /// The smoke is placed 5 units above the hoop in local space, which follows its tilt. It is
        /// then unparented so it outlives the hoop.
        /// </summary>
        private void SpawnSmoke()
        {
            GameObject smoke = Instantiate(Core.Player.boxParts);
            smoke.transform.SetParent(transform);
            smoke.transform.localPosition = new Vector3(0, 5, 0);
            smoke.transform.SetParent(null);
        }

        private void Animate()
        {
            // organs is null on the first hoop, which has no box to animate.
            if (organs)
            {
                organs.Animate();
            }
        }

        public void SetCollidersActive(bool isActive)
        {
            if (organs)
            {
                organs.SetColliders(isActive);
            }

            BoxCollider2D box = GetComponent<BoxCollider2D>();
            if (box)
            {
                box.enabled = isActive;
            }
        }

        public void ResetRotation()
        {
            // The first hoop snaps level at once, and other hoops ease back over 0.2 s.
            float duration = isFirst ? 0 : 0.2f;
            transform.DOLocalRotate(Vector3.zero, duration);
        }

        public void SetRotation(Vector3 rotation)
        {
            transform.eulerAngles = rotation;
        }

        public void ActivateColliders()
        {
            SetCollidersActive(true);
        }

        /// <summary>
        /// Shaking lasts 0.6 s, and at 0.5 s an 80-unit fall over 3 s starts alongside it. The hoop
        /// is destroyed when the sequence ends, and its colliders go off at once so it cannot be
        /// scored while falling.
        /// </summary>
        public void Drop()
        {
            float distance = transform.position.y - 80;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(Shaking())
                .Insert(0.5f, transform.DOMoveY(distance, 3).SetEase(Ease.OutCubic))
                .OnComplete(Destroy);

            SetCollidersActive(false);
        }

        private Tweener Shaking()
        {
            return transform.DOShakeRotation(0.6f, new Vector3(0, 0, 70), 8, 40);
        }

        /// <summary>
        /// Private overload that lets the tween's OnComplete destroy the whole hoop object.
        /// </summary>
        private void Destroy()
        {
            Destroy(gameObject);
        }

        public void ResetClearShot()
        {
            isClearShot = false;
        }

        public void SetWaitingState()
        {
            if (organs)
            {
                organs.ActivateMask();
            }
        }

        public void SetPullingState()
        {
            if (organs)
            {
                organs.DeactivateMask();
            }
        }
    }
}
