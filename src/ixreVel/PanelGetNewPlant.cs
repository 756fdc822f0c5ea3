/*
 * Announces the plant unlocked at currentPlayerLV, filling its name, attack interval, attack value
 * and sprite from config, then opens an ad and pauses time. Closing it hides the panel and opens
 * the red-envelope window with the amount from HB_DataManager. _OnDestroy restores the time scale
 * and closes banner ads.
 */
using UnityEngine;
using UnityEngine.UI;
using lygame;
using Common;

namespace ixreVel
{
    /// <summary>
    /// 获得新植物
    /// </summary>
    public class PanelGetNewPlant : BasePanel
    {

        #region
        public Button btnClose;
        public void CheckIsGetGod()
        {
 
        }
        public void RefreshLevel()
        {
            __RefreshLevel();
        }
        #endregion
        #region 绑定
        private Text txtName;
        private Text txtInterval;
        private Text txtAttack;
        private Image imgPlant;


        #endregion

        private GameData gameData;

        public PanelGetNewPlant()
        {
            
            ABpath("Panel/PanelGetNewPlant");
        }
        protected override void _OnInit()
        {
            // Plays sound 4 as soon as the panel initializes, before any lookups.
            ToolsManager.Instance.PlayAudio(4);
            gameData = DataManager.Instance.data;
            btnClose= m_myTran.Find("bg/btnClose").GetComponent<Button>();
            txtName = m_myTran.Find("bg/txtName").GetComponent<Text>();
            txtInterval = m_myTran.Find("bg/txtInterval").GetComponent<Text>();
            txtAttack = m_myTran.Find("bg/txtAttack").GetComponent<Text>();
            imgPlant = m_myTran.Find("bg/imgPlant").GetComponent<Image>();
            //按等级读数据
            txtName.text = BinDataReader.Instance.GetPlantConfigData(gameData.currentPlayerLV).Name;
            // Each label repeats the config lookup by currentPlayerLV, so all three read the same
            // level's entry.
            txtInterval.text = "攻击间隔："+BinDataReader.Instance.GetPlantConfigData(gameData.currentPlayerLV).AttackInterval;
            txtAttack.text = "攻击力：" + BinDataReader.Instance.GetPlantConfigData(gameData.currentPlayerLV).AttackValue;
            // Sprites are zero-based while levels start at 1, so level 3 uses sprite 2.
            imgPlant.overrideSprite = ResManager.Instance.LoadPlantSprits(gameData.currentPlayerLV - 1);

            LyAds.openAd(Const.Instance.AdList[0]);
            // Pauses scaled time; _OnDestroy sets it back to 1.
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BackHome);
        }
        void __RefreshLevel()
        {

        }

        void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelGetNewPlant>();
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
            // The amount is read from HB_DataManager at the moment of closing, not taken from this
            // panel.
            UIManager.Instance.SetRedEnvelopeCur( HB_DataManager.Instance.GetRedEnvelopeAmount(),false);
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            Time.timeScale = 1;
            LyAds.closeAllBannerAd();//关闭所有广告
        }
    }
   
}
