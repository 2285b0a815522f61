// Stand-in for the maker's framework (H.Common): the local services kept in memory; the windows, the
// HUD and the audio device only record what they are asked.
using System;
using System.Collections.Generic;
using H.Common.Analytics;
using H.Common.Progression;
using H.Common.Shop;
using H.Framework.Config;
using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// The framework's services.
    /// </summary>
    public static class HCommon
    {
        static HCommon()
        {
            Start();
        }

        public static AudioService Audio { get; private set; }
        public static ConfigService Config { get; private set; }
        public static GameController Game { get; private set; }
        public static WindowsService Windows { get; private set; }
        public static GameplayInterfaceService GameplayInterface { get; private set; }
        public static ScenesService Scenes { get; private set; }
        public static ShopService Shop { get; private set; }
        public static SaveService Save { get; private set; }
        public static LeaderboardsService Leaderboards { get; private set; }
        public static AnalyticsService Analytics { get; private set; }

        /// <summary>
        /// Host side: starts every service afresh.
        /// </summary>
        public static void Start()
        {
            Audio = new AudioService();
            Config = new ConfigService();
            Game = new GameController();
            Windows = new WindowsService();
            GameplayInterface = new GameplayInterfaceService();
            Scenes = new ScenesService();
            Save = new SaveService();
            Shop = new ShopService();
            Leaderboards = new LeaderboardsService();
            Analytics = new AnalyticsService();
        }
    }

    /// <summary>
    /// Sound effects; the device is not here, so it records what was played.
    /// </summary>
    public class AudioService
    {
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public void PlaySFX(AudioClip clip)
        {
            Played.Add(clip);
        }
    }

    /// <summary>
    /// The game config that the host fills.
    /// </summary>
    public class GameConfig
    {
        public AbstractConfig CustomConfig;
        public Font Font;
    }

    public class ConfigService
    {
        private readonly GameConfig gameConfig = new GameConfig();

        public GameConfig GetGameConfig()
        {
            return gameConfig;
        }
    }

    /// <summary>
    /// The game's flow: its windows' buttons raise the events.
    /// </summary>
    public class GameController
    {
        public static bool IsQuitting { get; }

        public event Action OnGameplayStart;
        public event Action OnGameContinue;
        public event Action OnGameRestart;
        internal event Action OnGameplayEnd;

        /// <summary>
        /// The scene is ready; the stand-in keeps nothing for it.
        /// </summary>
        public void GameStart()
        {
        }

        /// <summary>
        /// Opens the lose window and ends the gameplay for analytics.
        /// </summary>
        public void GameLost()
        {
            HCommon.Windows.Open = "Lose";
            OnGameplayEnd?.Invoke();
        }

        internal void StartGameplay()
        {
            HCommon.Save.GetGameWallet().MarkGameplayStart();
            OnGameplayStart?.Invoke();
        }

        internal void Continue() { OnGameContinue?.Invoke(); }
        internal void Restart() { OnGameRestart?.Invoke(); }
    }

    /// <summary>
    /// The framework's windows: it records which one is open; the host clicks their buttons.
    /// </summary>
    public class WindowsService
    {
        public string Open { get; internal set; }

        public event Action<string, string> OnVanityItemButtonClick;

        public void OpenStart() { Open = "Start"; }
        public void OpenPause() { Open = "Pause"; }
        public void OpenInGameShop() { Open = "InGameShop"; }

        /// <summary>
        /// Host side: the start window's play.
        /// </summary>
        public void ClickPlay() { Open = null; HCommon.Game.StartGameplay(); }

        /// <summary>
        /// Host side: the lose window's continue.
        /// </summary>
        public void ClickContinue() { Open = null; HCommon.Game.Continue(); }

        /// <summary>
        /// Host side: the lose window's restart.
        /// </summary>
        public void ClickRestart() { Open = null; HCommon.Game.Restart(); }

        /// <summary>
        /// Host side: a window's close button, as the pause window's resume.
        /// </summary>
        public void Close() { Open = null; }

        /// <summary>
        /// Host side: a shop item's button.
        /// </summary>
        public void ClickVanityItem(string category, string itemId)
        {
            OnVanityItemButtonClick?.Invoke(category, itemId);
        }
    }

    /// <summary>
    /// The HUD: it keeps its font and the score shown.
    /// </summary>
    public class GameplayInterfaceService
    {
        public Font Font { get; private set; }
        public int Score { get; private set; }

        public void Create(Font font)
        {
            Font = font;
            Score = 0;
        }

        public void UpdateScore(int score)
        {
            Score = score;
        }
    }

    /// <summary>
    /// Loads the startup scene with the builder that the host registered.
    /// </summary>
    public class ScenesService
    {
        private Action startupScene;

        /// <summary>
        /// Host side: what builds the startup scene.
        /// </summary>
        public void RegisterStartupScene(Action build)
        {
            startupScene = build;
        }

        public void LoadStartupScene()
        {
            EngineHost.UnloadScene();
            startupScene();
        }
    }
}

namespace H.Common.Shop
{
    /// <summary>
    /// The soft currency, kept in the wallet.
    /// </summary>
    public class ShopService
    {
        public long GetSoftCurrency()
        {
            return HCommon.Save.GetGameWallet().GameCurrency;
        }

        public bool TryAddSoftCurrency(long amount)
        {
            HCommon.Save.GetGameWallet().GameCurrency += amount;
            return true;
        }

        /// <summary>
        /// False, and nothing taken, when the balance is short.
        /// </summary>
        public bool TryRemoveSoftCurrency(int amount)
        {
            var wallet = HCommon.Save.GetGameWallet();
            if (amount > wallet.GameCurrency)
            {
                return false;
            }
            wallet.GameCurrency -= amount;
            return true;
        }
    }
}

namespace H.Common.Progression
{
    /// <summary>
    /// The leaderboard server; it records the submitted score.
    /// </summary>
    public class LeaderboardsService
    {
        public long LastScore { get; private set; }

        public void SetScoreDefault(long score)
        {
            LastScore = score;
        }
    }
}
