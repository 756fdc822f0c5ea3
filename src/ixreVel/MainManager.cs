/*
 * Holds one lazily created MainManager that owns the mouse, level and car handlers and three
 * callback lists: per-frame update, once per second, and a bool switch event. SetComponent must be
 * called before Init, because Init hands Com to each handler as it creates it. Registrations are
 * ignored until Init has created the lookup dictionaries. Each registered Action is wrapped in the
 * matching private delegate, and the dictionary keeps that wrapper so the same callback cannot be
 * added twice and the exact wrapper can be removed again. Level calls go to CH and car calls go to
 * CrH.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace ixreVel
{
    public class MainManager
    {
        


        private static MainManager instance = null;
        /// <summary>
        /// Created on first access. The private constructor keeps other code from making a second
        /// instance.
        /// </summary>
        public static MainManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainManager();
                }
                return instance;
            }
        }

        #region 成员
        /// <summary>
        /// 鼠标点击处理
        /// </summary>
        private MousePosHandle Mph;
        /// <summary>
        /// 关卡处理
        /// </summary>
        public CustomsHandle CH;
        public CarHandle CrH;
        /// <summary>
        /// 状态
        /// </summary>
        public GameState state;
        /// <summary>
        /// 主脚本（持有所有场景游戏组件）
        /// </summary>
        public MainMono Com;
        #region Event
        private delegate void UpdateEvent();
        private event UpdateEvent m_UpdateEvent;
        /// <summary>
        /// Maps each registered callback to the wrapper added to m_UpdateEvent. The other two
        /// dictionaries do the same for their events.
        /// </summary>
        private Dictionary<System.Action, UpdateEvent> m_dicUpdate;
        private delegate void EFSwitchEvent(bool bo);
        private event EFSwitchEvent m_EFSwitchEvent;
        private Dictionary<System.Action<bool>, EFSwitchEvent> m_dicEFSwitchEvent;
        private delegate void OneSecondEvent();
        private event OneSecondEvent m_OneSecondEvent;
        private Dictionary<System.Action, OneSecondEvent> m_dicOneSecondEvent;
        #endregion
        #endregion


        #region init
        private MainManager() { }
        public void Init()
        {
            m_dicUpdate = new Dictionary<System.Action, UpdateEvent>();
            m_dicEFSwitchEvent = new Dictionary<System.Action<bool>, EFSwitchEvent>();
            m_dicOneSecondEvent = new Dictionary<System.Action, OneSecondEvent>();
            // Each handler receives Com through SetCom before its own Init runs.
            Mph = new MousePosHandle();
            Mph.SetCom(Com);
            Mph.Init();
            CH = new CustomsHandle();
            CH.SetCom(Com);
            CH.Init();
            CrH = new CarHandle();
            CrH.SetCom(Com);
            CrH.Init();
        }
        private void __RemoveAtAll()
        {
            // Clears only the mouse and level handlers. The car handler is cleared through
            // RemoveMap.
            Mph.RemoveAtAll();
            CH.RemoveAtAll();
            // Unloads assets that are no longer referenced, then forces a garbage collection.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        #endregion

        #region 属性
        /// <summary>
        /// 游戏状态
        /// </summary>
        public GameState State { get { return state; } set { state = value; } }
        #endregion

        /// <summary>
        /// 注册游戏帧更新事件
        /// </summary>
        /// <param name="callback"></param>
        public void RegisterUpdate(System.Action callback){ __RegisterUpdate(callback); }
        /// <summary>
        /// 取消注册游戏帧更新事件
        /// </summary>
        /// <param name="callback"></param>
        public void UnregisterUpdate(System.Action callback) { __UnregisterUpdate(callback); }
        /// <summary>
        /// Runs every registered callback in the order it was added, and does nothing when none are
        /// registered.
        /// </summary>
        public void InvokeUpdate(){ if (m_UpdateEvent != null) m_UpdateEvent(); }
        public void RegisterOneSecond(System.Action callback) { __RegisterOneSecond(callback); }
        public void UnregisterOneSecond(System.Action callback) { __UnregisterOneSecond(callback); }
        public void InvokeOneSecond(){if (m_OneSecondEvent != null) m_OneSecondEvent(); }
       
        public void RegisterEFSwitch(System.Action<bool> callback) { __RegisterEFSwitch(callback); }
        public void UnregisterEFSwitch(System.Action<bool> callback) { __UnregisterEFSwitch(callback); }
        public void InvokeEFSwitch(bool bo) { if (m_EFSwitchEvent != null) m_EFSwitchEvent(bo); }


        //设置组件
        public void SetComponent(MainMono com) { Com = com; }
        public void RemoveAtAll() { __RemoveAtAll(); }
        public void GetWinPictrue(RawImage raw)
        {
            Com.ReadWinPictrue(raw);
        }
        # region enter游戏管理器
        public void EnterGame() { CH.EnterGame(); }//入口
        public void EnterNext() { CH.EnterNext(); }//下一关
        public void ExitGame() { CH.ExitGame(); }//出口
        public void RestartGame() { CH.RestartGame(); }//重新开始

        #endregion

        #region 赛车脚本
        public void SetMap(GameObject obj){ CrH.SetMap(obj); }
        public void MouseUp(Transform tran, Vector3 start, Vector3 end) 
        {
            // Passes the transform and both positions unchanged to the car handler.
            CrH.MouseUp(tran, start, end);
        }
        public void RemoveMap() 
        {
            CrH.RemoveAtAll();
        }
        #endregion


        //事件
        #region Update事件注册
        private void __RegisterUpdate(System.Action callback)
        {
            // A callback already present is skipped, so registering it twice still runs it once
            // per invoke.
            if (m_dicUpdate != null && !m_dicUpdate.ContainsKey(callback))
            {
                UpdateEvent mnInvokeEvent = new UpdateEvent(callback);
                m_dicUpdate.Add(callback, mnInvokeEvent);
                m_UpdateEvent += mnInvokeEvent;
            }
        }
        private void __UnregisterUpdate(System.Action callback)
        {
            if (m_dicUpdate != null && m_dicUpdate.ContainsKey(callback))
            {
                UpdateEvent mnInvokeEvent = m_dicUpdate[callback];
                // Removes the stored wrapper, which is the same delegate instance that was added.
                m_UpdateEvent -= mnInvokeEvent;
                m_dicUpdate.Remove(callback);
            }
        }
        #endregion


        #region OneSecond事件注册
        private void __RegisterOneSecond(System.Action callback)
        {
            // Same rule as for Update: duplicates and calls made before Init are ignored.
            if (m_dicOneSecondEvent != null && !m_dicOneSecondEvent.ContainsKey(callback))
            {
                OneSecondEvent mnInvokeEvent = new OneSecondEvent(callback);
                m_dicOneSecondEvent.Add(callback, mnInvokeEvent);
                m_OneSecondEvent += mnInvokeEvent;
            }
        }
        private void __UnregisterOneSecond(System.Action callback)
        {
            if (m_dicOneSecondEvent != null && m_dicOneSecondEvent.ContainsKey(callback))
            {
                OneSecondEvent mnInvokeEvent = m_dicOneSecondEvent[callback];
                m_OneSecondEvent -= mnInvokeEvent;
                m_dicOneSecondEvent.Remove(callback);
            }
        }
        #endregion


        #region Switch事件注册
        private void __RegisterEFSwitch(System.Action<bool> callback)
        {
            // Same rule for bool callbacks. InvokeEFSwitch passes its argument to each of them.
            if (m_dicEFSwitchEvent != null && !m_dicEFSwitchEvent.ContainsKey(callback))
            {
                EFSwitchEvent mnInvokeEvent = new EFSwitchEvent(callback);
                m_dicEFSwitchEvent.Add(callback, mnInvokeEvent);
                m_EFSwitchEvent += mnInvokeEvent;
            }
        }
        private void __UnregisterEFSwitch(System.Action<bool> callback)
        {
            if (m_dicEFSwitchEvent != null && m_dicEFSwitchEvent.ContainsKey(callback))
            {
                EFSwitchEvent mnInvokeEvent = m_dicEFSwitchEvent[callback];
                m_EFSwitchEvent -= mnInvokeEvent;
                m_dicEFSwitchEvent.Remove(callback);
            }
        }
        #endregion
    }
}
