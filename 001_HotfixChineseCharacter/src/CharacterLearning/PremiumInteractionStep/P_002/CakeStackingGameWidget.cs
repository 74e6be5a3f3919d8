/*
 * Runs a six-round stacking game in which, each round, one child of Cake moves and a tap drops it.
 * StartTimelineOrInteraction leads to GetCakeItemReady, which readies _cakeItems[_finishCount] and
 * that round's shadow. DownScreen tests the tap, and the item's FallDown ends either in
 * PlaceSuccess, which advances _finishCount and then readies the next item or FinishGame, or in
 * PlaceFail, which respawns the same item. A guide layer runs alongside: FindGuide pauses the item
 * at a guide x and repeats a tip voice, StopGuide tears that down, and either an idle timer or two
 * misses turn the guide back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Babybus.Evo.InformationSave;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public partial class CakeStackingGameWidget : InteractionPremiumBaseWidget
    {
        /// <summary>
        /// Number of rounds. _finishCount indexes _cakeItems, the Shadows children and
        /// _guideOffsetY, so each of them needs at least this many entries.
        /// </summary>
        private int _totalCount = 6;

        private int _finishCount;
        private List<CakeItemWidget> _cakeItems;
        private CakeItemWidget _currentItem;
        /// <summary>
        /// Misses on the current item. It is reset when a new item is readied and on success, and a
        /// second miss forces the guide.
        /// </summary>
        private int _failCount = 0;
        private TextMeshPro _wordTmp;

        /// <summary>
        /// Runs FindGuide, while _waitToStartGuideCor runs the 10.8 s idle timer. StopGuide removes
        /// both.
        /// </summary>
        private CoroutineID _waitToGuideCor;
        private CoroutineID _waitToStartGuideCor;

        private List<ITimeHandler> _audioTipITHandler = new();
        /// <summary>
        /// While true, DownScreen ignores taps. It is set after two misses and cleared once
        /// FindGuide has paused the item at the guide point.
        /// </summary>
        private bool _isForceGuide = false;
        private string _tipVoice;
        public bool isNeedGuide = true;
        public const string AB = "p_002_game.seg/prefab/cakestackinggame.prefab";

        /// <summary>
        /// True only while an item is moving and a tap can be handled. DownScreen clears it at
        /// once, so further taps are ignored until the next item or the respawned item starts
        /// moving.
        /// </summary>
        private bool _isReady;
        /// <summary>
        /// Local x at which FindGuide stops the item. It stays 0 for rounds 0–2 and is taken from
        /// _strawberryGuide from round 3 on.
        /// </summary>
        private float _guideNum = 0;
        private List<float> _guideOffsetY;
        private List<float> _strawberryGuide;
        /// <summary>
        /// Successful taps across all rounds, used by DownScreen to pick the voice clip.
        /// </summary>
        private int _successTimes;
        private float _startGuideTime = 1.2f;
        /// <summary>
        /// X values of strawberries already placed, handed to FindValidPositionOnSemiCircle for
        /// each new strawberry.
        /// </summary>
        private List<float> _placedStrawberryXPositions = new List<float>();
        public bool isStrawberryGuide;
        /// <summary>
        /// Cycles 1, 2, 3 and then wraps to 0, choosing which entry of _characters is flashed.
        /// </summary>
        private int _showCharacter = 0;
        private List<string> _characters;
        private bool _isChangeText;
        /// <summary>
        /// Free flags for the three _strawberryGuide slots, matched by index. SetGuideList clears
        /// one flag for each placed strawberry.
        /// </summary>
        private List<bool> _guideList;

        /// <summary>
        /// 初始布局
        /// </summary>
        protected override void Init()
        {
            base.Init();
            InitializationNode();
        }

        private void InitializationNode()
        {
            // Every shadow starts hidden. Its fourth child's mesh colour is set to white with
            // alpha 100/255 through a property block, so the shared material itself is not
            // modified.
            for (int i = 0; i < Shadows.childCount; i++)
            {
                Shadows.GetChild(i).gameObject.SetActive(false);
                var CakeMat = Shadows.GetChild(i).GetChild(3).GetComponent<MeshRenderer>();
                MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
                CakeMat.GetPropertyBlock(propertyBlock);
                propertyBlock.SetColor("_Color", new Color(1, 1, 1, 100f / 255f));// 修改颜色
                CakeMat.SetPropertyBlock(propertyBlock);
            }

            _cakeItems = new List<CakeItemWidget>();
            for (int i = 0; i < Cake.childCount; i++)
            {
                // Child order under Cake is the play order, because GetCakeItemReady indexes this
                // list by _finishCount.
                _cakeItems.Add(AddWidget<CakeItemWidget>(Cake.GetChild(i)));
            }

            _wordTmp = ThreeCharacter.transform.Find("Word/字").GetComponent<TextMeshPro>();
            // Per-round y offset added to the click-guide marker, followed by the three candidate
            // guide x values used from round 3 on.
            _guideOffsetY = new List<float> { 0, 0.3f, 0.6f, 0.1f, 0.1f, 0.1f };
            _strawberryGuide = new List<float> { 0f, 0.34f, -0.34f };
            _characters = new List<string> { "一", "二", "三" };
            _placedStrawberryXPositions = new List<float>();
            _guideList = new List<bool> { true, true, true };
        }

        /// <summary>
        /// 开始游戏模式（手势引导前）
        /// </summary>
        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            AppCore.Facade.SendNotification("scenecameracmds_set_to_point", CameraPoint);
            StartGame().Forget();
        }

        private async UniTaskVoid StartGame()
        {
            // Each await below is followed by a disposal check, so nothing touches the scene if
            // the widget is torn down during the delay.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token);
            if (IsDisposed || transform == null)
            {
                return;
            }

            GetCakeItemReady().Forget();
        }

        private async UniTaskVoid GetCakeItemReady()
        {
            // Prepares round _finishCount. It passes the item its start x, the shadow's fourth
            // child and the effect player; only round 2 also receives the shadow's fifth child.
            _failCount = 0;
            _currentItem = _cakeItems[_finishCount];
            Shadows.GetChild(_finishCount).gameObject.SetActive(true);

            _currentItem.InitData(StartPoint.position.x, Shadows.GetChild(_finishCount).GetChild(3).gameObject, EffectPlayer,
                _finishCount == 2 ? Shadows.GetChild(_finishCount).GetChild(4).gameObject : null);

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token);
            if (IsDisposed || transform == null)
            {
                return;
            }
            _currentItem.Show();

            await UniTask.Delay(TimeSpan.FromSeconds(0.4f), cancellationToken: Token);
            if (IsDisposed || transform == null)
            {
                return;
            }
            _currentItem.StartMove();
            // Taps are accepted from this point on.
            _isReady = true;

            if (isNeedGuide)
            {
                StartGuide();
            }

            //第一次开始时候 多等待一下说 "这是一块蛋糕"
            if (_finishCount == 0)
            {
                // Only in the first round is tap input registered, after an extra _startGuideTime
                // of 1.2 s; later rounds rely on that single registration.
                await UniTask.Delay(TimeSpan.FromSeconds(_startGuideTime), cancellationToken: Token);
                if (IsDisposed || transform == null)
                {
                    return;
                }
                StartTouch().Forget();
            }
        }

        private async UniTaskVoid StartTouch()
        {
            // Shows FrmScreenDownCheck first, then sends notifications to register the screen-down
            // event and to enable the prop camera.
            await AppCore.UI.ShowAsync(UIs.FrmScreenDownCheck, Token);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
        }

        public void DownScreen()
        {
            if (!_isReady) return;
            if (_isForceGuide) return;
            if (_currentItem == null) return;

            // A tap made while the guide is shown cancels the guide and resumes the item that
            // FindGuide paused.
            if (isNeedGuide)
            {
                StopGuide();
                _currentItem.UnpauseMove();
            }

            _isReady = false;
            // A return value of 3 counts as a hit; any other value drops the item.
            if (_currentItem.CheckRayCast() == 3)//正确
            {
                _successTimes++;
                _showCharacter++;

                Vector3 targetPos = _currentItem.rightPos;
                if (!_currentItem.isCake)
                {
                    // A non-cake item lands at a point chosen from the earlier strawberry x values
                    // and its current x. That x is recorded and marks a guide slot as used.
                    targetPos = _currentItem.FindValidPositionOnSemiCircle(_placedStrawberryXPositions, _currentItem.transform.position.x);
                    _placedStrawberryXPositions.Add(targetPos.x);
                    SetGuideList(targetPos.x);
                }
                _currentItem.FallDown(targetPos, 0.2f, true, PlaceSuccess);
                // Successes 1–3 map to clips 1–3, and 4–6 map to clips 1–3 again; for example, the
                // fifth success plays clip 2.
                var audioIndex = _successTimes <= 3 ? _successTimes : _successTimes - 3;
                var word = $"p_002.seg/audio/voice/vhzjq0402{audioIndex}.ogg";
                // _showCharacter has already been incremented, so it indexes 0–2. The fourth
                // success shows _characters[0] again.
                ShowThreeCharacter(_characters[_showCharacter - 1]);
                if (_showCharacter % 3 == 0)
                {
                    _showCharacter = 0;
                }
                Audio.Voice.Play(word);
            }
            else
            {
                // On a miss the item is put on layer 12 and falls to 4 units below the desk.
                // PlaceFail later restores layer 0.
                _currentItem.transform.ChangeLayer(12);
                _currentItem.FallDown(new Vector3(_currentItem.transform.position.x, Desk.position.y - 4, _currentItem.transform.position.z), 0.5f, false, PlaceFail);
            }

            // Every tap restarts the 10.8 s idle timer, which turns the guide back on unless
            // StopGuide removes the timer first.
            if (_waitToStartGuideCor != null)
                _waitToStartGuideCor.RemoveCor();
            _waitToStartGuideCor = RefSObject.StartCor(WaitToStartGuide());
        }

        /// <summary>
        /// 放置成功处理
        /// </summary>
        private void PlaceSuccess()
        {
            _failCount = 0;
            // A success turns the guide off for the following rounds. The idle timer or two misses
            // can turn it back on.
            if (isNeedGuide)
            {
                isNeedGuide = false;
            }
            Shadows.GetChild(_finishCount).gameObject.SetActive(false);
            // _finishCount advances now. 0.5 s later either the next round is readied or, once it
            // reaches _totalCount, the finale runs.
            _finishCount++;
            _currentItem.PlaceFeedback();
            System.Action invokeCb = () =>
            {
                if (_finishCount < _totalCount)
                {
                    GetCakeItemReady().Forget();
                }
                else
                {
                    FinishGame().Forget();
                }
            };
            RefSObject.Invoke(invokeCb, 0.5f);
        }

        /// <summary>
        /// 放置得到失败处理
        /// </summary>
        private void PlaceFail()
        {
            _failCount++;
            _currentItem.Disapear();
            // Two misses on the same item set both flags, so taps are ignored until FindGuide
            // reaches the guide point and clears _isForceGuide.
            if (_failCount >= 2)
            {
                isNeedGuide = true;
                _isForceGuide = true;
            }
            _currentItem.transform.ChangeLayer(0);
            // The same item reappears and resumes moving after 0.3 s, and the guide restarts if it
            // is enabled.
            _currentItem.Show();
            RefSObject.Invoke(() =>
            {
                _currentItem.StartMove();
                _isReady = true;
                if (isNeedGuide)
                {
                    StartGuide();
                }
            }, 0.3f);
        }

        private void SetGuidePosX()
        {
            // Rounds 0–2 keep _guideNum at 0. From round 3, the first slot still flagged free is
            // used; if no slot is free, index stays 0. For example, if slot 0 is taken, _guideNum
            // becomes 0.34.
            if (_finishCount < 3)
            {
                return;
            }
            var index = 0;
            for (int i = 0; i < _guideList.Count; i++)
            {
                if (_guideList[i])
                {
                    index = i;
                    break;
                }
            }
            _guideNum = _strawberryGuide[index];
        }

        private void SetGuideList(float targetX)
        {
            // Placed x values map to slots as follows: x <= -0.11 clears slot 1, -0.11 < x < 0.11
            // clears slot 0, and anything else clears slot 2. For example, x = -0.2 stops the 0.34
            // guide from being chosen.
            if (targetX <= -0.11f)
            {
                _guideList[1] = false;
                return;
            }

            if (targetX > -0.11f && targetX < 0.11f)
            {
                _guideList[0] = false;
                return;
            }

            _guideList[2] = false;
        }

        private void ShowThreeCharacter(string st)
        {
            // The display is moved to the transform returned by GetTransformInformation and starts
            // at scale 0.
            ThreeCharacter.transform.position = ThreeCharacter.transform.GetTransformInformation("蛋糕显示").position;
            ThreeCharacter.transform.localScale = Vector3.zero;
            ThreeCharacter.SetActive(true);
            _wordTmp.text = st;
            // The font material is switched to a white face and a white outline on the first call
            // only.
            if (!_isChangeText)
            {
                _isChangeText = true;
                _wordTmp.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, 1);
                _wordTmp.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, 1);
                _wordTmp.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, Color.white);
                _wordTmp.fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, Color.white);
            }

            // Scales to 0.8, then 0.72, then 0.8 at 0.18 s per step, holds for 0.3 s and then
            // hides. SetLink ties the tween to the object's lifetime.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(ThreeCharacter.transform.DOScale(0.8f, 0.18f))
                .Append(ThreeCharacter.transform.DOScale(0.72f, 0.18f))
                .Append(ThreeCharacter.transform.DOScale(0.8f, 0.18f))
                .AppendInterval(0.3f)
                .AppendCallback(() =>
                {
                    ThreeCharacter.SetActive(false);
                }).SetLink(ThreeCharacter.gameObject);
        }

        /// <summary>
        /// 开始引导找
        /// </summary>
        public void StartGuide()
        {
            // Stopping first keeps at most one FindGuide coroutine and one tip repeater running.
            // StopGuide also removes the idle timer.
            StopGuide();
            _waitToGuideCor = RefSObject.StartCor(FindGuide());
        }

        /// <summary>
        /// 开始找引导
        /// </summary>
        private IEnumerator FindGuide()
        {
            if (_currentItem != null)
            {
                SetGuidePosX();
            }

            // True when the item starts below _guideNum, in which case the crossing test is x >=
            // _guideNum; otherwise it is x <= _guideNum.
            var isMovingLeft = _currentItem.transform.localPosition.x < _guideNum;
            while (isNeedGuide)
            {
                yield return Coro.Wait(Time.deltaTime);
                if (_currentItem != null)
                {
                    // At the crossing the item is snapped to exactly _guideNum, paused and hinted.
                    // The click guide is shown raised by that round's offset, and the tip voice
                    // repeats every 7 s.
                    if (isMovingLeft ? _currentItem.transform.localPosition.x >= _guideNum : _currentItem.transform.localPosition.x <= _guideNum)
                    {
                        _isForceGuide = false;
                        _currentItem.PauseMove();
                        _currentItem.HintAnim();
                        var pos = _currentItem.transform.localPosition;
                        _currentItem.transform.localPosition = new Vector3(_guideNum, pos.y, pos.z);
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide", _currentItem.transform.position + new Vector3(0, _guideOffsetY[_finishCount], 0));
                        // Cake items and strawberries get different tip clips.
                        _tipVoice = _currentItem.isCake ? ("p_002_game.seg/audio/voice/vhzjq04046.ogg") : ("p_002_game.seg/audio/voice/vhzjq04047.ogg");
                        _audioTipITHandler = RefSObject.InvokeRepeating(PlayTipVoice, 0, 7);
                        break;
                    }
                }
            }
        }

        private IEnumerator WaitToStartGuide()
        {
            // If not removed within 10.8 s, this re-enables the guide, even after a success had
            // turned it off.
            yield return Coro.Wait(10.8f);
            isNeedGuide = true;
            StartGuide();
        }

        private void PlayTipVoice()
        {
            // A repetition is skipped while the previous tip clip is still playing, so the 7 s
            // repeats never overlap.
            var info = Audio.Voice.GetInfo(_tipVoice);
            if (info != null && info.IsPlaying)
            {
                return;
            }

            Audio.Voice.Play(_tipVoice);
        }

        /// <summary>
        /// 停止引导
        /// </summary>
        public void StopGuide()
        {
            // Removes both coroutines, hides the guide, stops the tip voice and cancels its
            // repeater. It runs before each new guide, on guided taps and on dispose.
            if (_waitToGuideCor != null)
                _waitToGuideCor.RemoveCor();
            if (_waitToStartGuideCor != null)
                _waitToStartGuideCor.RemoveCor();
            AppCore.Facade?.SendNotification("guidecmds_hide_guide");
            Audio.Voice.GetInfo(_tipVoice)?.Stop(false, true);
            _audioTipITHandler.CancelInvokeRepeating();
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        private async UniTaskVoid FinishGame()
        {
            XPI.Log.Warning("叠放完毕，展示");
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token);
            if (IsDisposed)
            {
                return;
            }

            // The display is placed at a fixed local position at 1.7 times scale for the finale.
            ThreeCharacter.transform.localPosition = new Vector3(0, 1.35f, -0.62f);
            ThreeCharacter.transform.localScale = Vector3.one * 1.7f;
            ThreeCharacter.SetActive(true);
            // Alpha starts at 0, so the first DOFade(1) fades the text in. The sequence then fades
            // out, in and out again.
            _wordTmp.color = new Color(166f / 255f, 100f / 255, 1, 0);
            Sequence sequence = DOTween.Sequence();
            sequence.Append(_wordTmp.DOFade(1, 0.3f).SetEase(Ease.Linear)).AppendInterval(0.6f).Append(
                _wordTmp.DOFade(0, 0.3f).SetEase(Ease.Linear)).AppendInterval(0.8f).Append(
                _wordTmp.DOFade(1, 0.3f).SetEase(Ease.Linear)).AppendInterval(0.6f).Append(
                _wordTmp.DOFade(0, 0.3f).SetEase(Ease.Linear)).SetLink(ThreeCharacter);

            var last = Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04045.ogg");
            // Waits 0.3 s past the closing voice's length, then plays the effect and sound and
            // waits 3 s more before Finish.
            await UniTask.Delay(TimeSpan.FromSeconds(last.Length + 0.3f), cancellationToken: Token);
            if (IsDisposed)
            {
                return;
            }

            // 第二步： 做好了以后给播放做好特效 配置 tag在UI
            EffectPlayer?.Play("普通蛋糕展示特效");
            var na = await Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04007.ogg", Token);
            await UniTask.Delay(TimeSpan.FromSeconds(3), cancellationToken: Token);
            if (IsDisposed)
            {
                return;
            }

            Finish();
        }

        /// <summary>
        /// 释放
        /// </summary>
        protected override void OnDispose()
        {
            // Guide coroutines, the tip repeater and the guide display are stopped before base
            // disposal.
            StopGuide();
            base.OnDispose();
        }
    }
}
