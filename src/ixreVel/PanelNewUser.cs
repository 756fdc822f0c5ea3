/*
 * Shows a one-time new-user reward. On init it opens ad AdList[0] and pauses game time. The open
 * button requests rewarded ad AdList[3]; only when that ad closes with a reward does the panel
 * swap its obtain view for the result view and add 20 to TotleRedMoney. Leaving through either
 * view hides this panel and shows PanelMain, and destroying it restores timeScale 1 and closes
 * banner ads.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using lygame;

namespace ixreVel
{
    public class PanelNewUser : BasePanel
    {
        private GameObject m_panelBefore; private GameObject m_panelAfter;
        private Button m_btnClose; private Button m_btnOpen;
        private Button m_btnSure;
        private Text m_txtMoney;
        private HB_JsonData data;
        /// <summary>
        /// Reward added to TotleRedMoney and shown as "+20.00%".
        /// </summary>
        private float m_money = 20f;
        public PanelNewUser() {
            ABpath("Panel/PanelNewUser");
        }
        protected override void _OnInit()
        {
            data = HB_DataManager.Instance.data;
            m_panelBefore = m_myTran.Find("obtainUI").gameObject;
            m_panelAfter = m_myTran.Find("Show").gameObject;

            m_btnOpen = m_myTran.Find("obtainUI/btnOpen").GetComponent<Button>();
            m_btnClose = m_myTran.Find("obtainUI/btnClose").GetComponent<Button>();
            m_btnSure = m_myTran.Find("Show/btnSure").GetComponent<Button>();
            m_txtMoney = m_myTran.Find("Show/CurTxt").GetComponent<Text>();

            LyAds.openAd(Const.Instance.AdList[0]);

            // Game time stays paused until _OnDestroy resets timeScale to 1.
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnOpen.onClick.AddListener(__Open);
            m_btnSure.onClick.AddListener(__Close);
            m_btnClose.onClick.AddListener(__CloseBefore);
        }
        private void __CloseBefore()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            // Counts declines of the offer and saves the count before PanelMain is shown.
            data.closePageCount++;
            HB_DataManager.Instance.SaveByJson();
            UIManager.Instance.HidePanel<PanelNewUser>();
            UIManager.Instance.ShowPanel<PanelMain>(panelLevel.Normal);
        }
        private void __Open()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            OpenAdResultCallback loadCallback = (isSucces) =>
            {
                // Only a failed load gives feedback, a toast; a successful load changes nothing
                // here.
                if (!isSucces)
                    LyGames.showToast("暂无视频广告，请稍后再试");
            };
            OnAdClosedCallback callBack = (isReward) =>
            {
                // Without a reward the obtain view stays up, so the player can try again.
                if (isReward)
                {
                    m_panelBefore.SetActive(false);
                    m_panelAfter.SetActive(true);
                    m_txtMoney.text = "+" + m_money.ToString("0.00") + "%";
                    data.isNewUser = false;
                    data.TotleRedMoney += m_money;
                    HB_DataManager.Instance.SaveByJson();
                    HB_DataManager.Instance.UpdateVedioData();
                }
            };
            LyAds.openAd(Const.Instance.AdList[3], loadCallback, callBack);
        }
        private void __Close()
        {
            ToolsManager.Instance.PlayAudio(0, false);
            UIManager.Instance.HidePanel<PanelNewUser>();
            // Runs the money schedule before PanelMain is shown, so its display starts from the
            // adjusted values.
            __CheckMoneySchedule();
            UIManager.Instance.ShowPanel<PanelMain>(panelLevel.Normal);
        }

        private void __CheckMoneySchedule()
        {
            // At 100 or more with the index below 11, the index advances and the money resets. For
            // example, 110 at index 3 becomes 0 at index 4, and 100 at index 10 becomes index 11.
            // From index 11 on, money is pinned at 100.
            if (data.TotleRedMoney >= 100 && data.currentMoneyIndex < 11)
            {
                data.currentMoneyIndex++;
                data.TotleRedMoney = 0;
            }
            if (data.currentMoneyIndex >= 11)
            {
                data.TotleRedMoney = 100;
            }
        }
        protected override void _RemoveAtAll()
        {
        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
            // Ends the pause started in _OnInit.
            Time.timeScale = 1;
            LyAds.closeAllBannerAd();
        }
    }
}
