using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum GameState
    {
        Runtime,
        Stop,
    }

    /// <summary>
    /// 鼠标点击处理: holds the scene component; the game's pointer input is PlayerCtrl's.
    /// </summary>
    public class MousePosHandle
    {
        private MainMono Com;
        public void SetCom(MainMono com) { Com = com; }
        public void Init() { }
        public void RemoveAtAll() { Com = null; }
    }

    /// <summary>
    /// 关卡处理: the level flow, through GameCtrl.
    /// </summary>
    public class CustomsHandle
    {
        private MainMono Com;
        public void SetCom(MainMono com) { Com = com; }
        public void Init() { }
        public void RemoveAtAll() { Com = null; }

        public void EnterGame()
        {
            MainManager.Instance.State = GameState.Runtime;
            GameCtrl.Instance.LoadEnemyCreate();
        }

        public void EnterNext()
        {
            GameCtrl.Instance.Pass();
        }

        public void ExitGame()
        {
            MainManager.Instance.State = GameState.Stop;
        }

        public void RestartGame()
        {
            GameCtrl.Instance.LoadEnemyCreate();
        }
    }

    /// <summary>
    /// 赛车脚本: keeps the map it is given and places a released object at its end point.
    /// </summary>
    public class CarHandle
    {
        private MainMono Com;
        private GameObject m_map;
        public void SetCom(MainMono com) { Com = com; }
        public void Init() { }
        public void RemoveAtAll() { m_map = null; }
        public void SetMap(GameObject obj) { m_map = obj; }
        public void MouseUp(Transform tran, Vector3 start, Vector3 end) { tran.position = end; }
    }
}
