/*
 * Daily task list. Each of the eight rows under bg/list, in child order, stands for the task id at
 * the same place in m_taskIndex and takes its label from m_taskName. __UpdateUI fills the rows
 * from HB_DataManager's targets and the saved progress and states, and runs again after each
 * claim. Scaled time stops while the panel is open.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 每日任务: a row per daily task with its progress; a done task (state 1) is claimed once for a
    /// red envelope (state 2).
    /// </summary>
    public class PanelTask : BasePanel
    {
        /// <summary>
        /// Both arrays are read by the same position, and their length is the number of children of
        /// bg/list that must exist.
        /// </summary>
        private static readonly int[] m_taskIndex = { SignTypeData.synthesis, 1, HB_DataManager.VedioTask, 5, 6, 7, 8, 12 };
        private static readonly string[] m_taskName = { "合成植物", "领取红包", "观看视频", "点击红包", "每日签到", "免费开宝箱", "看视频开宝箱", "红包翻倍" };

        private Button m_btnClose;
        private Transform m_list;
        private HB_JsonData data;

        public PanelTask()
        {
            ABpath("Panel/PanelTask");
        }

        protected override void _OnInit()
        {
            LyAds.openAd(Const.Instance.AdList[0]);
            data = HB_DataManager.Instance.data;
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            m_list = m_myTran.Find("bg/list");
            __UpdateUI();
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__CloseSelf);
            for (int i = 0; i < m_taskIndex.Length; i++)
            {
                // Copied into a local inside the loop so each listener keeps its own task id
                // rather than the shared loop counter.
                int task = m_taskIndex[i];
                m_list.GetChild(i).Find("btnGet").GetComponent<Button>().onClick.AddListener(() => __GetReward(task));
            }
        }

        void __UpdateUI()
        {
            for (int i = 0; i < m_taskIndex.Length; i++)
            {
                int task = m_taskIndex[i];
                int target = HB_DataManager.Instance.taskTargets[task];
                // Progress is capped at the target, so 7 done of 5 shows 5/5 and a full bar; the
                // float cast keeps 3 of 5 at 0.6 instead of 0.
                int sld = Mathf.Min(data.taskSld[task], target);
                Transform row = m_list.GetChild(i);
                row.Find("txtName").GetComponent<Text>().text = m_taskName[i];
                row.Find("txtProgress").GetComponent<Text>().text = sld + "/" + target;
                row.Find("imgSld").GetComponent<Image>().fillAmount = sld / (float)target;
                // State 0 shows a disabled button, 1 an active one, and 2 hides the button and
                // shows imgDone.
                row.Find("btnGet").GetComponent<Button>().interactable = data.tasks[task] == 1;
                row.Find("btnGet").gameObject.SetActive(data.tasks[task] != 2);
                row.Find("imgDone").gameObject.SetActive(data.tasks[task] == 2);
            }
        }

        void __GetReward(int task)
        {
            ToolsManager.Instance.PlayAudio(0);
            if (data.tasks[task] == 1)
            {
                data.tasks[task] = 2;
                HB_DataManager.Instance.SaveByJson();
                __UpdateUI();
                // The envelope panel has to be open before GetMoney, since UIManager looks it up
                // and calls it without a null check.
                UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
                UIManager.Instance.GetMoney(HB_DataManager.Instance.GetRedEnvelopeAmount(), false);
            }
        }

        void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelTask>();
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
