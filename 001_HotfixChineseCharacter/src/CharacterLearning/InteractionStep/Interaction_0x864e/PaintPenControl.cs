/*
 * Makes a draggable pen that paints onto one or more PaintManager surfaces. The owner first calls
 * SetTarggetPaintCount to create the painters, then InitPaint to set each one up under a name
 * built from _hitTargetName and its index. After that the owner registers the down/up and
 * paint-success callbacks. While the pen is dragged, the ray point's screen position is cast from
 * the main camera against layer 8. Each painter paints the hits whose object name contains its own
 * name. The brush effect shows on press and hides on release. The work state decides whether
 * releasing the pen re-enables interaction or stops the hint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.DrawMask;
using Babybus.Evo.Paint;
using Babybus.Evo.InformationSave;
using App.Main;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using Babybus.Evo.SubAppSys;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x864e
{
    /// <summary>
    /// [脚本功能]
    /// 组件„Interaction_0x864e.seg_„控制脚本。
    /// </summary>
    public partial class PaintPenControl : DragToolBaseWidget
    {
        /// <summary>
        /// Read only in InitPaint, so a change reaches the painters only at the next InitPaint
        /// call.
        /// </summary>
        public float brushSize = 0.12f;
        /// <summary>
        /// When true, Initialize deactivates the pen object straight after base setup.
        /// </summary>
        public bool autoHide;
        public Texture brushTex;

        private Action _onDownCallback;
        private Action _onUpCallback;
        private bool _isWork;
        private bool _isEffectPlaying;
        private Action _paintSuccessCallback;
        private List<PaintManager> _painters = new List<PaintManager>();

        private RaycastHit[] _hits;
        private Vector2 _screenP;
        private Ray _cursorRay;
        private Camera _mainCamera;
        private string _hitName;

        protected override void Initialize()
        {
            base.Initialize();
            if (autoHide)
            {
                HideObj();
            }
            // Loaded synchronously through Result, so it replaces any texture assigned beforehand.
            // InitPaint hands this texture to every painter, so Initialize must have run before
            // InitPaint.
            brushTex = AppCore.Res.Load<Texture>("z_0x864e.seg/texture/笔刷3.png", XPI.Res.ReleasePolicy.UtilUnloaded).Result;
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
        }

        /// <summary>
        /// Destroys every existing painter before creating count fresh ones. A count of 0 leaves
        /// the list empty. The new painters do nothing until InitPaint runs, and callbacks set
        /// earlier through SetPaintSuccessCallback are not carried over to them.
        /// </summary>
        public void SetTarggetPaintCount(int count)
        {
            for (int i = 0; i < _painters.Count; i++)
            {
                if (null != _painters[i])
                {
                    _painters[i].Destroy();
                }
            }
            _painters.Clear();
            for (int i = 0; i < count; i++)
            {
                _painters.Add(new PaintManager());
            }
        }

        /// <summary>
        /// Painter i is set up with the name _hitTargetName followed by i. For example, a target
        /// name "ear" with two painters gives "ear0" and "ear1", which OnDrag then matches against
        /// hit object names. Each painter starts white and draws with a black brush at brushSize.
        /// </summary>
        public void InitPaint(Camera paintCamera)
        {
            for (int i = 0; i < _painters.Count; i++)
            {
                _painters[i].Init($"{_hitTargetName}{i}", brushTex, Color.white, 128, paintCamera);
                _painters[i].SetBrushColor(Color.black);
                _painters[i].SetBrushScale(brushSize);
            }
        }

        /// <summary>
        /// Acts only on the painters that exist now. A null callback detaches the success action
        /// from each painter but leaves the stored _paintSuccessCallback in place. A non-null
        /// callback is stored and reached through OnPaintSuccess.
        /// </summary>
        public void SetPaintSuccessCallback(Action callback)
        {
            if (null == callback)
            {
                for (int i = 0; i < _painters.Count; i++)
                {
                    _painters[i].SetPaintSuccessAction(null);
                }
                return;
            }
            _paintSuccessCallback = callback;
            for (int i = 0; i < _painters.Count; i++)
            {
                _painters[i].SetPaintSuccessAction(OnPaintSuccess);
            }
        }

        public void SetDownUpCallback(Action onDwon, Action onUp)
        {
            _onDownCallback = onDwon;
            _onUpCallback = onUp;
        }

        /// <summary>
        /// The index must be below the current painter count. The texture belongs to the painter at
        /// that index.
        /// </summary>
        public RenderTexture GetTexture(int index)
        {
            return _painters[index].GetRenderTexture();
        }

        protected override void OnDown(DragEvent3D eventData)
        {
            base.OnDown(eventData);
            _onDownCallback?.Invoke();
            PlayEffect();
        }

        /// <summary>
        /// The screen point comes from _eventCam, but the ray is cast from _mainCamera, up to 2000
        /// units, and 1 &lt;&lt; 8 restricts hits to layer 8. The match is by substring, so a
        /// single hit is painted by every painter whose name it contains.
        /// </summary>
        protected override void OnDrag(DragEvent3D eventData)
        {
            _screenP = _eventCam.WorldToScreenPoint(rayPoint.position);
            _cursorRay = _mainCamera.ScreenPointToRay(_screenP);
            _hits = Physics.RaycastAll(_cursorRay, 2000, 1 << 8);
            for (int j = 0; j < _painters.Count; j++)
            {
                for (int i = 0; i < _hits.Length; i++)
                {
                    _hitName = _hits[i].transform.name;
                    if (_hitName.Contains($"{_hitTargetName}{j}"))
                    {
                        _painters[j].Painting(_screenP, _hits[i]);
                    }
                }
            }
        }

        private void OnPaintSuccess()
        {
            // No null check is needed here, because painters only get this method through
            // SetPaintSuccessCallback with a non-null callback.
            _paintSuccessCallback.Invoke();
        }

        protected override void OnUp(DragEvent3D eventData)
        {
            base.OnUp(eventData);
            _onUpCallback?.Invoke();
            // While working, the pen becomes draggable again after release. When not working, the
            // hint is stopped instead.
            if (_isWork)
            {
                SetInteractable(true);
            }
            else
            {
                StopHint();
            }
            StopEffect();
        }

        /// <summary>
        /// isAutoHint follows the work state. Leaving work also hides a playing brush effect.
        /// </summary>
        public void SetWorkState(bool isWork)
        {
            _isWork = isWork;
            isAutoHint = isWork;
            if (!_isWork)
            {
                StopEffect();
            }
        }

        private void PlayEffect()
        {
            // The flag keeps repeated presses or releases from calling Show or Hide twice in a
            // row.
            if (!_isEffectPlaying)
            {
                PaintEffect.Show();
                _isEffectPlaying = true;
            }
        }

        private void StopEffect()
        {
            if (_isEffectPlaying)
            {
                PaintEffect.Hide();
                _isEffectPlaying = false;
            }
        }

        public void MoveToPoint(Transform point)
        {
            // Interaction is disabled first so a drag cannot fight the tween. DOKill drops any
            // running tweens on the drag transform. SetLink ties the new tweens to this
            // gameObject's lifetime. Scale takes 0.1s and the move 0.3s.
            SetInteractable(false);
            DragTrans.DOKill();
            DragTrans.DOScale(point.localScale, 0.1f).SetLink(gameObject);
            DragTrans.DOMove(point.position, 0.3f).SetLink(gameObject);
        }

        public void ShowObj()
        {
            gameObject.SetActive(true);
        }

        public void HideObj()
        {
            gameObject.SetActive(false);
        }
    }
}
