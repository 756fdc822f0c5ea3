/*
 * Loads both config tables once, when Instance is first read: the constructor parses the JSON text
 * asset into ConfigFile and indexes each row list by ID. The two getters then look rows up by
 * level; CoinCtrl, for one, asks for the row of the level that can be bought now.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// One plant level's row of the config.
    /// </summary>
    public class PlantConfigData
    {
        public int ID;
        public string Name;
        public float AttackInterval;
        public ulong AttackValue;
        public ulong BasicCoins;
        public int StoreUnlockID;
    }

    /// <summary>
    /// One player level's row of the config.
    /// </summary>
    public class ExpConfigData
    {
        public int ID;
        public ulong CoinReward;
    }

    /// <summary>
    /// Reads the config rows from the text asset Resources/Config/GameConfig.
    /// </summary>
    public class BinDataReader : Singleton<BinDataReader>
    {
        /// <summary>
        /// Mirrors the asset's top level; its list fields are filled by matching the JSON's keys to
        /// their names.
        /// </summary>
        private class ConfigFile
        {
            public List<PlantConfigData> PlantConfigData;
            public List<ExpConfigData> ExpConfigData;
        }

        private Dictionary<int, PlantConfigData> m_plants = new Dictionary<int, PlantConfigData>();
        private Dictionary<int, ExpConfigData> m_exps = new Dictionary<int, ExpConfigData>();

        public BinDataReader()
        {
            ConfigFile file = JsonConvert.DeserializeObject<ConfigFile>(Resources.Load<TextAsset>("Config/GameConfig").text);
            // A repeated ID keeps its last row.
            foreach (PlantConfigData row in file.PlantConfigData) m_plants[row.ID] = row;
            foreach (ExpConfigData row in file.ExpConfigData) m_exps[row.ID] = row;
        }

        public PlantConfigData GetPlantConfigData(int lv)
        {
            // A level with no row throws KeyNotFoundException rather than returning null.
            return m_plants[lv];
        }

        public ExpConfigData GetExpConfigData(int lv)
        {
            return m_exps[lv];
        }
    }
}
