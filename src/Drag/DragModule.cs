/*
 * Records where a drag started and returns the vector from the current point back to that start,
 * which is the drag reversed. StartDrag must be called before GetDragVector, or the start stays at
 * the zero vector.
 */
using UnityEngine;

namespace H.Games.Slings.Drag
{
    public class DragModule
    {
        #region Variables
        private Vector3 startTouch;
        #endregion

        public void StartDrag(Vector3 touchPosition)
        {
            startTouch = touchPosition;
        }

        public Vector3 GetDragVector(Vector3 touchPosition)
        {
            return GetDrag(touchPosition);
        }

        private Vector2 GetDrag(Vector3 currentTouch)
        {
            // For example, start (0,0) and current (3,-4) give (-3,4). The result passes through
            // Vector2, so z is dropped and comes back as 0 in GetDragVector.
            return -GetDragBetween(startTouch, currentTouch);
        }
        private Vector2 GetDragBetween(Vector3 fromPos, Vector3 toPos)
        {
            return (toPos - fromPos);
        }
    }
}
