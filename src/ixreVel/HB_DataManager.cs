using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// Keeps HB_JsonData: the daily tasks and their targets, withdraw-task counts, red-envelope
    /// amounts and the sign date. The daily counts reset the first time data is read on a new day.
    /// </summary>
    public class HB_DataManager : Singleton<HB_DataManager>
    {
        /// <summary>
        /// Target of each daily task by index; an index with no task can never be reached.
        /// </summary>
        public int[] taskTargets = { 20, 5, 5, int.MaxValue, int.MaxValue, 3, 1, 2, 2, int.MaxValue, int.MaxValue, int.MaxValue, 2 };

        /// <summary>
        /// 0 merge plants, 1 claim red envelopes, 2 watch videos, 5 press the red-envelope button,
        /// 6 sign in, 7 open the free box, 8 open the box by video, 12 triple a red envelope.
        /// </summary>
        public const int VedioTask = 2;
        public const int FreeBoxesPerDay = 3;
        public const int AdBoxesPerDay = 10;

        private HB_JsonData m_data;

        private string FilePath { get { return Path.Combine(Application.persistentDataPath, "HB_JsonData.json"); } }

        private static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

        public HB_JsonData data
        {
            get
            {
                __CheckDay();
                return m_data;
            }
        }

        public HB_DataManager()
        {
            m_data = File.Exists(FilePath) ? JsonConvert.DeserializeObject<HB_JsonData>(File.ReadAllText(FilePath)) : new HB_JsonData();
            __CheckDay();
        }

        public void SaveByJson()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(m_data, Formatting.Indented));
        }

        /// <summary>
        /// On a new day the tasks start again and the box counts are refilled.
        /// </summary>
        private void __CheckDay()
        {
            if (m_data.lastDay == Today) return;
            m_data.lastDay = Today;
            m_data.tasks = new int[taskTargets.Length];
            m_data.taskSld = new int[taskTargets.Length];
            m_data.freeCountByBox = FreeBoxesPerDay;
            m_data.dayBoxCount = AdBoxesPerDay;
            SaveByJson();
        }

        /// <summary>
        /// One step of progress on a running daily task; PanelMain marks it done at its target.
        /// </summary>
        public void UpdateDailyTaskData(int index)
        {
            if (data.tasks[index] == 0)
            {
                data.taskSld[index]++;
            }
            SaveByJson();
        }

        public void UpdateWithdrawTaskDate(WithdrawTaskDateType type)
        {
            data.withdrawTaskCounts[(int)type]++;
            SaveByJson();
        }

        /// <summary>
        /// Counts a rewarded video, also toward the daily video task.
        /// </summary>
        public void UpdateVedioData()
        {
            data.vedioCount++;
            UpdateDailyTaskData(VedioTask);
        }

        /// <summary>
        /// Progress for a plain envelope: up to 3 below 60, 1 below 85, 0.3 below 95, then 0.05.
        /// </summary>
        public float GetRedEnvelopeAmount()
        {
            float band;
            if (data.TotleRedMoney < 60) band = 3f;
            else if (data.TotleRedMoney < 85) band = 1f;
            else if (data.TotleRedMoney < 95) band = 0.3f;
            else band = 0.05f;
            return UnityEngine.Random.Range(band * 0.5f, band);
        }

        /// <summary>
        /// Progress for an envelope that can be tripled: a third of the plain amount.
        /// </summary>
        public float GetTripleAmount()
        {
            return GetRedEnvelopeAmount() / 3f;
        }

        /// <summary>
        /// Adds num to the envelope progress and saves.
        /// </summary>
        public void GetRedEnvelopeSchedule(float num)
        {
            data.TotleRedMoney += num;
            SaveByJson();
        }

        /// <summary>
        /// True when the date (yyyy-MM-dd) is today.
        /// </summary>
        public bool JudgeTime(string date)
        {
            return date == Today;
        }

        /// <summary>
        /// Stamps today on a date kind: 2 is the sign date.
        /// </summary>
        public void UpdateTime(int type)
        {
            if (type == 2)
            {
                data.signDate = Today;
            }
        }
    }
}
