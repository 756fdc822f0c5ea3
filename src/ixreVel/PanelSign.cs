/*
 * Runs a seven-day sign-in strip in which each sign-in needs a completed rewarded ad.
 * data.NeedSignIndex holds the 1-based day to sign next. _OnInit wraps it from 8 or more back to 1
 * once signing is allowed, marks earlier days as collected, and highlights the current day and the
 * sign button only when __CanSign allows. A rewarded sign-in marks the day, advances and saves the
 * index, records the sign time and hides the panel. Time stays frozen while the panel is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelSign : BasePanel
    {
        private List<GameObject> m_listObj;
        private List<GameObject> m_listCurrentChoose;
        private Button signBtn;
        private Button m_btnClose;

        private int m_intNeedSign;
        private HB_JsonData data;

        public PanelSign()
        {
            ABpath("Panel/PanelSign");
        }

        protected override void _OnInit()
        {
            lygame.LyAds.openAd(Const.Instance.AdList[0]);
            m_listCurrentChoose = new List<GameObject>();
            data = HB_DataManager.Instance.data;
            m_listObj = new List<GameObject>();
            // The wrap waits until signing is allowed, so after day 7 the full strip keeps showing
            // until the next sign-in is possible.
            if (__CanSign() == true)
            {
                if (data.NeedSignIndex >= 8)
                {
                    data.NeedSignIndex = 1;
                    HB_DataManager.Instance.SaveByJson();
                }
            }

            m_intNeedSign = data.NeedSignIndex;

            m_btnClose = m_myTran.Find("bg/closeBtn").GetComponent<Button>();
            signBtn = m_myGo.transform.Find("bg/signBtn").GetComponent<Button>();

            // For NeedSignIndex 3, days 1 and 2 show getImg, and day 3 shows currentImg only when
            // signing is allowed.
            for (int i = 1; i <= 7; i++)
            {
                GameObject obj = m_myTran.Find("bg/line/redEnvelope" + i + "/getImg").gameObject;
                obj.SetActive(i < m_intNeedSign);
                m_listObj.Add(obj);

                GameObject objCurrent = m_myTran.Find("bg/line/redEnvelope" + i + "/currentImg").gameObject;
                objCurrent.SetActive(i == m_intNeedSign && __CanSign());
                m_listCurrentChoose.Add(objCurrent);
            }

            signBtn.gameObject.SetActive(__CanSign());
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            signBtn.onClick.AddListener(__Sign);
            m_btnClose.onClick.AddListener(__OnClose);
        }

        private void __Sign()
        {
            ToolsManager.Instance.PlayAudio(0);
            if (__CanSign() == true)
            {
                // A day that is already marked opens no ad.
                if (m_listObj[m_intNeedSign - 1].activeSelf == false)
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
                            m_listObj[m_intNeedSign - 1].SetActive(true);
                            m_listCurrentChoose[m_intNeedSign - 1].SetActive(false);
                            // The field and data.NeedSignIndex advance together. The index is
                            // saved, and then __SaveSignTime saves again after recording the time.
                            m_intNeedSign++;
                            data.NeedSignIndex = m_intNeedSign;
                            HB_DataManager.Instance.SaveByJson();
                            __SaveSignTime();
                            UIManager.Instance.HidePanel<PanelSign>();

                            // The panel is hidden first; the red-envelope progress, video count
                            // and daily task are updated after that.
                            HB_DataManager.Instance.GetRedEnvelopeSchedule(2);
                            signBtn.interactable = false;

                            HB_DataManager.Instance.UpdateVedioData();
                            HB_DataManager.Instance.UpdateDailyTaskData(6);
                        }
                    };
                    lygame.LyAds.openAd(Const.Instance.AdList[3], resultFunc, rewaredFuc);
                }
            }
        }

        private void __OnClose()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelSign>();
        }

        /// <summary>
        /// 是否可以签到
        /// </summary>
        private bool __CanSign()
        {
            if (HB_DataManager.Instance.JudgeTime(data.signDate) == true)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Records the time through UpdateTime(2) and saves it.
        /// </summary>
        private void __SaveSignTime()
        {
            HB_DataManager.Instance.UpdateTime(2);
            HB_DataManager.Instance.SaveByJson();
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            Time.timeScale = 1;

            lygame.LyAds.closeAllBannerAd();
        }
    }
}
