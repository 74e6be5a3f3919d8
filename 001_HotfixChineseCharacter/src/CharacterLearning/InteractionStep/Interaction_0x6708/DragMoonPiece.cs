/*
 * Drives one draggable 3D piece that the player drops into place. InitFinder finds the child
 * objects, and Initialize records the piece's starting position and rotation as its home pose and
 * loads two effects. InitPiece must run before SetDragable or any drag, because it creates the
 * drag event, and it leaves dragging off. On press the piece stops its hint and tells the owner.
 * On release it reports the screen position of its ray point, and the owner then calls PutInPos or
 * MoveToOriPos. The hint methods forward to the hint widget, and SetHintCallback sends each hint
 * back to the owner with this piece.
 */
using System;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6708.z_0x6708_seg;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class DragMoonPiece : BaseWidgetWithSObject
    {
        /// <summary>
        /// The piece's own transform, set in InitFinder; every move and rotation acts on it.
        /// </summary>
        public Transform Piece { get; private set; }
        public Transform RayPoint { get; private set; }
        /// <summary>
        /// Show and PutInPos scale this child, not Piece, so the pulse happens around it while
        /// Piece keeps its position.
        /// </summary>
        public Transform ScalePoint { get; private set; }
        public DragEvent3D dragEvent;
        public GameObject PutEffectObj { get; private set; }

        public NoOperationHintControlWidget hintControl;

        protected DragMoonPiece(Transform transform) : base(transform)
        {
        }

        private System.Action<DragMoonPiece> _onDownPiece;
        private System.Action<DragMoonPiece> _onHintPiece;
        private System.Action<Vector2, DragMoonPiece> _onUpPiece;
        private Camera _cam;
        /// <summary>
        /// Reset to false by InitPiece and set to true only by PutInPos.
        /// </summary>
        public bool isInPosition;

        public int index;
        /// <summary>
        /// During the down callback this is still false, and during the up callback it is still
        /// true, because each callback runs before the flag changes.
        /// </summary>
        public bool isDowning;
        /// <summary>
        /// Home pose captured once in Initialize. PutInPos snaps to it and MoveToOriPos tweens back
        /// to it.
        /// </summary>
        private Vector3 _oriPos;
        private Vector3 _oriRot;
        private Vector3 _moveBackPos;

        protected override void InitFinder()
        {
            base.InitFinder();
            Piece = transform;
            RayPoint = BaseView.FindObject("射线点", transform).transform;
            ScalePoint = BaseView.FindObject("缩放中心", transform).transform;
            PutEffectObj = BaseView.FindObject("月牙法阵放置", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Captured before any drag, so this is the pose the prefab places the piece in.
            _oriPos = Piece.position;
            _oriRot = Piece.eulerAngles;
            hintControl = AddWidget<NoOperationHintControlWidget>(transform);
            var effectHolder = BaseView.FindObject("碎片出现", transform).GetComponent<EffectHolder>();
            // Loading is asynchronous, so the effect may not be ready the moment Initialize
            // returns.
            EffectManager.LoadAsync(effectHolder.Address, effectHolder.transform);
            effectHolder = BaseView.FindObject("月牙法阵放置", transform).GetComponent<EffectHolder>();
            EffectManager.LoadAsync(effectHolder.Address, effectHolder.transform);
        }

        public void InitPiece(Camera cam, System.Action<DragMoonPiece> onDownPiece,
            System.Action<Vector2, DragMoonPiece> onUpPiece)
        {
            _cam = cam;
            isInPosition = false;
            _onDownPiece = onDownPiece;
            _onUpPiece = onUpPiece;
            dragEvent = AddWidget<DragEvent3DWidget>(Piece).
                SetDrag(cam, OnDown, OnDrag, OnUp);
            // Drags move along a plane through the piece's position at this moment, facing its
            // forward axis; later moves do not change the plane.
            dragEvent.SetPlane(new Plane(Piece.forward, Piece.position));
            // The piece starts locked; the owner calls SetDragable(true) when the player may take
            // it.
            SetDragable(false);
        }

        public void Show()
        {
            ChineseCharacterUtility.ChangeLayerAll(transform, gameObject.layer);
            ScalePoint.localScale = Vector3.zero;
            // SetLink ties the sequence to the scale child's GameObject, so destroying that object
            // kills the tween.
            var mySequence = DOTween.Sequence().SetLink(ScalePoint.gameObject);
            // Pops in from zero: it grows to 1.4 in 0.1 s, holds for 30 times the millisecond
            // constant, then settles to 1 in 0.1 s.
            mySequence.Append(ScalePoint.DOScale(1.4f, 0.1f).SetEase(Ease.Linear)).
                AppendInterval(30 * ConstDefine.MILLISECOND_TO_SECOND_FLOAT).
                Append(ScalePoint.DOScale(1, 0.1f).SetEase(Ease.Linear)).SetTarget(ScalePoint);
            Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00805.ogg");
        }

        public void SetMoveBackPos()
        {
            _moveBackPos = Piece.position;
        }

        private void OnDown(DragEvent3D obj)
        {
            hintControl.StopHint();
            _onDownPiece.Invoke(this);
            isDowning = true;
        }

        private void OnDrag(DragEvent3D obj)
        {
        }

        private void OnUp(DragEvent3D obj)
        {
            // Sends the ray point's screen position, not the pointer position, so the owner can
            // test where the piece itself was dropped.
            _onUpPiece.Invoke(_cam.WorldToScreenPoint(RayPoint.position), this);
            isDowning = false;
        }

        public void PutInPos()
        {
            // The piece lands exactly on its home pose, whatever pose the drag left it in.
            isInPosition = true;
            Piece.position = _oriPos;
            Piece.eulerAngles = _oriRot;
            var mySequence = DOTween.Sequence().SetLink(ScalePoint.gameObject);
            // It grows to 1.8 over 0.23 s and shrinks to 1 over 0.1 s. The callback at 0.26 s
            // falls 0.03 s into the shrink and turns on the placement effect.
            mySequence.Append(ScalePoint.DOScale(Vector3.one * 1.8f, 230 * 0.001f)).
                Append(ScalePoint.DOScale(Vector3.one, 100 * 0.001f)).InsertCallback(260 * 0.001f,
                    () =>
                    {
                        PutEffectObj.SetActive(true);
                    }).SetTarget(ScalePoint);
        }


        public void MoveToOriPos(Action cb)
        {
            Piece.DOMove(_oriPos, 0.5f).SetLink(Piece.gameObject).
                OnComplete(() =>
                {
                    // Skips the caller's callback if the piece was hidden during the 0.5 s move.
                    if (Piece.gameObject.activeSelf)
                    {
                        cb();
                    }
                });
            // This runs in parallel with the move, with the same 0.5 s length, so both finish
            // together.
            Piece.DORotate(_oriRot, 0.5f, RotateMode.FastBeyond360).SetLink(Piece.gameObject);
        }

        public void SetDragable(bool isDragable)
        {
            // dragEvent is only set in InitPiece, so calling this first would use an unset field.
            dragEvent.enabled = isDragable;
        }

        public void SetHintCallback(System.Action<DragMoonPiece> cb)
        {
            _onHintPiece = cb;
            hintControl.SetHintCallback(OnHint);
        }

        void OnHint()
        {
            // Passes this piece so one owner callback can serve several pieces.
            _onHintPiece.Invoke(this);
        }

        public void HintOnce()
        {
            hintControl.HintOnce();
        }

        public void StartHint()
        {
            hintControl.StartHint();
        }

        public void StopHint()
        {
            hintControl.StopHint();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
