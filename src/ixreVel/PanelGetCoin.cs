/*
 * Offers a coin reward for watching a video ad. Init opens an ad, computes and shows the reward
 * and pauses time. The get button opens a rewarded ad whose close callback credits the coins,
 * saves, and hides the panel. Either claiming or closing ends in HidePanel, and _OnDestroy
 * restores the time scale and closes banner ads.
 */
using UnityEngine;
using UnityEngine.UI;
using lygame;
using Common;
namespace ixreVel
{
    /// <summary>
    /// 获得现金
    /// </summary>
    public class PanelGetCoin : BasePanel
    {
        private Button m_btnGetCoin;
        private Button m_btnClose;
        private Text m_txtCount;
        private ulong m_coinCount;
        private GameData data;
        public PanelGetCoin()
        {
            ABpath("Panel/PanelGetCoin");
        }

        protected override void _OnInit()
        {
            LyAds.openAd(Const.Instance.AdList[0]);
            data = DataManager.Instance.data;
            m_btnGetCoin = m_myTran.Find("bg/btnGet").GetComponent<Button>();
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            m_txtCount = m_myTran.Find("bg/txtCoins").GetComponent<Text>();
            // The reward is 70 times the BasicCoins of the plant config at currentCanBuyCarLv;
            // BasicCoins of 100 gives 7000.
            m_coinCount = BinDataReader.Instance.GetPlantConfigData(data.currentCanBuyCarLv).BasicCoins*70;
            m_txtCount.text = NumberCol.Instance.NumberFormat(m_coinCount);
            // Pauses scaled time while the panel is open; _OnDestroy sets it back to 1.
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnGetCoin.onClick.AddListener(__GetCoin);
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        void __GetCoin()
        {
            ToolsManager.Instance.PlayAudio(0);
            OpenAdResultCallback openAdResultCallback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            OnAdClosedCallback onAdClosedCallback = (bool isReward) =>
            {
                // Coins are credited only when the ad reports a reward; an ad closed without a
                // reward leaves the panel open and the data unchanged.
                if (isReward)
                {
                    ToolsManager.Instance.PlayAudio(3);
                    // coinsCount is stored as a string, so it is parsed to ulong, summed and
                    // written back; "1500" plus 7000 gives "8500".
                    data.coinsCount = (System.Convert.ToUInt64(data.coinsCount) + m_coinCount).ToString();
                    DataManager.Instance.SaveByJson();
                    HB_DataManager.Instance.UpdateVedioData();
                    UIManager.Instance.HidePanel<PanelGetCoin>();
                    UIManager.Instance.GetPanel<PanelMain>().__CoinTxtShake();
                }
            };
            LyAds.openAd(Const.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }
        void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelGetCoin>();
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
