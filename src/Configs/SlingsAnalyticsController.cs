/*
 * Game-specific analytics hooks. They add wallet, games-played, best-score and statistics values
 * to the event data passed in. They log a start event and count a game at gameplay start, and log
 * the currency earned at gameplay end. An app start logs a launch event. Each hook returns early
 * without logging when the save it needs is missing.
 */
using H.Common;
using H.Common.Analytics;
using H.Framework.PlayerSave;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.Slings.Configs
{
    public class SlingsAnalyticsController : BaseAnalyticsController
    {
        private void Awake()
        {
            CheckForOtherInstances<SlingsAnalyticsController>();
        }

        protected override void AddParameters(ref CustomEventData eventData)
        {
            // Three separate saves supply the parameters: currency from the wallet, counts from
            // the game save and extra values from statistics.
            PlayerGameWalletSave wallet = HCommon.Save.GetGameWallet();
            SlingsSaveData gameSave = HCommon.Save.GetGameSave<SlingsSaveData>();
            StatisticsSaveData customStatSave = HCommon.Save.GetGameStatisticsSaveData();

            var paramz = eventData.AdditionalParameters;
            paramz.Add(AnalyticsConst.PARAM_CHIPS, (int)wallet.GameCurrency);
            paramz.Add(AnalyticsConst.PARAM_GAMES, (int)gameSave.GetGamesPlayed());
            paramz.Add(AnalyticsConst.PARAM_BEST_SCORE, (int)gameSave.GetBestScore());
            // Dictionary.Add throws on a key that already exists, so statistics keys must not
            // repeat the three keys above.
            foreach (var kv in customStatSave.BuildParametersDictionary())
            {
                paramz.Add(kv.Key, kv.Value);
            }
        }

        protected override void OnGameplayStart()
        {
            base.OnGameplayStart();
            SlingsSaveData gameSave = HCommon.Save.GetGameSave<SlingsSaveData>();
            if (gameSave == null)
            {
                return;
            }
            // The games-played count goes up before the start event is sent, and is skipped along
            // with the event when no game save exists.
            gameSave.AddGamesPlayed(true);
            LogGameplayStartEvent();
        }

        private void LogGameplayStartEvent()
        {
            CustomEventData eventData = new CustomEventData(
                "game_started",
                AnalyticsConst.VALUE_GAMEPLAY,
                new Dictionary<string, object>
                {
                    { AnalyticsConst.PARAM_VALUE, 1 }
                },
                AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer);
            // Sent to three targets at once through the shared analytics service.
            HCommon.Analytics.LogCustomEvent(eventData);
        }

        protected override void OnGameplayEnd()
        {
            PlayerGameWalletSave wallet = HCommon.Save.GetGameWallet();
            if (wallet == null)
            {
                return;
            }
            CustomEventData eventData = new CustomEventData(
                "game_finished",
                AnalyticsConst.VALUE_GAMEPLAY,
                new Dictionary<string, object>
                {
                    { AnalyticsConst.PARAM_VALUE, wallet.GetCurrencySinceGameplayStart() },
                },
                AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer);
            HCommon.Analytics.LogCustomEvent(eventData);
        }

        protected override void OnAppStart()
        {
            base.OnAppStart();
            StatisticsSaveData customStatSave = HCommon.Save.GetGameStatisticsSaveData();
            if (customStatSave == null)
            {
                return;
            }
            // launch event
            var paramz = new Dictionary<string, object>();
            paramz.Add(AnalyticsConst.PARAM_FIRST, AnalyticsConst.VALUE_LAUNCH);
            paramz.Add(AnalyticsConst.PARAM_VALUE, 1);

            var eventData = new CustomEventData("launch_opened", AnalyticsConst.VALUE_LAUNCH, paramz,
                AnalyticsTarget.HBI | AnalyticsTarget.Firebase | AnalyticsTarget.AppsFlyer);
            // Goes through the inherited LogCustomEvent instead of HCommon.Analytics directly,
            // unlike the other events here.
            LogCustomEvent(eventData);
        }
    }
}
