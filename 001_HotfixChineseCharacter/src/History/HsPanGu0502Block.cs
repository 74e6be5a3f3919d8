/*
 * Runs a chase level in which the character animated by _characterAni runs after the animator
 * _enemyAni while the background scrolls. Load swaps in a running animator controller, and
 * InitGameData starts the background and the looping run sound. A right answer hides the item,
 * counts the round and flies an effect from the item to a point above the character, then speeds
 * up the run. Every round but the last runs a chase that moves forward and back again. The last
 * round, where _currentRoundCount reaches RoundCount, runs the catch sequence instead.
 * base.OnAnswerRight is called only when that sequence has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsPanGu0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsPanGu0502Block";
        //关卡相机
        Camera _sceneCamera;
        Transform _cameraEndPoint;
        //场景管理
        ZhuiZhu_SpaceWidget _sceneWidget;
        //喘气特效
        GameObject _breatheEffect;
        //敌人动画
        Animator _enemyAni;
        //追人跑步特效
        GameObject _monsterRunEffect;
        //多宝跑步特效
        GameObject _normalRunEffect;
        //多宝加速跑特效
        GameObject _fastRunEffect;
        //多宝动画
        Animator _characterAni;
        //加速特效
        GameObject _boomEffect;
        //法术效果终点
        Vector3 _effectMoveEnd;
        //多宝追人前进距离
        float _catchDistance = 2.5f;
        //多宝追人后退距离
        float _chaseDistance = 1.8f;
        //多宝追人时间
        float _chaseTime = 1.5f;
        //多宝退后时间
        float _backTime = 2f;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;
            _characterAni = this.FindObjectInGame<Animator>("多宝_NOani_0");
        }

        /// <summary>
        /// SuppressCancellationThrow makes cancellation of the base load end quietly rather than
        /// throw, so the controller load still runs; the controller is then only applied if it
        /// loaded and the block was not destroyed meanwhile.
        /// </summary>
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var ctrl = await AppCore.Res.LoadAsync<RuntimeAnimatorController>($"historystory.seg/animator/多宝跑步追逐.controller", Token);
            if (ctrl.IsLoaded && !Destroyed)
            {
                // The loaded controller is wrapped in an override controller before it is
                // assigned, rather than assigned directly.
                var over = new AnimatorOverrideController(ctrl.Result);
                _characterAni.runtimeAnimatorController = over;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _breatheEffect = FindObjectInGame("戊狗_NOani_0/喘气特效");
            _monsterRunEffect = FindObjectInGame("戊狗_NOani_0/走路特效");
            _enemyAni = this.FindObjectInGame<Animator>("戊狗_NOani_0");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SpaceWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            PlayLoopRunSound(true, true);
        }

        protected override void InitItems(List<string> words)
        {
            // Sets the parents of the first four items before base.InitItems runs, so the layout
            // needs at least four items.
            Items[0].transform.parent.localPosition = new Vector3(-200f, 530f, 0f);
            Items[1].transform.parent.localPosition = new Vector3(0f, 440f, 0f);
            Items[2].transform.parent.localPosition = new Vector3(75f, 245f, 0f);
            Items[3].transform.parent.localPosition = new Vector3(0f, 50f, 0f);
            base.InitItems(words);
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // Computed once, from a point 0.45 units above the character, through OnSetPos with
            // the level camera; every later fly effect ends at this stored point.
            _effectMoveEnd = OnSetPos(_characterAni.transform.position + new Vector3(0f, 0.45f, 0f), _sceneCamera);
        }

        /// <summary>
        /// Does not call base.OnAnswerRight here; FlyEffect, and then GoCatch or GoChase, call it
        /// once their animation ends.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount += 1;
            AddCoroutine(FlyEffect(item));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        IEnumerator FlyEffect(HsGameItemBaseWidget item)
        {
            // Hiding and then showing the holders restarts an effect that may still be playing;
            // the same pattern is used for every effect below.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            Transform effectTran = _itemEffectTrans[0];
            var effectObj = effectTran.gameObject;
            effectTran.position = item.transform.position;
            // Toggling the object off and on restarts the fly effect from the item's position.
            effectObj.SetActive(false);
            effectObj.SetActive(true);
            effectTran.DOMove(_effectMoveEnd, 1).SetLink(effectObj);
            PlayPursueFlyTrailEffectSound();
            // The 1 second wait matches the 1 second DOMove, so the feedback sound plays when the
            // effect arrives.
            yield return 1.0f.Wait();
            PlayPursueFlyFeedbackEffectSound();
            yield return 0.5f.Wait();
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
            // Raises the RunSpeed parameter from 0 to 1 over 0.5 s. SetUpdate(true) runs the tween
            // independent of Unity's time scale. The trigger fires when the tween ends.
            DOTween.To(()=> 0f, x => _characterAni.SetFloat("RunSpeed", x), 1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() => 
            {
                _characterAni.SetTrigger("伸手");
            }).SetLink(_characterAni.gameObject).SetUpdate(true);
            PlayRunSpeedUpSound();

            // Checked after the increment in OnAnswerRight, so with RoundCount 3 the third right
            // answer takes the catch branch.
            if (_currentRoundCount == RoundCount)
            {
                AddCoroutine(GoCatch(item));
            }
            else
            {
                GoChase(item);
            }
        }

        //最后抓住
        public IEnumerator GoCatch(HsGameItemBaseWidget item) 
        {
            BackgroundAutoMoveControlWidget bgCtrl = _sceneWidget.backgroundAutoMoveCtrl;
            // The background speeds up and stops itself through the callback passed to OnSpeed.
            bgCtrl.OnSpeed(() => { bgCtrl.OnStop(null, 0.2f); }, 1f, 1f);
            // OnDownEnemy negates its distance, so -0.6 moves the enemy 0.6 units to the right
            // over 1 s after a 0.4 s delay.
            OnDownEnemy(-0.6f, 1);
            yield return 1.0f.Wait();
            App.Main.EffectManager.HideHolders(_monsterRunEffect.name, _monsterRunEffect);
            App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
            _enemyAni.SetTrigger("累趴");
            PlayLoopRunSound(false, true);
            AddCoroutine(PlayBreatheEffect());
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return 0.5f.Wait();
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return 0.5f.Wait();
            // Moves 2.5 + 0.6 = 3.1 units over 1.5 × 0.6 = 0.9 s. The extra 0.6 equals the enemy's
            // shift above. The wait below is 0.9 + 0.2 = 1.1 s, so the move ends before the run
            // effects are hidden.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance+0.6f), _chaseTime*0.6f).SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            yield return (_chaseTime * 0.6f + 0.2f).Wait();
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            App.Main.EffectManager.HideHolders(_normalRunEffect.name, _normalRunEffect);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // Turns the character toward a point 10 units along negative z from itself.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f).SetLink(_characterAni.gameObject);
            yield return 1.5f.Wait();
            // The last round passes control to the base class only after the whole 5.1 s sequence.
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// Shows the breathe effect for 0.5 s and hides it for 1 s, a 1.5 s cycle after a 0.6 s
        /// start delay; the loop has no exit of its own.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return 0.6f.Wait();
            while (true)
            {
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                App.Main.EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return 0.5f.Wait();
                App.Main.EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return 1.0f.Wait();
            }
        }

        //往前追 追+退
        public void GoChase(HsGameItemBaseWidget item) 
        {
            // Moves the character 1.8 units forward over 1.5 s, starting after 0.4 s.
            OnDownLead(_chaseDistance, _chaseTime);
            //追到了 退后一小段距离
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(()=> 
            {
                // SlowDown moves the same 1.8 units back, so each chase round leaves the character
                // where it started.
                SlowDown(_chaseDistance, _backTime, () => 
                {
                    base.OnAnswerRight(item);
                });
            }, 2f, 1f);
        }

        //多宝速度慢慢的降下来
        private void SlowDown(float dis, float time, Action action)
        {
            App.Main.EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
            // Mirrors the speed-up in FlyEffect, taking RunSpeed from 1 back to 0 over the same
            // time as the move back.
            DOTween.To(()=> 1f, x => _characterAni.SetFloat("RunSpeed", x), 0f, time).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetUpdate(true);
            // The action runs from the move's OnComplete; if the tween is killed first, for
            // example when SetLink's object is destroyed, the action is not invoked.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() => { action?.Invoke(); }).SetLink(_characterAni.gameObject);
        }

        //加速前进
        private void OnDownLead(float dis, float time)
        {
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * dis, time).SetEase(Ease.InOutQuad).SetDelay(0.4f).SetLink(_characterAni.gameObject);
        }

        //敌人追击
        private void OnDownEnemy(float dis, float time)
        {
            _enemyAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).SetDelay(0.4f).SetLink(_enemyAni.gameObject);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Stops the looping run sound that InitGameData started, in case the block is removed
            // before the catch sequence stops it.
            PlayLoopRunSound(false, true);
        }
    }
}
