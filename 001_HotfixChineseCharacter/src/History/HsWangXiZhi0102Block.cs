/*
 * Runs a chase round in which each correct answer boosts the character's run and the final one
 * ends the chase. The single item effect flies from the answered item back to its anchor, which is
 * placed over the boost effect. Half a second later the run speeds up. On earlier rounds the
 * character surges forward and then slides back before the base round logic runs. On the last
 * round the GoCatch coroutine plays the ending: the enemy collapses and pants, the camera moves to
 * its end pose, the character brakes, runs past and celebrates, and only then does
 * base.OnAnswerRight run. `_currentRoundCount` is shared by the answer handler and the last-round
 * check.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0102Block : HsGameBaseBlock
    {
        /// <summary>
        /// The catch run in GoCatch covers `_catchDistance + 1` = 4 units in `_chaseTime * 0.6` =
        /// 0.9 s. Each earlier round moves forward `_chaseDistance` (2) over `_chaseTime` (1.5 s)
        /// and back the same 2 over `_backTime` (2 s), for a net change of zero.
        /// </summary>
        private readonly float _catchDistance = 3;
        private readonly float _chaseDistance = 2;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        public const string NAME = "HsWangXiZhi0102Block";

        private Animator _characterAni;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        private ZhuiZhu_Street2Widget _sceneWidget;

        protected override void InitData()
        {
            base.InitData();
            // Only `_itemEffectTrans[0]` is used later, so one effect instance is requested.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // Load assigns a controller to this animator, so it has to be found before Load
            // reaches that point.
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("汉字@王羲之_互动_跑步");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("汉字@王羲之_互动_跑步/喘气特效");
            _enemyRunEffect = FindObjectInGame("汉字@王羲之_互动_跑步/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Only the parents are moved, before the base setup runs, and four entries of Items
            // are indexed, so at least four items are required.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var controllerResource = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // The controller is applied only if it loaded and the block still exists. Wrapping it
            // in an override controller gives the character its own instance.
            if (controllerResource.IsLoaded && !Destroyed)
            {
                var ani = new AnimatorOverrideController(controllerResource.Result);
                _characterAni.runtimeAnimatorController = ani;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // The effect anchor is placed at the boost effect's position, converted through
            // OnSetPos with the scene camera.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count is raised before the animations, so the last-round check inside the
            // callbacks sees this answer's value.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding before showing restarts the boost effect even if it is already visible. The
            // SetActive toggle below restarts the flying effect in the same way.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var parent = _itemEffectTrans[0];
            var parentObj = parent.gameObject;
            parentObj.SetActive(false);
            parentObj.SetActive(true);
            // With From(), the tween starts at the item's position and ends at the anchor's
            // current position, so the effect flies from the item to the anchor.
            parent.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps from 0 to 1 over 0.5 s, and the "伸手" trigger fires when the
                    // ramp finishes.
                    DOTween.To(() => 0, (x) => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() => _characterAni.SetTrigger("伸手")).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The looping run sound is restored 2.228 s after the speed-up sound
                        // starts.
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true, true);
                        }, 2.228f);
                        // The character moves 2 units forward over 1.5 s after a 0.4 s delay.
                        // SlowDown later moves it back 2 units.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        // When the background speed change reports back, SlowDown returns the
                        // character. The round advances through base.OnAnswerRight only after that
                        // move completes.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }, 2f, 1f);
                    }
                }, 0.5f);
            }).SetLink(parentObj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// The first puff comes after 0.9 s. After that the effect shows for 0.6 s and hides for 1
        /// s, repeating every 1.6 s with no exit of its own.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// RunSpeed ramps from 1 to 0 and the character moves back by `dis`, both over `time`.
        /// `action` runs when the move completes, so the caller continues only after the return.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1, (x) => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() => action?.Invoke()).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// The steps are paced by waits of 1 s, 0.5 s, 0.5 s, 1.1 s and 1.5 s, so the round
        /// completes about 4.6 s after the coroutine starts.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // This linear run of 4 units carries the character past the enemy. The wait below adds
            // 0.2 s of slack after the 0.9 s move.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looking at a point 10 units along −z turns the character toward −z within 0.3 s.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
