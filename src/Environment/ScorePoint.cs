using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.Slings.Environment
{
    /// <summary>
    /// A score popup: the points, or a combo line below them, rising before it removes itself.
    /// </summary>
    public class ScorePoint : MonoBehaviour
    {
        [SerializeField]
        private float lineHeight = 3f;
        [SerializeField]
        private float rise = 5f;
        [SerializeField]
        private float lifetime = 1f;

        public void SetPoints(int points)
        {
            Show("+" + points, 0);
        }

        public void SetClearShot(int count)
        {
            Show("Clear shot x" + count, 1);
        }

        /// <summary>
        /// Goes one line lower when it follows the clear-shot line.
        /// </summary>
        public void SetBounce(int count, bool isSecond)
        {
            Show("Bounce x" + count, isSecond ? 2 : 1);
        }

        private void Show(string text, int line)
        {
            GetComponent<Text>().text = text;
            transform.position -= new Vector3(0, line * lineHeight, 0);
            transform.DOMoveY(transform.position.y + rise, lifetime).OnComplete(Remove);
        }

        private void Remove()
        {
            Destroy(gameObject);
        }
    }
}
