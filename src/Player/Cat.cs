using H.Games.Slings.Baskets;
using H.Games.Slings.CoreModules;
using UnityEngine;

namespace H.Games.Slings.Player
{
    /// <summary>
    /// The ball: it rests in a basket, is thrown, bounces on walls and rims, and loses in the dead
    /// trigger.
    /// </summary>
    public class Cat : MonoBehaviour
    {
        public GameObject boxParts;
        public bool isBallThrown;

        private Rigidbody2D Body { get { return GetComponent<Rigidbody2D>(); } }

        public Vector2 GetVelocity { get { return Body.velocity; } }

        /// <summary>
        /// Shows the ball again if it was killed and rests it, stopped, in the basket.
        /// </summary>
        public void SetBasketAndReset(Transform basket)
        {
            gameObject.SetActive(true);
            Stop();
            transform.position = basket.position;
            isBallThrown = false;
        }

        public void Throw(Vector2 velocity)
        {
            Body.isKinematic = false;
            Body.velocity = velocity;
            isBallThrown = true;
            Core.Audio.PlayJump();
        }

        public void Kill()
        {
            Stop();
            gameObject.SetActive(false);
        }

        private void Stop()
        {
            Body.isKinematic = true;
            Body.velocity = Vector2.zero;
        }

        /// <summary>
        /// A rim touch ends the clear shot; blockers play their own sound.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.CompareTag("Wall"))
            {
                Core.ScoreController.AddWallBounce();
                Core.Audio.PlayWallBounce();
            }
            else if (collision.gameObject.transform.GetComponentInParent<BasketOrgans>())
            {
                collision.gameObject.transform.GetComponentInParent<Basket>().ResetClearShot();
                Core.Audio.PlayBoxBounce();
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Dead"))
            {
                Core.Instance.LoseGame();
            }
        }
    }
}
