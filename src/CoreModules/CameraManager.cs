/*
 * Widens the orthographic view on screens narrower than 9:16 so that a fixed world width stays
 * visible. In Awake it sets both the Cinemachine virtual camera's lens and the main camera to
 * DEFAULT_WIDTH divided by the aspect ratio. Wider screens keep their lens unchanged.
 */
using Cinemachine;
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class CameraManager : MonoBehaviour
    {
        public const float DEFAULT_SIZE = 50f;

        /// <summary>
        /// The 9:16 aspect ratio, and the half-width in world units it shows at DEFAULT_SIZE: 50 ×
        /// 0.5625 = 28.125.
        /// </summary>
        private const float DEFAULT_RATIO = 0.5625f;
        private const float DEFAULT_WIDTH = 28.125f;

        #region Lifecycle
        private void Awake()
        {
            Setup();
        }

        private void Setup()
        {
            CinemachineVirtualCamera vcam = GetComponentInChildren<CinemachineVirtualCamera>();
            if (Camera.main.aspect < DEFAULT_RATIO)
            {
                // For example, an aspect of 0.5 gives 28.125 / 0.5 = 56.25, so the visible
                // half-width stays 28.125.
                vcam.m_Lens.OrthographicSize = DEFAULT_WIDTH / Camera.main.aspect;
                Camera.main.orthographicSize = vcam.m_Lens.OrthographicSize;
            }
            GetComponentInChildren<CinemachineVirtualCamera>().m_Lens = vcam.m_Lens;
        }
        #endregion
    }
}
