/*
 * Drives a chase game block. The character's animator gets a loaded run controller, a scene widget
 * scrolls the background, and each correct answer flies the item effect back to its resting point
 * and then speeds the character up. On a non-final round the character surges forward by the chase
 * distance while the background speeds up. SlowDown then eases it back the same distance before
 * the base OnAnswerRight runs. The round counter is advanced at the start of OnAnswerRight, so
 * once it reaches RoundCount the GoCatch coroutine takes over and finishes the round itself.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsShenNong0502Block";
        private Animator _characterAni;

        private readonly float _moveMore = 0.8f; // 追击之后动物还跑一小段
        /// <summary>
        /// GoCatch moves the character _catchDistance + 1, which is 3.3 with these values.
        /// </summary>
        private readonly float _catchDistance = 2.3f;
        /// <summary>
        /// _chaseDistance and _chaseTime set each non-final surge, and _chaseTime scaled by 0.6
        /// also times the catch run. _backTime is how long SlowDown takes to return.
        /// </summary>
        private readonly float _chaseDistance = 1.8f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;

        private Animator _enemyAnima;

        private UnityEngine.Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private ZhuiZhu_ForestWidget _sceneWidget;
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

            // Cached here because Load later replaces this animator's controller.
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
            // Needs at least four items; their parents are placed before the base setup runs.
            Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0f);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0f);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0f);
            Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0f);

            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // Cancellation of the base load does not throw here, and the Destroyed check below
            // keeps the controller from being assigned to a torn-down block.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (res.IsLoaded && !Destroyed)
            {
                var varAnimatorOverrideController = new AnimatorOverrideController(res.Result);
                _characterAni.runtimeAnimatorController = varAnimatorOverrideController;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = FindObjectInGame<Animator>("雨水_NOani_0");
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("雨水_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("雨水_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true);
            // This sets the effect's resting position; the From tween in OnAnswerRight flies it
            // back here from each chosen item.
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
            ++_currentRoundCount;
            PlayPursueFlyTrailEffectSound();
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);

            var effectTran = _itemEffectTrans[0];
            var effect = effectTran.gameObject;
            effect.SetActive(false);
            effect.SetActive(true);
            // From() makes the tween start at the item and end at the effect's current position.
            effectTran.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    DOTween.To(() => 0f, x => { _characterAni.SetFloat("RunSpeed", x); }, 1f, 0.5f)
                        .SetEase(Ease.InOutQuad).OnComplete(() => { _characterAni.SetTrigger("伸手"); }).SetLink(_characterAni.gameObject); // 加速

                    PlayLoopRunSound(false);
                    PlayRunSpeedUpSound();
                    // The final round skips the surge and slow-down below, because GoCatch does
                    // its own movement and calls the base handler.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                        return;
                    }

                    AddTimeOut(() => { PlayLoopRunSound(true); }, 2.228f);
                    // Net movement per round is zero: +1.8 here over 1.5 after a 0.4 delay, then
                    // -1.8 over 2 in SlowDown.
                    _characterAni
                        .transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                        .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject); // 前跑
                    // SlowDown, and with it the base handler, waits for the background's speed
                    // change to call back.
                    _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                    {
                        SlowDown(_chaseDistance, _backTime, () => { base.OnAnswerRight(item); });
                    }, 2, 1);
                }, 0.5f);
            }).SetLink(effect);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            // The loop never exits on its own. After the first wait of 0.9 it repeats a 1.6 cycle:
            // shown for 0.6, then hidden for 1.
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        private void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            // RunSpeed falls from 1 to 0 over the same time as the retreat, so the run animation
            // winds down as the character reaches its old spot. The action runs only when the
            // retreat finishes.
            DOTween.To(() => 1f, x => { _characterAni.SetFloat("RunSpeed", x); }, 0f, time)
                .SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject); // 减速
            _characterAni
                .transform.DOBlendableLocalMoveBy(Vector3.right * (-dis), time)
                .SetEase(Ease.InOutQuad).OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject); // 后退
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up and then stops over 0.2, while the opponent moves one unit
            // further right.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); }, 1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 1f, 1f)
                .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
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
            // With these values the run covers 3.3 in 0.9 at a linear ease, and the wait below
            // adds 0.2 past the tween's end.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looking at a point 10 units along -Z from itself turns the character to face world
            // -Z.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0f, 0f, -10f), 0.3f)
                .SetLink(_characterAni.gameObject);
            // The waits from the start of GoCatch total 1 + 0.5 + 0.5 + 1.1 + 1.5 = 4.6 before the
            // base handler runs.
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
