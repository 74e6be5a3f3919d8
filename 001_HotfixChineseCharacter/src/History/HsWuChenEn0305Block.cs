/*
 * Runs a rowing scene for an answer-driven round. After base setup finds the scene objects and
 * loads animator controllers, the rider, boat and oar animators play a rowing loop over a
 * scrolling background. A polling coroutine shows a scoop effect each time the oar dips. Each
 * right answer flies an item effect toward the boat, then either plays a short speed burst or, on
 * the last round, brings the scene to its end point, stops rowing, plays a jump and pushes the
 * camera in. The last-round sequence and the polling coroutine share the _isInEnd and _isFinish
 * flags, and base OnAnswerRight runs only once each sequence is done.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
using ILRuntime.Redstone;
using App.Main;
namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// Block for one round, built on the base block's find, init, load and answer hooks.
    /// </summary>
    public class HsWuChenEn0305Block : HsGameBaseBlock
    {
        /// <summary>
        /// Its projection gives the fly target, and it is moved to _cameraEndPoint after the jump.
        /// </summary>
        private Camera _targetCamera;
        /// <summary>
        /// Target of the final camera push, and the point the rider turns to face before jumping.
        /// </summary>
        private Transform _cameraEndPoint;
        
        private ParticleSystem _duobaoQuantEffect;
        private Transform _boatAllTran;
        /// <summary>
        /// Scene root that the last round reparents or tweens so the end point comes into view.
        /// </summary>
        private Transform _targetPointTran;
        private GameObject _speedUpEffectObj;
        private GameObject _normalEffectObj;
        private Transform _endPointTran;
        private Transform _duoBaoJumpPos;
        private GameObject _shadowCameraOne;
        private GameObject _shadowCameraTwo;
        private Animator _duobaoAnim;
        private Animator _boatAnim;
        private Animator _oarAnimator;
        
        public const string NAME = "HsWuChenEn0305Block";
        private ZhuiZhu_PeachStreamWidget _sceneWidget;
        /// <summary>
        /// World-space target for flying item effects, fixed once in InitGameData.
        /// </summary>
        private Vector3 _pos;
        /// <summary>
        /// Set once the scene root rides a background item and cleared by the polling coroutine
        /// once the root passes the end point.
        /// </summary>
        private bool _isInEnd = false;
        /// <summary>
        /// Set after the final speed-up; it stops the oar scoop polling.
        /// </summary>
        private bool _isFinish = false;
        private Transform _oarPoint;
        /// <summary>
        /// Latch that lets the scoop effect fire only once per oar dip.
        /// </summary>
        private bool _isInWaterDuoBao = false;
        private GameObject _oarEffect;
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint (1)");
            _duobaoQuantEffect = this.FindObjectInGame<ParticleSystem>("");
            _boatAllTran = this.FindObjectInGame<Transform>("划船");
            _targetPointTran = this.FindObjectInGame<Transform>("场景");
            _endPointTran = this.FindObjectInGame<Transform>("终点位置");
            _duoBaoJumpPos = this.FindObjectInGame<Transform>("场景/跳跃位置");
            _shadowCameraOne = FindObjectInGame("相机投影1");
            _shadowCameraTwo = FindObjectInGame("相机投影2");
            _oarPoint = this.FindObjectInGame<Transform>("划船/船桨_NOani_0/chuanjiang_00/chuanjiang_01/chuanjiang_002");
            _oarEffect = FindObjectInGame("划船/船桨_NOani_0/舀水特效");
            _normalEffectObj = FindObjectInGame("划船/划船水波特效");
            _speedUpEffectObj = FindObjectInGame("划船/划船加速特效");
        }
        /// <summary>
        /// One item effect is enough, because ItemEffectFly only uses slot 0.
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
            _duobaoAnim = this.FindObjectInGame<Animator>("划船/多宝_NOani_0");
            _boatAnim = this.FindObjectInGame<Animator>("划船/船_NOani_0");
            _oarAnimator = this.FindObjectInGame<Animator>("划船/船桨_NOani_0");
        }

        /// <summary>
        /// If a load fails or the block is destroyed during the await, the matching animators keep
        /// their current controllers.
        /// </summary>
        protected override async UniTask Load()
        {
            await base.Load();
            
            var sceneRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                $"historystory.seg/animator/多宝划船.controller", Token);
            if(sceneRes.IsLoaded&& !Destroyed)
            {
                // Each loaded controller is wrapped in a new override controller instead of being
                // assigned directly.
                var anim = new AnimatorOverrideController(sceneRes.Result);
                _duobaoAnim.runtimeAnimatorController = anim;
            }
            
            sceneRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                $"historystory.seg/animator/追逐船和船桨.controller", Token);
            if(sceneRes.IsLoaded&& !Destroyed)
            {
                var anim = new AnimatorOverrideController(sceneRes.Result);
                _boatAnim.runtimeAnimatorController = anim;
                // Boat and oar share one override instance, so the same state and parameter names
                // drive both.
                _oarAnimator.runtimeAnimatorController = anim;
            }
        }
        
        /// <summary>
        /// Load has run by now, so the "划船" state exists on the overridden controllers.
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_PeachStreamWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            _sceneWidget.CloseForeground();
            // OnSetPos is applied to the boat position and camera, and the result is moved 100
            // units left with z zeroed; e.g. (500, 300, 12) becomes (400, 300, 0).
            _pos = OnSetPos(_boatAllTran.position, _targetCamera);
            _pos.x -=100;
            _pos.z = 0;
            _duobaoAnim.Play("划船");
            _boatAnim.Play("划船");
            _oarAnimator.Play("划船");
            //船在海里 海的声音
            PlayLoopSeaSound(true);
            //播放划桨声音
            PlayLoopOarsSound(true);
            // Polling starts here and runs until the block's coroutines are stopped.
            AddCoroutine(ShowOarsEffect());
        }

        /// <summary>
        /// Every 0.1 s, checks whether the scene root has reached the end and whether the oar tip
        /// has dipped.
        /// </summary>
        private IEnumerator ShowOarsEffect()
        {
            while (true)
            {
                // Only acts after the last round set _isInEnd, once the root's x drops below the
                // end point's x; the flag is cleared first so this runs once.
                if(_isInEnd && _targetPointTran.position.x < _endPointTran.position.x)
                {
                    _isInEnd = false;
                    if (_sceneWidget.backgroundAutoMoveCtrl != null)
                    {
                        // Reparenting waits for the OnStop callback, so the root stays on the
                        // moving background until the stop reports back; without a controller it
                        // is reparented at once.
                        _sceneWidget.backgroundAutoMoveCtrl.OnStop(() =>
                        {
                            _targetPointTran.SetParent(_endPointTran);
                        });
                    }
                    else
                    {
                        _targetPointTran.SetParent(_endPointTran);
                    }
                    
                }
                
                if (!_isFinish)
                {
                    if (_oarPoint != null)
                    {
                        // Hysteresis: the effect fires when the oar's local y drops below 0.16 and
                        // rearms only above 0.25; e.g. y 0.2→0.15 fires, 0.18 does nothing, 0.3
                        // rearms.
                        if (_oarPoint.localPosition.y < 0.16f && !_isInWaterDuoBao)
                        {
                            _isInWaterDuoBao = true;
                            //扣水特效
                            EffectManager.HideHolders(_oarEffect.name,_oarEffect);
                            EffectManager.ShowHolders(_oarEffect.name,_oarEffect);
                        }

                        if (_oarPoint.localPosition.y > 0.25f && _isInWaterDuoBao)
                        {
                            _isInWaterDuoBao = false;
                        }
                    }
                }
                
                
                // With 0.1 s polling, an oar dip shorter than one tick can be missed.
                yield return Coro.Wait(0.1f);
            }
        }

        protected override void  PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        
        /// <summary>
        /// Base handling is deferred to the end of ItemEffectFly instead of running immediately.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(ItemEffectFly((item)));
        }

        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayPursueFlyTrailEffectSound();
            Transform tran = _itemEffectTrans[0];
            tran.position = item.transform.position;
            // Toggling off then on restarts the effect object even if it is still active from the
            // last answer.
            tran.gameObject.SetActive(false);
            tran.gameObject.SetActive(true);
            // A 1 s flight, matched by the 1 s wait that follows.
            tran.DOMove(_pos, 1f).SetLink(tran.gameObject);
            yield return Coro.Wait(1f);
            // The round counts only after the flight, so the final branch starts 1 s after the
            // answer.
            _currentRoundCount++;
            if (_currentRoundCount == RoundCount)
            {
                //相机飘远
                if (_sceneWidget.backgroundAutoMoveCtrl != null)
                {
                    // Picks the background item whose x is farthest from its MovingRangeMax; e.g.
                    // distances 3, 8, 5 give index 1. The strict > keeps the earliest on ties.
                    if (_sceneWidget.backgroundAutoMoveCtrl.BgItems.Length > 0)
                    {
                        //选取一张海平面绑定
                        int index = 0;
                        float distance =Mathf.Abs(_sceneWidget.backgroundAutoMoveCtrl.BgItems[0].MovingRangeMax - _sceneWidget.backgroundAutoMoveCtrl.BgItems[0].transform.position.x);
                        for (int i = 0; i < _sceneWidget.backgroundAutoMoveCtrl.BgItems.Length; i++)
                        {
                            float v = Mathf.Abs(_sceneWidget.backgroundAutoMoveCtrl.BgItems[i].MovingRangeMax - _sceneWidget.backgroundAutoMoveCtrl.BgItems[i].transform.position.x);
                            if (v > distance)
                            {
                                distance = v;
                                index = i;
                            }
                        }
                        _targetPointTran.SetParent(_sceneWidget.backgroundAutoMoveCtrl.BgItems[index].transform);
                        // The polling coroutine detaches the root again once it passes the end
                        // point.
                        _isInEnd = true;
                    }
                    else
                    {
                        
                        // With no background items, the root tweens to the end point over 5 s, and
                        // the background is stopped at the same 5 s mark.
                        AddTimeOut(() =>
                        {
                            _sceneWidget.backgroundAutoMoveCtrl.OnStop(() =>
                            {
                                _targetPointTran.SetParent(_endPointTran);
                            });
                        },5);
                        _targetPointTran.DOMove(_endPointTran.position, 5).SetEase(Ease.InOutQuad)
                            .SetLink(_targetPointTran.gameObject);
                    }
                    
                }
                else
                {
                    _targetPointTran.DOMove(_endPointTran.position, 5).SetEase(Ease.InOutQuad)
                        .SetLink(_targetPointTran.gameObject);
                }

                EffectManager.ShowHolders(_speedUpEffectObj.name, _speedUpEffectObj);
                PlayLoopOarsSound(false);
                PlayLoopOarsSpeedUpSound(true);
                // SpeedUp ramps 0→1 over 1 s, and the second tween brings it back to 0 between 4 s
                // and 5 s, matching the 5 s wait below.
                DOTween.To(() => 0.0f, x =>
                {
                    _boatAnim.SetFloat("SpeedUp", x);
                    _oarAnimator.SetFloat("SpeedUp", x);
                    _duobaoAnim.SetFloat("SpeedUp", x);
                }, 1, 1).SetLink(_boatAnim.gameObject).SetLink(_oarAnimator.gameObject).SetLink(_duobaoAnim.gameObject);
                
                DOTween.To(() => 1.0f, x =>
                    {
                        _boatAnim.SetFloat("SpeedUp", x);
                        _oarAnimator.SetFloat("SpeedUp", x);
                        _duobaoAnim.SetFloat("SpeedUp", x);
                    }, 0, 1)
                    .SetDelay(4)
                    .SetLink(_boatAnim.gameObject)
                    .SetLink(_oarAnimator.gameObject)
                    .SetLink(_duobaoAnim.gameObject);
                yield return Coro.Wait(5);
               
                // From here no new scoop effects fire, all rowing effects and loop sounds stop,
                // and the "放" trigger plays on every animator for 3 s.
                _isFinish = true;
                EffectManager.HideHolders(_oarEffect.name, _oarEffect);
                _normalEffectObj.SetActive(false);
                EffectManager.HideHolders(_speedUpEffectObj.name, _speedUpEffectObj);
                PlayLoopOarsSound(false);
                PlayLoopOarsSpeedUpSound(false);
                _duobaoAnim.SetTrigger("放");
                _boatAnim.SetTrigger("放");
                _oarAnimator.SetTrigger("放");
                yield return Coro.Wait(3);

                // The turn is limited to the Y axis, so the rider faces the camera end point
                // without tilting.
                _duobaoAnim.transform.DOLookAt(_cameraEndPoint.position, 0.3f, AxisConstraint.Y)
                    .SetLink(_duobaoAnim.gameObject);

                // A 0.2 s relative step of -0.3 on local x; the path below starts after a 0.3 s
                // delay.
                _duobaoAnim.transform.DOLocalMoveX(-0.3f, 0.2f).SetRelative().SetLink(_duobaoAnim.gameObject);
                _duobaoAnim.SetTrigger("跳");
                // Two waypoints: the midpoint between rider and landing spot, raised 0.5, then the
                // landing spot; e.g. rider (0,0,0) and spot (2,0,0) give (1,0.5,0) then (2,0,0).
                Vector3[] aPath = new Vector3[2]
                {
                    (_duobaoAnim.transform.position+ _duoBaoJumpPos.position)*0.5f,
                    this._duoBaoJumpPos.position
                };
                aPath[0].y += 0.5f;
                _duobaoAnim.transform.DOPath(aPath, 0.4f, PathType.Linear, PathMode.Full3D,10).SetDelay(0.3f).SetLink(_duobaoAnim.gameObject);
                // 0.7 s covers the 0.3 s delay plus the 0.4 s path.
                yield return Coro.Wait(0.7f);
                PlayDuoBaoHappySound();
                //修改船的图层
                foreach (Transform child in _boatAnim.transform.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = 0;
                }
                //修改相机
                _shadowCameraOne.SetActive(false);
                _shadowCameraTwo.SetActive(true);
                //相机推近
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                
                // The 1.2 s camera push is not awaited, so base completion starts while the camera
                // is still moving.
                base.OnAnswerRight(item);
            }
            else
            {
                
                // A non-final answer gives a burst: the background speed call, SpeedUp ramping 0→1
                // over 1 s, and the speed-up effect and sound for 3 s.
                _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 3, 2);
                
                DOTween.To(() => 0.0f, x =>
                {
                    _boatAnim.SetFloat("SpeedUp", x);
                    _oarAnimator.SetFloat("SpeedUp", x);
                    _duobaoAnim.SetFloat("SpeedUp", x);
                }, 1, 1).SetLink(_boatAnim.gameObject)
                    .SetLink(_oarAnimator.gameObject)
                    .SetLink(_duobaoAnim.gameObject);
                
                EffectManager.ShowHolders(_speedUpEffectObj.name, _speedUpEffectObj);
                PlayLoopOarsSound(false);
                PlayLoopOarsSpeedUpSound(true);
                yield return Coro.Wait(3f);
                
                // Rowing sound and effects are restored before SpeedUp eases back to 0 over 1.5 s.
                EffectManager.HideHolders(_speedUpEffectObj.name, _speedUpEffectObj);
                PlayLoopOarsSpeedUpSound(false);
                PlayLoopOarsSound(true);
                DOTween.To(() => 1.0f, x =>
                    {
                        _boatAnim.SetFloat("SpeedUp", x);
                        _oarAnimator.SetFloat("SpeedUp", x);
                        _duobaoAnim.SetFloat("SpeedUp", x);
                    }, 0, 1.5f)
                    .SetEase(Ease.InOutQuad)
                    .SetLink(_boatAnim.gameObject)
                    .SetLink(_oarAnimator.gameObject)
                    .SetLink(_duobaoAnim.gameObject);
                
                // The 1.5 s slowdown is not awaited, so the base answer handling overlaps the
                // ease-out.
                base.OnAnswerRight(item);
            }
        }
    }
}
