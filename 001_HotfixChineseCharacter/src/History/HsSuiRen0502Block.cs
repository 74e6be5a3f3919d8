/*
 * Runs a chase round in which each correct answer speeds up a running character and, on the last
 * round, plays a catch sequence. A correct answer sends an item effect from the tapped item toward
 * the character. The character's run speed then rises. On intermediate rounds the character surges
 * forward and slides back. On the final round GoCatch stops the background and closes in on the
 * enemy. Every path counts the round in _currentRoundCount first and calls base.OnAnswerRight only
 * once its animations have finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using System;
using Cysharp.Threading.Tasks;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine.Networking;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History {
    public class HsSuiRen0502Block : HsGameBaseBlock {
        private Animator _characterAni;
        private ZhuiZhu_ForestWidget _sceneWidget;
        public const string NAME = "HsSuiRen0502Block";
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        /// <summary>
        /// GoCatch moves the character _catchDistance + 1 = 3.3 units. Intermediate rounds move it
        /// forward by _chaseDistance over _chaseTime, then back by the same distance over
        /// _backTime.
        /// </summary>
        private readonly float _catchDistance = 2.3f;
        private readonly float _chaseDistance = 2f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
        private GameObject _normalRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;

        protected override void InitData() {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // The animator is looked up here, before Load, because Load replaces its controller.
            _characterAni = this.FindObjectInGame<Animator>("多宝_NOani_0");
        }
        protected override void InitGameData() {
            base.InitGameData();
            _sceneWidget = this.AddWidget<ZhuiZhu_ForestWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }
        protected override void InitItems(List<string> words) {
            // Fixed local positions for the parents of the first four items are set before
            // base.InitItems runs, so Items must hold at least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }
        protected override async UniTask Load() {
            await base.Load().SuppressCancellationThrow();
            var asset = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // The await can finish after the block is torn down, so the controller is only applied
            // if the load succeeded and the block still exists.
            if (asset.IsLoaded && !Destroyed) {
                var overrideController = new AnimatorOverrideController(asset.Result);
                _characterAni.runtimeAnimatorController = overrideController;
            }
        }

        protected override void FindGameObject() {
            base.FindGameObject() ;
            _enemyAnima = this.FindObjectInGame<Animator>("小暑_NOani_0");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd (1)");
            _breatheEffect = FindObjectInGame("小暑_NOani_0/喘气特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void OnFirstInitItem() {
            PlayLoopRunSound(true, true);
            // The stored effect transform is placed at the screen position of the boom effect,
            // seen through the scene camera. It becomes the end point of the flying effect in
            // OnAnswerRight.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);

        }

        protected override void PlayRightSound() {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item) {
            item.SpecialHide();
            // The counter rises before any check, so on the last correct answer it equals
            // RoundCount.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing the holders, like the SetActive(false)/SetActive(true) pair
            // below, restarts the effect even if it is still visible from the previous round.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var trans = _itemEffectTrans[0];
            var go = trans.gameObject;
            go.SetActive(false);
            go.SetActive(true);
            // With From(), the tween starts at the tapped item and ends at the transform's current
            // position. The effect therefore flies from the item to the spot set in
            // OnFirstInitItem.
            trans.DOMove(item.transform.position, 1f).From().OnComplete(() => {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() => {

                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed rises from 0 to 1 over 0.5 s. When the ramp ends, the reach trigger
                    // fires.
                    DOTween.To(() => { return 0f; }, x => {
                        _characterAni.SetFloat("RunSpeed", x);
                    }, 1f, .5f).SetEase(Ease.InOutQuad).OnComplete(()=> _characterAni.SetTrigger("伸手")).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The looping run sound resumes 2.228 s later, after the fast-run sound
                        // set above.
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true, true);
                        }, 2.228f);
                        // A blendable relative move is used so it can overlap with the equal
                        // backward move in SlowDown without either tween overriding the other.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => {
                            // The round is only handed to the base class after SlowDown has
                            // brought the character back.
                            SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item)); }, 2, 1);
                    }
                }, .5f);
            }).SetLink(go);
        }
        protected override void OnAnswerWrong(HsGameItemBaseWidget item) {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }
        /// <summary>
        /// Shows the breathing effect for 0.6 s. It then loops forever: shown for 0.5 s, hidden for
        /// 1 s, a 1.5 s cycle. It has no exit condition of its own.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {

            EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
            yield return Coro.Wait(0.6f);
            while (true)
            {

                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.5f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1);
            }
        }
        /// <summary>
        /// Reverses a surge. RunSpeed falls from 1 to 0 while the character moves back by dis over
        /// time. The action runs when that move completes. With dis 2 and time 2, the character
        /// returns to where the 1.5 s forward move began.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => { return 1f; }, x => {
                _characterAni.SetFloat("RunSpeed", x);
            }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (-dis), time).SetEase(Ease.InOutQuad).OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }
        /// <summary>
        /// Final-round sequence. The background is told to stop after 0.2 s. The enemy moves one
        /// unit right, lands at world Y 0 and starts breathing. The camera moves to the end point
        /// over 1 s. The character brakes, closes in, and turns. base.OnAnswerRight is called last,
        /// about 4.5 s after the coroutine starts.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item) {


            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
            }, 1, 1);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(1f);
            _enemyAnima.transform.DOMoveY(0, .5f).SetLink(_enemyAnima.gameObject);
            _enemyAnima.SetTrigger("落下累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false, true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(.5f);
            // The move is 2.3 + 1 = 3.3 units over 1.5 × 0.6 = 0.9 s.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance+1), _chaseTime * .6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            // The wait is 0.9 + 0.2 = 1.1 s, so the move has ended before the run effects are
            // hidden.
            yield return Coro.Wait(_chaseTime * .6f + .2f);
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // The look target is 10 units along −Z from the character, so it turns to face −Z.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), .3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
