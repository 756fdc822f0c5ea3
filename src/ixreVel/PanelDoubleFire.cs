using lygame;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 双子连射: a rewarded video halves every turret's attack interval for 60 s.
    /// </summary>
    public class PanelDoubleFire : BasePanel
    {
        private Button m_btnAd, m_btnClose;

        public PanelDoubleFire()
        {
            ABpath("Panel/PanelDoubleFire");
        }

        protected override void _OnInit()
        {
            LyAds.openAd(Const.Instance.AdList[0]);
            m_btnAd = m_myTran.Find("bg/btnAd").GetComponent<Button>();
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnAd.onClick.AddListener(__OpenByAd);
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        void __OpenByAd()
        {
            ToolsManager.Instance.PlayAudio(0);
            OpenAdResultCallback callback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            OnAdClosedCallback callback1 = (bool isReward) =>
            {
                if (isReward)
                {
                    ToolsManager.Instance.PlayAudio(1);
                    HB_DataManager.Instance.UpdateVedioData();
                    UIManager.Instance.HidePanel<PanelDoubleFire>();
                    GameCtrl.Instance.OpenDoubleFire();
                }
            };
            LyAds.openAd(Const.Instance.AdList[2], callback, callback1);
        }

        void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelDoubleFire>();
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
