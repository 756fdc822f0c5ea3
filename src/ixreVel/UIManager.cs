using System;
using System.Collections.Generic;
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// Opens and closes the panels and passes calls on to the open ones.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private Dictionary<Type, BasePanel> m_panels = new Dictionary<Type, BasePanel>();

        /// <summary>
        /// Builds the panel from its view under Canvas/Normal or Canvas/Window; a panel already
        /// open is returned as it is.
        /// </summary>
        public T ShowPanel<T>(panelLevel level = panelLevel.Normal) where T : BasePanel, new()
        {
            T panel = GetPanel<T>();
            if (panel != null)
            {
                return panel;
            }
            panel = new T();
            m_panels[typeof(T)] = panel;
            panel.Show(GameObject.Find("Canvas/" + level).transform);
            return panel;
        }

        public void HidePanel<T>() where T : BasePanel
        {
            T panel = GetPanel<T>();
            if (panel != null)
            {
                m_panels.Remove(typeof(T));
                panel.Hide();
            }
        }

        /// <summary>
        /// The open panel of that type, or null; a panel whose scene is gone is forgotten.
        /// </summary>
        public T GetPanel<T>() where T : BasePanel
        {
            BasePanel panel;
            if (m_panels.TryGetValue(typeof(T), out panel))
            {
                if (panel.m_myGo != null)
                {
                    return (T)panel;
                }
                m_panels.Remove(typeof(T));
            }
            return null;
        }

        public void SetRedEnvelopeCur(float num, bool isTriple)
        {
            GetPanel<PanelRedEnvelope>().SetCurGet(num, isTriple);
        }

        public void GetMoney(float num, bool isTriple)
        {
            GetPanel<PanelRedEnvelope>().GetMoney(num, isTriple);
        }

        /// <summary>
        /// Brings the red box's animators back when it is open.
        /// </summary>
        public void AnimatorCol()
        {
            PanelRedBox box = GetPanel<PanelRedBox>();
            if (box != null)
            {
                box.AnimatorCol();
            }
        }

        public void BuyCarByCoin(int lv)
        {
            GetPanel<PanelMain>().BtnBuyBall(lv);
        }

        public void GetCar(int lv)
        {
            GetPanel<PanelMain>().__AdGetItem(lv);
        }
    }
}
