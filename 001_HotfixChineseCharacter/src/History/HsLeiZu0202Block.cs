/*
 * Runs a chase round game. Each right answer flies the single item effect from the tapped item to
 * the character's boost effect and speeds the character up. On earlier rounds the character then
 * surges forward, SlowDown moves it back, and only then does the base right-answer handling run.
 * On the last round the GoCatch coroutine instead stops the background, makes the enemy collapse,
 * moves the camera and ends with the character's happy pose. _currentRoundCount compared with
 * RoundCount picks the branch, and InitData, FindGameObject and Load must fill the animators
 * before rounds start.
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
    public class HsLeiZu0202Block : HsGameBaseBlock
    {
        /// <summary>
        /// The final approach covers _catchDistance + 1 = 3.1 units over _chaseTime * 0.6 = 0.9 s.
        /// </summary>
        private readonly float _catchDistance = 2.1f;
        /// <summary>
        /// On each non-final right answer the character advances this far over _chaseTime, then
        /// SlowDown moves it back the same distance over _backTime, so it ends where it started.
        /// </summary>
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        private readonly float _endEffectDelayTime = 0.6f;
        private Animator _characterAni;
        private Animator _enemyAnima;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _boomEffect;
        private ZhuiZhu_FieldWidget _sceneWidget;

        /// <summary>
        /// `new` hides the base class NAME with this block's own value.
        /// </summary>
        public new const string NAME = "HsLeiZu0202Block";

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
            _sceneWidget = AddWidget<ZhuiZhu_FieldWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // These four parent positions are fixed before base.InitItems runs, so Items must hold
            // at least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // The chase controller loads under the block's Token, and Load must finish before any
            // round sets the RunSpeed parameter or the chase triggers.
            var runRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // The controller is not assigned if the load failed or the block was destroyed during
            // the await.
            if (runRes.IsLoaded && !Destroyed)
            {
                AnimatorOverrideController runCtrl = new AnimatorOverrideController(runRes.Result);
                _characterAni.runtimeAnimatorController = runCtrl;
            }
        }

        /// <summary>
        /// Waits 0.9 s, then loops a 1.6 s cycle of 0.6 s shown and 1 s hidden, until its coroutine
        /// is stopped.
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

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            _enemyAnima.SetTrigger("Run");
            // The item effect is placed through OnSetPos with the scene camera, using the boost
            // effect's position, so later fly tweens end there.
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
            // The count is raised before the branch below. With RoundCount 4, answers 1 to 3 take
            // the chase-and-return path and answer 4 starts GoCatch.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing restarts the boost effect when it is already playing.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var itemEffectTran = _itemEffectTrans[0];
            var itemEffect = itemEffectTran.gameObject;
            // Deactivating and reactivating restarts the item effect's object.
            itemEffect.SetActive(false);
            itemEffect.SetActive(true);
            // With From(), the effect flies from the tapped item back to its current spot at the
            // boost effect, over 1 s.
            itemEffectTran.DOMove(item.transform.position, 1).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                // 0.5 s after the effect lands, RunSpeed ramps from 0 to 1 over 0.5 s, and the
                // reach trigger fires at the end of the ramp.
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f)
                        .SetEase(Ease.InOutQuad).OnComplete(() => { _characterAni.SetTrigger("伸手");})
                        .SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The looping run sound restarts 2.228 s later, partway through the surge
                        // and return.
                        AddTimeOut(() => { PlayLoopRunSound(true); }, 2.228f);
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                            .SetEase(Ease.InOutQuad).SetDelay(0.4f)
                            .SetLink(_characterAni.gameObject);
                        // base.OnAnswerRight is deferred into SlowDown's completion, so the
                        // round's base handling waits until the character has moved back.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(
                            () => { SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item)); }, 2, 1);
                    }
                }, 0.5f);
            }).SetLink(itemEffect);
        }

        /// <summary>
        /// Ramps RunSpeed from 1 to 0 over the given time while moving the character left by the
        /// given distance. The action runs only when the move tween completes.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(()=>
            {
                action?.Invoke();
            }).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Final-round timeline: the enemy moves at t=0, collapses at 1, and the camera moves at 1.
        /// The character brakes at 1.5, dashes at 2, and goes happy at 3.1, and base.OnAnswerRight
        /// runs at 4.6 s.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                // Once the background's speed change finishes, it stops over 0.2 s.
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1).SetEase(Ease.InOutQuad).SetDelay(0.4f)
                .SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // The linear dash lasts 0.9 s, and the wait below adds 0.2 s so the dash finishes
            // before the effects are hidden.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
                .SetEase(Ease.Linear)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // The character turns to look at a point 10 units along -Z from itself, facing that
            // direction.
            _characterAni.transform.DOLookAt(
                    _characterAni.transform.position + new Vector3(0, 0, -10),
                    0.3f)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            // The wrong-answer trigger fires after the base handling.
            _characterAni.SetTrigger("答错");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // The enemy animator and the effect objects are looked up by hierarchy path under the
            // enemy and character objects. Each effect's name is then used as its holder key in
            // the EffectManager calls.
            _enemyAnima = FindObjectInGame<Animator>("巳蛇_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("巳蛇_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("巳蛇_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
