namespace ixreVel
{
    /// <summary>
    /// Number and time texts.
    /// </summary>
    public class NumberCol : Singleton<NumberCol>
    {
        private static readonly string[] m_units = { "", "K", "M", "B", "T", "P", "E" };

        /// <summary>
        /// Below 1000 the number itself; above, one unit per thousand with up to two decimals, e.g.
        /// 84000 gives 84K and 1530000 gives 1.53M.
        /// </summary>
        public string NumberFormat(ulong num)
        {
            double value = num;
            int unit = 0;
            while (value >= 1000 && unit < m_units.Length - 1)
            {
                value /= 1000;
                unit++;
            }
            if (unit == 0)
            {
                return num.ToString();
            }
            return (System.Math.Floor(value * 100) / 100).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + m_units[unit];
        }

        /// <summary>
        /// 分:秒, e.g. 59 gives 0:59 and 125 gives 2:05.
        /// </summary>
        public string FenMiao(int seconds)
        {
            return seconds / 60 + ":" + (seconds % 60).ToString("00");
        }
    }
}
