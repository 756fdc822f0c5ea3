/*
 * Drives the main camera's position, rotation, field of view and background colour, mostly through
 * DOTween tweens. A single moving flag lets only one position tween run at a time. New animated
 * moves are ignored until that tween finishes or a forced setter clears the flag. The camera is
 * fetched once in the constructor, so it must exist when the handle is created.
 */
using DG.Tweening;
using System;
using UnityEngine;
namespace ixreVel
{
    public class CameraHandle
    {
        public CameraHandle()
        {
            // Camera.main is read only here, so a camera swapped in later is not picked up.
            m_camMain = Camera.main;

            m_v3TargetPos = new Vector3(0, 10, 0);
        }

        private Camera m_camMain;

        /// <summary>
        /// True while a move tween started by DoTweenMove is running. It is cleared by that tween's
        /// OnComplete or by the forced setters.
        /// </summary>
        private bool m_isMoveing;

        private MainMono Com;


        public void SetDefault()
        {
            __SetDefault();
        }
        public void SetCameraPos(Vector3 pos)
        {
            __SetCamera(pos);
        }
        public void SetMandatoryCamera(Vector3 pos)
        {
            __SetMandatoryCamera(pos);
        }
        public void SetMandatoryCameraRota(Vector3 pos)
        {
            __SetMandatoryCameraRota(pos);
        }


        /// <summary>
        /// This overload also rotates the camera to Euler (0,0,0) over the same time.
        /// </summary>
        public void AnimSetToPos(Vector3 pos, float time, Action callback = null)
        {
            __AnimSetToPos(pos, time, Vector3.zero, callback);
        }
        public void AnimSetToPos(Vector3 pos, float time, Vector3 rota, Action callback = null)
        {
            __AnimSetToPos(pos, time, rota, callback);
        }


        public void AnimSetToPos2(Vector3 pos)
        {
            __AnimSetToPos2(pos);
        }
        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        public void SetFieldOfView(float view, float time)
        {
            __SetFieldOfView(view, time);
        }

        public void SetCameraBgColor(Color col)
        {
            __SetCameraBgColor(col);
        }
        public void FixedUpdate()
        {
            __FixedUpdate();
        }


        private void __FixedUpdate()
        {

        }
        private void __SetCamera(Vector3 pos)
        {
            if (!m_isMoveing)
            {
                // Within 0.3 units the camera snaps to the target, and farther targets animate
                // over 0.2 seconds. While a move is running the request is dropped.
                if (Vector3.Distance(m_camMain.transform.position, pos) < 0.3f)
                {
                    m_camMain.transform.position = pos;
                }
                else
                {
                    AnimSetToPos(pos, 0.2f);
                }
            }
        }
        private void __SetMandatoryCamera(Vector3 pos)
        {
            // A paused tween never reaches OnComplete, so the flag is cleared by hand here to let
            // later moves start.
            tweener.Pause();
            tweener = null;
            m_isMoveing = false;
            m_camMain.transform.position = pos;
        }
        private void __SetMandatoryCameraRota(Vector3 rota)
        {
            // Also pauses the rotation tween so it cannot keep turning the camera after the forced
            // rotation.
            tweener.Pause();
            rotaTweener.Pause();
            tweener = null;
            m_isMoveing = false;
            m_camMain.transform.rotation = Quaternion.Euler(rota);
        }

        private void __SetDefault()
        {
            // Puts the camera at (0,0,-10) with no rotation, without touching any running tween.
            m_camMain.transform.position = new Vector3(0, 0, -10);
            m_camMain.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
        private Tweener tweener;
        private Tweener rotaTweener;
        private void __AnimSetToPos(Vector3 pos, float time, Vector3 rota, Action callback = null)
        {
            DoTweenMove(pos, rota, time, callback);
        }

        private Vector3 m_v3TargetPos;
        private void __AnimSetToPos2(Vector3 pos)
        {
            // Only records the target and starts no motion.
            m_v3TargetPos = pos;
        }
        private void DoTweenMove(Vector3 pos, Vector3 rota, float time, Action callback = null)
        {
            // The callback runs only for accepted moves; ignored calls never call back. The
            // rotation tween is not tracked by the flag; a forced rotation pauses it.
            if (!m_isMoveing)
            {
                m_isMoveing = true;
                tweener = m_camMain.transform.DOMove(pos, time).OnComplete(() =>
                {
                    m_isMoveing = false;
                    if (callback != null) callback();
                });
                rotaTweener = m_camMain.transform.DORotate(rota, time);
            }
        }

        private void __SetFieldOfView(float view, float time)
        {
            // 视野范围动画
            float Start = m_camMain.fieldOfView;
            // Skips the tween when the values are exactly equal. Otherwise the tween writes every
            // interpolated value straight to the camera.
            if (Start == view) return;
            DOTween.To(() =>
            {
                return Start;
            }, (v) =>
            {
                Start = v;
                m_camMain.fieldOfView = v;
            }, view, time).OnComplete(() =>
            {
                // Sets the exact target at the end so the final value does not depend on the last
                // interpolation step.
                m_camMain.fieldOfView = view;
            });
        }
        private void __SetCameraBgColor(int guan)
        {
            if (m_camMain != null && Com != null)
            {
                #region 摄像机
                // guan counts from 1, so guan 1 reads the first colour entry.
                if (Com.defaultHouseBgColor != null && Com.defaultHouseBgColor.Length >= guan)
                {
                    m_camMain.backgroundColor = Com.defaultHouseBgColor[guan - 1];
                }
                #endregion
            }
        }
        private void __SetCameraBgColor(Color col)
        {
            if (m_camMain)
            {
                #region 摄像机
                m_camMain.backgroundColor = col;
                #endregion
            }
        }
        private void __RemoveAtAll()
        {

        }
    }
}
