using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// Loads the saved GameData from persistentDataPath, or starts a new game, and writes it back as
    /// JSON.
    /// </summary>
    public class DataManager : Singleton<DataManager>
    {
        public GameData data;

        private string FilePath { get { return Path.Combine(Application.persistentDataPath, "GameData.json"); } }

        public DataManager()
        {
            if (File.Exists(FilePath))
            {
                data = JsonConvert.DeserializeObject<GameData>(File.ReadAllText(FilePath));
            }
            else
            {
                data = __NewGame();
                SaveByJson();
            }
        }

        public void SaveByJson()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        /// <summary>
        /// One level-1 plant in slot 0 (the guide merges it with the one it buys), one cherry bomb.
        /// </summary>
        private GameData __NewGame()
        {
            GameData newData = new GameData
            {
                packList = new List<int>(),
                coinsCount = "1000",
                currentPriceList = new List<string>(),
                currentLV = 1,
                currentPlayerLV = 1,
                currentCanBuyCarLv = 1,
                cherryCount = 1,
                cherryLv = 1,
                PlayerLV = 1,
                ChongCiLv = 0,
                IncomeLv = 0,
                currentIncome = "10",
                LastExitTimeChou = Const.Instance.GetWorldTime().ToString(),
            };
            for (int i = 0; i < 12; i++)
            {
                newData.packList.Add(i == 0 ? 1 : 0);
            }
            for (int i = 0; i < 50; i++)
            {
                newData.currentPriceList.Add("0");
            }
            return newData;
        }
    }
}
