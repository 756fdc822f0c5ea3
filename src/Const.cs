using System;
using System.Collections.Generic;

/// <summary>
/// Fixed ids and texts: the ad slots, the tip texts that UITipCol shows, and the world clock.
/// </summary>
public class Const : Singleton<Const>
{
    /// <summary>
    /// 0 banner on a popup, 1 interstitial on every second skip, 2 rewarded video, 3 rewarded video
    /// for a red envelope.
    /// </summary>
    public List<string> AdList = new List<string> { "banner_popup", "interstitial_skip", "video_reward", "video_envelope" };

    /// <summary>
    /// Indexed by UITipCol.TxtInfo; 4 and 5 are not shown by the game, 6 is the skill upgrade.
    /// </summary>
    public List<string> tipList = new List<string>
    {
        "我的金币太少了,先去合成一棵高级植物赚钱吧",
        "我的背包满了,先卖掉一棵高级植物吧",
        "高级的植物才能释放这么大的技能呢",
        "我最少要放置两颗植物才能开始战斗",
        "",
        "",
        "樱桃炸弹升级成功",
    };

    /// <summary>
    /// 世界时间（Unix 秒）
    /// </summary>
    public long GetWorldTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
