/*
 * Shows the music and sound-effect toggles. Each toggle is backed by a PlayerPrefs key holding
 * "true" or "false" and mirrored by two children under its background: child 0 is shown when on
 * and child 1 when off. _OnInit reads both keys to set the children. Each click flips its key,
 * tells ToolsManager, and swaps the children, so the key, the audio and the display stay in step.
 * Opening shows the ad at AdList[0] and freezes time; _OnDestroy restores time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelSetting : BasePanel
    {
        private Button btnYinYue;
        private Button btnYinXiao;
        private Transform btnYinYueBg;
        private Transform btnYinXiaoBg;
        private Button m_btnClose;

        public PanelSetting()
        {
            ABpath("Panel/PanelSetting");
        }

        protected override void _OnInit()
        {
            btnYinYueBg = m_myTran.Find("bg/btnYinYueBg");
            btnYinXiaoBg = m_myTran.Find("bg/btnYinXiaoBg");
            btnYinYue = m_myTran.Find("bg/btnYinYueBg/btnYinYue").GetComponent<Button>();
            btnYinXiao = m_myTran.Find("bg/btnYinXiaoBg/btnYinXiao").GetComponent<Button>();
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            //设置按钮状态
            if (PlayerPrefs.GetString("BGSoundSwitch") == "true")
            {
                btnYinYueBg.GetChild(0).gameObject.SetActive(true);
                btnYinYueBg.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                btnYinYueBg.GetChild(0).gameObject.SetActive(false);
                btnYinYueBg.GetChild(1).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetString("FMouseSwitch") == "true")
            {
                btnYinXiaoBg.GetChild(0).gameObject.SetActive(true);
                btnYinXiaoBg.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                btnYinXiaoBg.GetChild(0).gameObject.SetActive(false);
                btnYinXiaoBg.GetChild(1).gameObject.SetActive(true);
            }
            //加载广告
            lygame.LyAds.openAd(Const.Instance.AdList[0]);
            //暂停游戏
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__OnClick);
            btnYinYue.onClick.AddListener(BtnYinYueClick);
            btnYinXiao.onClick.AddListener(BtnYinXiaoClick);
        }

        /// <summary>
        /// Turning music on calls PlayBgAudio(0) before SwitchBgAudio(true). Turning it off only
        /// switches the background audio off.
        /// </summary>
        private void BtnYinYueClick()
        {
            ToolsManager.Instance.PlayAudio(0);
            if (PlayerPrefs.GetString("BGSoundSwitch") == "true")
            {
                PlayerPrefs.SetString("BGSoundSwitch", "false");
                ToolsManager.Instance.SwitchBgAudio(false);
                btnYinYueBg.GetChild(0).gameObject.SetActive(false);
                btnYinYueBg.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetString("BGSoundSwitch", "true");
                ToolsManager.Instance.PlayBgAudio(0);
                ToolsManager.Instance.SwitchBgAudio(true);
                btnYinYueBg.GetChild(0).gameObject.SetActive(true);
                btnYinYueBg.GetChild(1).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Works the same way as the music toggle but uses SwitchAudio only, with no PlayBgAudio
        /// call.
        /// </summary>
        private void BtnYinXiaoClick()
        {
            ToolsManager.Instance.PlayAudio(0);
            if (PlayerPrefs.GetString("FMouseSwitch") == "true")
            {
                PlayerPrefs.SetString("FMouseSwitch", "false");
                ToolsManager.Instance.SwitchAudio(false);
                btnYinXiaoBg.GetChild(0).gameObject.SetActive(false);
                btnYinXiaoBg.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetString("FMouseSwitch", "true");
                ToolsManager.Instance.SwitchAudio(true);
                btnYinXiaoBg.GetChild(0).gameObject.SetActive(true);
                btnYinXiaoBg.GetChild(1).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Stores the effects key from a bool, but only a false value calls SwitchAudio. A true
        /// value changes just the stored key.
        /// </summary>
        private void __TogYinXiaoChange(bool bo)
        {
            ToolsManager.Instance.PlayAudio(3);
            PlayerPrefs.SetString("FMouseSwitch", bo ? "true" : "false");
            if (bo == false)
            {
                ToolsManager.Instance.SwitchAudio(false);
            }
        }

        /// <summary>
        /// Stores the music key and always calls PlayBgAudio(0). SwitchBgAudio is called only when
        /// the value is false.
        /// </summary>
        private void __TogYinYueChange(bool bo)
        {
            ToolsManager.Instance.PlayAudio(3);
            PlayerPrefs.SetString("BGSoundSwitch", bo ? "true" : "false");
            ToolsManager.Instance.PlayBgAudio(0);
            if (bo == false)
            {
                ToolsManager.Instance.SwitchBgAudio(false);
            }
        }

        /// <summary>
        /// Also closes all banner ads. Time is restored in _OnDestroy, not here.
        /// </summary>
        private void __OnClick()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelSetting>();
            lygame.LyAds.closeAllBannerAd();
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
            Time.timeScale = 1;
        }
    }
}
