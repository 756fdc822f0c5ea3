/*
 * Drives the in-game HUD. On init it caches the red-envelope data and game data, finds its
 * widgets, sets the game state to Runtime and shows the HUD instead of the pass view. A frame
 * callback registered with MainManager keeps the money label current. A delayed call that
 * reschedules itself refreshes the task red dot. Buttons open the task or withdraw windows or
 * return to the main panel, and _RemoveAtAll removes both the frame callback and the pending
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using lygame;
using Common;

namespace ixreVel
{
    /// <summary>
    /// 游戏场景
    /// </summary>
    public class PanelGame : BasePanel {

        #region  text
        public Button m_btnBack;
        private HB_JsonData data;
        private GameData _GameData;
        public void CheckIsGetGod()
        {
          
        }
        public void RefreshLevel()
        {
            __RefreshLevel();
        }
        public void Pass(bool isPass)
        {
            _Pass(isPass);
        }


        #endregion
        public PanelGame() {
            
            ABpath("Panel_New/PanelGame");
        }

        GameObject panelPass;
        Text m_txtLevel;

        GameObject JinDu;
        Image ImgJinDu ;
        Image imgFireBall,imgGoldBall;
        Text txtMoney;
        Button withdrawBtn;
        Button btnTask;
        protected override void _OnInit() {
           data = HB_DataManager.Instance.data;
           _GameData = DataManager.Instance.data;

            txtMoney = m_myGo.transform.Find("panel/txtMoney").GetComponent<Text>();
            withdrawBtn = m_myGo.transform.Find("panel/withdrawBtn").GetComponent<Button>();
            m_btnBack = m_myGo.transform.Find("panel/backBtn").GetComponent<Button>();
            btnTask = m_myGo.transform.Find("panel/btnTask").GetComponent<Button>();
            m_txtLevel = m_myGo.transform.Find("panel/TxtLevel").GetComponent<Text>();
            imgFireBall= m_myGo.transform.Find("panel/imgFireBall").GetComponent<Image>();
            imgGoldBall = m_myGo.transform.Find("panel/imgGoldBall").GetComponent<Image>();
            panelPass = m_myGo.transform.Find("pass").gameObject;
            JinDu = m_myGo.transform.Find("panel/JinDu").gameObject;
            // Takes the second child of JinDu, so the progress bar image must stay at child index
            // 1 in the prefab hierarchy.
            ImgJinDu= JinDu.transform.GetChild(1).GetComponent<Image>();//进度条
            MainManager.Instance.State = GameState.Runtime;
            // Starts with the pass view hidden and the HUD shown; Pass(true) later swaps them.
            _Pass(false);
            UpdateUI();
            // __Update runs on every MainManager update until _RemoveAtAll unregisters it; without
            // that it would keep writing to the label after the panel is removed.
            MainManager.Instance.RegisterUpdate(__Update);
           
            _UpdateRedDotTip();
        }

       

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnBack.onClick.AddListener(__BackHome);
            withdrawBtn.onClick.AddListener(__WithdrawBtn);
            btnTask.onClick.AddListener(__BtnTask);

            
        }

        void _Pass(bool isPass) {
            panelPass.SetActive(isPass);
            // The pass view and the HUD are always set to opposite states, so exactly one of them
            // is active after this call.
            m_myGo.transform.Find("panel").gameObject.SetActive(!isPass);
            __RefreshLevel();
        }

        void __RefreshLevel() {
        }

        void __BtnTask() {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelTask>(panelLevel.Window);
        }

        void __Update()
        {
            // Formats to two decimals, e.g. 3.5 becomes "3.50元".
            txtMoney.text = data.TotleRedMoney.ToString("f2") + "元";///获得红包
        }
        void _UpdateRedDotTip()//红点提示
        {
            // The dot shows if any task slot equals 1: for tasks {0, 1, 2} it shows, and an empty
            // array hides it.
            bool isCanGetReward = false;
            HB_DataManager.Instance.SaveByJson();
            for (int i = 0; i < data.tasks.Length; i++)
            {
                if (data.tasks[i] == 1)
                {
                    isCanGetReward = true;
                }
            }
            btnTask.transform.GetChild(0).gameObject.SetActive(isCanGetReward);
            // Reschedules itself with a delay of 5, which makes a repeating poll; strDe holds only
            // the latest handle so that _RemoveAtAll can cancel it.
            strDe = ToolsManager.Instance.DelayCall(5,_UpdateRedDotTip);
        }
        strDelay strDe;
        void __WithdrawBtn()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelWithdraw>(panelLevel.Window);
        }
        void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelMain>(panelLevel.Normal);
            UIManager.Instance.HidePanel<PanelGame>();
        }
        /// <summary>
        /// 界面更新（红包）
        /// </summary>
        public void UpdateUI()
        {

        }
        #region        退出此界面，进入下一界面
        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__Update);
            if (strDe != null)
            {
                ToolsManager.Instance.RemoveAllDelay(strDe);
            }
        }
#endregion
    }
   
}
