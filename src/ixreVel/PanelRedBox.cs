/*
 * Runs the red-envelope box panel, which has a free normal box and an ad-opened special box. The
 * free box spends `freeCountByBox`, plays its open animation, and after a 1-unit delay shows
 * `PanelRedEnvelope` and credits a `GetTripleAmount` roll through `UIManager.GetMoney`. A rewarded
 * ad opens the special box: it spends `dayBoxCount`, rolls a cash amount and a percentage, saves,
 * updates task counters and later switches to the prize view. There, another rewarded ad adds
 * twice the same roll. While open, the panel forces `Time.timeScale` to 0 every update.
 * Unregistering and destroying the panel restore it.
 */
using lygame;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 界面：红包宝箱
    /// </summary>
    public class PanelRedBox : BasePanel
    {
        #region 字段
        GameObject m_panelBox, m_panelPrize;
        Animator m_aniNormal, m_aniSpecialMove, m_aniSpecial;
        Button m_btnWithdraw, m_btnopenByFree, m_btnOpneByAd, m_btnTip, m_btnClose, m_btnTriple, m_btnReceive;
        Text m_txtTotalAmount, m_txtBoxCount, m_txtCashCount, m_txtRedEnvelopeCount, m_txtFreeCount;
        ParticleSystem m_normal, m_special;
        GameObject m_boxLight;

        /// <summary>
        /// Both fields keep the latest special-box roll, so `__TripleRecevie` can add double of it.
        /// </summary>
        float __money = 0, __schedule = 0;
        HB_JsonData data;
        #endregion
        /// <summary>
        /// 伴随动画播放
        /// </summary>
        public void AnimatorCol()
        {
            __AnimatorCol();
        }
        public PanelRedBox():base()
        {
            ABpath("Panel/PanelRedBox");
        }
        protected override void _OnInit()
        {
            ///伴随时间更新背景为流量广告预备

            LyAds.openAd(Const.Instance.AdList[0]);
            data = HB_DataManager.Instance.data;

            m_panelBox = m_myTran.Find("panelBox").gameObject;
            m_panelPrize = m_myTran.Find("panelPrize").gameObject;
            m_aniNormal = m_myTran.Find("panelBox/boxNormal").GetComponent<Animator>();
            m_aniSpecial = m_myTran.Find("boxSpecial/box").GetComponent<Animator>();
            m_aniSpecialMove = m_myTran.Find("boxSpecial").GetComponent<Animator>();
            m_btnWithdraw = m_myTran.Find("panelBox/btnWithdraw").GetComponent<Button>();
            m_btnopenByFree = m_myTran.Find("panelBox/btnFree").GetComponent<Button>();
            m_btnOpneByAd = m_myTran.Find("panelBox/btnOpen").GetComponent<Button>();
            m_btnTip = m_myTran.Find("panelBox/btnTip").GetComponent<Button>();
            m_btnClose = m_myGo.transform.Find("panelBox/btnClose").GetComponent<Button>();
            m_btnTriple = m_myTran.Find("panelPrize/btnTriple").GetComponent<Button>();
            m_btnReceive = m_myTran.Find("panelPrize/btnGet").GetComponent<Button>();
            m_txtTotalAmount = m_myTran.Find("panelBox/imgbg/Text").GetComponent<Text>();
            m_txtBoxCount = m_myTran.Find("panelBox/txtCount").GetComponent<Text>();
            m_txtCashCount = m_myTran.Find("panelPrize/img1/Text").GetComponent<Text>();
            m_txtRedEnvelopeCount = m_myTran.Find("panelPrize/img2/Text").GetComponent<Text>();
            m_txtFreeCount = m_myTran.Find("panelBox/btnFree/Text").GetComponent<Text>();

            m_normal = m_myTran.Find("panelBox/boxNormal/particle").GetComponent<ParticleSystem>();
            m_special = m_myTran.Find("boxSpecial/box/particle").GetComponent<ParticleSystem>();

            m_boxLight = m_myTran.Find("boxSpecial/box/Saoguan").gameObject;


            // The counts are shown before the pause starts. `__Update` then keeps `timeScale` at 0
            // each tick until `_RemoveAtAll` unregisters it.
            __UpdateUI();
            Time.timeScale = 0;
            MainManager.Instance.RegisterUpdate(__Update);
        }
        protected override void _AddEvent()
        {
            base._AddEvent();

            m_btnWithdraw.onClick.AddListener(__WithdrawTip);
            m_btnopenByFree.onClick.AddListener(__OpenForFree);
            m_btnOpneByAd.onClick.AddListener(__OpenByAd);
            m_btnTip.onClick.AddListener(__OpenTipPanel);
            m_btnClose.onClick.AddListener(__BackHome);
            m_btnTriple.onClick.AddListener(__TripleRecevie);
            m_btnReceive.onClick.AddListener(__Recevie);
        }

        /// <summary>
        /// 更新界面
        /// </summary>
        public void __UpdateUI()
        {
            m_txtFreeCount.text = data.freeCountByBox.ToString();
            m_txtTotalAmount.text = "¥" + data.cashCountByBox.ToString("0.00");
            m_txtBoxCount.text = "今日剩余次数:" + data.dayBoxCount;

            // The free button works only while free opens remain, and the ad button only while
            // daily opens remain.
            m_btnopenByFree.interactable = data.freeCountByBox > 0 ? true : false;
            m_btnOpneByAd.interactable = data.dayBoxCount > 0 ? true : false;
        }

        void __Update()
        {
            // Runs while registered, so play stays paused even if other code sets `timeScale` back
            // during the panel's life.
            Time.timeScale = 0;
        }

        /// <summary>
        /// 提现的提示
        /// </summary>
        void __WithdrawTip()
        {
            LyGames.showToast("余额不足，无法提现");
        }

        /// <summary>
        /// 免费打开
        /// </summary>
        void __OpenForFree()
        {
            ToolsManager.Instance.PlayAudio(0);
            // With no free opens left, nothing is spent. The button is still refreshed and
            // disabled below.
            if (data.freeCountByBox > 0)
            {
                m_aniNormal.Play("Open");
                data.freeCountByBox--;
                ToolsManager.Instance.PlayAudio(11);
                // The normal prize handling runs after a 1-unit delay, giving the open animation
                // time to play.
                ToolsManager.Instance.DelayOperation(1f, __NormalPrizeCol);
                HB_DataManager.Instance.UpdateDailyTaskData(7);
            }
            __UpdateUI();
            // `__UpdateUI` may have re-enabled the free button, so it is disabled again until
            // `__NormalPrizeCol` runs.
            m_btnopenByFree.interactable = false;
        }

        /// <summary>
        /// 广告打开——特殊宝箱
        /// </summary>
        void __OpenByAd()
        {
            ToolsManager.Instance.PlayAudio(0);
            OpenAdResultCallback resultCallback =
                 delegate (bool isSucces)
                 {
                     if (!isSucces)
                     {
                         LyGames.showToast("暂无视频广告，请稍后再试");
                         return;
                     }
                     else
                     {
                         // The ad button is disabled while the ad plays, blocking a second
                         // request; closing the ad re-enables it.
                         m_btnOpneByAd.interactable = false;
                     }
                 };
            OnAdClosedCallback closedCallback =
              delegate (bool isReward)
              {
                  // Re-enabled on every close, whether or not a reward was granted.
                  m_btnOpneByAd.interactable = true;
                  if (isReward)
                  {
                      // The count label is not refreshed here; `__AnimatorCol` refreshes it
                      // through `__UpdateUI`.
                      data.dayBoxCount--;
                      m_aniSpecial.enabled = true;
                      m_aniSpecialMove.enabled = true;
                      m_panelBox.SetActive(false);
                      // The open sound plays after 1 unit and the prize view appears after 3, once
                      // the special box animation has had time to run.
                      ToolsManager.Instance.DelayCall(1, __PlayerAudio);
                      ToolsManager.Instance.DelayCall(3, __PanelCol);

          

                      // The amount depends on the running total. For example, a total of 15 rolls
                      // between 0.1 and 0.2. The roll is added to the total before display.
                      __money = __CalculateAmount();
                      data.cashCountByBox += __money;
                      m_txtCashCount.text = __money.ToString("0.00") + "元";

                      // __schedule keeps this roll; the triple handler adds 2× of it.
                      __schedule = HB_DataManager.Instance.GetTripleAmount();
                      data.TotleRedMoney += __schedule;
                      m_txtRedEnvelopeCount.text = "+" + __schedule.ToString("0.00") + "%";

                      // Saves before updating the video, daily task and withdraw-task counters
                      // tied to this box open.
                      HB_DataManager.Instance.SaveByJson();
                      HB_DataManager.Instance.UpdateVedioData();
                      HB_DataManager.Instance.UpdateDailyTaskData(8);
                      HB_DataManager.Instance.UpdateWithdrawTaskDate(WithdrawTaskDateType.boxLottery);
                  }
              };
           
            LyAds.openAd(Const.Instance.AdList[2], resultCallback, closedCallback);
        }

        void __OpenTipPanel()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Both box objects are hidden while the tip window is up; `__AnimatorCol` shows them
            // again.
            UIManager.Instance.ShowPanel<PanelBoxTip>(panelLevel.Window);
            m_aniNormal.gameObject.SetActive(false);
            m_aniSpecialMove.gameObject.SetActive(false);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelRedBox>();
        }

        /// <summary>
        /// 红包翻倍领取
        /// </summary>
        void __TripleRecevie()
        {
            ToolsManager.Instance.PlayAudio(0);
            OpenAdResultCallback resultCallback =
                delegate (bool isSucces) {
                    if (!isSucces)
                    {
                        LyGames.showToast("暂无视频广告，请稍后再试");
                        return;

                    }
                    else
                    {
                        // Disabled while the ad plays to block a second request. The close
                        // callback re-enables it.
                        m_btnTriple.interactable = false;
                    }
                };
            OnAdClosedCallback closedCallback =
              delegate (bool isReward)
              {
                  m_btnTriple.interactable = true;
                  if (isReward)
                  {
                      // Adds twice the earlier roll, so the displayed total becomes three times
                      // it. For example, a 0.30 roll adds 0.60 and shows "0.90元".
                      data.cashCountByBox += __money * 2;
                      m_txtCashCount.text = (__money * 3).ToString("0.00")+"元";

                      data.TotleRedMoney += __schedule * 2;
                      m_txtRedEnvelopeCount.text = "+" + (__schedule * 3).ToString("0.00") + "%";


                      HB_DataManager.Instance.SaveByJson();
                      HB_DataManager.Instance.UpdateVedioData();

                      // Hidden after a rewarded triple, so each special-box roll can be tripled at
                      // most once from this view.
                      m_btnTriple.gameObject.SetActive(false);
                  }
              };
            LyAds.openAd(Const.Instance.AdList[2], resultCallback, closedCallback);
        }

        /// <summary>
        /// 领取
        /// </summary>
        void __Recevie()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelRedBox>();
        }

        /// <summary>
        /// 切换到奖励界面
        /// </summary>
        void __PanelCol()
        {
            if (m_panelPrize != null)
            {
                // Turns off the box light, plays the special particles and reveals the prize panel
                // with the rolled values.
                m_boxLight.SetActive(false);
                m_special.Play();
                m_panelPrize.SetActive(true);
            }
        }

        void __PlayerAudio()
        {
            ToolsManager.Instance.PlayAudio(11);
        }

        /// <summary>
        /// 普通宝箱奖励界面
        /// </summary>
        void __NormalPrizeCol()
        {
            m_normal.Play();
            // Re-enables the free button disabled in `__OpenForFree` and hides both boxes behind
            // the envelope window.
            m_btnopenByFree.interactable = true;
            m_aniNormal.gameObject.SetActive(false);
            m_aniSpecialMove.gameObject.SetActive(false);
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
            // The normal box credits its own `GetTripleAmount` roll through `UIManager.GetMoney`,
            // not through `__money`.
            float money = HB_DataManager.Instance.GetTripleAmount();
            UIManager.Instance.GetMoney(money, true);

            HB_DataManager.Instance.SaveByJson();
        }

        float __CalculateAmount()
        {

            float money = 0;
            // Tiers shrink the roll as the total grows: ≤10 gives 0.1–0.4, ≤20 gives 0.1–0.2, ≤25
            // gives 0.03–0.05, and ≤29.6 gives 0.01–0.03. Above 29.6 the result stays 0.
            if (data.cashCountByBox <= 10)
            {
                money = Random.Range(0.1f, 0.4f);
            }
            else if (data.cashCountByBox <= 20)
            {
                money = Random.Range(0.1f, 0.2f);
            }
            else if (data.cashCountByBox <= 25)
            {
                money = Random.Range(0.03f, 0.05f);
            }
            else if (data.cashCountByBox <= 29.6)
            {
                money = Random.Range(0.01f, 0.03f);
            }

            return money;
        }

        /// <summary>
        /// 触发一次动画
        /// </summary>
        void __AnimatorCol()
        {
            __UpdateUI();
            // Reactivates the normal box and plays "Close" to reset it, then re-shows the special
            // box.
            m_aniNormal.gameObject.SetActive(true);
            m_aniNormal.Play("Close");
            m_aniSpecialMove.gameObject.SetActive(true);
        }

        protected override void _RemoveAtAll()
        {
            // Stops the per-update pause so time can run again after the panel goes.
            MainManager.Instance.UnregisterUpdate(__Update);
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            LyAds.closeAllBannerAd();
            // Resumes play and closes any banner ads opened while the panel was up.
            Time.timeScale = 1;
        }
    }
}
