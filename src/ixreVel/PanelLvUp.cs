/*
 * Shows the coin reward for the player's current level from the exp config. On confirm it adds
 * that reward to the saved coin count and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using lygame;
using Common;

namespace ixreVel
{
    /// <summary>
    /// 升级奖励
    /// </summary>
    public class PanelLvUp : BasePanel
    {

        #region
        public Button btnSure;
        private Text txtCoins;
        private GameData _GameData;
        public void CheckIsGetGod()
        {

        }
        public void RefreshLevel()
        {
            __RefreshLevel();
        }
        #endregion


        public PanelLvUp()
        {
            
            ABpath("Panel/PanelLvUp");
        }
        protected override void _OnInit()
        {
            _GameData = DataManager.Instance.data;
            btnSure= m_myTran.Find("bg/btnSure").GetComponent<Button>();
            txtCoins = m_myTran.Find("bg/txtCoins").GetComponent<Text>();
            // The label and the grant in __BackHome both look up GetExpConfigData(PlayerLV), so
            // they match as long as PlayerLV does not change between init and click.
            txtCoins.text = NumberCol.Instance.NumberFormat(BinDataReader.Instance.GetExpConfigData(_GameData.PlayerLV).CoinReward);

        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnSure.onClick.AddListener(__BackHome);
        }
        void __RefreshLevel()
        {

        }

        void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(3);
            // coinsCount is a string: "200" plus a reward of 50 is parsed, summed as ulong and
            // stored as "250".
            _GameData.coinsCount = (System.Convert.ToUInt64(_GameData.coinsCount)+ BinDataReader.Instance.GetExpConfigData(_GameData.PlayerLV).CoinReward).ToString();
            DataManager.Instance.SaveByJson();
            UIManager.Instance.HidePanel<PanelLvUp>();//升级奖励 直接发送
        }

        protected override void _RemoveAtAll()
        {
        }
    }
}
