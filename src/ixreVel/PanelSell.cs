/*
 * Shows a sell prompt for one pack item and, on confirmation, removes the item and credits its
 * coin value. After the panel opens, callers pass the slot index and level to Info, which shows
 * the price and sprite; __SellSelf reuses the same Index and ItemLv. Time stays frozen from
 * _OnInit until _OnDestroy.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelSell : BasePanel
    {
        private Button m_btnSure;
        private Button m_btnClose;
        private Text txtCoin;
        private Image imgPlant;
        private GameData gameData;

        public int Index;
        public int ItemLv;

        public PanelSell()
        {
            ABpath("Panel/PanelSell");
        }

        protected override void _OnInit()
        {
            gameData = DataManager.Instance.data;
            m_btnSure = m_myTran.Find("bg/btnSure").GetComponent<Button>();
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            txtCoin = m_myTran.Find("bg/bg2/txtCoin").GetComponent<Text>();
            imgPlant = m_myTran.Find("bg/bg1/imgPlant").GetComponent<Image>();
            Time.timeScale = 0;
        }

        /// <summary>
        /// Must run after _OnInit, because it writes to the text and image found there. The sprite
        /// index is ItemLv - 1, so level 1 uses sprite 0.
        /// </summary>
        public void Info(int index, int lv)
        {
            Index = index;
            ItemLv = lv;

            txtCoin.text = NumberCol.Instance.NumberFormat(BinDataReader.Instance.GetPlantConfigData(ItemLv).BasicCoins);
            imgPlant.overrideSprite = ResManager.Instance.LoadPlantSprits(ItemLv - 1);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnSure.onClick.AddListener(__SellSelf);
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        private void __SellSelf()
        {
            ToolsManager.Instance.PlayAudio(6);
            UIManager.Instance.HidePanel<PanelSell>();
            // The item is recycled and its slot zeroed before the save, so the saved pack no
            // longer holds it.
            GameCtrl.Instance.Packs.GetChild(Index).GetChild(0).GetComponent<PlantItemCtrl>().Recycle();
            gameData.packList[Index] = 0;
            // coinsCount is stored as a decimal string that is parsed to UInt64, increased by the
            // price and written back; for example, "1200" plus 300 gives "1500". A non-numeric
            // string makes Convert throw.
            gameData.coinsCount = (Convert.ToUInt64(gameData.coinsCount) + BinDataReader.Instance.GetPlantConfigData(ItemLv).BasicCoins).ToString();
            DataManager.Instance.SaveByJson();

            UIManager.Instance.GetPanel<PanelMain>().__CoinTxtShake();
        }

        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelSell>();
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            Time.timeScale = 1;
        }
    }
}
