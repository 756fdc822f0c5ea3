/*
 * Offers a rewarded ad that upgrades a plant by three levels before it is handed to `GameCtrl`.
 * `Info` fills two cards, one for level `lv` and one for `lv + 3`, from plant config data and
 * sprites. Opening the panel shows the `AdList[0]` ad and pauses time; `_OnDestroy` resumes it.
 * Closing passes the current `lv` and slot index to `GameCtrl.GetPlant`. The reward path raises
 * `lv` first, so the upgraded plant is granted. If that level beats the stored record, the record
 * and the buyable car level are updated and saved, and `PanelGetNewPlant` is shown.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 界面：缩水赠送植物
    /// </summary>
    public class PanelPlantUp : BasePanel
    {
        #region 字段
        Button btnAD, btnClose;
        Image imgPlant1, imgPlant2;
        Text txtName1, txtName2;
        Text txtLv1, txtLv2, txtInterval1, txtInterval2, txtAttack1, txtAttack2;
        /// <summary>
        /// `lv` is the plant level granted on close, and `index` is the slot passed back to
        /// `GameCtrl.GetPlant`.
        /// </summary>
        int lv, index;
        GameData gameData;
        #endregion

        /// <summary>
        /// 更新该界面信息
        /// </summary>
        public void Info(int _lv, int _index)
        {
            lv = _lv;
            index = _index;

            // Sprites use a zero-based index (`lv-1`), while config data is looked up by level.
            // For example, `lv` 4 loads sprite 3 and config 4, and the second card loads sprite 6
            // and config 7.
            imgPlant1.overrideSprite = ResManager.Instance.LoadPlantSprits(lv-1);
            txtName1.text = BinDataReader.Instance.GetPlantConfigData(lv).Name;
            txtLv1.text = lv + "";
            txtInterval1.text = BinDataReader.Instance.GetPlantConfigData(lv).AttackInterval + "s";
            txtAttack1.text = NumberCol.Instance.NumberFormat(BinDataReader.Instance.GetPlantConfigData(lv).AttackValue);

            imgPlant2.overrideSprite = ResManager.Instance.LoadPlantSprits(lv-1+3);
            txtName2.text = BinDataReader.Instance.GetPlantConfigData(lv+3).Name;
            txtLv2.text = (lv + 3) + "";
            txtInterval2.text = BinDataReader.Instance.GetPlantConfigData(lv + 3).AttackInterval + "s";
            txtAttack2.text = NumberCol.Instance.NumberFormat(BinDataReader.Instance.GetPlantConfigData(lv + 3).AttackValue);
        }

        public PanelPlantUp()
        {
            ABpath("Panel/PanelPlantUp");
        }
        protected override void _OnInit()
        {
            gameData = DataManager.Instance.data;
            btnAD = m_myTran.Find("bg/btnAD").GetComponent<Button>();
            btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            imgPlant1 = m_myTran.Find("bg/imgBg1/imgPlant1").GetComponent<Image>();
            txtName1 = m_myTran.Find("bg/imgBg1/txtName1").GetComponent<Text>();
            txtLv1 = m_myTran.Find("bg/imgBg1/txtLv1").GetComponent<Text>();
            txtInterval1 = m_myTran.Find("bg/imgBg1/txtInterval1").GetComponent<Text>();
            txtAttack1 = m_myTran.Find("bg/imgBg1/txtAttack1").GetComponent<Text>();

            imgPlant2 = m_myTran.Find("bg/imgBg2/imgPlant2").GetComponent<Image>();
            txtName2 = m_myTran.Find("bg/imgBg2/txtName2").GetComponent<Text>();
            txtLv2 = m_myTran.Find("bg/imgBg2/txtLv2").GetComponent<Text>();
            txtInterval2 = m_myTran.Find("bg/imgBg2/txtInterval2").GetComponent<Text>();
            txtAttack2 = m_myTran.Find("bg/imgBg2/txtAttack2").GetComponent<Text>();

            // Shows the `AdList[0]` ad and pauses the game while the panel is up.
            LyAds.openAd(Const.Instance.AdList[0]);
            Time.timeScale = 0;
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            btnAD.onClick.AddListener(__ADUp);
            btnClose.onClick.AddListener(__CloseSelf);
        }

        /// <summary>
        /// 广告升级植物
        /// </summary>
        void __ADUp()
        {
            ToolsManager.Instance.PlayAudio(0);

            OpenAdResultCallback resultCallback =
                delegate (bool isSucces) {
                    if (!isSucces)
                    {
                        LyGames.showToast("暂无视频广告，请稍后再试");
                        return;
                    }
                };
            OnAdClosedCallback closedCallback =

             delegate (bool isReward)
             {
                 if (isReward)
                 {
                     // `lv` is raised before `__CloseSelf`, so `GetPlant` receives the upgraded
                     // level rather than the offered one.
                     lv = lv + 3;
                     __CloseSelf();
                     if (lv > gameData.currentPlayerLV)
                     {
                         //大于存储的最近的植物等级
                         gameData.currentPlayerLV = lv;
                         // Keeps the buyable level five below the new record, but at least 1. For
                         // example, a record of 9 gives 4, and a record of 3 gives `Max(-2, 1)` =
                         // 1.
                         gameData.currentCanBuyCarLv = Mathf.Max(gameData.currentPlayerLV - 5, 1);

                         DataManager.Instance.SaveByJson();

                         UIManager.Instance.ShowPanel<PanelGetNewPlant>(panelLevel.Window);
                     }
                    
                 }
             };
            LyAds.openAd(Const.Instance.AdList[2], resultCallback, closedCallback);
        }

        /// <summary>
        /// 关闭自己
        /// </summary>
        void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);  
            // On the plain close button this grants the original `lv`; after a rewarded ad it
            // grants `lv + 3`.
            GameCtrl.Instance.GetPlant(lv, index);
            UIManager.Instance.HidePanel<PanelPlantUp>();
            LyAds.closeAllBannerAd();
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            // Undoes the pause set in `_OnInit`.
            Time.timeScale = 1;
        }
    }
}
