using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 主脚本: the scene's start. Holds the audio sources, drives MainManager's frame and one-second
    /// events, and opens the first screen.
    /// </summary>
    public class MainMono : MonoBehaviour
    {
        public List<AudioSource> m_listAudio;
        public AudioSource m_auBG;
        public AudioSource m_auFrontLoop;
        public Color[] defaultHouseBgColor;

        private float m_second;

        private void Awake()
        {
            MainManager.Instance.SetComponent(this);
            MainManager.Instance.Init();
            ToolsManager.Instance.Init();
        }

        /// <summary>
        /// A new user is offered the bonus first; everyone else starts on the main panel.
        /// </summary>
        private void Start()
        {
            ToolsManager.Instance.PlayBgAudio(0);
            if (HB_DataManager.Instance.data.isNewUser)
            {
                UIManager.Instance.ShowPanel<PanelNewUser>(panelLevel.Window);
            }
            else
            {
                UIManager.Instance.ShowPanel<PanelMain>(panelLevel.Normal);
            }
        }

        private void Update()
        {
            MainManager.Instance.InvokeUpdate();
            m_second += Time.unscaledDeltaTime;
            if (m_second >= 1)
            {
                m_second -= 1;
                MainManager.Instance.InvokeOneSecond();
            }
        }

        /// <summary>
        /// The screen is not rendered here, so the picture is a blank texture.
        /// </summary>
        public void ReadWinPictrue(RawImage raw)
        {
            raw.texture = new Texture2D();
        }

        /// <summary>
        /// The exit time is what PanelOutLine pays offline income from.
        /// </summary>
        private void OnApplicationQuit()
        {
            DataManager.Instance.data.LastExitTimeChou = Const.Instance.GetWorldTime().ToString();
            DataManager.Instance.SaveByJson();
        }
    }
}
