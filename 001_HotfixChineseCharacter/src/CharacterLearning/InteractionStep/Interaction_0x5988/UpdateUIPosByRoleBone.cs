/*
 * Keeps a UI element positioned over the head bone of a 3D character and makes its RawImages
 * blink. Initialize caches the scene main camera. Init finds the bone, picks an offset from this
 * node's name, caches the UI camera and hooks Update, OnEnable and OnDisable. Each frame the bone
 * position plus the offset is projected to the screen by the scene camera and mapped back into the
 * world through the UI camera. OnEnable snaps the element into place and starts looping fade
 * sequences. SetAlphaValue(true) stops them and shows full opacity, SetAlphaValue(false) restarts
 * them, and OnDisable stops them. Init must run before the object is enabled, because OnEnable
 * reads TargetBone.
 */
using UnityEngine;
using System;
using static XPI.Res;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    /// <summary>
    /// 更新UI位置
    /// </summary>
    public class UpdateUIPosByRoleBone : BaseWidgetWithSObject
    {
        #region 成员变量

        /// <summary>
        /// 目标骨骼Transform
        /// </summary>
        public Transform TargetBone { get; private set; }
        //相对于骨骼节点偏移值
        public Vector3 offset;

        private Color _color;

        /// <summary>
        /// Filled by SetLoopShineT; its tweens are killed before new ones start in OnEnable and
        /// SetAlphaValue(true), and on disable.
        /// </summary>
        private List<Tween> _loopShineTs;

        private float _value;

        #endregion

        #region 系统函数

        protected override void Initialize()
        {
            base.Initialize();
            var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // This is the scene camera used for the world-to-screen step in Update and OnEnable.
            _cam = cameraProxy.mainCameraWidget.Self_Camera;
        }
        #endregion

        #region 自定义函数

        #region 初始化
        public void Init(Transform trans)
        {
            this.FindOutside(trans);

            // The first matching name wins: a name containing 嘴唇 gets (0, 0.02, 0), one containing
            // 腮红 gets (0.01, 0.11, 0), and any other name gets (-0.03, 0.3, 0), added to the bone
            // position in world units.
            if (transform.name.Contains("嘴唇"))
            {
                offset = new Vector3(0, 0.02f, 0);
            }
            else if (transform.name.Contains("腮红"))
            {
                offset = new Vector3(0.01f, 0.11f, 0f);
            }
            else
            {
                offset = new Vector3(-0.03f, 0.3f, 0);
            }
            _uiCam = AppCore.UI.uiCamera;
            // The frame and enable callbacks exist only after Init registers them on the
            // GameObject.
            this.gameObject.HandleUpdateEvent(Update);
            this.gameObject.HandleOnEnableEvent(OnEnable);
            this.gameObject.HandleOnDisableEvent(OnDisable);
        }

        #endregion

        #region 核心
        /// <summary>
        /// 每一帧刷新
        /// </summary>
        private void Update()
        {
            // WorldToScreenPoint returns the bone's distance from the scene camera as z, and
            // ScreenToWorldPoint reuses that z as the distance from the UI camera; the element
            // therefore keeps the same screen position at that depth.
            transform.position = this._uiCam.ScreenToWorldPoint(this._cam.WorldToScreenPoint(this.TargetBone.position + offset));
        }
        /// <summary>
        /// Records whether full opacity is active, so repeated calls with the same value do
        /// nothing.
        /// </summary>
        private bool _hasIn;
        /// <summary>
        /// 设置透明度值
        /// </summary>
        /// <param name="isFull"></param>
        public void SetAlphaValue(bool isFull)
        {
            if (isFull)
            {
                if (!_hasIn)
                {
                    _hasIn = true;

                    // The list is replaced only when it is null or empty; otherwise it is reused,
                    // and its tweens are killed in the loop below.
                    if (null == _loopShineTs || 0 == _loopShineTs.Count)
                    {
                        _loopShineTs = new List<Tween>();
                    }
                    foreach (var t in _loopShineTs)
                    {
                        if (null == t)
                        {
                            continue;
                        }
                        t.Kill(false);
                    }
                    RawImage[] rs = transform.GetComponentsInChildren<RawImage>();
                    for (int i = 0; i < rs.Length; i++)
                    {
                        // Each image gets its own copy of its current material, so the fade does
                        // not change a material shared with other images.
                        Material m = new Material(rs[i].material);
                        rs[i].material = m;
                        // A fade to 1 over zero seconds sets full alpha at once; the tween is
                        // linked to the image's GameObject.
                        m.DOFade(1, 0f).SetLink(rs[i].gameObject);
                    }
                }
            }
            else
            {
                if (_hasIn)
                {
                    _hasIn = false;
                    // Starts new looping fades only when leaving the full-opacity state.
                    SetLoopShineT();
                }
            }
        }
        private void OnEnable()
        {
            if (null == _loopShineTs || 0 == _loopShineTs.Count)
            {
                _loopShineTs = new List<Tween>();
            }
            // Places the element at once so that it does not appear at a stale position before the
            // first Update.
            this.transform.position = AppCore.UI.uiCamera.ScreenToWorldPoint(this._cam.WorldToScreenPoint(this.TargetBone.position + offset));

            foreach (var t in _loopShineTs)
            {
                if (null == t)
                {
                    continue;
                }
                t.Kill(false);
            }
            this.SetLoopShineT();
        }
        private void SetLoopShineT()
        {
            RawImage[] rs = transform.GetComponentsInChildren<RawImage>();
            for (int i = 0; i < rs.Length; i++)
            {
                Material m = new Material(rs[i].material);
                rs[i].material = m;
                // One cycle fades to 0.6 in 0.5 s, holds for 0.15 s, fades to 0 in 0.5 s and holds
                // for 0.15 s, which is 1.3 s in total; SetLoops(-1) repeats it without end.
                Sequence s = DOTween.Sequence().SetLink(rs[i].gameObject).
                               Append(m.DOFade(0.6f, 0.5f).SetEase(Ease.Linear).SetLink(gameObject))
                           .AppendInterval(0.15f)
                           .Append(m.DOFade(0, 0.5f).SetEase(Ease.Linear).SetLink(rs[i].gameObject))
                           .AppendInterval(0.15f).SetLoops(-1);
                Tween t = s;
                t.Play();
                // Each sequence is stored so that a later OnDisable, OnEnable or
                // SetAlphaValue(true) can kill it.
                _loopShineTs.Add(t);
            }
        }
        private void OnDisable()
        {
            if (null != _loopShineTs)
            {
                foreach (var t in _loopShineTs)
                {
                    if (null == t)
                    {
                        continue;
                    }
                    // Kill(false) stops the tween without jumping to its end, so each image keeps
                    // the alpha it had at that moment.
                    t.Kill(false);
                }
            }
        }
        #endregion

        #region 构造函数

        protected UpdateUIPosByRoleBone(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            // The bone is found by a fixed hierarchy path under outParent, ending at the head
            // node.
            TargetBone = BaseView.FindObject("PageItems/妈/35课-妈妈_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/Neck2/head", outParent).transform;
        }
        #endregion

        #region 事件
        /// <summary>
        /// _cam is set in Initialize and _uiCam in Init; Update needs both.
        /// </summary>
        private Camera _cam;
        private Camera _uiCam;
        #endregion

        #endregion
    }
}
