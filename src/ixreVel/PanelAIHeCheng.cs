namespace ixreVel
{
    /// <summary>
    /// AI合成: a rewarded video turns on GameCtrl's auto-merge for 180 s.
    /// </summary>
    public class PanelAIHeCheng : PanelBoostByAd<PanelAIHeCheng>
    {
        public PanelAIHeCheng()
        {
            ABpath("Panel/PanelAIHeCheng");
        }

        protected override void __Boost()
        {
            ToolsManager.Instance.PlayAudio(2);
            GameCtrl.Instance.OpenAIHeCheng();
        }
    }
}
