/*
 * Drives one draggable puzzle piece. Init binds a drag handler and records a target, or marks the
 * piece as a wrong option when there is no target, and leaves dragging off. OpenDrag records the
 * resting position and enables dragging. Releasing a correct piece tweens it to the target.
 * Releasing a wrong piece shakes it and shrinks it away. Either path reports the piece's index
 * through the finish callback, and on TV the piece is registered and unregistered with remote
 * control as dragging opens and closes.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleOptionDragBaseWidget : BaseWidget
    {
        protected Vector3 _oriPos;
        protected DragEvent2D _dragEvent2D;
        protected Vector3 _oriAngle;
        protected float _oriSize;

        protected Vector3 _targetPos;
        protected float _targetSize;

        protected System.Action<int> _finishCallback;
        protected System.Action<PuzzleOptionDragBaseWidget> _downCallback;
        protected System.Action _successCallback;

        protected int _index;

        /// <summary>
        /// Set when Init receives no target. It stays set, because nothing in this class clears it.
        /// </summary>
        protected bool _isErrorOption;
        protected bool _isSuccess;

        public Canvas Canvas { get; private set; }

        public DragEvent2DWidget DragEvent2DWidget { get; private set; }


        protected override void Initialize()
        {
            // Uses only the x scale, so pieces are assumed to be scaled uniformly.
            _oriSize = this.transform.localScale.x;
            Canvas = this.transform.GetChild(0).GetComponent<Canvas>();
        }

        public void Init(int index, Transform targetTf, System.Action<int> finishCallback)
        {
            this._finishCallback = finishCallback;
            _index = index;
            if (null == targetTf)
            {
                _isErrorOption = true;
                // A wrong option has no target scale, so on drag it grows to 1.2 times its resting
                // size, for example 0.5 to 0.6. Its _targetPos stays at the zero vector.
                _targetSize = _oriSize * 1.2f;
            }
            else
            {
                _targetPos = targetTf.position;
                _targetSize = targetTf.localScale.x;
            }

            DragEvent2DWidget = this.AddWidget<DragEvent2DWidget>(this.transform);
            DragEvent2DWidget.SetDrag(AppCore.UI.UICanvas, OnDragDown, null, OnDragUp);
            // The component is fetched after AddWidget, which is expected to attach a DragEvent2D.
            // CloseDrag and OpenDrag depend on it.
            _dragEvent2D = this.transform.GetComponent<DragEvent2D>();
            // A piece starts undraggable, and the owner must call OpenDrag to enable it.
            CloseDrag();
        }
        
        public void ReSetSize(float scaleX)
        {
            _targetSize = scaleX;
        }

        public async void SetImage(string name)
        {
            //隐藏背景图，取没有背景时的拼图图片大小做为碰撞范围
            Canvas.transform.GetChild(0).gameObject.SetActive(false);
            Image image = Canvas.gameObject.GetComponent<Image>();

            (bool, Sprite) result = await AppCore.Facade.GetProxy<InterferenceProxy>(nameof(InterferenceProxy))
                .LoadInterferenceSprite(name).SuppressCancellationThrow();
            // The sprite is assigned even if the widget was disposed during the await. Only
            // SetNativeSize is skipped then.
            image.sprite = result.Item2;

            if (IsDisposed)
            {
                return;
            }

            image.SetNativeSize();
        }

        public void SetDownCallBack(Action<PuzzleOptionDragBaseWidget> downCallBack)
        {
            _downCallback = downCallBack;
        }

        public void SetSuccessCallBack(System.Action successCallback)
        {
            _successCallback = successCallback;
        }

        public void ReSetOriPos()
        {
            _oriPos = this.transform.position;
            // Forces z to -500 so the piece renders in front. OnDragUp later copies the current z
            // onto _targetPos so the fly tween does not change depth.
            _oriPos.z = -500f;
            this.transform.position = _oriPos;

            _oriAngle = this.transform.localEulerAngles;
        }

        protected void OnDragDown(DragEvent2D dragEvent2D)
        {
            this.transform.DOKill();
            // Picking a piece up snaps it to the target size and upright. Sorting order 3 draws it
            // above the other pieces.
            transform.localScale = _targetSize * Vector3.one;
            this.transform.localEulerAngles = Vector3.zero;
            Canvas.sortingOrder = 3;
            _downCallback?.Invoke(this);
            // The drag guide is switched off while a piece is held. OnDragUp switches it back on,
            // passing 5f along.
            AppCore.Facade.SendNotification("learnstepcmds_puzzle_drag_guide_switch", false);
        }


        protected void OnDragUp(DragEvent2D dragEvent2D)
        {
            AppCore.Facade.SendNotification("learnstepcmds_puzzle_drag_guide_switch", true, 5f);
            if (_isErrorOption)
            {
                DoShakeHide();
                return;
            }
            _targetPos.z = this.transform.position.z;
            DoFlyToTarget();
        }

        /// <summary>
        /// Marks success and closes drag before tweening, so the piece cannot be grabbed
        /// mid-flight. The move takes 0.25s, then the scale jumps to 1.2× the target and eases back
        /// over 0.25s; a target of 1 gives 1.2 and then 1. When it finishes, the piece is hidden at
        /// scale zero and its index is reported.
        /// </summary>
        public virtual void DoFlyToTarget()
        {
            _isSuccess = true;
            _successCallback?.Invoke();
            CloseDrag();

            transform.DOKill();

            var sequen = DOTween.Sequence()
                .Append(transform.DOMoveY(_targetPos.y, 0.25f).SetLink(gameObject))
                .Join(transform.DOMoveX(_targetPos.x, 0.25f).SetLink(gameObject))
                .Append(transform.DOScale(_targetSize * 1.2f * Vector3.one, 0).SetLink(gameObject))
                .Append(transform.DOScale(_targetSize * Vector3.one, 0.25f).SetEase(Ease.InBack).SetLink(gameObject))
                .OnComplete(() =>
                {
                    transform.localScale = Vector3.zero;
                    _finishCallback?.Invoke(_index);
                }).SetLink(gameObject);
        }

        public void DoShakeHide()
        {
            // A piece whose drag is already off is ignored, so the shake and the callback run at
            // most once per OpenDrag.
            if (!_dragEvent2D.enabled)
            {
                return;
            }

            CloseDrag();

            transform.DOKill();
            Sound.Play("learnstep.seg/audio/sound/sfxcgty01010.ogg");
            transform.DOShakeRotation(0.15f, new Vector3(0, 0, 30), 20, 90)
                .SetLoops(2)
                .OnComplete(() => { transform.DOScale(Vector3.zero, 0.25f).SetLink(gameObject); }).SetLink(gameObject);
            // The finish callback runs right away, before the shake and shrink tweens finish.
            _finishCallback?.Invoke(_index);
        }

        public void CloseDrag()
        {
            _dragEvent2D.enabled = false;
            UnbindTVButton();
        }

        public void OpenDrag()
        {
            ReSetOriPos();
            _dragEvent2D.enabled = true;
            BindTVButton();
        }

        public Vector3 GetOriPos()
        {
            return _oriPos;
        }

        /// <summary>
        /// Only correct pieces that have not yet been placed can be guided.
        /// </summary>
        public bool CheckCanGuide()
        {
            if (_isErrorOption || _isSuccess)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The guide runs from the position recorded by the last ReSetOriPos to the target.
        /// </summary>
        public Vector3[] GetGuidePoints()
        {
            return new[] { GetOriPos(), _targetPos };
        }

        protected PuzzleOptionDragBaseWidget(Transform transform) : base(transform)
        {
        }

        #region 遥控

        private void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName,
                    0, gameObject);
            }
        }

        public void SetDefaultTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",
                    TVRemoteProxy.DefaultManifestName,
                    gameObject);
                // Besides choosing the default item, this also turns on the remote-control cursor.
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = true;
            }
        }

        public void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                    TVRemoteProxy.DefaultManifestName,
                    gameObject);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the TV button registration even if dragging was still open when the widget
            // was disposed.
            UnbindTVButton();
        }

        #endregion
    }
}
