// Stand-in for Cinemachine: a plain virtual camera that holds its lens; it moves nothing.
using UnityEngine;

namespace Cinemachine
{
    /// <summary>
    /// A virtual camera's lens settings.
    /// </summary>
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    /// <summary>
    /// A virtual camera; it only holds its lens.
    /// </summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;
    }
}
