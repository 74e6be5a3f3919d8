/*
 * A leaf that the child drags onto a caterpillar. SetData records its type and hides the leaf
 * model at scale zero. InitDragParamer stores the start positions and attaches a hint and a drag
 * gesture, which starts disabled. A press lifts and enlarges the leaf. On release, a TV build lets
 * the widget choose a caterpillar and move the leaf there, while other builds ask the widget for a
 * ray hit at the pointer. If no target is found, MoveBackToTreePos returns the leaf, and
 * FlyToMouse shrinks it into a caterpillar's eat position.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247
{
    public class PieceLeafItem : BaseWidgetWithSObject
    {
        public PianLeafType pianLeafType;

        public DragEvent3D dragGesture;
        public GameObject LeafShadow { get; private set; }

        private DragShakeTipHint_Widget _hintControl;

        private bool _isSelect;

        /// <summary>
        /// The leaf's world position and its child's local position, taken in InitDragParamer;
        /// MoveBackToTreePos tweens back to both.
        /// </summary>
        private Vector3 _originPos, _originLeafPos;

        /// <summary>
        /// Once true, OnDownEvent ignores further presses on this leaf.
        /// </summary>
        public bool isPut;

        private Interaction_0x7247_Widget _widget;

        public PieceLeafItem SetData(Interaction_0x7247_Widget widget, PianLeafType type)
        {
            _widget = widget;
            pianLeafType = type;
            transform.GetChild(0).localScale = Vector3.zero;
            return this;
        }

        public void InitDragParamer(Camera cam)
        {
            Audio.Sound.Play("z_0x7247.seg/audio/sound/sfxcgxzpian11302.ogg");
            _hintControl = AddWidget<DragShakeTipHint_Widget>(transform.GetChild(0));
            HintOnce();
            _originPos = transform.position;
            _originLeafPos = transform.GetChild(0).localPosition;
            dragGesture = AddWidget<DragEvent3DWidget>(transform).SetDrag(cam,
                delegate(DragEvent3D dr) { OnDownEvent(dr.PointerEventData); },
                delegate(DragEvent3D dr) { OnDragEvent(dr.PointerEventData); },
                delegate(DragEvent3D dr) { OnUpEvent(dr.PointerEventData); }
            );
            // No drag callbacks fire until something sets dragGesture.enabled to true.
            dragGesture.enabled = false;
        }

        private void OnDownEvent(PointerEventData eventData)
        {
            if (!_widget.IsCanDrag() || isPut)
            {
                return;
            }

            _isSelect = true;
            _widget.ClickLeafMethod(this);
            // The leaf stays on layer 13 while held; both MoveBackToTreePos and FlyToMouse set it
            // back to 0.
            transform.ChangeLayer(13);
            // Kills running tweens without completing them, so an unfinished return tween's
            // OnComplete cannot run during the new drag.
            transform.DOKill(false);
            LeafShadow.SetActive(false);
            // Over 0.2 s the leaf model moves 0.3 right and 0.3 up from its rest position, and the
            // whole leaf scales to 1.3.
            transform.GetChild(0).DOLocalMove(_originLeafPos + new Vector3(0.3f, 0.3f, 0f), 0.2f)
                .SetLink(transform.gameObject);
            transform.DOScale(Vector3.one * 1.3f, 0.2f).SetLink(transform.gameObject);
        }

        private void OnDragEvent(PointerEventData eventData)
        {
        }

        /// <summary>
        /// Hides the remote cursor on every release, even when no press was accepted.
        /// </summary>
        private void OnUpEvent(PointerEventData eventData)
        {
            RemoteControlManager.IsShowCursor = false;
            if (!_isSelect)
            {
                return;
            }

            if (Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV())
            {
                var eatCaterpillarItem = _widget.GetEatCaterpillarItem(this);
                _widget.curDragLeafItem = null;
                if (eatCaterpillarItem != null)
                {
                    isPut = true;
                    _widget.AutoMoveToCaterpillar(this, eatCaterpillarItem);
                    // On the TV path, _isSelect is cleared here only on success; on failure the
                    // OnComplete of MoveBackToTreePos clears it.
                    _isSelect = false;
                }
                else
                {
                    MoveBackToTreePos();
                }
            }
            else
            {
                if (!_isSelect)
                {
                    return;
                }

                _isSelect = false;
                // The widget decides from the pointer's screen position whether the leaf landed on
                // a caterpillar.
                isPut = _widget.IsRayClickPos(eventData.position, this);
                _widget.curDragLeafItem = null;

                if (!isPut)
                {
                    MoveBackToTreePos();
                }
            }
        }

        /// <summary>
        /// Takes 0.2 s. The shadow, the hint calls to the widget and layer 0 are restored only when
        /// the scale tween completes.
        /// </summary>
        public void MoveBackToTreePos()
        {
            transform.DOKill(false);
            transform.DOMove(_originPos, 0.2f).SetLink(transform.gameObject);
            transform.GetChild(0).DOLocalMove(_originLeafPos, 0.2f).SetLink(transform.gameObject);
            transform.DOScale(Vector3.one, 0.2f).SetLink(transform.gameObject)
                .OnComplete(() =>
                {
                    _isSelect = false;
                    LeafShadow.SetActive(true);
                    _widget.InvokeAllTip();
                    _widget.UpLeafMethod();
                    transform.ChangeLayer(0);
                });
        }

        /// <summary>
        /// Moves to eatPos's world position and scales to zero over 0.3 s. Then it deactivates the
        /// leaf and runs callback.
        /// </summary>
        public void FlyToMouse(Transform eatPos, TweenCallback callback = null)
        {
            var vector = eatPos.position;
            transform.DOMove(vector, 0.3f).SetLink(transform.gameObject);
            transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).SetLink(transform.gameObject)
                .OnComplete(delegate
                {
                    transform.ChangeLayer(0);
                    gameObject.SetActive(false);
                    callback?.Invoke();
                });
        }

        public void HintOnce()
        {
            _hintControl.SetOurOutElasticDuangMethod();
        }

        public void StopHint()
        {
            _hintControl.StopOurOEDuangHint();
        }

        protected PieceLeafItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LeafShadow = BaseView.FindObject("叶子/新汉字-新字教学-第35课场景-汉字片叶子/新汉字-新字教学-第35课场景-汉字片叶子",
                                   transform);
        }
    }
}
