// Stand-in for the maker's framework (H.Common.Analytics): the analytics server is not here; it
// records each event after the scene's analytics controller has added its parameters.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Common.Analytics
{
    [Flags]
    public enum AnalyticsTarget { HBI = 1, Firebase = 2, AppsFlyer = 4 }

    public static class AnalyticsConst
    {
        public const string PARAM_CHIPS = "chips";
        public const string PARAM_GAMES = "games_played";
        public const string PARAM_BEST_SCORE = "best_score";
        public const string PARAM_VALUE = "value";
        public const string PARAM_FIRST = "first";
        public const string VALUE_GAMEPLAY = "gameplay";
        public const string VALUE_LAUNCH = "launch";
    }

    /// <summary>
    /// One analytics event.
    /// </summary>
    public class CustomEventData
    {
        public CustomEventData(string name, string category, Dictionary<string, object> parameters, AnalyticsTarget targets)
        {
            Name = name;
            Category = category;
            Parameters = parameters;
            Targets = targets;
        }

        public string Name { get; }
        public string Category { get; }
        public Dictionary<string, object> Parameters { get; }
        public AnalyticsTarget Targets { get; }
        public Dictionary<string, object> AdditionalParameters { get; } = new Dictionary<string, object>();
    }

    /// <summary>
    /// The server: records what is logged.
    /// </summary>
    public class AnalyticsService
    {
        public readonly List<CustomEventData> Logged = new List<CustomEventData>();

        public void LogCustomEvent(CustomEventData eventData)
        {
            UnityEngine.Object.FindObjectOfType<BaseAnalyticsController>()?.AddParametersTo(ref eventData);
            Logged.Add(eventData);
        }
    }

    /// <summary>
    /// A game's analytics: app start, gameplay start and end, and parameters for every event.
    /// </summary>
    public abstract class BaseAnalyticsController : MonoBehaviour
    {
        /// <summary>
        /// A second controller destroys itself.
        /// </summary>
        protected void CheckForOtherInstances<T>() where T : BaseAnalyticsController
        {
            foreach (T other in FindObjectsOfType<T>())
            {
                if (other != this)
                {
                    Destroy(gameObject);
                    return;
                }
            }
        }

        private void OnEnable()
        {
            HCommon.Game.OnGameplayStart += OnGameplayStart;
            HCommon.Game.OnGameplayEnd += OnGameplayEnd;
        }

        private void OnDisable()
        {
            HCommon.Game.OnGameplayStart -= OnGameplayStart;
            HCommon.Game.OnGameplayEnd -= OnGameplayEnd;
        }

        private void Start()
        {
            OnAppStart();
        }

        protected virtual void OnAppStart() { }
        protected virtual void OnGameplayStart() { }
        protected virtual void OnGameplayEnd() { }
        protected virtual void AddParameters(ref CustomEventData eventData) { }

        protected void LogCustomEvent(CustomEventData eventData)
        {
            HCommon.Analytics.LogCustomEvent(eventData);
        }

        internal void AddParametersTo(ref CustomEventData eventData)
        {
            AddParameters(ref eventData);
        }
    }
}
