/*
 * Keeps the score and two combo counters: wall bounces in the current flight and consecutive clear
 * shots. On each scored basket it adds 1 plus both counters, spawns floating text at the basket,
 * clears the bounce count and fires the highscore event once a positive stored best is passed. It
 * then pushes the total to the HCommon gameplay interface. The counters are fed through
 * AddWallBounce and CountClearShot.
 */
using H.Common;
using H.Games.Slings.Environment;
using H.Games.Slings.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace H.Games.Slings.CoreModules
{
    public class ScoreController : MonoBehaviour
    {
        #region Variables
        [SerializeField] private ScorePoint pointPrefab;
        public UnityEvent OnHighscoreBeatenEvent;
        private int currentScore = 0;
        private int bounceCounter = 0;
        /// <summary>
        /// Consecutive clear shots. It is zeroed only by CountClearShot(false) or ResetScore;
        /// ResetBounces leaves it alone, so it carries across baskets.
        /// </summary>
        private int clearShotCounter = 0;
        #endregion
        #region Properties
        public int CurrentScore { get { return currentScore; } }
        #endregion

        public void ResetScore()
        {
            currentScore = 0;
            clearShotCounter = 0;
            ResetBounces();
        }
        /// <summary>
        /// ShowCombo must run before ResetBounces so the text reflects this shot. For example, 2
        /// bounces and a streak of 3 add 1 + 5 = 6 points and show "6", a clear-shot text of 3 and
        /// a bounce text of 2.
        /// </summary>
        public void UpdateScore()
        {
            AddPoint();
            AddComboPoints();
            ShowCombo(Core.Game.CurrentBasket.transform.position);
            ResetBounces();
            TryToTriggerHighscore();
            HCommon.GameplayInterface.UpdateScore(CurrentScore);
        }
        private void AddPoint()
        {
            currentScore ++;
        }
        private void AddComboPoints()
        {
            currentScore += GetComboPoints();
        }

        private int GetComboPoints()
        {
            return bounceCounter + clearShotCounter;
        }
        public void AddWallBounce()
        {
            bounceCounter++;
        }
        public void CountClearShot(bool isClear)
        {
            if (isClear)
                clearShotCounter++;
            else
                clearShotCounter = 0;
        }
        public void ResetBounces()
        {
            bounceCounter = 0;
        }

        private void TryToTriggerHighscore()
        {
            // Requiring a best above 0 stops the event on a first-ever run, where any score beats
            // 0. The stored best only changes through TrySetBestScore, so the event fires on every
            // scored basket once the run is above it.
            if (GamestateController.Instance.IsBestScore(currentScore) && GamestateController.Instance.GetBestScore() > 0)
            {
                OnHighscoreBeatenEvent.Invoke();
            }
        }
        #region ScorePoint

        private void ShowCombo(Vector2 position)
        {
            // Shows exactly what AddPoint and AddComboPoints added. The bounce text is told
            // whether a clear-shot text was spawned too.
            ShowPoints(position, 1 + GetComboPoints());
            if (clearShotCounter > 0) ShowClearShot(position, clearShotCounter);
            if (bounceCounter > 0) ShowBounce(position, clearShotCounter > 0);
        }
        private void ShowPoints(Vector2 pos, int pts)
        {
            SpawnText(pos).SetPoints(pts);
        }
        private void ShowBounce(Vector2 pos, bool isSecond)
        {
            SpawnText(pos).SetBounce(bounceCounter, isSecond);
        }
        private void ShowClearShot(Vector2 pos, int pts)
        {
            SpawnText(pos).SetClearShot(pts);
        }
        /// <summary>
        /// Each call instantiates a fresh copy of the prefab.
        /// </summary>
        private ScorePoint SpawnText(Vector2 position)
        {
            return Instantiate(pointPrefab.gameObject, position, Quaternion.identity).GetComponent<ScorePoint>();
        }
        #endregion
    }
}
