/*
 * Lets the player raise gameData.cherryLv by one, either by watching a rewarded ad or by paying
 * the current level's BasicCoins from the plant config. Both paths go through SkillUp, which shows
 * a tip, plays a sound, increments the level and saves. __UpdateUI then refreshes the label and
 * price, and hides both buttons at level 50 or above. While the panel is open, a registered
 * per-frame callback keeps time frozen. _RemoveAtAll unregisters that callback, and _OnDestroy
 * restores time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelSkillUP : BasePanel
    {
        public Button btnClose;
        public Button btnAd;
        public Button btnCoin;

        private GameData gameData;

        private Text txtCherryLv;
        private Text txtCoin;

        public void CheckIsGetGod()
        {
        }

        public void RefreshLevel()
        {
            __RefreshLevel();
        }

        public PanelSkillUP()
        {
            ABpath("Panel/PanelSkillUP");
        }

        protected override void _OnInit()
        {
            lygame.LyAds.openAd(Const.Instance.AdList[0]);
            gameData = DataManager.Instance.data;

            btnAd = m_myTran.Find("bg/btnAd").GetComponent<Button>();
            btnCoin = m_myTran.Find("bg/btnCoin").GetComponent<Button>();
            btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            txtCherryLv = m_myTran.Find("bg/txtSkillLV").GetComponent<Text>();
            txtCoin = m_myTran.Find("bg/btnCoin/txtCoin").GetComponent<Text>();

            __UpdateUI();
            // Re-applying timeScale 0 every frame keeps time frozen even if other code changes it
            // while the panel is open.
            MainManager.Instance.RegisterUpdate(__Update);

            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BackHome);
            btnAd.onClick.AddListener(__BtnAD);
            btnCoin.onClick.AddListener(__BtnCoin);
        }

        private void __RefreshLevel()
        {
        }

        private void __Update()
        {
            Time.timeScale = 0;
        }

        private void __UpdateUI()
        {
            txtCherryLv.text = "Lv:" + gameData.cherryLv;
            // At level 50 or above both buttons are hidden and the price lookup is skipped.
            if (gameData.cherryLv >= 50)
            {
                btnAd.gameObject.SetActive(false);
                btnCoin.gameObject.SetActive(false);
            }
            else
            {
                btnAd.gameObject.SetActive(true);
                btnCoin.gameObject.SetActive(true);
                // Shows the price of the current level's entry, the one the coin button charges.
                txtCoin.text = NumberCol.Instance.NumberFormat(BinDataReader.Instance.GetPlantConfigData(gameData.cherryLv).BasicCoins);
            }
        }

        private void __BtnAD()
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
                    SkillUp();
                    __UpdateUI();
                }
            };
            // The level rises only when the close callback reports a reward; a failed ad open just
            // shows a toast.
            lygame.LyAds.openAd(Const.Instance.AdList[2], resultFunc, rewaredFuc);
        }

        private void __BtnCoin()
        {
            ToolsManager.Instance.PlayAudio(0);
            // coinsCount is a decimal string parsed to UInt64. With "500" and a price of 200 the
            // check passes and "300" is written back. SkillUp's save then stores both the new
            // balance and the new level.
            if (Convert.ToUInt64(gameData.coinsCount) >= BinDataReader.Instance.GetPlantConfigData(gameData.cherryLv).BasicCoins)
            {
                gameData.coinsCount = (Convert.ToUInt64(gameData.coinsCount) - BinDataReader.Instance.GetPlantConfigData(gameData.cherryLv).BasicCoins).ToString();
                SkillUp();

                // Counts coin purchases and wraps to 0 on the fifth, so the value runs from 0 to
                // 4.
                GameCtrl.Instance.skillUpCount++;
                if (GameCtrl.Instance.skillUpCount == 5)
                {
                    GameCtrl.Instance.skillUpCount = 0;
                }
            }
            else
            {
                // Without enough coins, tip 0 appears and PanelGetCoin opens; the level and
                // balance stay unchanged.
                PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(0);
                UIManager.Instance.ShowPanel<PanelGetCoin>();
            }
            __UpdateUI();
        }

        /// <summary>
        /// Shared by both paths. The saved level is what __UpdateUI reads next for the label, price
        /// and cap.
        /// </summary>
        private void SkillUp()
        {
            PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(6);
            ToolsManager.Instance.PlayAudio(11);

            gameData.cherryLv++;
            DataManager.Instance.SaveByJson();
        }

        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelSkillUP>();
        }

        protected override void _RemoveAtAll()
        {
            // Unregistering stops __Update from re-freezing time once the panel is gone.
            MainManager.Instance.UnregisterUpdate(__Update);
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            Time.timeScale = 1;

            lygame.LyAds.closeAllBannerAd();
        }
    }
}
