// Stand-in for the maker's framework (H.Common, H.Framework): saves, wallet and statistics kept in
// memory.
using System;
using System.Collections.Generic;
using H.Framework.PlayerSave;
using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// A save the framework keeps and merges.
    /// </summary>
    public abstract class AbstractSaveData : ScriptableObject
    {
        public abstract bool IsLocal { get; }
        public abstract void SaveLocally();
        public abstract void MergeSave(AbstractSaveData mergeWith);
    }

    /// <summary>
    /// A game's save: best score and games played.
    /// </summary>
    public abstract class GameSaveData : AbstractSaveData
    {
        [SerializeField] private long bestScore;
        [SerializeField] private long gamesPlayed;

        public long GetBestScore() { return bestScore; }
        public long GetGamesPlayed() { return gamesPlayed; }

        public void SetBestScore(long score, bool save)
        {
            bestScore = score;
            SaveIf(save);
        }

        public void AddGamesPlayed(bool save)
        {
            gamesPlayed++;
            SaveIf(save);
        }

        public virtual Dictionary<string, List<string>> GetSelectedVanityItems()
        {
            return new Dictionary<string, List<string>>();
        }

        private void SaveIf(bool save)
        {
            if (save)
            {
                HCommon.Save.SaveGame(this, false);
            }
        }
    }

    /// <summary>
    /// The saves, the wallet and the statistics; memory is enough.
    /// </summary>
    public class SaveService
    {
        private readonly Dictionary<Type, AbstractSaveData> saves = new Dictionary<Type, AbstractSaveData>();
        private readonly PlayerGameWalletSave wallet = new PlayerGameWalletSave();
        private readonly StatisticsSaveData statistics = new StatisticsSaveData();

        /// <summary>
        /// The last save written to the device.
        /// </summary>
        public AbstractSaveData LocalSave { get; private set; }

        /// <summary>
        /// The saved T; a fresh one the first time.
        /// </summary>
        public T GetGameSave<T>() where T : GameSaveData
        {
            if (!saves.TryGetValue(typeof(T), out AbstractSaveData save))
            {
                saves[typeof(T)] = save = ScriptableObject.CreateInstance<T>();
            }
            return (T)save;
        }

        public void SaveGame(AbstractSaveData data, bool locally)
        {
            saves[data.GetType()] = data;
            if (locally)
            {
                LocalSave = data;
            }
        }

        public PlayerGameWalletSave GetGameWallet() { return wallet; }
        public StatisticsSaveData GetGameStatisticsSaveData() { return statistics; }
    }
}

namespace H.Framework.PlayerSave
{
    /// <summary>
    /// The player's currency.
    /// </summary>
    public class PlayerGameWalletSave
    {
        public long GameCurrency;
        private long atGameplayStart;

        /// <summary>
        /// What was earned since gameplay last started.
        /// </summary>
        public long GetCurrencySinceGameplayStart() { return GameCurrency - atGameplayStart; }

        internal void MarkGameplayStart() { atGameplayStart = GameCurrency; }
    }

    /// <summary>
    /// The player's statistics, name to value.
    /// </summary>
    public class StatisticsSaveData
    {
        public readonly Dictionary<string, object> Stats = new Dictionary<string, object>();

        public Dictionary<string, object> BuildParametersDictionary() { return new Dictionary<string, object>(Stats); }
    }
}

namespace H.Framework.Config
{
    /// <summary>
    /// A game's own config asset.
    /// </summary>
    public abstract class AbstractConfig : ScriptableObject { }
}
