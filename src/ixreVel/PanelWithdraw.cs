/*
 * Withdraw screen. On init it reads HB_DataManager's data once and fills the amount, bar, stage
 * and the two task counts, so they stay as they were while the panel is open. Scaled time stops
 * until _OnDestroy restores it and closes the banner ads; the withdraw button only shows a toast.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 提现: the red-envelope progress and stage, and the withdraw-task counts.
    /// </summary>
    public class PanelWithdraw : BasePanel
    {
        private Button m_btnClose, m_btnWithdraw;
        private Text m_txtMoney, m_txtStage, m_txtSynthesis, m_txtBox;
        private Image m_imgSld;
        private HB_JsonData data;

        public PanelWithdraw()
        {
            ABpath("Panel/PanelWithdraw");
        }

        protected override void _OnInit()
        {
            LyAds.openAd(Const.Instance.AdList[0]);
            data = HB_DataManager.Instance.data;
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            m_btnWithdraw = m_myTran.Find("bg/btnWithdraw").GetComponent<Button>();
            m_txtMoney = m_myTran.Find("bg/txtMoney").GetComponent<Text>();
            m_imgSld = m_myTran.Find("bg/imgSld").GetComponent<Image>();
            m_txtStage = m_myTran.Find("bg/txtStage").GetComponent<Text>();
            m_txtSynthesis = m_myTran.Find("bg/txtSynthesis").GetComponent<Text>();
            m_txtBox = m_myTran.Find("bg/txtBox").GetComponent<Text>();

            // TotleRedMoney is read as a percent: 37.5 shows 37.50% and fills the bar to 0.375.
            m_txtMoney.text = data.TotleRedMoney.ToString("f2") + "%";
            m_imgSld.fillAmount = data.TotleRedMoney / 100f;
            // currentMoneyIndex is zero-based, so 0 shows 第1阶段.
            m_txtStage.text = "第" + (data.currentMoneyIndex + 1) + "阶段";
            // Each count is looked up by its WithdrawTaskDateType value used as the array index.
            m_txtSynthesis.text = "合成植物：" + data.withdrawTaskCounts[(int)WithdrawTaskDateType.synthesis];
            m_txtBox.text = "开启宝箱：" + data.withdrawTaskCounts[(int)WithdrawTaskDateType.boxLottery];
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__CloseSelf);
            m_btnWithdraw.onClick.AddListener(__WithdrawTip);
        }

        void __WithdrawTip()
        {
            LyGames.showToast("余额不足，无法提现");
        }

        void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelWithdraw>();
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            Time.timeScale = 1;
            LyAds.closeAllBannerAd();
        }
    }
}
