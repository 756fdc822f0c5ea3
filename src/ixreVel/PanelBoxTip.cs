/*
 * A rules popup over the red box. Its close button plays the click sound, hides this panel and
 * then asks UIManager to restore the red box's animators, which does nothing when the red box is
 * not open.
 */
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 宝箱规则: the box rules over the red box; closing brings the box's animators back.
    /// </summary>
    public class PanelBoxTip : BasePanel
    {
        private Button m_btnClose;

        public PanelBoxTip()
        {
            ABpath("Panel/PanelBoxTip");
        }

        protected override void _OnInit()
        {
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelBoxTip>();
            UIManager.Instance.AnimatorCol();
        }

        protected override void _RemoveAtAll()
        {
        }
    }
}
