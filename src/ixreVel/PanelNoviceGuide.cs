/*
 * Runs a three-step tutorial overlay and stores progress as flags on `HB_DataManager`'s data. In
 * step one, the buy button buys a car, saves the first flag, swaps to step two and spawns a pooled
 * finger that moves between two pack positions. `HideSecondStep` saves the second flag, resumes
 * play and, after `DelayCall(15)`, pauses again and shows step three. Pressing step three's button
 * fires the bomb image on `PanelMain` and hides the step's visuals. Releasing it saves the
 * remaining flags, resumes time and hides the panel. `Time.timeScale` is 0 whenever a step waits
 * for input.
 */
using lygame;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace ixreVel
{
    /// <summary>
    /// 新手引导面板
    /// </summary>
    public class PanelNoviceGuide : BasePanel
    {
        #region 字段
        GameObject m_firstStep, m_secondStep, m_thirdStep;
        Button m_btnBuyCar, m_btnStart, m_btnClose;
        EventTriggerListener m_btnPress;
        HB_JsonData data;
        Transform m_img;
        #endregion

        public PanelNoviceGuide():base()
        {
            ABpath("Panel/PanelNoviceGuide");
        }

        protected override void _OnInit()
        {
            data = HB_DataManager.Instance.data;

            m_firstStep = m_myTran.Find("first").gameObject;
            m_secondStep = m_myTran.Find("second").gameObject;
            m_thirdStep = m_myTran.Find("third").gameObject;
            m_btnBuyCar = m_myTran.Find("first/createBtn").GetComponent<Button>();
            m_img = m_myTran.Find("second/fingerImg");
            m_btnPress = EventTriggerListener.Get(m_myTran.Find("third/btnPress").gameObject);

            // A saved first flag resumes the guide at step three. `__PressUp` then makes up for
            // the skipped second step.
            if (data.isCompleteFirstGuide)
            {
                m_firstStep.SetActive(false);
                m_thirdStep.SetActive(true);
            }

            // Pauses the game while step one or three waits for the player. The guard only skips a
            // redundant write.
            if (Time.timeScale!=0)
            {
                Time.timeScale = 0;
            }
        }

        protected override void _AddEvent()
        {
            base._AddEvent();

            m_btnBuyCar.onClick.AddListener(__BuyCar);
            // These are plain assignments, so they replace any handler set earlier rather than
            // adding to it.
            m_btnPress.onDown = __PressDown;
            m_btnPress.onUp = __PressUp;
        }

        /// <summary>
        /// 购买汽车
        /// </summary>
        void __BuyCar()
        {
            UIManager.Instance.BuyCarByCoin(1);
            // The flag is saved at once, so a restart after this point resumes at step three
            // through `_OnInit`.
            data.isCompleteFirstGuide = true;
            HB_DataManager.Instance.SaveByJson();

            m_firstStep.SetActive(false);
            m_secondStep.SetActive(true);

            __ShowSecondStep();

            // Time resumes only after the finger is placed, letting the player act during step
            // two.
            Time.timeScale = 1;
        }
        /// <summary>
        /// Lifts the finger 100 units above each pack's converted UI position.
        /// </summary>
        Vector2 offsetY = new Vector2(0, 100);
        /// <summary>
        /// 显示第二步
        /// </summary>
        void __ShowSecondStep()
        {
            // The spawned finger is also stored on `GameCtrl`, so code outside this panel can
            // reach it.
            Transform fingerTran = PoolManager.Pools["UIPool"].Spawn("fingerItem");
            GameCtrl.Instance.finger = fingerTran.gameObject;

            // Pack child 1's world position goes to screen space through the main camera. It then
            // becomes a local point in the panel's grandparent `RectTransform`, seen by its
            // "UICamera". If the conversion fails, the finger keeps its spawn position. For
            // example, a local point of (200, -50) places the finger at (200, 50).
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, GameCtrl.Instance.Packs.GetChild(1).position);

            Vector2 finalPos;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_myTran.parent.parent.GetComponent<RectTransform>(), screenPos, m_myTran.parent.parent.Find("UICamera").GetComponent<Camera>(), out finalPos))
            {

                fingerTran.GetComponent<RectTransform>().anchoredPosition = finalPos + offsetY;
            }

            Vector2 screenPos1 = RectTransformUtility.WorldToScreenPoint(Camera.main, GameCtrl.Instance.Packs.GetChild(0).position);

            Vector2 finalPos1;
            // Stays at zero if pack child 0 cannot be mapped into the rectangle.
            Vector2 endPos = Vector2.zero;

            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_myTran.parent.parent.GetComponent<RectTransform>(), screenPos1, m_myTran.parent.parent.Find("UICamera").GetComponent<Camera>(), out finalPos1))
            {
                endPos = finalPos1 + offsetY;
            }

            // The finger receives its start position (pack 1) and its end position (pack 0).
            fingerTran.GetComponent<FingerCtrl>().Info(fingerTran.GetComponent<RectTransform>().anchoredPosition, endPos);
        }

        /// <summary>
        /// 停止游戏
        /// </summary>
        void __StopTime()
        {
            if (Time.timeScale!=0)
            {
                Time.timeScale = 0;
            }
        }

        /// <summary>
        /// 隐藏第二步
        /// </summary>
        public void HideSecondStep()
        {
            m_secondStep.SetActive(false);
            // Resumes play for the gap before step three and persists the second flag so it
            // survives a restart.
            Time.timeScale = 1;
            data.isCompleteSecondGuide = true;
            HB_DataManager.Instance.SaveByJson();
            //第三步
            ToolsManager.Instance.DelayCall(15, __ThirdStep);
        }

        void __ThirdStep()
        {
            // Step three pauses the game again until the press button is used.
            Time.timeScale = 0;
            m_thirdStep.SetActive(true);
        }


        /// <summary>
        /// 隐藏第三步
        /// </summary>
        public void HideThirdStep()
        {
            // Clears the step's background and first child's image alpha and hides nested
            // children, while `m_thirdStep` itself stays active.
            m_thirdStep.GetComponent<Image>().color=new Color(0,0,0,0);

            m_thirdStep.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            m_thirdStep.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

            m_thirdStep.transform.GetChild(1).gameObject.SetActive(false);
            m_thirdStep.transform.GetChild(2).gameObject.SetActive(false);
        }

        /// <summary>
        /// 第三步按下：放出樱桃炸弹
        /// </summary>
        void __PressDown(GameObject go)
        {
            // On press down, the bomb image action on `PanelMain` runs first, then the step's
            // visuals are hidden.
            UIManager.Instance.GetPanel<PanelMain>().BoomImgDown();
            HideThirdStep();
        }

        /// <summary>
        /// 第三步松开：引导完成
        /// </summary>
        void __PressUp(GameObject go)
        {
            // A guide resumed at this step skipped the second one, which starts the waves.
            if (!data.isCompleteSecondGuide)
            {
                // The flag is set before starting enemy creation, so a later pass through here
                // skips the call.
                data.isCompleteSecondGuide = true;
                GameCtrl.Instance.LoadEnemyCreate();
            }
            // All flags are saved before the panel hides. Time is restored because step three had
            // paused it.
            data.isCompleteThirdGuide = true;
            HB_DataManager.Instance.SaveByJson();
            Time.timeScale = 1;
            UIManager.Instance.HidePanel<PanelNoviceGuide>();
        }

        protected override void _RemoveAtAll()
        {
           
        }
    }
}
