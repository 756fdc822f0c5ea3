using System;
using System.Collections.Generic;
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// A pending delayed call; the handle DelayCall returns.
    /// </summary>
    public class strDelay
    {
        public float time;
        public Action callback;
    }

    /// <summary>
    /// Audio through one AudioHandle, and delayed calls on unscaled time (they run while the game
    /// is paused).
    /// </summary>
    public class ToolsManager : Singleton<ToolsManager>
    {
        private AudioHandle m_audio;
        private List<strDelay> m_delays = new List<strDelay>();

        /// <summary>
        /// Called by MainMono once MainManager has its component: sets up audio, drops the delays of
        /// an earlier scene and ticks on MainManager's update.
        /// </summary>
        public void Init()
        {
            m_audio = new AudioHandle();
            m_audio.SetCom(MainManager.Instance.Com);
            m_audio.Init();
            m_delays.Clear();
            MainManager.Instance.RegisterUpdate(__Update);
        }

        public void PlayAudio(int index, bool loop = false)
        {
            m_audio.PlayIndex(index, loop);
        }

        public void PlayBgAudio(int index)
        {
            m_audio.PlayBGIndex(index);
        }

        public void SwitchAudio(bool bo)
        {
            m_audio.SwitchAudio(bo);
        }

        public void SwitchBgAudio(bool bo)
        {
            m_audio.SwitchBgAudio(bo);
        }

        public strDelay DelayCall(float time, Action callback)
        {
            strDelay delay = new strDelay { time = time, callback = callback };
            m_delays.Add(delay);
            return delay;
        }

        public void RemoveAllDelay(strDelay delay)
        {
            m_delays.Remove(delay);
        }

        public void DelayOperation(float time, Action callback)
        {
            DelayCall(time, callback);
        }

        private void __Update()
        {
            foreach (strDelay delay in m_delays.ToArray())
            {
                delay.time -= Time.unscaledDeltaTime;
                if (delay.time <= 0 && m_delays.Remove(delay))
                {
                    delay.callback();
                }
            }
        }
    }
}
