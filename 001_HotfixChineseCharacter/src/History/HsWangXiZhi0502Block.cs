/*
 * Runs a chase round in which the player character runs after a fleeing enemy while the river-side
 * background scrolls. FindGameObject and InitData cache the animators, the camera and the effect
 * objects, and Load replaces the character's animator with an override of a loaded chase
 * controller. Each right answer flies the single item effect from the answered item to the
 * character and speeds the run up. On a non-final round the character surges forward, then
 * SlowDown brings it back before base.OnAnswerRight runs. When _currentRoundCount reaches
 * RoundCount, GoCatch plays the ending and calls the base handler only at its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiZhi0502Block";

        #region 字段定义
        
        private Animator _characterAni;
        private Animator _enemyAnima;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _breatheEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyRunEffect;
        private GameObject _fastRunEffect;
        private GameObject _boomEffect;
        private ZhuiZhu_RiverSideWidget _sceneWidget;
        
        #endregion

        #region 一些参数定义
        /// <summary>
        /// Distances are in local x units. GoCatch moves the character by _catchDistance + 1, so 3
        /// + 1 = 4 units. _chaseDistance is the forward surge on non-final rounds, and SlowDown
        /// undoes exactly that amount, so the character's x is unchanged between rounds.
        /// </summary>
        private readonly float _catchDistance = 3;
        private readonly float _chaseDistance = 2;
        /// <summary>
        /// Duration of the forward surge. GoCatch uses 0.6 of it for its final dash, which gives
        /// 0.6 * 1.5 = 0.9 s.
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime = 2;
        #endregion
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _enemyAnima = this.FindObjectInGame<Animator>("未羊_NOani_0");
            // The enemy is set running as soon as it is found, so it already runs when the round
            // starts.
            _enemyAnima.SetTrigger("Run");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEnd");
            
            _breatheEffect = FindObjectInGame("未羊_NOani_0/喘气特效");
            _enemyRunEffect = FindObjectInGame("未羊_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

        protected override void InitData()
        {
            base.InitData();
            // Only one item effect is used, and OnAnswerRight always takes _itemEffectTrans[0].
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = this.FindObjectInGame<Animator>("多宝_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_RiverSideWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }
        
        protected override void InitItems(List<string> words)
        {
            // Places the parents of items 0 to 3 before base setup runs, so Items must hold at
            // least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530, 0);
            Items[1].transform.parent.localPosition = new Vector3(0, 440, 0);
            Items[2].transform.parent.localPosition = new Vector3(75, 245, 0);
            Items[3].transform.parent.localPosition = new Vector3(0, 50, 0);
            base.InitItems(words);
        }


        protected override async UniTask Load()
        {
           await base.Load().SuppressCancellationThrow();
            var runAnim = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝跑步追逐.controller", Token);
            // If the load fails or the block is destroyed during the await, the character keeps
            // its current controller.
            if (runAnim.IsLoaded && !Destroyed)
            {
                AnimatorOverrideController aoc = new AnimatorOverrideController(runAnim.Result);
                _characterAni.runtimeAnimatorController = aoc;
            }
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopRunSound();
            // Anchors the item effect at the boom effect's position, mapped through OnSetPos with
            // the scene camera.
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
            // Hiding and then showing restarts the boom effect even if it is still playing.
            EffectManager.HideHolders(_boomEffect.name,_boomEffect);
            EffectManager.ShowHolders(_boomEffect.name,_boomEffect);
            var rightItem = _itemEffectTrans[0];
            // 多宝拿已答对的字
            rightItem.gameObject.SetActive(false);
            // Toggling the object restarts the item effect for each answer.
            rightItem.gameObject.SetActive(true);
             // From() makes the tween start at the answered item and end at the effect's anchored
             // position near the character.
             rightItem.DOMove(item.transform.position, 1f)
                .From().OnComplete(() =>
                {
                    PlayPursueFlyFeedbackEffectSound();
                    AddTimeOut(() =>
                    {
                        EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
                        EffectManager.ShowHolders(_fastRunEffect.name,_fastRunEffect);
                        // Ramps RunSpeed from 0 to 1 over 0.5 s and then fires the reach trigger.
                        // SetLink ends the tween if the character object is destroyed.
                        DOTween.To(() => 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad)
                            .OnComplete(() => { _characterAni.SetTrigger("伸手"); }).SetLink(_characterAni.gameObject);
                        PlayLoopRunSound(false);
                        PlayRunSpeedUpSound();
                        // The final right answer skips the surge-and-return and goes straight to
                        // the catch sequence.
                        if (_currentRoundCount == RoundCount)
                        {
                            AddCoroutine(GoCatch(item));
                        }
                        else
                        {
                            // The looping run sound was stopped just above and starts again 2.228
                            // s later.
                            AddTimeOut(()=>PlayLoopRunSound(),2.228f);
                            // The surge starts 0.4 s late and lasts _chaseTime, giving 2 units
                            // over 1.5 s.
                            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance,
                                    _chaseTime)
                                .SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject);
                            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                            {
                                // Once the background speed change calls back, the character
                                // returns the same _chaseDistance over _backTime. Only after that
                                // does the base handler advance the round.
                                SlowDown(_chaseDistance, _backTime, () => base.OnAnswerRight(item));
                            }, 2f, 1f);
                        }
                    }, 0.5f);
                }).SetLink(rightItem.gameObject);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        /// <summary>
        /// Waits 1.3 s, then shows the panting effect for 0.5 s and hides it for 1 s. The loop
        /// never exits on its own.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(1.3f);
            while (true)
            {
                EffectManager.ShowHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(0.5f);
                EffectManager.HideHolders(_breatheEffect.name,_breatheEffect);
                yield return Coro.Wait(1);
            }
        }

        /// <summary>
        /// Both tweens run for the same time. RunSpeed always starts from 1, whatever its current
        /// value. The callback fires when the move back ends, not when the speed tween ends.
        /// </summary>
        private void SlowDown(float dis, float time, Action action)
        {
            EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            DOTween.To(() => 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(Ease.InOutQuad)
                .SetLink(_characterAni.gameObject);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (-dis), time).SetEase(Ease.InOutQuad)
                .OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }

        /// <summary>
        /// Final-round ending, measured from its start. The background slows and stops while the
        /// enemy moves 2 units from 0.4 s. At 1 s the enemy collapses and the camera starts a 1 s
        /// move to the end point. At 1.5 s the character brakes. At 2 s it dashes 4 units in 0.9 s.
        /// At 3.1 s it cheers and turns. At 4.6 s base.OnAnswerRight runs.
        /// </summary>
        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f); }, 1f, 1f);
            _enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 2f, 1).SetDelay(0.4f).SetEase(Ease.InOutQuad)
                .SetLink(_enemyAnima.gameObject);
            yield return Coro.Wait(1);
            _enemyRunEffect.SetActive(false);
            _enemyAnima.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            PlayLoopRunSound(false);
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), 0.6f * _chaseTime)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return Coro.Wait(0.6f * _chaseTime + 0.2f);
            EffectManager.HideHolders(_fastRunEffect.name,_fastRunEffect);
            EffectManager.HideHolders(_normalRunEffect.name,_normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Looking at a point 10 units toward -z turns the character to face the -z direction.
            _characterAni.transform.DOLookAt(_characterAni.transform.position+ new Vector3(0, 0, -10), 0.3f)
                .SetLink(_characterAni.gameObject);
            yield return Coro.Wait(1.5f);
            base.OnAnswerRight(item);
        }
    }
}
