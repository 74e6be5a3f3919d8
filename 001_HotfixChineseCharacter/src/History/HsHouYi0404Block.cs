/*
 * Runs a rowing-boat chase round with a scrolling sea, an animated rower, boat and oar, and a
 * speed burst for each correct answer. Load gives the three animators their controllers,
 * InitGameData builds a paused sway tween for the boat, and OnFirstInitItem starts rowing and a
 * coroutine that splashes the oar each stroke. Each correct answer flies an item effect to _pos,
 * then plays a temporary boost. On the last round it instead stops the background at an end point
 * while the camera pans, and only then calls base OnAnswerRight. All three animators share a
 * SpeedUp float that each boost tweens from 0 to 1 and back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHouYi0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsHouYi0404Block";

        /// <summary>
        /// Holds the backgroundAutoMoveCtrl used to boost the scrolling sea and later stop it.
        /// </summary>
        private ZhuiZhu_SeaWidget _sceneWidget;

        /// <summary>
        /// Landing point of the flying item effect, computed once in InitGameData from the boost
        /// effect's position.
        /// </summary>
        private Vector3 _pos;

        /// <summary>
        /// Built once, paused and not auto-killed, so Restart can replay it on every non-final
        /// correct answer.
        /// </summary>
        private Sequence _moveSequence;
        /// <summary>
        /// Final-round polling loop; it kills itself once the target point passes the end point.
        /// </summary>
        private Tween _moveCheckTween;

        /// <summary>
        /// The sway moves 1.8 units right over 2.25 s, waits 0.4 s, then moves 1.8 units left over
        /// 2.25 s, so 4.9 s in total.
        /// </summary>
        private readonly float _moveDestance = 1.8f;
        private readonly float _moveDuration = 4.5f;

        /// <summary>
        /// Hysteresis flag for the splash: set when the oar's local y drops below 0.2 and cleared
        /// above 0.25, so each dip splashes once.
        /// </summary>
        private bool _isInWater;
        /// <summary>
        /// Kept so the final round can stop the splash coroutine.
        /// </summary>
        private ILRSCoroutine.CoroutineID _coroutineID;
        
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Transform _oarsPoint;
        private GameObject _oarEffect;
        private Transform _endPointTran;
        private GameObject _boomEffect;
        private Transform _boatAllTran;
        private Transform _targetPointTran;
        private GameObject _normalEffect;
        private GameObject _speedUpEffect;
        private Animator _boatAnimator;
        private Animator _characterAni;
        private Animator _oarAnimator;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonPursueItemEffectPath();
            _itemEffectNum = 1;

            _characterAni = FindObjectInGame<Animator>("划船/多宝_NOani_0");
            _boatAnimator = FindObjectInGame<Animator>("划船/船_NOani_0");
            _oarAnimator = FindObjectInGame<Animator>("划船/船桨_NOani_0");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _oarsPoint = FindObjectInGame<Transform>("划船/船桨_NOani_0/chuanjiang_00/chuanjiang_01/chuanjiang_002");
            _endPointTran = FindObjectInGame<Transform>("终点位置");
            
            _boomEffect = FindObjectInGame("划船/加速能量反馈特效");
            _oarEffect = FindObjectInGame("划船/船桨_NOani_0/舀水特效");
            _boatAllTran = FindObjectInGame<Transform>("划船");
            _targetPointTran = FindObjectInGame<Transform>("场景 (1)");
            _normalEffect = FindObjectInGame("划船/划船水波特效");
            _speedUpEffect = FindObjectInGame("划船/划船加速特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SeaWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            
            _pos = OnSetPos(_boomEffect.transform.position);
            
            _moveSequence = DOTween.Sequence();
            // Both moves are relative and opposite, so the boat ends where it started; SetLink
            // ties the tween's lifetime to the boat object.
            _moveSequence.Append(_boatAllTran.DOMove(Vector3.right * _moveDestance, _moveDuration * 0.5f).SetEase(Ease.InOutQuad).SetRelative(true).SetLink(_boatAllTran.gameObject))
            .AppendInterval(0.4f)
            .Append(_boatAllTran.DOMove(Vector3.right * -_moveDestance, _moveDuration * 0.5f).SetRelative(true).SetLink(_boatAllTran.gameObject).SetEase(Ease.InOutQuad).SetLink(_boatAllTran.gameObject)).SetEase(Ease.InOutSine).SetAutoKill(false).Pause().SetLink(_boatAllTran.gameObject);

            PlayLoopSeaSound(true, true);
        }

        protected override async UniTask Load()
        {
            // Cancellation of the base load does not throw here; the Destroyed checks below keep a
            // removed block from being touched after the awaits.
            await base.Load().SuppressCancellationThrow();
            
            var baseControllerRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝划船.controller", Token);
            if (baseControllerRes.IsLoaded && !Destroyed)
            {
                // The boat and oar later share one override controller instance, so they run the
                // same state machine on separate animators.
                AnimatorOverrideController baseController = new AnimatorOverrideController(baseControllerRes.Result);
                _characterAni.runtimeAnimatorController = baseController;
                
                // The second controller is only requested when the first one loaded and the block
                // still exists.
                var commonControllerRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/追逐船和船桨.controller", Token);
                if (commonControllerRes.IsLoaded && !Destroyed)
                {
                    AnimatorOverrideController commonController = new AnimatorOverrideController(commonControllerRes.Result);
                    _boatAnimator.runtimeAnimatorController = commonController;
                    _oarAnimator.runtimeAnimatorController = commonController;
                }
            }
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            
            _boatAllTran.gameObject.SetActive(true);
            _characterAni.Play("划船");
            _boatAnimator.Play("划船");
            _oarAnimator.Play("划船");
            
            PlayLoopOarsSound(true, true);
            // The ID is stored so the final round's camera callback can remove this coroutine.
            _coroutineID = AddCoroutine(ShowOarsEffect());
        }

        private IEnumerator ShowOarsEffect()
        {
            while (true)
            {
                // Polled every 0.2 s; hiding and then showing restarts the splash effect instead
                // of leaving a running one.
                if (!_isInWater && _oarsPoint.localPosition.y < 0.2f)
                {
                    _isInWater = true;
                    App.Main.EffectManager.HideHolders(_oarEffect.name, _oarEffect);
                    App.Main.EffectManager.ShowHolders(_oarEffect.name, _oarEffect);
                }

                if (_oarsPoint.localPosition.y > 0.25f && _isInWater)
                {
                    _isInWater = false;
                }

                yield return Coro.Wait(0.2f);
            }
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
    

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayPursueFlyTrailEffectSound();
            
            // The hide then show pair restarts the boost effect even if it is still playing.
            App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
            App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
            var effect = _itemEffectTrans[0];
            effect.position = item.transform.position;
            // Turning the object off and on restarts the item effect at the answered item's
            // position.
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);

            // Everything after this runs when the 1 s flight ends, so the round counter only
            // advances once the effect lands.
            effect.DOMove(_pos, 1).OnComplete(() =>
            {
                // The oar loop is muted for the speed-up sound and resumes 2.14 s later.
                PlayLoopOarsSound(false, true);
                PlayOarsSpeedUpSound();
                AddTimeOut(()=>PlayLoopOarsSound(true, true), 2.14f);
                
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    // Finds the background item whose x lies farthest from its MovingRangeMin. The
                    // scan stops at the first item with fewer than 3 children, and index 0 wins
                    // ties. For example, offsets 2, 5, 3 choose index 1; if item 0 has fewer than
                    // 3 children, index 0 is used.
                    var bgItems = _sceneWidget.backgroundAutoMoveCtrl.BgItems;
                    int maxDisIndex = 0;
                    float maxOffset = Mathf.Abs(bgItems[0].MovingRangeMin - bgItems[0].transform.position.x);;
                    
                    for (int i = 0; i < bgItems.Length; i++)
                    {
                        if (bgItems[i].transform.childCount < 3)
                        {
                            break;
                        }

                        float offset = Mathf.Abs(bgItems[i].MovingRangeMin - bgItems[i].transform.position.x);
                        if (offset > maxOffset)
                        {
                            maxOffset = offset;
                            maxDisIndex = i;
                        }
                    }

                    // Parenting makes the target point scroll with that background item.
                    _targetPointTran.SetParent(bgItems[maxDisIndex].transform);
                    
                    // Every 0.02 s, checks whether the target has scrolled left of the end point.
                    // If so, it stops the background, reparents the target to the end point in the
                    // stop callback, and ends the loop.
                    _moveCheckTween = DOTween.Sequence().AppendCallback(() =>
                        {
                            if (_targetPointTran.position.x < _endPointTran.position.x)
                            {
                                _sceneWidget.backgroundAutoMoveCtrl.OnStop(()=> _targetPointTran.SetParent(_endPointTran));
                                _moveCheckTween?.Kill();
                            }
                        })
                        .AppendInterval(0.02f)
                        .SetLoops(-1).SetLink(_targetPointTran.gameObject);
                    
                    App.Main.EffectManager.ShowHolders(_speedUpEffect.name, _speedUpEffect);
                    _normalEffect.SetActive(false);
                    // SpeedUp rises from 0 to 1 over 1 s; the second tween waits 4 s and then
                    // eases it back to 0 over 1 s.
                    DOTween.To(()=>0f, x =>
                    {
                        _characterAni.SetFloat("SpeedUp", x);
                        _boatAnimator.SetFloat("SpeedUp", x);
                        _oarAnimator.SetFloat("SpeedUp", x);
                    },1f, 1).SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject).SetLink(_oarAnimator.gameObject);
                    DOTween.To(() => 1f, 
                        x =>
                        {
                            _characterAni.SetFloat("SpeedUp", x);
                            _boatAnimator.SetFloat("SpeedUp", x);
                            _oarAnimator.SetFloat("SpeedUp", x);
                        }, 0, 1).SetDelay(4).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject).SetLink(_oarAnimator.gameObject);

                    // The 5 s camera pan gates the ending. When it finishes, the animators get the
                    // happy trigger, the oar sound and splash coroutine stop, and the base answer
                    // handling runs last.
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 5).SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                        _characterAni.SetTrigger("BoatHappy");
                        _boatAnimator.SetTrigger("BoatHappy");
                        _oarAnimator.SetTrigger("BoatHappy");
                        
                        PlayLoopOarsSound(false, true);
                        PlayDuoBaoHappySound();
                        RemoveCoroutine(_coroutineID);
                        
                        base.OnAnswerRight(item);
                    }).SetLink(_targetCamera.gameObject);
                    // Skips the ordinary boost path below.
                    return;
                }
                 
                _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 2, 3);
                DOTween.To(()=>0f, x =>
                {
                    _characterAni.SetFloat("SpeedUp", x);
                    _boatAnimator.SetFloat("SpeedUp", x);
                    _oarAnimator.SetFloat("SpeedUp", x);
                },1f, 1).SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject).SetLink(_oarAnimator.gameObject);
                App.Main.EffectManager.ShowHolders(_speedUpEffect.name, _speedUpEffect);
                // Restart(true) replays the sway from its start, even if a previous sway is still
                // running.
                _moveSequence.Restart(true);

                // Fires 2.5 s after the boost (_moveDuration - 2): it hides the speed effect,
                // eases SpeedUp back to 0 over 1.5 s and returns control to the base. The sway
                // keeps running to its 4.9 s end.
                AddTimeOut(()=>
                {
                    App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                    DOTween.To(()=>1f, x =>
                    {
                        _characterAni.SetFloat("SpeedUp", x);
                        _boatAnimator.SetFloat("SpeedUp", x);
                        _oarAnimator.SetFloat("SpeedUp", x);
                    },0, 1.5f).SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject).SetLink(_oarAnimator.gameObject);
                    
                    base.OnAnswerRight(item);
                },_moveDuration-2);
            }).SetLink(effect.gameObject);
        }

        public override void OnRemove()
        {
            // Both looping sounds are stopped here, including the oar loop, which may have been
            // restarted by a pending 2.14 s timeout.
            base.OnRemove();
            PlayLoopSeaSound(false, true);
            PlayLoopOarsSound(false, true);
        }
    }
}
