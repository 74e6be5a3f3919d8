/*
 * A draggable option card that shows one character and reports when it is released. A press
 * enlarges it and sets _isNormalDown. A drag start clears that flag and sets _isDraging, and the
 * card then follows the pointer through the homeland proxy. On release, the card hands itself to
 * the owner's callback, and the owner answers with PutSuccess or PutFail. _isCanDrag gates every
 * gesture handler. InitOption must run after InitFinder, since it writes to _tmpText. It zeroes
 * the scale, so SetShowProgress must follow it to make the card visible.
 */
using System;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlQuestionCardOptionWidget : BaseWidget
    {
        private HomelandProxy _homelandProxy;
        
        /// <summary>
        /// Pointer offset in pixels of the 1920x1080 reference screen; InitOption scales it into
        /// _offsetVec.
        /// </summary>
        private Vector2 _offset = new Vector2(-25, 25);
        private Vector2 _baseScreen = new Vector2(1920, 1080);
        
        /// <summary>
        /// Stays true only for a press that never turned into a drag, so OnUp can treat the release
        /// as a tap.
        /// </summary>
        private Boolean _isNormalDown;
        private bool _isCanDrag;
        private bool _isDraging;


        /// <summary>
        /// For example, on a 1280x720 screen: (-25*1280/1920, 25*720/1080) = (-16.67, 16.67).
        /// </summary>
        private Vector2 _offsetVec;

        /// <summary>
        /// Parent, position and scale are recorded in InitOption for ResetState; PutFail also
        /// scales back to _oriScale.
        /// </summary>
        private Transform _oriParent;
        private Vector3 _oriLocalPos;
        private Vector3 _oriScale;


        private String _word;
        public String Word => _word;

        /// <summary>
        /// Called once per completed tap or drag; the owner decides between PutSuccess and PutFail.
        /// </summary>
        private Action<HlQuestionCardOptionWidget> _onUpCallback;

        private TMP_Text _tmpText;

        protected HlQuestionCardOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _tmpText = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
        }

        public void InitOption(string word, Action<HlQuestionCardOptionWidget> onUptCallback)
        {
            _word = word;
            _onUpCallback = onUptCallback;

            _tmpText.text = _word;
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy));
            
            // Scales each axis separately, so the offset keeps the same share of the screen at any
            // resolution.
            _offsetVec = new Vector2(_offset.x * Screen.width / _baseScreen.x, _offset.y * Screen.height / _baseScreen.y);
            // Registers the down, drag and up handlers against the UI canvas, plus a begin-drag
            // handler; OnDrag positions the card itself.
            gameObject.OnDrag2D(AppCore.UI.UICanvas, OnDown, OnDrag, OnUp).OnBeginDrag(OnBeginDrag).SetUpdatePositionState(false);

            _oriParent = transform.parent;
            _oriLocalPos = transform.localPosition;
            _oriScale = transform.localScale;
                                                                                                                                                                       
            _isCanDrag = true;

            // The card starts invisible; SetShowProgress grows it to full size.
            transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// Staggers the pop-in by index mod 3: indices 0 and 3 start at once, 1 and 4 after 0.1s, 2
        /// and 5 after 0.2s. Any other index gets no delay. For example, index 4 waits 0.1s, then
        /// scales to 1 over 0.2s.
        /// </summary>
        public void SetShowProgress(int index)
        {
            float delayTime = 0;
            switch (index)
            {
                case 0:
                case 3:
                    delayTime = 0;
                    break;
                case 1:
                case 4:
                    delayTime = 0.1f;
                    break;
                case 2:
                case 5:
                    delayTime = 0.2f;
                    break;
            }
            // SetLink ties the tween to this GameObject, so the tween dies with it.
            transform.DOScale(1, 0.2f).SetDelay(delayTime).SetLink(gameObject);
        }

        public void SetIsCanDrag(bool isCanDrag)
        {
            _isCanDrag = isCanDrag;
        }

        private void OnDown(DragEvent2D event2D)
        {
            if (!_isCanDrag)
            {
                return;
            }
            
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            // The press feedback enlarges the card by 10%, while the sound plays at the same time.
            transform.DOScale(1.1f, 0.125f).SetLink(gameObject); 
            _isNormalDown = true;
        }
        
        private void OnBeginDrag(DragEvent2D event2D)
        {
            if (!_isCanDrag)
            {
                return;
            }
            
            // Moves the card to the end of its parent's children, so it draws over the other cards
            // while dragged.
            transform.SetAsLastSibling();
            // Clearing the tap flag makes OnUp take the drag branch only.
            _isNormalDown = false;
            _isDraging = true;
        }

        private void OnDrag(DragEvent2D event2D)
        {
            if (!_isCanDrag)
            {
                return;
            }
            
            if (_isDraging)
            {
                // The proxy converts the offset pointer position into a world position for this
                // transform.
                transform.position = _homelandProxy.GetDragItemPos(event2D.PointerEventData.position + _offsetVec, transform);
            }
        }

        private void OnUp(DragEvent2D event2D)
        {
            if (!_isCanDrag)
            {
                return;
            }
            // Each branch clears its own flag first, so one press produces at most one callback.
            if (_isDraging)
            {
                Log.Info("执行放置回调");
                _isDraging = false;
                SendOnUpAction();
            }
            else if (_isNormalDown)
            {
                _isNormalDown = false;
                SendOnUpAction();
            }
        }

        private void SendOnUpAction()
        {
            _onUpCallback?.Invoke(this);
        }
        

        private void ResetState()
        {
            // Running scale or move tweens are killed first, so they cannot overwrite the restored
            // position and scale.
            transform.DOKill();
            
            transform.SetParent(_oriParent);
            transform.localPosition = _oriLocalPos;
            transform.localScale = Vector3.zero;
            transform.DOScale(_oriScale, 0.1f).SetLink(gameObject); 
        }
        
        /// <summary>
        /// 拖拽到目标位置-成功
        /// </summary>
        public void PutSuccess(Vector3 targetPos, Action moveEndCallback)
        {
            // Shrinks and flies into the target over the same 0.15s. When the move ends, the card
            // is hidden and the owner's callback runs.
            transform.DOScale(0.66f, 0.15f).SetLink(gameObject); 
            transform.DOMove(targetPos, 0.15f).SetLink(gameObject).OnComplete(() =>
            {
                gameObject.SetActive(false);
                moveEndCallback?.Invoke();
            });
        }

        /// <summary>
        /// 拖拽到目标位置-失败
        /// </summary>
        public void PutFail()
        {
            
            Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01210.ogg");
            
            // Locks out all further gestures on this card; only SetIsCanDrag or InitOption sets
            // the flag back.
            _isCanDrag = false;
            transform.DOScale(_oriScale, 0.25f).SetLink(gameObject);
            // DOTween arguments: 0.5s duration, 40 degrees strength, vibrato 10, randomness 90,
            // fading out. Once the shake ends, the card shrinks to nothing.
            transform.DOShakeRotation(0.5f, 40, 10, 90,true).SetLink(gameObject).OnComplete(() =>
            {
                transform.DOScale(0, 0.125f).SetLink(gameObject);
            });
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops any tweens still running on the transform when the widget is disposed.
            transform.DOKill();
        }
    }
}
