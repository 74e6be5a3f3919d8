/*
 * Runs a chase scene in which the player character runs after a fleeing enemy over an
 * automatically scrolling street background. Each correct answer flies a boost effect into the
 * character, speeds up its run animation and pushes it forward. It then slows it back to its
 * starting offset before the base answer handling runs. The last correct answer instead starts
 * GoCatch, which stops the background, tires the enemy, moves the camera to its end point and
 * plays the character's brake and celebration. Load swaps the character's animator controller for
 * an override of a loaded chase controller, and the tuning fields below set the distances and
 * durations of these moves.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0502Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsSiMaQian0502Block);

        private Animator _characterAni;
        private Animator _enemyAnima;
        private ZhuiZhu_StreetChunQiuWidget _sceneWidget;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;//爆炸特效

        /// <summary>
        /// Only GoCatch uses this; the final dash covers _catchDistance + 1 = 3.1 units.
        /// </summary>
        readonly float _catchDistance = 2.1f;
        /// <summary>
        /// Per-round forward push; SlowDown moves back by the same amount, so each normal round
        /// nets zero displacement.
        /// </summary>
        readonly float _chaseDistance = 2.0f;
        readonly float _chaseTime = 1.5f;
        readonly float _backTime = 2.0f;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_StreetChunQiuWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // Fixed local positions for the parents of the first four items, set before
            // base.InitItems fills them; this needs at least four items.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        async protected override UniTask Load()
        {
            // Cancellation of the base load is swallowed here, so the Destroyed and IsLoaded
            // checks decide whether the controller is applied.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (!Destroyed && res.IsLoaded)
            {
                // Wrapping the loaded controller in an override controller gives this character
                // its own instance rather than assigning the asset directly.
                AnimatorOverrideController characterAni = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = characterAni;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // This position becomes the end of the fly tween, because the DOMove below uses From
            // and starts at the clicked item.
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
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            var effectTran = _itemEffectTrans[0];
            var effectObj = effectTran.gameObject;
            effectObj.SetActive(false);
            effectObj.SetActive(true);
            // With From, the effect jumps to the item and travels back to the boom effect's
            // position over 1s; everything after it waits for that arrival.
            effectTran.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps from 0 to 1 over 0.5s, and the 伸手 trigger fires only when the
                    // ramp completes.
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() => { _characterAni.SetTrigger("伸手"); }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();

                    // The final round hands control to GoCatch and returns, so the forward push
                    // and SlowDown below never run for it.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }
                    else
                    {
                        // The looping run sound is restored 2.228s after the speed-up sound starts
                        // on non-final rounds.
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true, true);
                        }, 2.228f);
                    }

                    // Blendable moves add together, so this +2 push over 1.5s (after a 0.4s delay)
                    // and SlowDown's later -2 can share the transform.
                    _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        // base.OnAnswerRight runs only after the 2s backward move completes.
                        SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item));
                    }, 2, 1);

                }, 0.5f);

            }).SetLink(effectObj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// After a 0.9s delay this loops forever, with the effect on for 0.6s and off for 1s in a
        /// 1.6s cycle; it has no exit of its own.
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
        /// 多宝减速
        /// </summary>
        /// <param name="dis"> 距离 </param>
        /// <param name="time"> 时间 </param>
        private void SlowDown(float dis, float time, System.Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Times from the start: enemy tires at 1s, brake at 1.5s, final 3.1-unit dash from 2s over
        /// 0.9s, celebration at 3.1s, and base.OnAnswerRight at 4.6s.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background first gets a speed change, and its callback then stops it over 0.2s.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2F), 1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1f);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1f), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // The look target sits 10 units along negative world z from the character, so it turns
            // toward that direction.
            Vector3 EndPosition = _characterAni.transform.position + new Vector3(0, 0, -10);
            _characterAni.transform.DOLookAt(EndPosition, 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("丑牛_NOani_0");
            // The enemy starts running as soon as it is found, before any answer is given.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("丑牛_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("丑牛_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
