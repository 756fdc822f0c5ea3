/*
 * Shows the next vehicle that can be unlocked, read from currentCanBuyCarLv, with its icon and
 * level, and offers a video ad through the up button. The ad callbacks only show a toast when no
 * ad is available. The close callback is empty, so finishing the ad changes no data, and the close
 * button's handler is also empty.
 */
using UnityEngine;
using UnityEngine.UI;
using lygame;
using Common;

namespace ixreVel
{
    /// <summary>
    /// 领取新载具（视频）
    /// </summary>
    public class PanelGetLvUpCar : BasePanel
    {
        #region 绑定
        private Text txtSpeed;
        private Text txtIncome;
        private Text txtCarLv;
        private Image imgCar;

        private Button btnUP;
        private Button btnClose;
        #endregion
        public int index;
        private GameData _GameData;
        public void RefreshLevel()
        {
            __RefreshLevel();
        }
        int value = 5;//每隔5级解锁一次能力
        public PanelGetLvUpCar()
        {
            
            ABpath("Panel/PanelGetLvUpCar");
        }
        protected override void _OnInit()
        {
            _GameData = DataManager.Instance.data;
            btnUP = m_myTran.Find("bg/btnUP").GetComponent<Button>();
            txtCarLv = m_myTran.Find("bg/txtCarLv").GetComponent<Text>();
            txtSpeed = m_myTran.Find("bg/txtSpeed").GetComponent<Text>();
            txtIncome = m_myTran.Find("bg/txtIncome").GetComponent<Text>();
            btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            imgCar = m_myTran.Find("bg/imgCar").GetComponent<Image>();

            // The icon array is indexed from level 5, so level 5 maps to sprite 0 and level 7 to
            // sprite 2; this needs currentCanBuyCarLv to be at least 5.
            carlv = _GameData.currentCanBuyCarLv;
            //设置载具图标
            imgCar.overrideSprite = ResManager.Instance.LoadCar630Sprits()[carlv - 5];
            txtCarLv.text = carlv+"";
            
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnUP.onClick.AddListener(__UP);
            btnClose.onClick.AddListener(__BackHome);
        }
       
        void __RefreshLevel()
        {

        }
        void __BackHome()
        {
        }
        /// <summary>
        /// Cached vehicle level, set once in _OnInit and used for the icon and label.
        /// </summary>
        int carlv;

        void __UP()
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
            };
            // Both callbacks run later, when LyAds reports the open result and then the close.
            LyAds.openAd(Const.Instance.AdList[2], openAdResultCallback, onAdClosedCallback);
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
