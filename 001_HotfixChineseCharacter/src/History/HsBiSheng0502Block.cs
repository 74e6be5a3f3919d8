/*
 * Chase quiz block: a running character pursues an enemy over an auto-moving background, and each
 * correct answer drives a speed-up burst. OnAnswerRight increments _currentRoundCount at once,
 * flies the item effect back from the answered item, then ramps the run speed. On rounds before
 * the last, the character dashes forward and SlowDown brings it back the same distance before
 * base.OnAnswerRight runs. On the last round, GoCatch plays the catch sequence and calls
 * base.OnAnswerRight itself. _characterAni is found in InitData, earlier than the references
 * resolved in FindGameObject, and Load swaps its controller after base loading.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0502Block : HsGameBaseBlock
    {
        private Animator _characterAni;
        private Animator _enemyAnima;
        private ZhuiZhu_RiverSideWidget _sceneWidget;

        public const string NAME = "HsBiSheng0502Block";
        private readonly float _catchDistance = 2.2f;
        private readonly float _chaseDistance = 2.0f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        private readonly float _endEffectDelayTime = 0.8f;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("巳蛇_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("巳蛇_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("巳蛇_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Its background auto-move controller is what OnAnswerRight and GoCatch use to change
            // speed and to stop.
            _sceneWidget = AddWidget<ZhuiZhu_RiverSideWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // These run before base.InitItems and assume there are at least four items.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // If loading fails or the block is destroyed, the character keeps its existing
            // controller.
            if (res.IsLoaded && !Destroyed)
            {
                var controller = new UnityEngine.AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = controller;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // The item effect rests at the screen-mapped position of the boost feedback effect,
            // and later answers fly it back to this spot.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position,_sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding then showing restarts the holder effect if it is still playing.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            Transform effect = _itemEffectTrans[0];
            var obj = effect.gameObject;
            obj.SetActive(false);
            obj.SetActive(true);
            // From() makes the effect jump to the item and tween back to its resting spot over one
            // second.
            effect.DOMove(item.transform.position, 1).From().SetLink(obj)
                .OnComplete(() =>
                {
                    PlayPursueFlyFeedbackEffectSound();
                    AddTimeOut(() =>
                    {
                        App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                        App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                        // RunSpeed ramps from 0 to 1 over 0.5 seconds, then the 伸手 trigger fires.
                        DOTween.To(() => 0f, x => //多宝加速
                        {
                            _characterAni.SetFloat("RunSpeed", x);
                        }, 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                        {
                            _characterAni.SetTrigger("伸手");
                        }).SetLink(_characterAni.gameObject);
                        // The looping run sound stops during the burst; on non-final rounds it
                        // restarts 2.228 seconds later.
                        PlayLoopRunSound(false);
                        PlayRunSpeedUpSound();
                        // The counter was already incremented, so this holds on the answer that
                        // completes the last round, and GoCatch then makes the base.OnAnswerRight
                        // call.
                        if (_currentRoundCount == RoundCount)
                        {
                            AddCoroutine(GoCatch(item));
                            return;
                        }

                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true);
                        },2.228f);
                        // The dash covers _chaseDistance (2) over 1.5 seconds after a 0.4-second
                        // delay. SlowDown then moves back the same 2, so the character ends where
                        // it started.
                        _characterAni.transform
                            .DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f)
                            .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance, _backTime, () => { base.OnAnswerRight(item); });
                        }, 2f, 1f);
                    }, 0.5f);
                });
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Timed catch sequence that waits 1, 0.5, 0.5, 1.1 and 1.5 seconds, about 4.6 seconds in
        /// all, before base.OnAnswerRight. The enemy advances one unit, collapses and starts
        /// breathing, and the camera moves to CameraEnd. The character then brakes, runs the final
        /// stretch, turns and celebrates.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1f, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            yield return ILRuntime.Redstone.Coro.Wait(1f);
            _enemyRunEffect.SetActive(false);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return ILRuntime.Redstone.Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return ILRuntime.Redstone.Coro.Wait(0.5f);
            // The final run covers _catchDistance + 1 = 3.2 units in 1.5 × 0.6 = 0.9 seconds; the
            // next wait adds 0.2 seconds so the move has finished.
            _characterAni.transform
                .DOBlendableLocalMoveBy(Vector3.right * (_catchDistance+1), _chaseTime * 0.6f).SetEase(Ease.Linear)
                .SetLink(_characterAni.gameObject);
            yield return ILRuntime.Redstone.Coro.Wait(_chaseTime*0.6f+0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward a point 10 units along negative z.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f)
                .SetLink(_characterAni.gameObject);
            yield return ILRuntime.Redstone.Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// Ramps RunSpeed from 1 to 0 and moves the character back by dis over the same time.
        /// action runs when the move completes, and a null action is skipped.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x =>
            {
                _characterAni.SetFloat("RunSpeed", x);
            }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform
               .DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad)
               .OnComplete(() =>
               {
                   action?.Invoke();
               }).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// After 1.5 seconds, repeats a 1.5-second cycle: the effect is shown for 0.5 seconds, then
        /// hidden for 1 second. The loop has no exit of its own.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return ILRuntime.Redstone.Coro.Wait(1.5f);
            while (true)
            {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return ILRuntime.Redstone.Coro.Wait(0.5f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return ILRuntime.Redstone.Coro.Wait(1);
            }
        }
    }
}
