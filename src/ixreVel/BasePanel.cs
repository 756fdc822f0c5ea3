using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// Where a panel is parented: Canvas/Normal for screens, Canvas/Window for popups above them.
    /// </summary>
    public enum panelLevel
    {
        Normal,
        Window,
    }

    /// <summary>
    /// A screen built from its view (ABpath under Resources). Shown: _OnInit, _AddEvent, _OnShow;
    /// hidden: _RemoveAtAll, _OnDestroy, and the view is destroyed.
    /// </summary>
    public abstract class BasePanel
    {
        public GameObject m_myGo;
        public Transform m_myTran;
        private string m_path;

        protected void ABpath(string path)
        {
            m_path = path;
        }

        internal void Show(Transform parent)
        {
            GameObject view = Resources.Load<GameObject>(m_path);
            m_myGo = Object.Instantiate(view, parent);
            m_myGo.name = GetType().Name;
            m_myTran = m_myGo.transform;
            _OnInit();
            _AddEvent();
            _OnShow();
        }

        internal void Hide()
        {
            _RemoveAtAll();
            _OnDestroy();
            Object.Destroy(m_myGo);
        }

        protected virtual void _OnInit() { }

        protected virtual void _AddEvent() { }

        protected virtual void _OnShow() { }

        protected virtual void _RemoveAtAll() { }

        protected virtual void _OnDestroy() { }
    }
}
