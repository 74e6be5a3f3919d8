/*
 * A block that turns in quarter steps about its local X axis, driven by a vertical pointer drag or
 * by AutoRotate. Init registers the pointer handlers and stores the callbacks, and ResetData sets
 * the target and starting state. Each rotation steps _currentState modulo 4 and tweens 90 degrees.
 * When the state reaches the target, the completion plays the join effect, restarts the character
 * effect at the block, requests pronunciation and reports `state` through the over callback. The
 * collider stays disabled while a tween runs, and it is re-enabled only when the result is still
 * wrong.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6211
{
    public class BlockController_025 : BaseWidgetWithSObject
    {
        [Header("----表示位置")] 
        public int state = 1;
        public BoxCollider Box { get; private set; }
        /// <summary>
        /// Quarter-turn counters; once a rotation runs, _currentState is kept in 0..3 by the modulo
        /// in RotateBlock.
        /// </summary>
        private int _currentState;
        private int _correctState;
        /// <summary>
        /// Holds the pointer's screen y at press time, not x; OnPointerUp subtracts it to get the
        /// drag direction.
        /// </summary>
        private float _tempXValue;
        private bool _isRotateOver;
        private System.Action<int> _overCallBack;
        private System.Action _rotateCallBack;
        private UGUIEventHandleData _downData;
        private UGUIEventHandleData _upData;
        private GameObject _characterEffect;
        public bool isDown;


        public bool IsRotateOver => _isRotateOver;
        protected BlockController_025(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Box = gameObject.GetComponent<BoxCollider>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Must run before ResetData and before any pointer input, because the callbacks and the
        /// handler data used by OnDispose are created here.
        /// </summary>
        public void Init(GameObject characterEffect, System.Action<int> overCallBack, System.Action rotateCallBack)
        {
            _characterEffect = characterEffect;
            _overCallBack = overCallBack;
            _rotateCallBack = rotateCallBack;
            _downData = new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown);
            _upData = new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp);
            gameObject.HandleUGUIEvents(_downData, _upData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isDown = true;
            _tempXValue = eventData.position.y;
        }

        public void AutoRotate(bool isUp)
        {
            // Disabling the collider first stops a second press from starting another rotation
            // while this one tweens.
            Box.enabled = false;
            _rotateCallBack?.Invoke();
            // isUp maps to a positive offset, so it behaves exactly like an upward drag.
            RotateBlock(isUp ? 1 : -1);
        }

        private void RotateBlock(float tempOffset)
        {
            // A positive offset turns -90 degrees and adds 3, which is one step back modulo 4.
            // Anything else, including an offset of exactly zero, turns +90 degrees and adds 1.
            // Example: from state 0 an upward drag gives (0+3)%4 = 3, and a downward drag gives 1.
            var tempAngle = tempOffset > 0 ? -90 : 90;
            var tempState = tempOffset > 0 ? 3 : 1;
            _currentState = (_currentState + tempState) % 4;
            // The match is checked before the tween starts, so _isRotateOver is already decided
            // when OnComplete reads it.
            CheckRotateAngle(_currentState);
            App.Main.EffectManager
                .HideHolders("积木描边特效" + state, transform.parent.gameObject);
            Audio.Sound.Play("z_0x6211.seg/audio/sound/sfxcgxzwo08803.ogg", false);
            transform.DOBlendableLocalRotateBy(new Vector3(tempAngle, 0, 0), 0.5f, RotateMode.FastBeyond360)
                .SetLink(gameObject)
                .OnComplete(() =>
                {
                    // On a match the collider is left disabled, so the block takes no more input
                    // until ResetData.
                    if (_isRotateOver)
                    {
                        Audio.Sound.Play("z_0x6211.seg/audio/sound/sfxcgxzwo08811.ogg", false);
                        Box.enabled = false;
                        switch (state)
                        {
                            case 1:
                                App.Main.EffectManager
                                    .ShowHolders("拼合特效左", transform.parent.gameObject);
                                break;
                            case 2:
                                App.Main.EffectManager
                                    .ShowHolders("拼合特效右", transform.parent.gameObject);
                                break;
                        }
                        
                        // Deactivating and then reactivating the effect after moving it restarts
                        // it at this block's position.
                        _characterEffect.SetActive(false);
                        _characterEffect.transform.position = transform.position;
                        _characterEffect.SetActive(true);
                        AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                        _overCallBack?.Invoke(state);
                        return;
                    }

                    // Not solved yet: the outline comes back and the collider is re-enabled for
                    // the next drag.
                    App.Main.EffectManager
                        .ShowHolders("积木描边特效" + state, transform.parent.gameObject);
                    Box.enabled = true;
                });
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isDown = false;
            Box.enabled = false;
            _rotateCallBack?.Invoke();
            // The offset is positive when the pointer is released above the press point, because
            // screen y grows upward.
            var tempOffset = eventData.position.y - _tempXValue;
            RotateBlock(tempOffset);
        }

        private void CheckRotateAngle(int state)
        {    
            // This only latches to true; nothing here sets it back to false, so ResetData is the
            // only reset.
            if (state == _correctState)
            {
                _isRotateOver = true;
            }
        }

        /// <summary>
        /// Prepares a round by clearing the solved flag and re-enabling input. For example,
        /// correctState 0 with currentState 1 is solved by one upward drag, since (1+3)%4 = 0.
        /// </summary>
        public void ResetData(int correctState, int currentState)
        {
            _isRotateOver = false;
            Box.enabled = true;
            _correctState = correctState;
            _currentState = currentState;
        }

        public bool CheckIsCorrect()
        {
            return _isRotateOver;
        }

        public void ShowOutLineEffect()
        {
            App.Main.EffectManager.ShowHolders("积木描边特效" + state, transform.parent.gameObject);
        }

        public void HideEffect()
        {
            App.Main.EffectManager.HideHolders("拼合特效左", transform.parent.gameObject);
            App.Main.EffectManager.HideHolders("拼合特效右", transform.parent.gameObject);
        }

        /// <summary>
        /// Teardown removes the pointer handlers, cancels scheduled invokes and kills any rotation
        /// tween still running on the transform.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUGUIEvents(_downData, _upData);
            RefSObject.CancelAllInvoke();

            if (null != transform)
            {
                transform.DOKill();
            }
        }
    }
}
