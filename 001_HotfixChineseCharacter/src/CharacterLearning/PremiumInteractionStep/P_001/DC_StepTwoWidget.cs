/*
 * Runs a three-round drag step: two hands rise, each holding a decoration, a character speaks a
 * prompt, and the player must drag the matching one onto a cake. Init caches the hands and their
 * decorations, and ShowDecorations starts round 0 through AddDragDecoration, whose rise tween
 * calls FirstTalk to attach drag handlers and play the prompt; StartGuide then repeats the prompt
 * until the player acts. Both drag callbacks go to shared handlers that use _decorationCount to
 * judge the pick: the big item is right in rounds 0 and 2, the small one in round 1. A right drop
 * stops the guide, hands the item to the cake, waits for the voice and advances the count; after
 * round 2 the finished cake is shown and the finish callback fires two seconds later. _isCanClick
 * gates both handlers so only one drop is processed at a time.
 */
using System;
using System.Linq;
using Object = UnityEngine.Object;
using Transform = UnityEngine.Transform;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Rect = UnityEngine.Rect;
using App.Main.Effects;
using Babybus.Evo.Gestures;
using DG.Tweening;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class DC_StepTwoWidget : BaseWidget
    {
        /// <summary>
        /// 左手
        /// </summary>
        private Transform _leftHandTf;

        /// <summary>
        /// 右手
        /// </summary>
        private Transform _rightHandTf;

        /// <summary>
        /// 大的奶油枪点
        /// </summary>
        private Transform _bigCreamGunPoint;

        /// <summary>
        /// 小的奶油枪点
        /// </summary>
        private Transform _smallCreamGunPoint;
        
        /// <summary>
        /// 蛋糕
        /// </summary>
        private DC_CakeWidget _cakeWidget;

        /// <summary>
        /// 弟弟
        /// </summary>
        private DC_DiDaWidget _diDaWidget;

        /// <summary>
        /// 是否可点击
        /// </summary>
        private bool _isCanClick;

        /// <summary>
        /// 装饰数量
        /// </summary>
        private int _decorationCount;

        /// <summary>
        /// 大装饰物体Tf
        /// </summary>
        private Transform[] _bigDecorationTfs;

        /// <summary>
        /// 小装饰物体Tf
        /// </summary>
        private Transform[] _smallDecorationTfs;

        /// <summary>
        /// 步骤完成回调
        /// </summary>
        private Action _finishCallback;

        /// <summary>
        /// 引导补间
        /// </summary>
        private Tween _guideTween;
        
        /// <summary>
        /// 抖动补间
        /// </summary>
        private Tween _shakeTween;

        /// <summary>
        /// 引导等待时间
        /// </summary>
        private float _guideWaitTime = 0;

        /// <summary>
        /// Optional effect player; AddDragDecoration calls it through a null check, so the finale
        /// still runs without one.
        /// </summary>
        private EffectPlayer _effectPlayer;

        /// <summary>
        /// 当前的大拖拽事件
        /// </summary>
        private DragEvent3D _currentBigDragEvent;

        /// <summary>
        /// 当前的小拖拽事件
        /// </summary>
        private DragEvent3D _currentSmallDragEvent;
        /// <summary>
        /// Only forwards the transform to BaseWidget; Init must run before ShowDecorations because
        /// every other method reads the fields it sets.
        /// </summary>
        protected DC_StepTwoWidget(Transform transform) : base(transform)
        {
        
        }

        public void Init(EffectPlayer effectPlayer, DC_DiDaWidget diDaWidget, DC_CakeWidget cakeWidget, Action finishCallback)
        {
            // Hands are found by child name; if one is missing, the field is null and the GetChild
            // calls below throw.
            _leftHandTf = transform.Find("左手");
            _rightHandTf = transform.Find("右手");
            // Three rounds; child i+1 of each hand is round i's item, so child 0 is skipped and
            // each hand needs at least four children. The left hand supplies the small items and
            // the right hand the big ones.
            int lenth = 3;
            _smallDecorationTfs = new Transform[lenth];
            _bigDecorationTfs = new Transform[lenth];
            for (int i = 0; i < lenth; i++)
            {
                _smallDecorationTfs[i] = _leftHandTf.GetChild(i + 1);
                _bigDecorationTfs[i] = _rightHandTf.GetChild(i + 1);
            }
            _cakeWidget = cakeWidget;
            _finishCallback = finishCallback;
            _effectPlayer = effectPlayer;
            _diDaWidget = diDaWidget;
        }

        /// <summary>
        /// 显示装饰物
        /// </summary>
        public void ShowDecorations()
        {
            // Activates the widget before the first round so the hand tweens are visible.
            gameObject.SetActive(true);
            AddDragDecoration();
        }
        
        /// <summary>
        /// 添加可拖拽装饰物
        /// </summary>
        private void AddDragDecoration()
        {
            // _decorationCount is the round index 0..2; once it reaches 3 the finale branch runs
            // instead.
            if (_decorationCount < _bigDecorationTfs.Length )
            {
                _bigDecorationTfs[_decorationCount].gameObject.SetActive(true);
                _smallDecorationTfs[_decorationCount].gameObject.SetActive(true);
                Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05099.ogg");
                _leftHandTf.gameObject.SetActive(true);
                _rightHandTf.gameObject.SetActive(true);
                // Both hands rise to local Y 238 over 0.5 s; only the right-hand tween's
                // completion calls FirstTalk, so drag setup happens once per round.
                _leftHandTf.DOLocalMoveY(238, 0.5f).SetEase(Ease.OutBack).SetLink(_leftHandTf.gameObject);
                _rightHandTf.DOLocalMoveY(238, 0.5f).SetEase(Ease.OutBack).SetLink(_rightHandTf.gameObject).OnComplete(FirstTalk);
            }
            else
            {
                // Finale: the sound, effect, happy animation and finished cake start together, and
                // a 2 s sequence linked to this widget then invokes the finish callback.
                Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05106.ogg");
                _effectPlayer?.Play("展示特效");
                _diDaWidget.PlayHappy();
                _cakeWidget.ShowFinalCake();
                DOTween.Sequence().AppendInterval(2).AppendCallback(() =>
                {
                    _finishCallback?.Invoke();
                }).SetLink(gameObject);
            }
        }

        /// <summary>
        /// 第一次对话
        /// </summary>
        private void FirstTalk()
        {
            // A new DragEvent3DWidget is added to this round's pair; both start disabled so
            // nothing can be dragged while the prompt plays.
            var bigDragWidget = AddWidget<DragEvent3DWidget>(_bigDecorationTfs[_decorationCount]);
            var smallDragWidget = AddWidget<DragEvent3DWidget>(_smallDecorationTfs[_decorationCount]);
            bigDragWidget.SetDrag(AppCore.UI.UICamera, OnBeginDrag, null, OnDragEnd);
            smallDragWidget.SetDrag(AppCore.UI.UICamera, OnBeginSmallDrag, null, OnDragSmallEnd);
            smallDragWidget.dragEvent.enabled = false;
            bigDragWidget.dragEvent.enabled = false;
            // Kept so that a correct drop can also disable the partner item's drag.
            _currentBigDragEvent = bigDragWidget.dragEvent;
            _currentSmallDragEvent = smallDragWidget.dragEvent;
            // 引导播放语音
            string lateKey = null;
            float guideWaitAime = 0;
            // Per-round second voice line and its wait: round 0 waits 1.095 s, round 1 waits 1.23
            // s, and round 2 (default) waits 0.855 s. StartGuide repeats the same table.
            switch (_decorationCount)
            {
                case 0:
                    lateKey = "p_001.seg/audio/voice/vhzjq05012.ogg";
                    guideWaitAime = 1.095f;
                    break;
                case 1:
                    lateKey = "p_001.seg/audio/voice/vhzjq05011.ogg";
                    guideWaitAime = 1.23f;
                    break;
                default:
                    lateKey = "p_001.seg/audio/voice/vhzjq05013.ogg";
                    guideWaitAime = 0.855f;
                    break;
            }
            _diDaWidget?.PlayTalk();
            Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05010.ogg");
            // Timeline for round 0: the shared prompt plays at 0 s, the round line and shake at
            // 1.1 s, and at 2.195 s the guide loop starts and dragging opens. The shake happens
            // here only in round 0.
            DOTween.Sequence()
                .AppendInterval(1.1f)
                .AppendCallback(() =>
                {
                    Audio.Voice.Play(lateKey);
                    if (_decorationCount == 0)
                    {
                        //播放摇摇铃的声音
                        //播放摇摇铃动画
                        ShakeItem();
                    }
                })
                .AppendInterval(guideWaitAime)
                .OnComplete(() =>
                {
                    //开启引导动画
                    StartGuide();
                    //弟弟回到Idle动画
                    _diDaWidget.SetIdle();
                    //可触摸
                    smallDragWidget.dragEvent.enabled = true;
                    // _isCanClick becomes true only here and in the wrong-drop branch, so drags
                    // before the prompt ends are ignored.
                    bigDragWidget.dragEvent.enabled = true;
                    _isCanClick = true;
                })
                .SetLink(_leftHandTf.gameObject);
        }

        /// <summary>
        /// 开始引导
        /// </summary>
        private void StartGuide()
        {
            // Same per-round table as FirstTalk; lateKey and guideWaitAime are captured by the
            // looping callbacks.
            string lateKey = null;
            float guideWaitAime = 0;
            switch (_decorationCount)
            {
                case 0:
                    lateKey = "p_001.seg/audio/voice/vhzjq05012.ogg";
                    guideWaitAime = 1.095f;
                    break;
                case 1:
                    lateKey = "p_001.seg/audio/voice/vhzjq05011.ogg";
                    guideWaitAime = 1.23f;
                    break;
                default:
                    lateKey = "p_001.seg/audio/voice/vhzjq05013.ogg";
                    guideWaitAime = 0.855f;
                    break;
            }
            // Endless loop: a 5 s pause, the prompt, 1.1 s, the round line plus a shake, then the
            // round wait and the idle animation. In round 1 one cycle lasts 5 + 1.1 + 1.23 = 7.33
            // s. It is stored in _guideTween so StopGuide can kill it.
            _guideTween = DOTween.Sequence()
                .AppendInterval(5)
                .AppendCallback(() =>
                {
                    _diDaWidget.PlayTalk();
                    Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05010.ogg");
                })
                .AppendInterval(1.1f)
                .AppendCallback(() =>
                {
                    Audio.Voice.Play(lateKey);
                    ShakeItem();
                })
                .AppendInterval(guideWaitAime)
                .AppendCallback(_diDaWidget.SetIdle)
                .SetLoops(-1)
                .SetLink(gameObject);
        }

        /// <summary>
        /// 抖动物体
        /// </summary>
        private void ShakeItem()
        {
            // Rattles both hands together with the same offsets.
            var tempTf = _rightHandTf;
            var tempTf2 = _leftHandTf;
            Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05104.ogg");
            // Six 0.05 s steps move X and Y relatively by -10, +20, -10, -10, +20, -10, 0.3 s in
            // all; the offsets sum to zero, so the hands end where they began when the sequence
            // runs to the end.
            _shakeTween = DOTween.Sequence()
                .Append(tempTf.DOLocalMoveX(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveX(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf.DOLocalMoveY(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveY(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Append(tempTf.DOLocalMoveX(20, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveX(20, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf.DOLocalMoveY(20, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveY(20, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Append(tempTf.DOLocalMoveX(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveX(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf.DOLocalMoveY(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveY(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Append(tempTf.DOLocalMoveX(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveX(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf.DOLocalMoveY(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveY(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Append(tempTf.DOLocalMoveX(20, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveX(20, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf.DOLocalMoveY(20, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveY(20, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Append(tempTf.DOLocalMoveX(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveX(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf.DOLocalMoveY(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .Join(tempTf2.DOLocalMoveY(-10, 0.05f).SetRelative().SetLink(tempTf.gameObject))
                .SetLink(tempTf.gameObject)
                .SetLink(tempTf2.gameObject);
        }

        /// <summary>
        /// 停止引导
        /// </summary>
        private void StopGuide()
        {
            // Kills the loop and the shake; DOKill on each hand also removes any rise or sink
            // tween targeting that transform, and the four voice lines the prompts may have
            // started are stopped.
            _guideTween?.Kill();
            _shakeTween?.Kill();
            _diDaWidget.SetIdle();
            _leftHandTf.DOKill();
            _rightHandTf.DOKill();
            // GetInfo can give null here, so each stop goes through a null-conditional call.
            IAudioPlaybackInfo tempAudioPlaybackInfo = Audio.Voice.GetInfo("p_001.seg/audio/voice/vhzjq05010.ogg");
            tempAudioPlaybackInfo?.Stop(false, true);
            tempAudioPlaybackInfo = Audio.Voice.GetInfo("p_001.seg/audio/voice/vhzjq05011.ogg");
            tempAudioPlaybackInfo?.Stop(false, true);
            tempAudioPlaybackInfo = Audio.Voice.GetInfo("p_001.seg/audio/voice/vhzjq05012.ogg");
            tempAudioPlaybackInfo?.Stop(false, true);
            tempAudioPlaybackInfo = Audio.Voice.GetInfo("p_001.seg/audio/voice/vhzjq05013.ogg");
            tempAudioPlaybackInfo?.Stop(false, true);
        }
        
        /// <summary>
        /// 开始拖拽
        /// </summary>
        private void OnBeginDrag(DragEvent3D dragEvent3D)
        {
            // Big, right-hand item; each wrapper only passes isBig, so one handler serves both
            // items.
            OnBeginDragDecorations(dragEvent3D, true);
        }
        
        /// <summary>
        /// 开始拖拽
        /// </summary>
        private void OnBeginSmallDrag(DragEvent3D dragEvent3D)
        {
            OnBeginDragDecorations(dragEvent3D, false);
        }
        
        /// <summary>
        /// 拖拽结束
        /// </summary>
        private void OnDragEnd(DragEvent3D dragEvent3D)
        {
            OnDragEndDecorations(dragEvent3D, true);
        }
        
        /// <summary>
        /// 拖拽结束
        /// </summary>
        private void OnDragSmallEnd(DragEvent3D dragEvent3D)
        {
            OnDragEndDecorations(dragEvent3D, false);
            
        }
        
        /// <summary>
        /// 开始拖拽
        /// </summary>
        private void OnBeginDragDecorations(DragEvent3D dragEvent3D, bool isBig)
        {
            // Drags before the prompt finishes, or while a drop is being processed, do nothing.
            if (!_isCanClick)
            {
                return;
            }
            // Any touch on an item stops the repeating prompt.
            StopGuide();
            Transform tf = dragEvent3D.transform;
            // Hides the holding hand, then moves the item up to the hand's parent so it stays
            // visible and no longer follows the hand; child 0 is recentred on the item.
            tf.parent.gameObject.SetActive(false);
            tf.GetChild(0).localPosition = Vector3.zero;
            tf.SetParent(tf.parent.parent);
            // isDrag is true when the big item is the answer (rounds 0 and 2) and false in round
            // 1, so isBig == isDrag means the right item was picked.
            bool isDrag = true;
            if (_decorationCount == 1)
            {
                isDrag = false;
            }
            if (isBig == isDrag)
            {
                // Right pick: both hands sink to local Y -500, out of view.
                _leftHandTf.DOLocalMoveY(-500, 0.5f).SetEase(Ease.InBack).SetLink(_leftHandTf.gameObject);
                _rightHandTf.DOLocalMoveY(-500, 0.5f).SetEase(Ease.InBack).SetLink(_rightHandTf.gameObject);
            }
        }
        
        /// <summary>
        /// 拖拽结束
        /// </summary>
        private void OnDragEndDecorations(DragEvent3D dragEvent3D, bool isBig)
        {
            if (!_isCanClick)
            {
                return;
            }

            // Cleared at once so a drop on the partner item is ignored while this one is handled.
            _isCanClick = false;
            bool isDrag = true;
            if (_decorationCount == 1)
            {
                isDrag = false;
            }
            // This item's drag is disabled in both branches, so after a wrong drop the item cannot
            // be dragged again this round.
            dragEvent3D.enabled = false;
            Transform tf = dragEvent3D.transform;
            if (isBig == isDrag)
            {
                StopGuide();
                if (_currentBigDragEvent != null)
                {
                    _currentBigDragEvent.enabled = false;
                }
                if (_currentSmallDragEvent != null)
                {
                    _currentSmallDragEvent.enabled = false;
                }
                // The wait equals the played clip's Length, so the next round starts only after
                // the feedback line ends.
                float waitAimTime = 0;
                switch (_decorationCount)
                {
                    case 0:
                        waitAimTime = Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05012.ogg").Length;
                        break;
                    case 1:
                        waitAimTime = Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05011.ogg").Length;
                        break;
                    default:
                        waitAimTime = Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05013.ogg").Length;
                        break;
                }
                // Captured before the count changes, so the delayed callback hides this round's
                // items and not the next round's.
                Transform bigTf = _bigDecorationTfs[_decorationCount];
                Transform smallTf = _smallDecorationTfs[_decorationCount];
                _leftHandTf.gameObject.SetActive(false);
                _rightHandTf.gameObject.SetActive(false);
                // The cake widget receives the dropped transform and the round index.
                _cakeWidget.ShowDecorations(tf, _decorationCount);
                DOTween.Sequence()
                    .AppendInterval(waitAimTime)
                    .OnComplete(() =>
                    {
                        smallTf.gameObject.SetActive(false);
                        bigTf.gameObject.SetActive(false);
                        // Incrementing and then calling AddDragDecoration starts the next round,
                        // or the finale after round 2.
                        _decorationCount++;
                        AddDragDecoration();
                    })
                    .SetLink(bigTf.gameObject)
                    .SetLink(smallTf.gameObject);
            }
            else
            {
                // Wrong pick: an error sound, then a hint voice chosen by isDrag, one line for
                // rounds 0 and 2 and another for round 1.
                Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgty01045.ogg");
                
                Audio.Voice.Play(isDrag?"p_001.seg/audio/voice/vhzjq05014.ogg":"p_001.seg/audio/voice/vhzjq05015.ogg");
                var tempTf = tf;
                // The wrong item drops to local Y -1000 over 0.5 s, out of view.
                tempTf.DOLocalMoveY(-1000, 0.5f).SetEase(Ease.InBack).SetLink(tempTf.gameObject);
                // Re-enables input so the remaining item can still be dragged, and restarts the
                // guide loop from its 5 s pause.
                _isCanClick = true;
                StopGuide();
                StartGuide();
            }
        }
    }
}
