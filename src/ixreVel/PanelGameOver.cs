/*
 * Game-over panel. On init it caches game data, finds the Grids container, its imgMe row and the
 * reward label, moves itself under the main panel and plays sound 8. Its show, event and UI-update
 * hooks add nothing beyond the base class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    public class PanelGameOver : BasePanel
    {
        private GameData gameData;
        private Transform imgMe;
        private Transform Grids;
        private Text txtJiangLi;
        public List<GameObject> LuoHouAICars = new List<GameObject>();

        public PanelGameOver()
        {
            ABpath("Panel/PanelGameOver");
        }

        protected override void _OnInit()
        {
            gameData = DataManager.Instance.data;
            imgMe = m_myGo.transform.Find("Grids/imgMe");
            txtJiangLi = imgMe.Find("txtJiangLi").GetComponent<Text>();
            Grids = m_myGo.transform.Find("Grids");
            // Reparenting makes this panel a child of PanelMain's transform, so PanelMain must
            // already exist when this one initializes.
            m_myGo.transform.SetParent(UIManager.Instance.GetPanel<PanelMain>().m_myTran);
            ToolsManager.Instance.PlayAudio(8);
        }

        protected override void _OnShow()
        {
            base._OnShow();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
        }

        public void __UpdateUI()
        {
           
        }

        void __BackHome()
        {
 
           
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
