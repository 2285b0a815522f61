using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Environment
{
    /// <summary>
    /// A pickup worth one soft currency; it disappears when the ball touches it.
    /// </summary>
    public class Coin : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Player"))
            {
                GamestateController.Instance.TryAddSoftCurrency(1);
                Destroy(gameObject);
            }
        }
    }
}
