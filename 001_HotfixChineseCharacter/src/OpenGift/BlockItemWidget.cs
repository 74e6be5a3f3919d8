/*
 * Provides a pooled, draggable block that shows one character and reports pointer activity back to
 * its owner. Init forwards the drag widget's down, up and drag events to the caller's callbacks,
 * passing this block each time, and it resets the text, effect, collider and shadow. GetDirection
 * converts the drag widget's integer direction into a Direction value. MoveCorrect replays the
 * success particles. ShowCharacter colours a CharacterEffectWidget by index and reveals it over
 * the block after a delay. InitFinder binds parts by child order, so the prefab hierarchy order
 * must stay fixed.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using PureMVC.Interfaces;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class BlockItemWidget : ItemInPoolBaseWidget
    {
        public GameObject Block { get; private set; }
        public GameObject CorrectEFObj { get; private set; }
        public ParticleSystem CorrectEF { get; private set; }
        public Collider Coll { get; private set; }
        public TextMeshPro TextMeshPro { get; private set; }

        public GameObject Shadow { get; protected set; }
        /// <summary>
        /// The character shown on the block; SetCharacterEF copies it into the effect text.
        /// </summary>
        public string character;
        /// <summary>
        /// Selects the face colour in SetCharacterEF; only 0 to 3 have a colour.
        /// </summary>
        public int index;
        public int posIndex;
        public void SetIndex(int index)
        {
            this.index = index;
        }

        ClickOrDragEventWidget _clickOrDragManager;
        Direction _direction;

        System.Action<BlockItemWidget> _onPointerDown;
        System.Action<BlockItemWidget> _onPointerUp;
        System.Action<BlockItemWidget> _onDrag;
        GameObject _characterEffect;

        public void Init(Transform dragTrans, bool isShowShadow, Camera cam, string character,
       System.Action<BlockItemWidget> onPointerDown,
       System.Action<BlockItemWidget> onPointerUp,
       System.Action<BlockItemWidget> onDrag)
        {
            // The drag widget is created once and reused, because Init runs again when a pooled
            // block is reused; only the callbacks and the visual state are replaced on later
            // calls.
            if (this._clickOrDragManager == null)
            {
                this._clickOrDragManager = this.AddWidget<ClickOrDragEventWidget>(transform);
                this._clickOrDragManager.Init(cam);
                this._clickOrDragManager.SetDownUpCallback(OnPointerDown, OnPointerUp, OnDrag);
            }
            this._onPointerDown = onPointerDown;
            this._onPointerUp = onPointerUp;
            this._onDrag = onDrag;

            this.character = character;
            TextMeshPro.text = character;
            CorrectEFObj.SetActive(false);
            // Blocks start with the collider off, so they ignore input until the caller enables
            // them.
            SetClickable(false);
            Shadow.SetActive(isShowShadow);
        }
        public void SerLastPos()
        {
            // Copies the drag widget's current screen position into its lastPos.
            this._clickOrDragManager.lastPos = this._clickOrDragManager.curPosScreen;
        }
        public void SetClickable(bool isClick)
        {
            // A missing collider is ignored, and the collider is only written when its state
            // actually changes.
            if (Coll != null && Coll.enabled != isClick)
                Coll.enabled = isClick;
        }
        public Direction GetDirection()
        {
            // Values 0 to 3 and -1 are mapped, so 2 gives Up. Any other value leaves the cached
            // _direction unchanged, and the previous result is returned again.
            switch (_clickOrDragManager.direction)
            {
                case 0:
                    _direction = Direction.Right;
                    break;
                case 1:
                    _direction = Direction.Left;
                    break;
                case 2:
                    _direction = Direction.Up;
                    break;
                case 3:
                    _direction = Direction.Down;
                    break;
                case -1:
                    _direction = Direction.None;
                    break;
            }
            return _direction;
        }

        public void MoveCorrect()
        {
            if (!CorrectEFObj.activeSelf)
                CorrectEFObj.SetActive(true);
            // Stopping before playing restarts the particles from the start, even when a previous
            // burst is still running.
            CorrectEF.Stop();
            CorrectEF.Play();
        }

        #region 事件
        void OnPointerDown(DragEvent3D eventData)
        {
            _onPointerDown?.Invoke(this);
        }

        void OnPointerUp(DragEvent3D eventData)
        {
            _onPointerUp?.Invoke(this);
        }

        void OnDrag(DragEvent3D eventData)
        {
            _onDrag?.Invoke(this);
        }
        #endregion

        public void ShowCharacter(CharacterEffectWidget characterEffectWidget)
        {
            // A null effect is ignored, so callers may pass a pool miss straight in.
            if (characterEffectWidget == null)
                return;
            var characterEffect = characterEffectWidget.gameObject;
            // The effect is configured and hidden at once, but only positioned and shown 0.25 s
            // later.
            SetCharacterEF(characterEffectWidget);
            ChineseCharacterUtility.Invoke(() =>
            {
                // Places the effect at the block's position, 0.1 units along negative z.
                characterEffect.transform.position = this.transform.position + new Vector3(0, 0, -0.1f);
                // Turning the object off and then on makes it re-enable even if it was already
                // active.
                characterEffect.SetActive(false);
                characterEffect.SetActive(true);
            }, 0.25f);
        }

        public void SetCharacterEF(CharacterEffectWidget characterEffectWidget)
        {

            //设置文字效果
            characterEffectWidget.SetCharacter(character);
            // Any index outside 0 to 3 keeps whatever face colour the material already had.
            switch (index)
            {
                case 0:
                    characterEffectWidget.SetFaceColor(ColorType.粉色);
                    break;
                case 1:
                    characterEffectWidget.SetFaceColor(ColorType.绿色);
                    break;
                case 2:
                    characterEffectWidget.SetFaceColor(ColorType.蓝色);
                    break;
                case 3:
                    characterEffectWidget.SetFaceColor(ColorType.黄色);
                    break;
            }
            characterEffectWidget.SetOutLineColor(Color.white);
            // Left hidden here; ShowCharacter activates it after its delay.
            characterEffectWidget.gameObject.SetActive(false);
        }
        protected BlockItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Expected layout: child 0 is the block, with its text at 0/0 and its shadow at 0/1;
            // child 1 holds the correct-move particles.
            this.Block = this.transform.GetChild(0).gameObject;
            this.Coll = Block.GetComponent<Collider>();
            this.TextMeshPro = this.transform.GetChild(0).GetChild(0).GetComponent<TextMeshPro>();
            this.Shadow = this.transform.GetChild(0).GetChild(1).gameObject;
            this.CorrectEFObj = transform.GetChild(1).gameObject;
            this.CorrectEF = CorrectEFObj.GetComponent<ParticleSystem>();
        }
    }
}
