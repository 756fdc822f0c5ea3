/*
 * Shop list. On init the grid gets __UpdateItem as the callback that fills a row transform for a
 * data index and is told there are ItemCount entries. Scaled time stops until _OnDestroy restores
 * it and closes the banner ads.
 */
using lygame;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 商店: one StoreItemsCol row per plant level (itemID 1..50), recycled by
    /// InfinityGridLayoutGroupRank as the list scrolls.
    /// </summary>
    public class PanelShop : BasePanel
    {
        private const int ItemCount = 50;
        private Button m_btnClose;
        private InfinityGridLayoutGroupRank m_grid;

        public PanelShop()
        {
            ABpath("Panel/PanelShop");
        }

        protected override void _OnInit()
        {
            LyAds.openAd(Const.Instance.AdList[0]);
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
            m_grid = m_myTran.Find("bg/ScrollView/Viewport/Content").GetComponent<InfinityGridLayoutGroupRank>();
            m_grid.updateChildrenCallback = __UpdateItem;
            m_grid.SetAmount(ItemCount);
            Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        /// <summary>
        /// A row now shows data index index, so it sells level index + 1.
        /// </summary>
        void __UpdateItem(int index, Transform trans)
        {
            StoreItemsCol item = trans.GetComponent<StoreItemsCol>();
            // Data indexes are zero-based and levels start at 1, so index 0 sells level 1 and
            // index 49, the last of 50, sells level 50; itemID is set before InitItem is called.
            item.itemID = index + 1;
            item.InitItem();
        }

        void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelShop>();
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
