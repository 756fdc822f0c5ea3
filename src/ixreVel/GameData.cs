using System.Collections.Generic;

namespace ixreVel
{
    /// <summary>
    /// The saved game. packList holds 12 backpack slots (0 empty, 1..50 a plant's level, 51 the
    /// red-envelope item); coins and prices are decimal strings because they outgrow int.
    /// </summary>
    public class GameData
    {
        public List<int> packList;
        public string coinsCount;
        /// <summary>
        /// The next price of each plant level; "0" means not bought yet (the config price applies).
        /// </summary>
        public List<string> currentPriceList;
        public int currentLV;
        public int currentPlayerLV;
        public int currentCanBuyCarLv;
        public int cherryCount;
        public int cherryLv;
        public int PlayerLV;
        public int ChongCiLv;
        public int IncomeLv;
        public string currentIncome;
        public string LastExitTimeChou;
    }
}
