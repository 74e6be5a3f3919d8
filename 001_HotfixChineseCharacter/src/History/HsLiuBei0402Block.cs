/*
 * Runs a chase game in which each right answer makes the character speed up behind a runner. Load
 * replaces the character's animator controller with an override of a separately loaded one, and
 * InitGameData starts a scene widget with an auto-moving background. Each right answer flies an
 * effect from the item to the character and then ramps RunSpeed up. On rounds that are not the
 * last, the character surges forward _chaseDistance and SlowDown pulls it back by the same
 * distance before the base handler runs, so its place is unchanged between rounds. The last round
 * runs GoCatch instead, which stops the background, moves the camera and ends with the character
 * celebrating.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0402Block : HsGameBaseBlock
    {
        public new const string NAME = "HsLiuBei0402Block";

        /// <summary>
        /// _catchDistance is used only in GoCatch, where the final dash covers it plus 1, which is
        /// 4 units.
        /// </summary>
        private readonly float _catchDistance = 3f;
        /// <summary>
        /// The forward surge and the backward drift in SlowDown both use this distance, so they
        /// cancel each other.
        /// </summary>
        private readonly float _chaseDistance = 1.5f;
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2f;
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
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            // The character is looked up here rather than in FindGameObject, and Load assigns its
            // controller.
            _characterAni = this.FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override async UniTask Load()
        {
            // If the base load is cancelled, the cancellation is swallowed instead of thrown, and
            // this method keeps going.
            await base.Load().SuppressCancellationThrow();
            var runControllerRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/多宝跑步追逐.controller", Token);
            // The controller is assigned only if loading succeeded and the block was not destroyed
            // during the await.
            if (runControllerRes.IsLoaded && !Destroyed)
            {
                var overrideController = new AnimatorOverrideController(runControllerRes.Result);
                _characterAni.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_Street2Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override void InitItems(List<string> words)
        {
            // The parents of the first four items are placed at fixed positions before the base
            // setup, so Items must hold at least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-300, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(-100, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(-25, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(-100, 50, 0);
            base.InitItems(words);
        }

        /// <summary>
        /// After 0.9 seconds the breathe effect shows for 0.6 seconds and hides for 1 second, a
        /// 1.6-second cycle. The loop never ends on its own.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(0.9f);
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.6f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1f);
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound(true, true);
            // The fly effect rests at the screen position of the boom effect. This is the end
            // point of the From() tween in OnAnswerRight.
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
            // The count goes up before any animation, so the last-round check later in this method
            // already sees the new value.
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            // Hiding and then showing the holders restarts the boom effect, and the deactivate and
            // reactivate below restart the fly effect the same way.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            Transform trans = _itemEffectTrans[0];
            GameObject go =  trans.gameObject;
            go.SetActive(false);
            go.SetActive(true);
            // With From(), the effect travels from the item's position back to its resting spot by
            // the character, which takes 1 second.
            trans.DOMove(item.transform.position, 1f).From().OnComplete(() =>
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(() =>
                {
                    EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                    EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                    // RunSpeed ramps from 0 to 1 over 0.5 seconds, and the reaching trigger fires
                    // when the ramp completes.
                    DOTween.To(() => { return 0.0f; }, x => { _characterAni.SetFloat("RunSpeed", x); }, 1.0f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        _characterAni.SetTrigger("伸手");
                    }).SetLink(_characterAni.gameObject);
                    PlayLoopRunSound(false, true);
                    PlayRunSpeedUpSound();
                    if (_currentRoundCount == RoundCount)
                    {
                        AddCoroutine(GoCatch(item));
                    }
                    else
                    {
                        // The looping run sound comes back 2.228 seconds later, after the speed-up
                        // sound.
                        AddTimeOut(() =>
                        {
                            PlayLoopRunSound(true, true);
                        }, 2.228f); 
                        // After a 0.4-second delay the character moves 1.5 units forward over 1.5
                        // seconds. It is pulled back by SlowDown when the background's OnSpeed
                        // callback fires.
                        _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime)
                            .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            SlowDown(_chaseDistance,_backTime, () => { base.OnAnswerRight(item);});
                        }, 2);
                    }
                }, 0.5f);
            }).SetLink(go);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// SlowDown reverses a surge: it hides the fast-run effect, ramps RunSpeed from 1 to 0 and
        /// moves the character dis units back, both over time. The action runs only when the move
        /// completes; for a round this means 1.5 units over 2 seconds.
        /// </summary>
        private void SlowDown(float dis, float time, System.Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            DOTween.To(() => { return 1.0f; }, x => { _characterAni.SetFloat("RunSpeed", x); }, 0, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time)
                .SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    action?.Invoke();
                }).SetLink(_characterAni.gameObject);
        }
        
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background stops over 0.2 seconds once its speed change calls back.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null,0.2f);
            }, 1);
            // After a 0.4-second delay the runner moves 2 units forward over 1.5 seconds, and its
            // run effect is switched off.
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2.0f, 1.5f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
            _enemyRunEffect.SetActive(false);
            yield return Coro.Wait(1.5f);
            // The runner collapses, the breathing loop starts, and the camera moves to CameraEnd
            // over 1.4 seconds.
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false,true);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.4f).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.4f).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            // About one second after the collapse, the character dashes 4 units in _chaseTime *
            // 0.6 = 0.9 seconds. The wait below adds 0.2 seconds so the dash has finished.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1.0f), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(_chaseTime * 0.6f + 0.2f);
            // Both run effects are hidden, and the character celebrates and turns toward -Z.
            EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            
            // The base handler runs last, 1.5 seconds after the celebration begins.
            base.OnAnswerRight(item);
            
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = this.FindObjectInGame<Animator>("汉子@牛_互动_跑步");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd");
            _breatheEffect = FindObjectInGame("汉子@牛_互动_跑步/喘气特效");
            _enemyRunEffect = FindObjectInGame("汉子@牛_互动_跑步/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
    }
}
