using System;
using System.Collections.Generic;
using UnityEngine;

namespace Melmera.Game
{
    /// <summary>
    /// Base of the game's data bases. Each is read from Resources/Data/&lt;TypeName&gt; by
    /// GameDataManager, then OnLoaded builds its lookups.
    /// </summary>
    [Serializable]
    public abstract class AbsGameData
    {
        public virtual void OnLoaded()
        {
            if (DebugU.enabled) Debug.Log(GetObjectClassLogPrefix() + " loaded;");
        }

        public string GetObjectClassLogPrefix()
        {
            return "[" + GetType().Name + "]";
        }
    }

    /// <summary>
    /// Loads the data bases (every AbsGameData class) from their JSON text assets and hands them out by type.
    /// </summary>
    public static class GameDataManager
    {
        private const string DATA_FOLDER = "Data/";

        private static Dictionary<Type, AbsGameData> m_dataBases = new Dictionary<Type, AbsGameData>();

        /// <summary>
        /// Loads every data base not loaded yet; one already handed out keeps its changes.
        /// </summary>
        public static void Load()
        {
            foreach (Type type in typeof(AbsGameData).Assembly.GetTypes())
            {
                if (!type.IsAbstract && typeof(AbsGameData).IsAssignableFrom(type) && !m_dataBases.ContainsKey(type))
                {
                    LoadDataBase(type);
                }
            }
        }

        /// <summary>
        /// Loads the data base on first use when Load has not run. Null (with an error) when its
        /// asset is missing.
        /// </summary>
        public static T GetDataBase<T>() where T : AbsGameData
        {
            AbsGameData data;
            if (!m_dataBases.TryGetValue(typeof(T), out data))
            {
                data = LoadDataBase(typeof(T));
            }
            return data as T;
        }

        private static AbsGameData LoadDataBase(Type type)
        {
            TextAsset asset = Resources.Load<TextAsset>(DATA_FOLDER + type.Name);
            if (asset == null)
            {
                Debug.LogError("[GameDataManager] missing data base " + DATA_FOLDER + type.Name + ";");
                return null;
            }

            AbsGameData data = (AbsGameData)JsonUtility.FromJson(asset.text, type);
            data.OnLoaded();
            m_dataBases[type] = data;
            return data;
        }
    }
}
