/*
 * Runs a red-envelope reward popup with two views. In the closed view, the open button pays out
 * either directly or after a rewarded ad. The opened view shows the gain as a percentage and can
 * triple it through another ad. Callers either call SetCurGet before the player opens the
 * envelope, or call GetMoney to jump straight to the opened view; every payout adds m_flCur to
 * data.TotleRedMoney and saves. Both close handlers hide the panel and run __CheckMoneySchedule.
 * _OnInit freezes time and may pause the game state, and _OnDestroy puts both back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// Red-envelope reward panel with a closed "obtainUI" view and an opened "Show" view. Time and
    /// the game state are frozen while it is up and restored in _OnDestroy.
    /// </summary>
    public class PanelRedEnvelope : BasePanel
    {
        /// <summary>
        /// Pack slot whose item is removed when __Open pays out. _OnInit resets it to -1, so a
        /// caller must set it after initialisation; -1 leaves the pack untouched.
        /// </summary>
        public int packIndex;
        private GameObject m_ObjBefore;
        private GameObject m_objAfter;
        private Button m_btnBeforeOpen;
        private Button m_btnBeforeExit;
        private Button m_btnClose;
        private Button m_btnAfterExit;
        private Button m_btnTriple;
        private Text m_txtCur;

        /// <summary>
        /// Amount of the current envelope, shown with two decimals and a percent sign. __Triple
        /// doubles it so that a second save lifts the total gain to three times the original.
        /// </summary>
        private float m_flCur;
        private float m_flTotle;

        private GameData gameData;
        private HB_JsonData data;

        /// <summary>
        /// When true, __Open pays out without an ad and then shows the triple button. When false,
        /// opening needs a completed rewarded ad.
        /// </summary>
        private bool m_isTriple;
        /// <summary>
        /// Written back in _OnDestroy. Only Runtime was changed in _OnInit, so any other state is
        /// restored to the same value.
        /// </summary>
        private GameState m_originState;

        public void SetCurGet(float fl, bool isTriple)
        {
            __SetCurGet(fl, isTriple);
        }

        public void GetMoney(float num,bool isTriple)
        {
            __GetMoney(num,isTriple);
        }

        public PanelRedEnvelope()
        {
            ABpath("Panel/PanelRedEnvelope");
        }

        protected override void _OnInit()
        {
            data = HB_DataManager.Instance.data;
            gameData = DataManager.Instance.data;
            packIndex = -1;

            m_ObjBefore = m_myTran.Find("obtainUI").gameObject;
            m_btnBeforeOpen = m_myTran.Find("obtainUI/openBtn").GetComponent<Button>();
            m_btnBeforeExit = m_myTran.Find("obtainUI/closeBtn").GetComponent<Button>();

            m_objAfter = m_myTran.Find("Show").gameObject;
            m_txtCur = m_myTran.Find("Show/Cur").GetComponent<Text>();
            m_btnClose = m_myTran.Find("Show/btns/BtnSure").GetComponent<Button>();
            m_btnAfterExit = m_myTran.Find("Show/btns/BtnExit").GetComponent<Button>();
            m_btnTriple = m_myTran.Find("Show/btns/BtnTriple").GetComponent<Button>();

            m_btnBeforeOpen.interactable = true;
            m_btnTriple.gameObject.SetActive(false);
            m_isTriple = false;

            // Remember the state on entry, restored in _OnDestroy. Only Runtime is changed to Stop;
            // any other state is left as it is.
            m_originState = MainManager.Instance.State;
            if (m_originState == GameState.Runtime)
            {
                MainManager.Instance.State = GameState.Stop;
            }

            lygame.LyAds.openAd(Const.Instance.AdList[0]);
            // _OnDestroy sets timeScale back to 1, not to whatever value it had before.
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnBeforeOpen.onClick.AddListener(__Open);
            m_btnBeforeExit.onClick.AddListener(__CloseBeforeOpen);
            m_btnClose.onClick.AddListener(__Close);
            m_btnAfterExit.onClick.AddListener(__Close);
            m_btnTriple.onClick.AddListener(__Triple);
        }

        private void __SetCurGet(float fl, bool isTriple)
        {
            m_flCur = fl;
            m_isTriple = isTriple;
            if (isTriple)
            {
                m_btnBeforeOpen.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Clears the pack slot the envelope came from, recycles the PlantItemCtrl under the
        /// matching child of GameCtrl.Instance.Packs, and saves. Only the two __Open payout paths
        /// call it.
        /// </summary>
        private void UpdataPack()
        {
            if (packIndex >= 0)
            {
                gameData.packList[packIndex] = 0;
                if (GameCtrl.Instance.Packs.GetChild(packIndex).GetChild(0).gameObject)
                {
                    GameCtrl.Instance.Packs.GetChild(packIndex).GetChild(0).GetComponent<PlantItemCtrl>().Recycle();
                }
                DataManager.Instance.SaveByJson();
            }
        }

        private void __Open()
        {
            ToolsManager.Instance.PlayAudio(0);

            // The free path pays at once and shows the triple button. The ad path below pays the
            // same way, without the triple button, and only when the close callback reports a
            // reward.
            if (m_isTriple)
            {
                HB_DataManager.Instance.UpdateVedioData();
                m_txtCur.text = "+" + m_flCur.ToString("0.00") + "%";
                m_ObjBefore.SetActive(false);
                m_objAfter.SetActive(true);
                m_btnTriple.gameObject.SetActive(true);

                __SaveTotleMoney();
                // A payout resets the dismiss counter, so the every-second-dismiss ad in
                // __CloseBeforeOpen counts from zero again.
                if (data.closePageCount > 0)
                {
                    data.closePageCount = 0;
                }

                HB_DataManager.Instance.UpdateDailyTaskData(1);

                UpdataPack();
            }
            else
            {
                // 广告回调
                lygame.OpenAdResultCallback resultFunc = (isSucces) =>
                {
                    if (!isSucces)
                    {
                        lygame.LyGames.showToast("暂无视频广告，请稍后再试");
                    }
                };

                // 关闭回调
                lygame.OnAdClosedCallback rewaredFuc = (isReward) =>
                {
                    if (isReward)
                    {
                        HB_DataManager.Instance.UpdateVedioData();
                        m_txtCur.text = "+" + m_flCur.ToString("0.00") + "%";
                        m_ObjBefore.SetActive(false);
                        m_objAfter.SetActive(true);

                        __SaveTotleMoney();

                        if (data.closePageCount > 0)
                        {
                            data.closePageCount = 0;
                        }
                        HB_DataManager.Instance.UpdateDailyTaskData(1);
                        UpdataPack();
                    }
                };
                lygame.LyAds.openAd(Const.Instance.AdList[3], resultFunc, rewaredFuc);
            }
        }

        /// <summary>
        /// The amount m_flCur is already saved, so a reward saves 2 × m_flCur more. For m_flCur =
        /// 1.5 the text reads +4.50%, m_flCur becomes 3.0, and the total rises by 1.5 + 3.0 = 4.5.
        /// </summary>
        private void __Triple()
        {
            ToolsManager.Instance.PlayAudio(0);
            // 广告回调
            lygame.OpenAdResultCallback resultFunc = (isSucces) =>
            {
                if (!isSucces)
                {
                    lygame.LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };

            // 关闭回调
            lygame.OnAdClosedCallback rewaredFuc = (isReward) =>
            {
                if (isReward)
                {
                    HB_DataManager.Instance.UpdateVedioData();
                    m_txtCur.text = "+" + (m_flCur * 3).ToString("0.00") + "%";
                    m_ObjBefore.SetActive(false);
                    m_objAfter.SetActive(true);
                    if(m_btnTriple.gameObject.activeSelf)
                    {
                        m_btnTriple.gameObject.SetActive(false);
                    }

                    m_flCur = m_flCur * 2;

                    __SaveTotleMoney();

                    HB_DataManager.Instance.UpdateDailyTaskData(12);
                }
            };
            lygame.LyAds.openAd(Const.Instance.AdList[3], resultFunc, rewaredFuc);
        }

        /// <summary>
        /// Pays out at once without touching the pack slot. The triple button appears only when
        /// isTriple is set.
        /// </summary>
        private void __GetMoney(float num, bool isTriple)
        {
            m_flCur = num;
            m_ObjBefore.SetActive(false);
            m_objAfter.SetActive(true);
            if (isTriple)
            {
                m_btnTriple.gameObject.SetActive(true);
            }
            m_txtCur.text = "+" + m_flCur.ToString("0.00") + "%";

            __SaveTotleMoney();

            if (data.closePageCount > 0)
            {
                data.closePageCount = 0;
            }
            HB_DataManager.Instance.UpdateDailyTaskData(1);
        }

        private void __CloseBeforeOpen()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Disabling the open button means no payout can follow a dismissal.
            m_btnBeforeOpen.interactable = false;

            data.closePageCount++;
            lygame.LyAds.closeAllBannerAd();
            // With dismiss counts 1, 2, 3 and 4, the ad at AdList[1] opens on 2 and 4.
            if (data.closePageCount % 2 == 0)
            {
                lygame.LyAds.openAd(Const.Instance.AdList[1]);
            }

            UIManager.Instance.HidePanel<PanelRedEnvelope>();

            __CheckMoneySchedule();
        }

        private void __Close()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelRedEnvelope>();
            //添加红包进度
            __CheckMoneySchedule();

            UIManager.Instance.AnimatorCol();
            lygame.LyAds.closeAllBannerAd();
        }

        private void __SaveTotleMoney()
        {
            data.TotleRedMoney += m_flCur;
            HB_DataManager.Instance.SaveByJson();
        }

        /// <summary>
        /// Advances at most one step per call. With currentMoneyIndex 3 and TotleRedMoney 104.2,
        /// the index becomes 4 and the total restarts at 0, dropping the 4.2 over. From index 11
        /// onward the total is held at 100. Nothing is saved here.
        /// </summary>
        private void __CheckMoneySchedule()
        {
            if ((data.TotleRedMoney >= 100))
            {
                if (data.currentMoneyIndex < 11)
                {
                    data.currentMoneyIndex++;
                    data.TotleRedMoney = 0f;
                }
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
            Time.timeScale = 1;
            MainManager.Instance.State = m_originState;
            lygame.LyAds.closeAllBannerAd();
        }
    }
}
