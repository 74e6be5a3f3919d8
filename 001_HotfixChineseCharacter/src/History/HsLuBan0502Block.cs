/*
 * Runs one chase round of a word game. The player character runs across a scrolling riverside
 * scene after an enemy, and each correct answer drives a burst of speed. Loading swaps a chase
 * animator controller onto the character. OnAnswerRight flies an effect from the answered item,
 * ramps RunSpeed, then either surges and falls back (GoChase) or, on the final round, plays the
 * catch sequence (GoCatch). Both paths call base.OnAnswerRight only after their animation ends, so
 * round progression waits for the visuals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using Coro = ILRuntime.Redstone.Coro;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Res;
using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsLuBan0502Block";
        private Animator _characterAni;
        private ZhuiZhu_RiverSideWidget _sceneWidget;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _enemyAni;

        private GameObject _boomEffect;
        private GameObject _normalRunEffect;
        private GameObject _enemyMoveEffect;
        private GameObject _fastRunEffect;
        private GameObject _breatheEffect;
        /// <summary>
        /// Used only in GoCatch, where the character moves by this plus 1, so 3.3 units, to close
        /// the gap and catch the enemy.
        /// </summary>
        private readonly float _catchDistance = 2.3f;
        /// <summary>
        /// GoChase moves forward by this amount and later back by the same amount, so each surge
        /// ends where it started.
        /// </summary>
        private readonly float _chaseDistance = 1.8f;//追逐距离单次移动距离
        
        /// <summary>
        /// GoCatch moves the character over 0.6 of this, giving 0.9 seconds.
        /// </summary>
        private readonly float _chaseTime = 1.5f;
        private readonly float _backTime=1.5f;
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _enemyAni = FindObjectInGame<Animator>("子鼠_NOani_0");
            _breatheEffect = FindObjectInGame("子鼠_NOani_0/喘气特效");
            _enemyMoveEffect = FindObjectInGame("子鼠_NOani_0/走路特效");
            _normalRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/走路特效");
            _fastRunEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速跑");
            _boomEffect = FindObjectInGame("多宝_NOani_0/YiFuOBJ/加速能量反馈特效");
        }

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
            // The widget's background auto-move supplies the scrolling speed that GoChase and
            // GoCatch change through OnSpeed.
            _sceneWidget = AddWidget<ZhuiZhu_RiverSideWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }

        protected override async UniTask Load()
        {
            await base.Load();
            // The block can be destroyed while the base load is awaited, so this is checked before
            // starting the next load.
            if (!Destroyed)
            {
                var spriteRes =
                    await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                        "historystory.seg/animator/多宝跑步追逐.controller", Token);
                // Checked again because the block may be destroyed during the controller load as
                // well.
                if (spriteRes.IsLoaded && !Destroyed)
                {
                    // The loaded controller is wrapped in an override controller before it is
                    // assigned to the character.
                    var json = new AnimatorOverrideController(spriteRes.Result);
                    _characterAni.runtimeAnimatorController = json;
                }
            }
        }

        protected override void InitItems(List<string> words)
        {
            // The parents are positioned before base.InitItems runs, so the base setup starts from
            // these layout slots.
            Items[0].transform.parent.localPosition = new Vector3(-200, 530);
            Items[1].transform.parent.localPosition = new Vector3(0, 440);
            Items[2].transform.parent.localPosition = new Vector3(75, 245);
            Items[3].transform.parent.localPosition = new Vector3(0, 50);
            base.InitItems(words);
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            PlayLoopRunSound(true);
            // The shared fly effect is placed at the boost effect's position, so it ends its
            // flight on the character.
            _itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Unlike the base class, progression is not triggered here; GoChase or GoCatch calls
            // base.OnAnswerRight when its animation ends.
            item.SpecialHide();
            _currentRoundCount++;
            PlayPursueFlyTrailEffectSound();
            
            
            // Hiding and then showing restarts the boost effect even if it is still playing from a
            // previous answer.
            EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var t = _itemEffectTrans[0];
            // Toggling the object off and on restarts the fly effect before it is tweened again.
            t.gameObject.SetActive(false);
            t.gameObject.SetActive(true);
            // With From(), the effect tweens from the item's position back to where it currently
            // sits, which is the character.
            t.DOMove(item.CurrentTrans.position, 1f).From()
                .OnComplete(() =>
                {
                    PlayPursueFlyFeedbackEffectSound();
                    AddTimeOut(() =>
                    {
                        EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                        EffectManager.ShowHolders(_fastRunEffect.name, _fastRunEffect);
                        // RunSpeed rises from 0 to 1 over 0.5 seconds, ignoring time scale, and
                        // the reach trigger fires at full speed.
                        DOTween.To(() => 0f, X => { _characterAni.SetFloat("RunSpeed", X); }, 1f, 0.5f)
                            .SetEase(Ease.InOutSine).OnComplete(() =>
                            {
                                _characterAni.SetTrigger("伸手");
                            }).SetLink(_characterAni.gameObject).SetUpdate(true);
                        PlayLoopRunSound(false);
                        PlayRunSpeedUpSound();
                        // Once the round count reaches RoundCount, the catch plays instead of a
                        // chase, and the return skips GoChase.
                        if (_currentRoundCount == RoundCount)
                        {
                            AddCoroutine(GoCatch(item));
                            return;
                        }
                        GoChase(item);
                    }, 0.5f);
                }).SetLink(t.gameObject);
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _characterAni.SetTrigger("答错");
        }

        public void GoChase(HsGameItemBaseWidget item)
        {
            // The looping run sound, stopped when the speed-up began, resumes after 2.228 seconds.
            AddTimeOut(() =>
            {
                PlayLoopRunSound(true);
            }, 2.228f);
            // The move is blendable, so it can overlap the return move started in the OnSpeed
            // callback without either one overwriting the other.
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f)
                .SetEase(Ease.InOutSine).SetLink(_characterAni.gameObject);
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
            {
                EffectManager.HideHolders(_fastRunEffect.name, _fastRunEffect);
                // Inside the OnSpeed callback, RunSpeed falls from 1 back to 0 and the character
                // returns by 1.8 over 1.5 seconds; the round advances only when that return
                // completes.
                DOTween.To(() => 1f, X => { _characterAni.SetFloat("RunSpeed", X); }, 0f, _backTime)
                    .SetEase(Ease.InOutSine).SetLink(_characterAni.gameObject).SetUpdate(true);
                _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * -_chaseDistance, _backTime)
                    .SetEase(Ease.InOutSine).OnComplete(()=>
                    {
                        base.OnAnswerRight(item);
                    }).SetLink(_characterAni.gameObject);
            },2f,1f);
        }

        public IEnumerator GoCatch(HsGameItemBaseWidget item)
        {
            // The background stops from inside the speed callback, so the scenery halts when the
            // catch begins.
            _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() => { _sceneWidget.backgroundAutoMoveCtrl.OnStop(null); }, 1, 1f);
            _enemyAni.transform.DOBlendableLocalMoveBy(Vector3.right * 0.8f, 1).SetDelay(0.4f).SetEase(Ease.InOutSine)
                .SetLink(_enemyAni.gameObject);
            yield return Coro.Wait(1);
            _enemyMoveEffect.SetActive(false);
            // After the enemy's 1-second move, it collapses and the breathing puffs start.
            _enemyAni.SetTrigger("累趴");
            AddCoroutine(PlayBreatheEffect());
            _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
            yield return Coro.Wait(0.5f);
            // The brake trigger fires 0.5 seconds into the 1-second camera move to the end point.
            _characterAni.SetTrigger("刹车");
            PlayBrakeSound();
            yield return Coro.Wait(0.5f);
            _characterAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 1), _chaseTime * 0.6f)
                .SetEase(Ease.Linear).SetLink(_characterAni.gameObject);
            // The wait of 0.2 + 0.9 seconds outlasts the 0.9-second move, so sounds and effects
            // stop only after the character has arrived.
            yield return Coro.Wait(0.2f + _chaseTime * 0.6f);
            PlayLoopRunSound(false);
            _normalRunEffect.SetActive(false);
            _fastRunEffect.SetActive(false);
            _characterAni.SetTrigger("Happy");
            PlayDuoBaoHappySound();
            // The look target is 10 units along negative Z, which turns the character to face that
            // direction.
            _characterAni.transform.DOLookAt(_characterAni.transform.position + new Vector3(0, 0, -10), 0.3f)
                .SetLink(_characterAni.gameObject);
            
            // The happy animation plays for 1.5 seconds before the round is reported as finished.
            yield return Coro.Wait(1.5f);
            
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// After a 1.35-second delay, this loops without end: the breath effect shows for 0.5
        /// seconds and stays hidden for 1.1 seconds, a 1.6-second cycle.
        /// </summary>
        private IEnumerator PlayBreatheEffect()
        {
            yield return Coro.Wait(1.35f);
            while (true)
            {
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                EffectManager.ShowHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(0.5f);
                EffectManager.HideHolders(_breatheEffect.name, _breatheEffect);
                yield return Coro.Wait(1.1f);
            }
        }


        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Stops the looping run sound, which would otherwise keep playing after the block is
            // removed.
            PlayLoopRunSound(false);
        }
    }
}
