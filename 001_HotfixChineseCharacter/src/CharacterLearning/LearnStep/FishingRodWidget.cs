/*
 * Runs the fishing rod that the player drags onto a fish on the turntable. Initialize finds the
 * rod's card and text, sets up 3D dragging with screen-dependent limits, and starts with the card
 * hidden and dragging off. ShowCard enables dragging and starts a repeating hint. A drag turns on
 * matching. The first trigger contact with one of the fish items from Init stops the hint and
 * sends a notification that pauses rotation. It then plays the catch sequence, and the angling
 * machine later calls DoHooK and MoveBack. _isCanMatch is shared by the drag handlers and the
 * trigger handler so that only one match happens per drag.
 */
using System.Runtime.CompilerServices;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.R;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep;
using UnityEngine;
using UnityEngine.EventSystems;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class FishingRodWidget : BaseWidget
    {
        protected FishingRodWidget(Transform transform) : base(transform)
        {
        }

        private Animator _fishingRodAnimator;

        private Babybus.Evo.Gestures.DragEvent3D _dragEvent3D;

        /// <summary>
        /// World position recorded by SetOriPos; MoveBack tweens the rod back to it, so SetOriPos
        /// must run first.
        /// </summary>
        private Vector3 _fishingRodOriPos;
        private Transform _fishingRodCard;

        private TMPro.TextMeshPro _fishingRodText;

        /// <summary>
        /// Array owned by the angling machine and passed in through Init; GetItem searches it to
        /// tell whether a touched collider is a fish.
        /// </summary>
        private FishItemWidget[] _fishItemWidgets;
        private string _word;

        protected override void Initialize()
        {
            _fishingRodAnimator = transform.GetComponent<Animator>();
            _fishingRodCard = BaseView.FindObject("鱼竿_1/鱼竿_2/鱼竿_3/鱼竿_4/Bone001/Bone002/Bone003/Bone004/Bone005/Bone006/汉字主版本-学-钓鱼机-字板", transform).transform;
            // The handler is registered for trigger-stay, so it is called again on every frame
            // while the card overlaps a collider; the _isCanMatch guard in OnTriggerEnter turns
            // that into a single match per drag.
            _fishingRodCard.gameObject.HandleOnTriggerStayEvent(OnTriggerEnter);
            _fishingRodText = _fishingRodCard.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>();


            var l = AppCore.Facade.GetProxy<LearnStepProxy>();
            var drag = transform.OnDrag3D(l.camera, OnBeginDrag, OnDrag, OnEndDrag);
            var screenAdaptiveProxy = AppCore.Facade.GetProxy<ScreenAdaptiveProxy>();
            // Drag limits grow with the adaptive screen offsets, for example LeftRightOffset 100
            // gives left 320+50=370 and right 100+50=150, and UpDownOffset 90 gives top 305+30=335
            // and down 105+30=135.
            var leftOffset = 320 + (int)(screenAdaptiveProxy.LeftRightOffset / 2f);
            var rightOffset = 100 + (int)(screenAdaptiveProxy.LeftRightOffset / 2f);
            var topOffset = (305 + (int)(screenAdaptiveProxy.UpDownOffset / 3f));
            var downOffset = (105 + (int)(screenAdaptiveProxy.UpDownOffset / 3f));
            drag.SetPositionLimit(leftOffset, rightOffset, topOffset, downOffset, Babybus.Evo.ScreenAdapter.ScreenAdapterType.Center);
            _dragEvent3D = transform.GetComponent<Babybus.Evo.Gestures.DragEvent3D>();
            // Must come after _dragEvent3D is assigned, because SetDragEnable reads it.
            HideCard();
            // The returned load is not awaited here.
            l.LoadAllAudioClip(R.CharacterLearning.CharacterLearning.LearnStep.learnstepanglingmachine_seg.audio.voice.all);

        }

        /// <summary>
        /// Must be called after Initialize, since it writes to _fishingRodText.
        /// </summary>
        public void Init(string word, FishItemWidget[] fishItemWidgets)
        {
            _word = word;
            _fishItemWidgets = fishItemWidgets;
            _fishingRodText.text = _word;
        }

        public void SetOriPos()
        {
            _fishingRodOriPos = transform.position;
        }

        /// <summary>
        /// The card grows from scale 0 to 1 over 0.25s, and dragging is enabled only when that
        /// growth finishes, so the rod cannot be grabbed while the card is still appearing.
        /// </summary>
        public void ShowCard()
        {
            StartGuide();
            _fishingRodCard.DOScale(Vector3.one, 0.25f).OnComplete(() =>
            {
                SetDragEnable(true);
            }).SetLink(_fishingRodCard.gameObject);
        }

        public void HideCard()
        {
            _fishingRodCard.localScale = Vector3.zero;
            SetDragEnable(false);
        }

        /// <summary>
        /// Only writes the component's enabled flag when it actually changes.
        /// </summary>
        private void SetDragEnable(bool enable)
        {
            if (_dragEvent3D.enabled == enable)
            {
                return;
            }

            _dragEvent3D.enabled = enable;
        }

        /// <summary>
        /// Ignores contacts unless a drag has begun and not yet matched or ended, and ignores
        /// colliders that are not one of the fish items.
        /// </summary>
        private void OnTriggerEnter(object obj)
        {
            if (!_isCanMatch)
            {
                return;
            }

            var c = (Collider)obj;
            var item = GetItem(c.gameObject);

            if (item != null)
            {
                StopGuide();
                // Matching and dragging are turned off at once, so the repeated stay callbacks and
                // further drags cannot start a second catch.
                _isCanMatch = false;
                SetDragEnable(false);
                // The payload is the caught item plus true, which the block forwards to
                // AnglingMachineWidget as the current fish and a pause of rotation.
                AppCore.Facade.SendNotification("learnstepanglingmachinecmds_rot_switch", new object[] { item, true });
                var time = 0.15f;
                transform.localScale = Vector3.one * 1.3f;
                _fishingRodCard.DOScale(Vector3.one * 0.77f, time).SetLink(_fishingRodCard.gameObject);
                var pos = item.GetTargetCardPos();
                item.DoMoveFullPos(time);
                // Timeline: the rod moves to the item's card position in 0.15s, then the rod card
                // hides and the item shows its full card, 1s later the display panel opens with
                // the word, term and sentence, and 0.5s later the full card hides, the item is
                // parented under the rod card and the rod moves to the centre.
                DOTween.Sequence()
                    .Append(transform.DOMove(pos, time).SetLink(gameObject))
                    .AppendCallback(() =>
                    {
                        HideCard();
                        item.ShowFullCard();
                    })
                    .AppendInterval(1f)
                    .AppendCallback(() =>
                    {
                        AppCore.Facade.SendNotification("learnstepdisplaycmds_show_display_panel", new object[] { _word, item.GetTerm(), item.GetSentence() });
                    })
                    .AppendInterval(0.5f)
                    .AppendCallback(() =>
                    {
                        item.HideFullCard();
                        item.SetCatchPos(_fishingRodCard.transform.parent);
                        MoveCenter();
                    })
                    .SetLink(item.gameObject)
                    .SetLink(gameObject);
            }
        }

        /// <summary>
        /// Target local position is (-1.4, -0.5, 6), reached in 0.5s.
        /// </summary>
        private void MoveCenter()
        {
            transform.DOLocalMove(new Vector3(-1.4f, -0.5f, 6), 0.5f).SetLink(gameObject);
        }

        public void MoveBack()
        {
            transform.DOMove(_fishingRodOriPos, 0.5f).SetLink(gameObject);
        }

        /// <summary>
        /// Linear search by GameObject identity; returns null when the collider belongs to
        /// something that is not a fish.
        /// </summary>
        private FishItemWidget GetItem(GameObject obj)
        {
            for (var i = 0; i < _fishItemWidgets.Length; i++)
            {
                var fishItemWidget = _fishItemWidgets[i];
                if (fishItemWidget.gameObject == obj)
                {
                    return fishItemWidget;
                }
            }

            return null;
        }

        /// <summary>
        /// Kills any running tween on the rod, including the hint shake, so the drag is not fought
        /// by an animation.
        /// </summary>
        private void OnBeginDrag(Babybus.Evo.Gestures.DragEvent3D eventData)
        {
            transform.DOKill();
            StopGuide();
            _isCanMatch = true;
            transform.localScale = Vector3.one * 1.5f;
        }

        private void OnDrag(Babybus.Evo.Gestures.DragEvent3D eventData)
        {
        }

        /// <summary>
        /// Only a drag that ended without a match gets here with _isCanMatch still true; it
        /// restores the 1.3 scale and restarts the hint.
        /// </summary>
        private void OnEndDrag(Babybus.Evo.Gestures.DragEvent3D eventData)
        {
            if (!_isCanMatch)
            {
                return;
            }

            transform.localScale = Vector3.one * 1.3f;
            _isCanMatch = false;
            StartGuide();
        }

        public void DoHooK()
        {
            Audio.Sound.Play("learnstepanglingmachine.seg/audio/sound/sfxxzxue029.ogg", false);
            // Fires the "HooK" trigger on the rod's Animator.
            _fishingRodAnimator.SetTrigger("HooK");
        }

        protected override void OnDispose()
        {
            // Removes the same handler that Initialize registered.
            _fishingRodCard.gameObject.UnHandleOnTriggerStayEvent(OnTriggerEnter);
        }

        #region 新手引导

        /// <summary>
        /// Restarts the hint loop: every 5s, with no end, PlayGuideVoice runs until StopGuide or
        /// the link to the rod's GameObject kills it.
        /// </summary>
        public void StartGuide()
        {
            StopGuide();
            _guideTween = DOTween.Sequence().AppendInterval(5).AppendCallback(PlayGuideVoice).SetLoops(-1)
                .SetLink(gameObject);
        }

        /// <summary>
        /// Also stops the hint voice if it is playing, so a drag started mid-hint silences it.
        /// </summary>
        public void StopGuide()
        {
            if (_guideTween != null)
            {
                _guideTween.Kill();
            }

            var info = Audio.Voice.GetInfo("learnstepanglingmachine.seg/audio/voice/vxzty1602.ogg");
            if (info != null)
            {
                info.Stop(false, true);
            }
        }

        public void PlayGuideVoice()
        {
            transform.DOKill();
            // The shake is 0.3s on the Z axis, repeated 3 times; it first kills the rod's other
            // tweens.
            transform.DOShakeRotation(0.3f, new Vector3(0, 0, 10), 10, 45, true)
                .SetLoops(3)
                .SetEase(Ease.Linear)
                .SetLink(gameObject);
            Audio.Voice.Play("learnstepanglingmachine.seg/audio/voice/vxzty1602.ogg", false);
        }

        private float _time;

        private float _moveX;

        private Tween _moveCheckTween;

        private bool _isRight;

        private bool _isCanMatch;

        private Tween _guideTween;

        #endregion
    }
}
