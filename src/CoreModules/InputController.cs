/*
 * Turns the primary mouse button, which touch also drives, into drag calls on
 * Core.SwipeController. Each frame it sends a start, update or end, with the pointer converted to
 * world space, and sends nothing while blocked. It starts blocked and Core unlocks it at gameplay
 * start. Pause events set the block to match the pause state.
 */
using H.Games.Slings.Utilities;
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class InputController : MonoBehaviour
    {
        private bool isBlocked = true;

        private void Awake()
        {
            Input.multiTouchEnabled = true;
            PauseListener pl = SlingsUtils.GetOrAddComponent<PauseListener>(gameObject);
            pl.AddPauseAction(OnGamePaused);
        }

        private void OnGamePaused(bool isPaused)
        {
            isBlocked = isPaused;
        }

        private void Update()
        {
            if (isBlocked) return;

            // The down check must come first, because GetMouseButton is also true on the press
            // frame. On the release frame GetMouseButton is false, so the end branch is reached.
            if (Input.GetMouseButtonDown(0))
            {
                Core.SwipeController.StartDrag(CalculateMousePos());
            }
            else if (Input.GetMouseButton(0))
            {
                Core.SwipeController.UpdateDrag(CalculateMousePos());
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Core.SwipeController.EndDrag(CalculateMousePos());
            }
        }

        static Vector3 CalculateMousePos()
        {
            Vector3 input = GetInputPosition();
            // ScreenToWorldPoint treats z as the distance from the camera. Using the camera's
            // absolute z places the point on the z = 0 plane when the camera sits on the negative
            // z side; a camera at z -10 uses 10.
            input.z = Mathf.Abs(Camera.main.transform.position.z);
            return Camera.main.ScreenToWorldPoint(input);
        }


        /// <summary>
        /// Reads the mouse position, which the first touch drives on touch devices.
        /// </summary>
        static Vector3 GetInputPosition()
        {
            return Input.mousePosition;
        }

        public void Unlock()
        {
            isBlocked = false;
        }

        public void Lock()
        {
            isBlocked = true;
        }
    }
}
