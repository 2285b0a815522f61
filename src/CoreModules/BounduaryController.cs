/*
 * Sizes the camera-area polygon and the death trigger to the visible screen at scene start, then
 * moves this object upward as the player climbs. Start converts the screen corners to world space
 * through Camera.main and builds both colliders from that rectangle. It then shifts this transform
 * by how far the orthographic size exceeds CameraManager.DEFAULT_SIZE. The public bound fields are
 * only filled in Start, so they read zero before it runs. GameMaster drives MoveUp with the height
 * that BasketSpawner.SpawnNext returns.
 */
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class BounduaryController : MonoBehaviour
    {
        [Header("Camera Area"), SerializeField]
        private PolygonCollider2D camAreaTrigger;
        [Header("Dead Trigger"), SerializeField]
        private BoxCollider2D deadTrigger;

        /// <summary>
        /// Vertical padding in world units. The polygon's lower edge and the death trigger sit
        /// bottomOffset below the screen bottom (a negative value moves them down). The polygon's
        /// top is extended upperOffset above the screen top.
        /// </summary>
        [SerializeField]
        private float bottomOffset = -5f;
        [SerializeField]
        private float upperOffset = 100f;

        public float LeftGameplayBound;
        public float RightGameplayBound;
        public float GameplayWidth;

        public float LeftScreenBound;
        public float RightScreenBound;

        /// <summary>
        /// True until the first MoveUp call, which consumes a one-off correction.
        /// </summary>
        bool first = true;

        /// <summary>
        /// Extra orthographic size beyond the default, as a vertical offset. CameraManager raises
        /// the size in Awake on narrow screens, so a size of 56.25 here gives (0, 6.25). The
        /// Vector2 widens to a Vector3 with z = 0.
        /// </summary>
        Vector3 CameraSizeOffset
        {
            get { return new Vector2(0, Camera.main.orthographicSize - CameraManager.DEFAULT_SIZE); }
        }

        void Start()
        {
            Vector3 lBottom = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
            Vector3 rUpper = Camera.main.ScreenToWorldPoint(new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight));

            Vector3 lookRange = rUpper - lBottom;
            LeftScreenBound = lBottom.x;
            RightScreenBound = rUpper.x;

            // Fixed gameplay width of 51 world units, independent of the screen bounds computed
            // above.
            LeftGameplayBound = -25.5f;
            RightGameplayBound = 25.5f;
            GameplayWidth = RightGameplayBound - LeftGameplayBound;

            // Both colliders are laid out from the unshifted screen corners first; only after that
            // is this transform moved by CameraSizeOffset.
            SetUpCameraArea(lBottom, lookRange.x, lookRange.y);
            SetUpDeadTrigger(lBottom);
            transform.position += CameraSizeOffset;
        }

        private void SetUpCameraArea(Vector2 lBottom, float width, float height)
        {
            // Example: lBottom (-28, -50), width 56, height 100, bottomOffset -5 and upperOffset
            // 100 give the corners (-28,-55), (28,-55), (28,150), (-28,150). They are listed in
            // loop order: lBottom, rBottom, rUpper, lUpper.
            Vector2 rBottom = lBottom + new Vector2(width, 0) + new Vector2(0, bottomOffset);
            Vector2 lUpper = lBottom + new Vector2(0, height) + new Vector2(0, upperOffset);
            Vector2 rUpper = lBottom + new Vector2(width, height) + new Vector2(0, upperOffset);
            lBottom = lBottom + new Vector2(0, bottomOffset);

            Vector2[] points = new Vector2[] { lBottom, rBottom, rUpper, lUpper };
            camAreaTrigger.points = points;
        }

        private void SetUpDeadTrigger(Vector2 lBottom)
        {
            // Places the trigger at x = 0, one full trigger height below the camera area's lower
            // edge. For example, -50 + (-5) - 10 gives y = -65 for a trigger of height 10.
            deadTrigger.transform.position = new Vector3(0, lBottom.y + bottomOffset - deadTrigger.size.y, 0);
        }

        public void MoveUp(float yMovement)
        {
            if (first)
            {
                // The first move is shortened by 15 world units. A SpawnNext result of 20 moves
                // the object 5 on the first score and the full amount on later ones.
                yMovement -= 15f;
                first = false;
            }

            Vector3 pos = transform.position;
            pos.y += yMovement;
            transform.position = pos;
        }

        /// <summary>
        /// Returns the world-space size of a screen rectangle whose sides are the screen width and
        /// height divided by ratioFactor. With 1 it is the whole visible area; with 2 each side is
        /// half as long.
        /// </summary>
        public static Vector2 GetRatioVector(float ratioFactor)
        {
            Vector3 lBottom = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
            Vector3 rUpper = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / ratioFactor, Screen.height / ratioFactor, 0));
            return rUpper - lBottom;
        }
    }
}
