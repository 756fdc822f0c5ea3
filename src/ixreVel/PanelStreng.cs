/*
 * Upgrade panel for two stats, a sprint level capped at 30 and an income level capped at 100, paid
 * for with the coin count in GameData. __UpdateUI computes each price as 1000 × 1.65^level, writes
 * the labels, and stores the prices that the two upgrade handlers later compare against. Coins are
 * kept as a decimal string and converted to ulong for each check and subtraction. A successful
 * upgrade plays sound 9, spawns an effect, saves the data and redraws. With too few coins the
 * panel shows a tip and opens the coin panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.Events;
using PathologicalGames;

namespace ixreVel {
    public class PanelStreng : BasePanel {

        private GameData gameData;
        private Button btnClose;
        private Button btnChongLvUp;
        private Button btnIncomeLvUp;
        private Transform Grids;
        /// <summary>
        /// Set by __UpdateUI and read by the upgrade handlers, so the UI must be updated after
        /// every level change.
        /// </summary>
        private ulong chongPrice;  //冲刺价格
        private ulong incomePrice;  //收益价格
        #region 初始化
        public PanelStreng() {
            ABpath("Panel/PanelStreng");
        }

        protected override void _OnInit() {
            gameData = DataManager.Instance.data;
            btnClose = m_myGo.transform.Find("Bg/btnClose").GetComponent<Button>();
            // Children are found by position: child 0 of Grids is the sprint row, child 1 is the
            // income row, and child 6 of each row is its upgrade button.
            btnChongLvUp = m_myGo.transform.Find("Bg/Grids/").GetChild(0).GetChild(6).GetComponent<Button>();
            btnIncomeLvUp = m_myGo.transform.Find("Bg/Grids/").GetChild(1).GetChild(6).GetComponent<Button>();
            Grids = m_myGo.transform.Find("Bg/Grids");
        }

        protected override void _OnShow() {
            base._OnShow();
            __UpdateUI();
        }


        #endregion

        #region 事件
        protected override void _AddEvent() {
            base._AddEvent();
            btnClose.onClick.AddListener(__BackHome);
            btnChongLvUp.onClick.AddListener(__ChongLvUp);
            btnIncomeLvUp.onClick.AddListener(__IncomeLvUp);
        }
        public void __UpdateUI() {
            // At the cap the button is disabled and both value labels show 3s. Below the cap the
            // current and next values are level × 0.1s, so level 5 shows 0.5s and 0.6s.
            if (gameData.ChongCiLv >= 30) {
                btnChongLvUp.interactable = false;
                Grids.GetChild(0).GetChild(1).GetComponent<Text>().text = "极速狂飙 Lv" + gameData.ChongCiLv;
                Grids.GetChild(0).GetChild(2).GetComponent<Text>().text = 3f + "s";
                Grids.GetChild(0).GetChild(3).GetComponent<Text>().text = 3f + "s";
                Grids.GetChild(0).GetChild(6).GetChild(1).GetComponent<Text>().text = "已满级";
            }
            else {
                btnChongLvUp.interactable = true;
                // The cast truncates the result. Level 0 costs 1000, and level 2 gives 1000 ×
                // 2.7225 = 2722.5, which becomes 2722.
                chongPrice = (ulong)(1000 * Math.Pow(1.65, gameData.ChongCiLv));
                Grids.GetChild(0).GetChild(1).GetComponent<Text>().text = "极速狂飙 Lv" + gameData.ChongCiLv;
                Grids.GetChild(0).GetChild(2).GetComponent<Text>().text = (0.1f * gameData.ChongCiLv) + "s";
                Grids.GetChild(0).GetChild(3).GetComponent<Text>().text = (0.1f * (gameData.ChongCiLv + 1)) + "s";
                Grids.GetChild(0).GetChild(6).GetChild(1).GetComponent<Text>().text = NumberCol.Instance.NumberFormat(chongPrice);
            }

            if (gameData.IncomeLv >= 100) {
                btnIncomeLvUp.interactable = false;
                Grids.GetChild(1).GetChild(1).GetComponent<Text>().text = "理财大师 Lv" + gameData.IncomeLv;
                Grids.GetChild(1).GetChild(2).GetComponent<Text>().text = 200f + "%";
                Grids.GetChild(1).GetChild(3).GetComponent<Text>().text = 200f + "%";
                Grids.GetChild(1).GetChild(6).GetChild(1).GetComponent<Text>().text = "已满级";
            }
            else {
                btnIncomeLvUp.interactable = true;
                incomePrice = (ulong)(1000 * Math.Pow(1.65, gameData.IncomeLv));
                Grids.GetChild(1).GetChild(1).GetComponent<Text>().text = "理财大师 Lv" + gameData.IncomeLv;
                // Two percent per level, so level 10 shows 20% now and 22% next.
                Grids.GetChild(1).GetChild(2).GetComponent<Text>().text = (2f * gameData.IncomeLv) + "%";
                Grids.GetChild(1).GetChild(3).GetComponent<Text>().text = (2f * (gameData.IncomeLv + 1)) + "%";
                Grids.GetChild(1).GetChild(6).GetChild(1).GetComponent<Text>().text = NumberCol.Instance.NumberFormat(incomePrice);
            }

           
        }
        //升级冲刺
        public void __ChongLvUp() {
            if (gameData.ChongCiLv < 30) {
                // Convert.ToUInt64 parses the stored coin string on every check.
                if (Convert.ToUInt64(gameData.coinsCount) >= chongPrice) {
                    ToolsManager.Instance.PlayAudio(9);
                    Debug.Log("升级 氮气");
                    Transform obj = PoolManager.Pools["TxPool"].Spawn("streng");
                    obj.SetParent(btnChongLvUp.transform);
                    // Places the effect one unit back along z from the button centre.
                    obj.localPosition = Vector3.zero + Vector3.back * 1f;
                    // Coins are written back as a string before the level rises, and both are then
                    // saved together.
                    gameData.coinsCount = (Convert.ToUInt64(gameData.coinsCount) - chongPrice).ToString();
                    gameData.ChongCiLv++;
                    DataManager.Instance.SaveByJson();
                    __UpdateUI();
                }
                else {
                    // Opens the coin panel at Window level, while the income handler opens it at
                    // Normal level.
                    PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(0);
                    UIManager.Instance.ShowPanel<PanelGetCoin>(panelLevel.Window);
                }

            }
        }
        //升级收益
        public void __IncomeLvUp() {
            // Same flow as the sprint upgrade, using the income cap of 100 and incomePrice.
            if (gameData.IncomeLv < 100) {
                if (Convert.ToUInt64(gameData.coinsCount) >= incomePrice) {
                    ToolsManager.Instance.PlayAudio(9);
                    Transform obj = PoolManager.Pools["TxPool"].Spawn("streng");
                    obj.SetParent(btnIncomeLvUp.transform);
                    obj.localPosition = Vector3.zero + Vector3.back * 1f;
                    Debug.Log("升级 收益");
                    gameData.coinsCount = (Convert.ToUInt64(gameData.coinsCount) - incomePrice).ToString();
                    gameData.IncomeLv++;
                    DataManager.Instance.SaveByJson();
                    __UpdateUI();

                }
                else {
                    PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(0);
                    UIManager.Instance.ShowPanel<PanelGetCoin>(panelLevel.Normal);
                }
            }
           
        }

        #endregion

        #region 逻辑

        //返回首页
        private void __BackHome() {
            ToolsManager.Instance.PlayAudio(0);
            // Plays click sound 0 before hiding this panel.
            UIManager.Instance.HidePanel<PanelStreng>();
           
        }

        protected override void _RemoveAtAll() {

        }
        #endregion
    }
}
