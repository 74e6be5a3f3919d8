/*
 * Runs a chase round in which each right answer powers up a running character. A right answer
 * restarts an item effect that flies from the chosen item back to the character and boosts its
 * run. `_currentRoundCount` is then checked against `RoundCount` to pick the next step. Before the
 * last round the character surges forward, slides back, and hands off to the base class. On the
 * last round `GoCatch` plays the capture. The scene widget scrolls the background, and `Load`
 * gives the character an override of a loaded animator controller.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public partial class HsKongZi0202Block : HsGameBaseBlock
    {
        /// <summary>
        /// Used only in `GoCatch`, where the character moves `_catchDistance + 1` = 3.3 units
        /// right.
        /// </summary>
        private readonly float _catchDistance = 2.3f;
        /// <summary>
        /// On a non-final right answer the character moves this far forward over `_chaseTime`, then
        /// `SlowDown` moves it back the same distance over `_backTime`, so it ends where it
        /// started.
        /// </summary>
        private readonly float _chaseDistance = 1.8f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 1.5f;
        private Animator _characterAni;
        private readonly float _moveMore = 0.8f;
        private readonly float _endEffectDelayTime = 0.7f;
        private ZhuiZhu_Street2Widget _sceneWidget;
        public new const string NAME = "HsKongZi0202Block";

        #region 场景变量

        //敌人
        private Animator _enemyAnima;

        //主摄像机
        private Camera _sceneCamera;

        //摄像机目的位置
        private Transform _cameraEndPoint;

        //敌人喘气特效
        private GameObject _breatheEffect;

        //主角跑步特效
        private GameObject _normalRunEffect;

        //敌人跑步特效
        private GameObject _enemyRunEffect;

        //快速向前特效
        private GameObject _fastRunEffect;

        //加速能量反馈特效
        private GameObject _boomEffect;

        #endregion

        protected override void InitData()
        {
            base.InitData();
            // Only one item effect is requested, and every use below reads index 0 of
            // `_itemEffectTrans`.
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // `OnAnswerRight` and `GoCatch` drive the background scrolling through this widget's
            // `backgroundAutoMoveCtrl`.
            _sceneWidget = AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        //初始化字词
        protected override void InitItems(List<string> words)
        {
            // Indexes 0 to 3 must exist; the item parents are placed before the base call fills in
            // the words.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }
        
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // Loaded with the block's `Token`, so a cancelled load lands in the `IsLoaded` check
            // below.
            var rac = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller", Token, default(ReleasePolicy));
            // If the load failed or the block was destroyed while awaiting, the character keeps
            // its current controller.
            if (!rac.IsLoaded || Destroyed)
                return;
            var overrideController = new AnimatorOverrideController(rac.Result);
            _characterAni.runtimeAnimatorController = overrideController;
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // Sets the item effect's resting point; the `From()` flight in `OnAnswerRight` ends
            // here, at the boost effect as seen through the scene camera.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        //答对的情况
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Counted before the delayed callback compares it to `RoundCount`, so the last right
            // answer takes the catch branch.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding then showing, and below toggling `SetActive`, restarts effects that may still
            // be playing from the previous round.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var itemEffectObj = _itemEffectTrans[0].gameObject;
            itemEffectObj.SetActive(false);
            itemEffectObj.SetActive(true);
            // `From()` makes the effect travel from the item to where `OnFirstInitItem` placed it,
            // over 1 second.
            _itemEffectTrans[0].DOMove(item.transform.position, 1).From()
                .OnComplete(() =>
                {
                    PlayPursueFlyFeedbackEffectSound();
                    // Runs 0.5 seconds after the effect lands.
                    AddTimeOut(() =>
                    {
                        EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                        EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                        // `RunSpeed` ramps from 0 to 1 over 0.5 seconds, then the reach trigger
                        // fires.
                        DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad)
                            .OnComplete(() =>
                            {
                                _characterAni.SetTrigger("伸手");
                            })
                            .SetLink(_characterAni.gameObject);
                        PlayLoopRunSound(false, true);
                        PlayRunSpeedUpSound();
                        // `GoCatch` makes its own call to `base.OnAnswerRight`, so returning here
                        // keeps the round from being completed twice.
                        if (_currentRoundCount == RoundCount)
                        {
                            AddCoroutine(GoCatch(item));
                            return;
                        }

                        AddTimeOut(() => { PlayLoopRunSound(true, true); }, 2.228f);
                        // Forward surge of 1.8 units over 1.5 seconds, starting 0.4 seconds after
                        // the speed-up.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                            .SetDelay(0.4f).SetEase(Ease.InOutQuad)
                            .SetLink(_characterAni.gameObject);
                        // When the speed-up ends, `SlowDown` moves the character back and only
                        // then completes the round through the base class.
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(
                            () => { SlowDown(_chaseDistance, _backTime, () => { base.OnAnswerRight(item); }); }, 2);
                    }, 0.5f);
                }).SetLink(itemEffectObj);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        //喘气特效
        private IEnumerator PlayBreatheEffect()
        {
            // Never ends on its own: after 0.9 seconds it shows the breath effect for 0.6 seconds
            // and hides it for 1 second, repeating every 1.6 seconds.
            yield return Coro.Wait(0.9f);
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        //减速
        private void SlowDown(float dis, float time, System.Action action)
        {
            // Reverses the boost: `RunSpeed` falls from 1 to 0 while the character moves `dis`
            // units left, both over `time`; `action` runs when the move completes.
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0, time).SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad)
                .OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background speeds up once more, then stops over 0.2 seconds.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); },
                1);

            // The enemy drifts one unit right while its run effect is switched off.
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1);

            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            // Over 1 second the camera swings to the `_cameraEndPoint` position and rotation.
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);

            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);

            // The character covers 3.3 units in 0.9 seconds; the wait of 0.9 + 0.2 seconds lets
            // the move finish first.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);

            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward negative z within 0.3 seconds.
            _characterAni.transform.DOLookAt(
                    _characterAni.transform.position + new Vector3(0, 0, -10), 0.3f)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            // Completes the final round 1.5 seconds after the happy animation starts.
            base.OnAnswerRight(item);
        }
    }
}
