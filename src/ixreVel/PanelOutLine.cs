/*
 * Shows the offline earnings panel. On each show it takes the time since the stored last exit,
 * snaps it into fixed tiers and multiplies it by the current income and 0.2 to get the displayed
 * coin amount. Either claim path disables both buttons and shows the gold image at the plain claim
 * button. The ad path does this only when the ad reports a reward.
 */
using lygame;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 界面：离开状态面板
    /// </summary>
    public class PanelOutLine : BasePanel
    {
        #region 字段
        GameData gameData;
        Button btnLingQu, btnADLingQu;
        Text txtOutLineCoins;//离线收益
        Transform imgGold;
        /// <summary>
        /// Holds the amount computed in `_OnShow` for the current showing.
        /// </summary>
        ulong coins;
        #endregion

        public PanelOutLine()
        {
            ABpath("Panel/PanelOutLine");
        }

        protected override void _OnInit()
        {
            gameData = DataManager.Instance.data;
            btnLingQu = m_myGo.transform.Find("Bg/btnLingQu").GetComponent<Button>();
            btnADLingQu = m_myGo.transform.Find("Bg/btnADLingQu").GetComponent<Button>();
            txtOutLineCoins = m_myGo.transform.Find("Bg/txtOutLineCoins").GetComponent<Text>();
            imgGold = m_myGo.transform.Find("Bg/imgGold");
        }

        protected override void _OnShow()
        {
            base._OnShow();
            // Hides the gold image left visible by a previous claim.
            imgGold.gameObject.SetActive(false);

            // Elapsed value is the world time minus the stored exit time. Up to 3600 it is kept as
            // is. The ranges (3600, 10800], (10800, 86400], and everything ≤0 or >86400 become
            // 5400, 21600 and 43200. For example, 7200 becomes 5400.
            long time = Const.Instance.GetWorldTime() - Convert.ToInt64(gameData.LastExitTimeChou);

            if (time > 0 && time <= 3600)
            {
            }
            else if (time > 3600 && time <= 10800)
            {
                time = 5400;
            }
            else if (time > 10800 && time <= 86400)
            {
                time = 21600;
            }
            else if (time <= 0 || time > 86400)
            {
                time = 43200;
            }

            // Example: income 100 and tiered time 5400 give 540000 × 0.2 = 108000.
            coins = Convert.ToUInt64((Convert.ToUInt64(gameData.currentIncome) * Convert.ToUInt64(time))*0.2f);
            txtOutLineCoins.text = NumberCol.Instance.NumberFormat(coins);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnLingQu.onClick.AddListener(LingQuClick);
            btnADLingQu.onClick.AddListener(ADLingQuClick);
        }

        public void __UpdateUI()
        {
           
        }

        /// <summary>
        /// 领取按钮点击
        /// </summary>
        void LingQuClick()
        {
            ToolsManager.Instance.PlayAudio(3);
           
            // Both buttons are disabled so neither claim path can run again while the panel is
            // open.
            btnLingQu.interactable = false;
            btnADLingQu.interactable = false;
            imgGold.position = btnLingQu.transform.position;
            imgGold.gameObject.SetActive(true);
        }

        /// <summary>
        /// 广告领取
        /// </summary>
        void ADLingQuClick()
        {
            OpenAdResultCallback resultCallback =
                delegate (bool isSucces) {
                    // A failed ad only shows a toast, so both buttons stay usable.
                    if (!isSucces)
                    {
                        LyGames.showToast("暂无视频广告，请稍后再试");
                        return;
                    }
                };
            OnAdClosedCallback closedCallback =

             delegate (bool isReward)
             {
                 // Mirrors the plain claim only when the ad reports a reward. A closed ad without
                 // reward changes nothing.
                 if (isReward)
                 {
                     ToolsManager.Instance.PlayAudio(3);
                     btnLingQu.interactable = false;
                     btnADLingQu.interactable = false;

                     imgGold.position = btnLingQu.transform.position;
                     imgGold.gameObject.SetActive(true);
                 }
             };
            LyAds.openAd(Const.Instance.AdList[2], resultCallback, closedCallback);
        }

        void __BackHome()
        {

        }

        protected override void _RemoveAtAll()
        {
        }
    }
}
