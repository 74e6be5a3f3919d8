/*
 * Runs a chase round in which a character runs beside a scrolling forest background while the
 * player picks answers. A correct answer flies the single item effect from the chosen item back to
 * its resting spot. The character then speeds up, moves forward and, once the background reports
 * back, eases back to where it started before the base handler advances the round. On the final
 * round GoCatch replaces that chase: it stops the background, drops the enemy, moves the camera to
 * CameraEnd and finishes with the catch. The camera and effect fields filled in FindGameObject are
 * read by these later callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsTaoYuanMing0502Block";
        
        private Animator _characterAni;
        private Animator _enemyAnima;
        
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        /// <summary>
        /// The forward chase and the SlowDown return both use _chaseDistance, so each non-final
        /// round leaves the character's local position unchanged.
        /// </summary>
        private readonly float _catchDistance = 2.5f;
        private readonly float _chaseDistance = 1.8f;
        /// <summary>
        /// Also times the final catch run, scaled by 0.6 to 0.9s.
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        private ZhuiZhu_ForestWidget _sceneWidget;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            // Only one effect instance is requested, so _itemEffectTrans[0] is the only slot used.
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_ForestWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Parents are placed before base.InitItems runs, and Items needs at least four entries
            // here.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }
        
        protected override async UniTask Load()
        {
            // Suppressing the cancellation exception lets a cancelled base load fall through, and
            // the Destroyed check below then guards the assignment.
            await base.Load().SuppressCancellationThrow();
            var handle = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (handle.IsLoaded && !Destroyed) {
                // Wraps the loaded controller in an override controller before it is assigned to
                // the character.
                var aniOverride = new AnimatorOverrideController(handle.Result);
                _characterAni.runtimeAnimatorController = aniOverride;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // Parks the item effect at the point OnSetPos gives for the boom effect seen through
            // the scene camera. The From() tween later flies back to this point.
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
            // Incremented before the flight, so the final-round check after the tweens sees this
            // answer counted.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            
            // Hiding then showing the holders restarts the boom effect even if it is still
            // playing.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            var boomEffectTran = _itemEffectTrans[0];
            
            var boomEffectObj = boomEffectTran.gameObject;
            // Toggling active off and on restarts the effect object's particles.
            boomEffectObj.SetActive(false);
            boomEffectObj.SetActive(true);

            // From() starts the effect at the clicked item and ends it at its parked position over
            // 1s.
            boomEffectTran.DOMove(item.transform.position, 1).From().OnComplete(() => {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() => {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // Ramps RunSpeed from 0 to 1 over 0.5s, then fires "伸手". SetLink ends the
                    // tween if the animator object is destroyed.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f)
                        .SetEase(Ease.InOutQuad).OnComplete(() => _characterAni.SetTrigger("伸手")).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    // The last round skips the forward/back chase and the loop-sound restart, and
                    // GoCatch calls the base handler itself.
                    if (_currentRoundCount == RoundCount) {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    AddTimeOut(() => {
                        PlayLoopRunSound(true, true);
                    }, 2.228f);
                    // Moves forward 1.8 units over 1.5s after a 0.4s delay. Because the move is
                    // blendable, it adds to any move SlowDown starts.
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f)
                        .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    // When the background's speed change calls back, SlowDown returns the
                    // character 1.8 units over 2s and only then runs the base handler.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => {
                        SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item));
                    }, 2, 1);
                }, 0.5f);
            }).SetLink(boomEffectObj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// After a 0.6s lead-in it cycles 0.5s shown and 1s hidden with no exit, so it runs until
        /// its coroutine is stopped.
        /// </summary>
        private IEnumerator PlayBreatheEffect() {
            App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
            yield return Coro.Wait(0.6f);
            while (true) {
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.5f);
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        /// <summary>
        /// Ramps RunSpeed from 1 to 0 over time while moving back by dis. The callback runs when
        /// the move completes, and a null action is allowed.
        /// </summary>
        private void SlowDown(float dis, float time, Action action) {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time)
                .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad)
                .OnComplete(() => action?.Invoke()).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Timeline: at 0s the background stops and the enemy starts a 1-unit move after 0.4s. At
        /// 1s the enemy collapses and the camera moves for 1s. At 1.5s the character brakes. At 2s
        /// it runs 3.5 units over 0.9s. At 3.1s it cheers, and at 4.6s the base handler runs.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item) {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1);
            var enemyTran = _enemyAnima.transform;
            enemyTran.DOBlendableLocalMoveBy(Vector3.right, 1).SetDelay(0.4f)
                .SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looks at a point 10 units along negative z, turning the character toward that side.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("白露_NOani_0");
            // The enemy starts running as soon as it is found, before any answer.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("白露_NOani_0/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _enemyRunEffect = FindObjectInGame("白露_NOani_0/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
