/*
 * Scene-wide service locator and game-flow hub. Its static properties return the serialized
 * controllers through the singleton Instance, which is how other classes reach them as Core.X.
 * Start resets the score, starts the music, shows the tutorial and opens the HCommon start window.
 * After that, HCommon events drive it: gameplay start unlocks input, continue re-seats the player
 * in the current basket, and restart reloads the startup scene. LoseGame branches on the score: at
 * zero the round restarts in place, otherwise the loss is reported, the best score is saved and
 * the player is killed.
 */
using H.Common;
using H.Games.Slings.Baskets;
using H.Games.Slings.Configs;
using H.Games.Slings.Customisation;
using H.Games.Slings.Drag;
using H.Games.Slings.Player;
using H.Games.Slings.Utilities;
using UnityEngine;

namespace H.Games.Slings.CoreModules
{
    public class Core : SlingsSingleton<Core>
    {
        #region Variables
        /// <summary>
        /// Inspector-assigned references; each static property below returns one of them.
        /// </summary>
        [SerializeField] private GameMaster gameMaster;
        [SerializeField] private Cat player;
        [SerializeField] private ScoreController scoreController;
        [SerializeField] private SwipeController swipeController;
        [SerializeField] private BasketSpawner basketSpawner;
        [SerializeField] private BounduaryController bounduary;
        [SerializeField] private InputController inputController;
        [SerializeField] private AudioController audioController;
        [SerializeField] private UiController uiController;
        [SerializeField] private SlingsCustomisation customAsset;

        /// <summary>
        /// Only ever set to true in this class, by OnGameplayStart.
        /// </summary>
        [HideInInspector] public bool isGameplayStarted = false;
        #endregion

        #region Properties
        public static GameMaster Game { get { return Instance.gameMaster; } }
        public static Cat Player { get { return Instance.player; } }
        public static ScoreController ScoreController { get { return Instance.scoreController; } }
        public static SwipeController SwipeController { get { return Instance.swipeController; } }
        public static BasketSpawner BasketSpawner { get { return Instance.basketSpawner; } }
        public static BounduaryController Bounduary { get { return Instance.bounduary; } }
        public static InputController GameInput { get { return Instance.inputController; } }
        public static AudioController Audio { get { return Instance.audioController; } }
        public static UiController UI { get { return Instance.uiController; } }
        public static SlingsCustomisation Customisation { get { return Instance.customAsset; } }

        /// <summary>
        /// Uses an 'as' cast, so this is null when the game config's custom config is of another
        /// type.
        /// </summary>
        public static SlingsDifficultyConfig Difficulty => HCommon.Config.GetGameConfig().CustomConfig as SlingsDifficultyConfig;
        #endregion
         
        #region Lifecycle
        private void Awake()
        {
            // Registers OnGamePaused with the PauseListener on this object, so the pause window
            // opens when the listener reports a pause.
            PauseListener pl = SlingsUtils.GetOrAddComponent<PauseListener>(gameObject);
            pl.AddPauseAction(OnGamePaused);
        }

        private void OnEnable()
        {
            // Subscribed here and removed in OnDisable. This pairing keeps a re-enabled Core from
            // handling each event twice.
            HCommon.Game.OnGameplayStart += OnGameplayStart;
            HCommon.Game.OnGameContinue += OnGameContinue;
            HCommon.Game.OnGameRestart += OnGameRestart;
        }

        private void Start()
        {
            PrepareGame();
        }

        private void PrepareGame()
        {
            ScoreController.ResetScore();
            Audio.PlayBackground();
            UI.ShowTutorial();
            HCommon.Game.GameStart();
            HCommon.Windows.OpenStart();
            HCommon.GameplayInterface.Create(HCommon.Config.GetGameConfig().Font);
        }

        private void OnGameplayStart()
        {
            // Input stays blocked until this event, because InputController starts in the blocked
            // state.
            isGameplayStarted = true;
            GameInput.Unlock();
        }

        private void OnGamePaused(bool isPaused)
        {
            // Only entering pause is handled here; InputController follows the resume on its own.
            if (isPaused)
            {
                HCommon.Windows.OpenPause();
            }
        }

        private void OnGameContinue()
        {
            Game.Continue();
        }
        #endregion

        public void LoseGame()
        {
            // A score of 0 means the player missed before scoring even once. In that case the
            // player is put back in the current basket, the score and tutorial are reset, and no
            // loss is reported.
            if (ScoreController.CurrentScore.Equals(0))
            {
                Game.Continue();
                ScoreController.ResetScore();
                UI.ShowTutorial();
            }
            else
            {
                // TrySetBestScore saves and submits the score only when it beats the stored best,
                // so a lower result leaves the save untouched.
                HCommon.Game.GameLost();
                GamestateController.Instance.TrySetBestScore(ScoreController.CurrentScore);
                Audio.PlayDeath();
                Player.Kill();
            }
        }

        private void OnGameRestart()
        {
            HCommon.Scenes.LoadStartupScene();
        }

        #region Dispose
        private void OnDisable()
        {
            // Assigning null to the delegates drops every handler on the customisation asset,
            // including those added by CustomisationItem instances. The asset is a
            // ScriptableObject, so it outlives the scene and would otherwise keep those handlers.
            if (!GameController.IsQuitting)
            {
                HCommon.Game.OnGameplayStart -= OnGameplayStart;
                HCommon.Game.OnGameContinue -= OnGameContinue;
                HCommon.Game.OnGameRestart -= OnGameRestart;
                Customisation.OnBackgroundChanged = null;
                Customisation.OnBasketChanged = null;
            }
        }
        #endregion
    }
}
