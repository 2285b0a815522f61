/*
 * Empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.Slings.Development
{
    public class SlingsDeveloperConsole : MonoBehaviour
    {
    }
}
