/*
 * Base for the boost popups. Opening it shows the ad at AdList[0] and stops scaled time. The ad
 * button asks for the rewarded video at AdList[2], and only a video closed with the reward records
 * the view, hides the panel by its own type T and runs the subclass's __Boost. _OnDestroy puts
 * timeScale back to 1 and closes the banner ads.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// A popup that turns on one of GameCtrl's boosts after a rewarded video; T is the panel itself.
    /// </summary>
    public abstract class PanelBoostByAd<T> : BasePanel where T : PanelBoostByAd<T>
    {
        private Button m_btnAd, m_btnClose;

        /// <summary>
        /// Plays the boost's sound and starts it.
        /// </summary>
        protected abstract void __Boost();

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
            // A video that fails to load only shows a toast and leaves the popup open, so the
            // player can try again or close it.
            OpenAdResultCallback resultCallback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            OnAdClosedCallback closedCallback = (bool isReward) =>
            {
                // Closing the video early gives nothing; the boost runs only after this panel has
                // been hidden.
                if (isReward)
                {
                    HB_DataManager.Instance.UpdateVedioData();
                    UIManager.Instance.HidePanel<T>();
                    __Boost();
                }
            };
            LyAds.openAd(Const.Instance.AdList[2], resultCallback, closedCallback);
        }

        void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<T>();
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
