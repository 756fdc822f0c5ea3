namespace ixreVel
{
    /// <summary>
    /// 双子连射: a rewarded video halves every turret's attack interval for 60 s.
    /// </summary>
    public class PanelDoubleFire : PanelBoostByAd<PanelDoubleFire>
    {
        public PanelDoubleFire()
        {
            ABpath("Panel/PanelDoubleFire");
        }

        protected override void __Boost()
        {
            ToolsManager.Instance.PlayAudio(1);
            GameCtrl.Instance.OpenDoubleFire();
        }
    }
}
