using System.Collections.Generic;
using H.Games.Slings.Baskets;
using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Drag
{
    /// <summary>
    /// Turns a drag into a throw: the basket tilts and the trajectory dots follow while dragging, and
    /// the release throws the ball unless the drag was too short.
    /// </summary>
    public class SwipeController : MonoBehaviour
    {
        [SerializeField]
        private GameObject dotPrefab;
        /// <summary>
        /// Throw speed per world unit dragged.
        /// </summary>
        [SerializeField]
        private float forceFactor = 4f;
        /// <summary>
        /// A slower release throws nothing.
        /// </summary>
        [SerializeField]
        private float minVelocity = 10f;
        /// <summary>
        /// Seconds after a throw until the basket's colliders are back.
        /// </summary>
        [SerializeField]
        private float collidersDelay = 0.2f;

        private readonly DragModule dragModule = new DragModule();
        private readonly List<GameObject> dots = new List<GameObject>();
        private bool isDragging;
        private Basket thrownFrom;

        public void StartDrag(Vector3 point)
        {
            if (Core.Player.isBallThrown)
            {
                return;
            }
            isDragging = true;
            dragModule.StartDrag(point);
            Core.UI.HideTutorial();
            Core.Game.CurrentBasket.SetPullingState();
        }

        public void UpdateDrag(Vector3 point)
        {
            if (!isDragging)
            {
                return;
            }
            Vector2 velocity = GetVelocity(point);
            // Zero degrees is straight up, so the basket opens toward the throw.
            Core.Game.CurrentBasket.SetRotation(new Vector3(0, 0, Mathf.Atan2(-velocity.x, velocity.y) * Mathf.Rad2Deg));
            ShowDots(velocity);
        }

        public void EndDrag(Vector3 point)
        {
            if (!isDragging)
            {
                return;
            }
            isDragging = false;
            Vector2 velocity = GetVelocity(point);
            HideDots();
            thrownFrom = Core.Game.CurrentBasket;
            thrownFrom.ResetRotation();
            if (velocity.magnitude < minVelocity)
            {
                thrownFrom.SetWaitingState();
                return;
            }
            Core.Player.Throw(velocity);
            Invoke(nameof(ActivateColliders), collidersDelay);
        }

        private Vector2 GetVelocity(Vector3 point)
        {
            return dragModule.GetDragVector(point) * forceFactor;
        }

        /// <summary>
        /// Dots on the flight path: ball + v*t + g*t*t/2.
        /// </summary>
        private void ShowDots(Vector2 velocity)
        {
            while (dots.Count < Core.Difficulty.TrajectoryDotsCount)
            {
                dots.Add(Instantiate(dotPrefab, transform));
            }
            Vector2 origin = Core.Player.transform.position;
            for (int i = 0; i < dots.Count; i++)
            {
                float t = Core.Difficulty.TrajectoryOriginStep + i * Core.Difficulty.TrajectoryDotsStep;
                dots[i].SetActive(true);
                dots[i].transform.position = origin + velocity * t + Physics2D.gravity * (t * t / 2);
            }
        }

        private void HideDots()
        {
            foreach (GameObject dot in dots)
            {
                dot.SetActive(false);
            }
        }

        private void ActivateColliders()
        {
            thrownFrom.ActivateColliders();
        }
    }
}
