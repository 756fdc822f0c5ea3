namespace ixreVel
{
    /// <summary>
    /// 任务编号
    /// </summary>
    public static class SignTypeData
    {
        public const int synthesis = 0;
    }

    /// <summary>
    /// 提现任务类型
    /// </summary>
    public enum WithdrawTaskDateType
    {
        synthesis,
        boxLottery,
    }

    /// <summary>
    /// The saved red-envelope side: guide flags, the envelope progress (TotleRedMoney, 0..100 per
    /// stage), sign-in, the red box and the daily tasks (state 0 running, 1 done, 2 claimed).
    /// </summary>
    public class HB_JsonData
    {
        public bool isNewUser = true;
        public bool isCompleteFirstGuide;
        public bool isCompleteSecondGuide;
        public bool isCompleteThirdGuide;
        public int openCount;
        public int closePageCount;
        public float TotleRedMoney;
        public int currentMoneyIndex;
        public int NeedSignIndex = 1;
        public string signDate = "";
        public int[] tasks = new int[13];
        public int[] taskSld = new int[13];
        public int freeCountByBox;
        public int dayBoxCount;
        public float cashCountByBox;
        /// <summary>
        /// Rewarded videos watched in all.
        /// </summary>
        public int vedioCount;
        /// <summary>
        /// Counts per WithdrawTaskDateType.
        /// </summary>
        public int[] withdrawTaskCounts = new int[2];
        /// <summary>
        /// The day the daily counts were last reset, yyyy-MM-dd.
        /// </summary>
        public string lastDay = "";
    }
}
