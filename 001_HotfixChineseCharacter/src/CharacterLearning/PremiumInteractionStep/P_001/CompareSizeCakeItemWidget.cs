/*
 * Drives one draggable cake card in the size-comparison game. The option bar mediator reveals the
 * card with Show, and the player drags it. On release, a UI raycast at the card's screen position
 * decides whether it sits over its own line target. A hit parents the card into the target, plays
 * feedback and sends the match-card notice, which lets the mediator reveal the next card. A miss
 * animates the card back to its original parent and turns dragging back on. While the card waits,
 * delayed gesture hints and repeating voice hints run; each drag start cancels them, and they go
 * silent once _isMatch is set.
 */
using System;
using System.Collections.Generic;
using App.Main.Effects;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class CompareSizeCakeItemWidget: BaseWidgetWithSObject
    {
        /// <summary>
        /// UI camera taken from AppCore in Init; it is given to the drag widget and also used in
        /// RayTarget to project the card to a screen point.
        /// </summary>
        private Camera _uiCamera;
        /// <summary>
        /// Created once in Initialize and cleared before each raycast, so the same list is reused
        /// for every drop.
        /// </summary>
        private List<RaycastResult> _results = null;
        
        private DragEvent3DWidget _dragEvent3DWidget;
        /// <summary>
        /// Scale captured in Initialize. The drag grow (x1.05), the match bounce (x1.15) and
        /// MoveBack are all computed from it.
        /// </summary>
        private Vector3 _oriScale;
        private Vector3 _oriAngel;
        /// <summary>
        /// The only line slot that counts as a match for this card. Set in Init, it also chooses
        /// the hint voices and the end point of the drag guide.
        /// </summary>
        private Transform _targetTransform;
        /// <summary>
        /// Parent captured in Initialize; MoveBack restores it after a miss so the card returns to
        /// its slot.
        /// </summary>
        private Transform _oriParent;
        /// <summary>
        /// Set when the card lands on its target. PlayTip and ShowGestureTip check it, so hint
        /// timers still pending do nothing afterwards. Only Init clears it.
        /// </summary>
        private bool _isMatch = false;
        private EffectPlayer _effectPlayer;
        /// <summary>
        /// Built in Init from the card's GameObject name; a card named X uses "X点亮特效".
        /// </summary>
        private string _effectName;
        /// <summary>
        /// Handles from the last InvokeNoOperateTip, kept so CancelNoOperateTip can stop them
        /// before new ones are made.
        /// </summary>
        private ITimeHandler _gestureTipInvoke;
        private List<ITimeHandler> _tipInvokes;
        
        protected CompareSizeCakeItemWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            
            _oriScale = transform.localScale;
            _oriParent = transform.parent;
            _results = new List<RaycastResult>();
        }

        public void Init(Transform tf,EffectPlayer effectPlayer)
        {
            _effectPlayer = effectPlayer;
            // Only begin and end drag handlers are passed; the handler in between is null.
            _dragEvent3DWidget = AddWidget<DragEvent3DWidget>(transform);
            _uiCamera = AppCore.UI.UICamera;
            _targetTransform = tf;
            _dragEvent3DWidget.SetDrag(_uiCamera, OnBeginDrag, null, OnEndDrag);
            // Drag starts disabled. Show turns it on once the card has moved into place, so a card
            // that has not been revealed cannot be dragged.
            SetCanDrag(false);
            _isMatch = false;
            _effectName = $"{transform.name}点亮特效";
        }

        private void SetCanDrag(bool enable)
        {
            _dragEvent3DWidget.dragEvent.enabled = enable;
        }

        private void OnBeginDrag(DragEvent3D dragEvent3D)
        {
            // Pending hints are stopped and the guide hidden before the card moves, then the
            // mediator is told a match attempt has begun.
            CancelNoOperateTip();
            AppCore.Facade.SendNotification("comparesizegamecmds_match_tip");
            // DOKill first so the grow tween does not fight a move or scale tween that is still
            // running.
            transform.DOKill();
            transform.DOScale(_oriScale*1.05f,0.2f).SetLink(transform.gameObject);
        }

        private void OnEndDrag(DragEvent3D dragEvent3D)
        {
            AppCore.Facade.SendNotification("comparesizegamecmds_stop_match_tip");
            // Drag is switched off before the drop is resolved. Only MoveBack switches it on
            // again, so a matched card stays locked.
            SetCanDrag(false);
            Transform t = RayTarget();
            if (t != null)
            {
                //匹配成功
                SetCardToLine(t);
            }
            else
            {
                MoveBack();
            }
        }
        
        private void SetCardToLine(Transform cardPos)
        {
            transform.DOKill();
            _isMatch = true;
            PlayPutAudioTip();
            
            // Reparenting under the target makes DOLocalMove(Vector3.zero) centre the card on it.
            transform.SetParent(cardPos);
            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOLocalMove(Vector3.zero, 0.1f));
            // Bounce: the card grows to 1.15 times its original scale, then settles at (1,1,1) in
            // the target's local space.
            seq.Append(transform.DOScale(_oriScale*1.15f, 0.2f));
            seq.Append(transform.DOScale(Vector3.one, 0.2f));
            // ShowNextCard runs only after all three tweens finish, so the next card appears after
            // the bounce.
            seq.AppendCallback(ShowNextCard);
            // Linked to the target GameObject, which now owns the card, so the sequence dies with
            // that object.
            seq.SetLink(cardPos.gameObject);
        }

        private void ShowNextCard()
        {
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgty01002.ogg");
            _effectPlayer.Play(_effectName);
            
            // Passes 0.8 as the delay for hiding the lighting effect, tied to RefSObject.
            ChineseCharacterUtility.Invoke(RefSObject,()=>{
                _effectPlayer.Hide(_effectName);
            },0.8f);
            
            // The mediator counts this notice in AddPutNum, either revealing the next card or
            // finishing the game.
            AppCore.Facade.SendNotification("comparesizegamecmds_match_card");
        }

        private Transform RayTarget()
        {
            // The card's centre, not the pointer, is projected to screen space, so the hit test
            // uses where the card ended up.
            Vector3 pos = _uiCamera.WorldToScreenPoint(transform.position);
            var pointerEventData = new PointerEventData(EventSystem.current);
            try
            {
                pointerEventData.position = new Vector2(pos.x, pos.y);
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
            // If there is no current EventSystem the list stays empty, the method returns null,
            // and the card is sent back.
            _results.Clear();
            if (EventSystem.current)
            {
                EventSystem.current.RaycastAll(pointerEventData, _results);
            }

            for (int i = 0; i < _results.Count; i++)
            {
                var result = _results[i];
                // A hit counts if any result is the target itself or an object named target name +
                // "蛋糕"; for a target named A, an object named "A蛋糕" also matches. Every other line
                // is ignored, so a drop on the wrong line is a miss.
                if (result.gameObject.Equals(_targetTransform.gameObject) || result.gameObject.name.Equals(_targetTransform.name + "蛋糕"))
                {
                    return _targetTransform;
                }
            }
            return null;
        }

        private void MoveBack()
        {
            //播放错误音效
            PlayWrongTip();
            Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01005.ogg");
            transform.DOKill();
            // Under the original parent, local zero is the card's resting spot.
            transform.SetParent(_oriParent);
            transform.DOScale(_oriScale, 0.15f).SetLink(gameObject);
            
            // Dragging and hints resume only after the return tween finishes, using the default
            // delays of 5 and 5.
            transform.DOLocalMove(Vector3.zero, 0.15f).OnComplete(() =>
            { 
                SetCanDrag(true);
                InvokeNoOperateTip();
                
            }).SetLink(gameObject);
        }

        public void Show()
        {
            // The callback checks for null and IsDisposed because the widget may have been
            // released while the tween ran.
            transform.DOLocalMove(Vector3.zero, 0.2f).OnComplete(() =>
            {
                if (null == gameObject || IsDisposed)
                {
                    return;
                }
                SetCanDrag(true);
                // A card named "最小" gets its gesture hint at once, while other cards wait 5. Both
                // start the voice hint at 0.
                if (gameObject.name.Equals("最小"))
                {
                    InvokeNoOperateTip(0,0);
                }
                else
                {
                    InvokeNoOperateTip(5,0);
                }
            }).SetLink(gameObject);
        }
        
        private void PlayWrongTip()
        {
            // Random.Range with int arguments excludes the upper bound, so it yields 0 or 1 and
            // each voice is picked about half the time.
            string voice = UnityEngine.Random.Range(0, 2)==0 ?"p_001.seg/audio/voice/vhzjq05079.ogg": 
                "p_001.seg/audio/voice/vhzjq05080.ogg";
            Audio.Voice.Play(voice);
        }
        
        private void PlayPutAudioTip()
        {
            // Chosen by the target's name. "最大" is checked before "最小", and any other name plays
            // the third voice.
            if (_targetTransform.name.Contains("最大"))
            {
                Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05078.ogg");
            }
            else if (_targetTransform.name.Contains("最小"))
            {
                Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05076.ogg");
            }
            else
            {
                Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05077.ogg");
            }
        }
        
        //设置 gestureStartTime时间掉出道具手势提示
        private void InvokeNoOperateTip(float gestureStartTime=5,float audioStartTime=5)
        {
            // Old timers are cancelled first, so repeated calls never stack two sets of hints.
            CancelNoOperateTip();
            _gestureTipInvoke = ChineseCharacterUtility.Invoke(RefSObject, ShowGestureTip, gestureStartTime);
            // PlayTip goes to InvokeRepeating with audioStartTime first and 7 and 0 after it. The
            // returned list is what CancelInvokeRepeating stops.
            _tipInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTip, audioStartTime, 7, 0);
        }

        private void CancelNoOperateTip()
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_tipInvokes);
            ChineseCharacterUtility.CancelInvoke(_gestureTipInvoke);
            // Also hides any drag guide that ShowGestureTip has shown.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        private void PlayTip()
        {
            if (_isMatch)
            {
                return;
            }
            
            // Same name order as PlayPutAudioTip: "最大", then "最小", then any other name.
            if (_targetTransform.name.Contains("最大"))
            {
                Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05081.ogg");
            }
            else if (_targetTransform.name.Contains("最小"))
            {
                Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05082.ogg");
            }
            else
            {
                Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05083.ogg");
            }
        }
        
        private void ShowGestureTip()
        {
            if (_isMatch)
            {
                return;
            }
            Vector3 startPosition = transform.position;
            Vector3 endPosition = _targetTransform.position;
            // Payload order is start, end, true, then distance / 350; positions 700 units apart
            // give 2. Vector2.Distance ignores z because the Vector3 positions convert to Vector2.
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", new object[]
            {
                startPosition,
                endPosition,
                true,
                Vector2.Distance(startPosition,endPosition)/350
            });
        }
    }
}
