/*
 * Controls a boss enemy that walks toward a gun in fixed X steps, throws a projectile at it after
 * each step, and is knocked out of the scene by a fist hit. InitFinder picks one of two model
 * variants from the proxy's IsBen flag and registers PlayAttackCallback as an event on that
 * variant's throw clip. InitEnemy must run before any movement, since it sets the gun, the path
 * widget, the step size and the exit point. Each finished move sets the attack trigger; the clip
 * event then finds the effect objects and starts PlayEffect, which flies the effect along a curve
 * and notifies the gun on arrival. MoveForward cancels a throw still in the air, and
 * ResetAttackState returns the effect to the hand for reuse.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandAttackEnemyBossWidget : HlLandEnemyBaseWidget
    {
        private Vector3 _oriPos;
        private float _moveDelta;
        private float _currentPosX;
        private Vector3 _outPos;
        private HlLandAttackGunWidget _gunWidget;
        /// <summary>
        /// Handle of the running PlayEffect coroutine, kept so ResetAttackState can remove it; null
        /// when no throw is running.
        /// </summary>
        private ILRSCoroutine.CoroutineID _playEffectCor;
        private Transform _effectTrans;
        private GameObject _effectEnvironment;
        private GameObject _effectBall;
        private MeshRenderer _effectBallTrailMeshRender;
        private Color _showColor;
        private Color _hideColor;
        private HlLandBulletPathWidget _pathWidget;
        /// <summary>
        /// Set from the start of PlayEffect until the path tween completes or the attack is reset;
        /// ForceStopAttack acts only while it is true.
        /// </summary>
        private bool _isInAttack;

        private Transform _hitPoint;
        private Transform _effectBornPoint;
        /// <summary>
        /// Chosen in InitFinder from the proxy; the model, effects, voice clips and hit delays all
        /// branch on it.
        /// </summary>
        private bool _isBen;

        /// <summary>
        /// 初始化enemy
        /// </summary>
        /// <param name="endPosX"></param>
        /// <param name="moveCount"></param>
        public void InitEnemy(float endPosX, int moveCount, int hp, HlLandAttackGunWidget gunWidget)
        {
            _gunWidget = gunWidget;
            // PlayEffect builds the throw curve with this widget, so InitEnemy must have run
            // before the first attack event fires.
            _pathWidget = AddWidget<HlLandBulletPathWidget>(transform);
            _hp = hp;
            _hpWidget.InitHp(_hp);
            _oriPos = transform.position;
            // Step size for MoveForward: with _oriPos.x 0, endPosX -6 and moveCount 3, each step
            // is -2, so the third step lands on endPosX. moveCount must not be zero.
            _moveDelta = (endPosX - _oriPos.x) / moveCount;
            _currentPosX = _oriPos.x;
            // A zero-duration relative tween shifts the boss 2 units along +X, so MoveToStartPoint
            // has a distance to walk back to _oriPos.
            transform.DOMoveX(2, 0).SetRelative().SetLink(gameObject);
            gameObject.SetActive(true);
            // The exit point is read in world space and then moved under the boss's parent, so
            // later boss movement no longer carries it along.
            _outPos = BaseView.FindObject("BossOutPoint", transform).transform.position;
            BaseView.FindObject("BossOutPoint", transform).transform.SetParent(transform.parent);

        }


        /// <summary>
        /// 移动到起跑线
        /// </summary>
        public void MoveToStartPoint(float moveTime)
        {
            _hpWidget.ShowHp();
            PlayWalk();
            // The first attack starts when the walk-in ends; later attacks start when each
            // MoveForward ends.
            transform.DOMove(_oriPos, moveTime).SetLink(gameObject).OnComplete(() =>
            {
                StopWalk();
                PlayAttack();
            });
        }

        /// <summary>
        /// 向前移动一次
        /// </summary>
        public void MoveForward(float moveTime)
        {
            // A projectile still in flight is cancelled before the boss moves, so it does not land
            // while the boss walks.
            ForceStopAttack();
            PlayWalk();
            // Killing earlier tweens stops a previous step's OnComplete from starting a second
            // attack.
            transform.DOKill();
            // The target is accumulated rather than read from the transform, so each step adds
            // exactly _moveDelta.
            _currentPosX += _moveDelta;
            transform.DOMoveX(_currentPosX, moveTime).SetLink(gameObject).OnComplete(() =>
            {
                StopWalk();
                PlayAttack();
            }
            );

        }

        /// <summary>
        /// 移动到墙
        /// </summary>
        public void MoveToWall(float moveTime)
        {
            _hpWidget.HideHp();
            StopWalk();
            PlayRun();
            transform.DOKill();
            // Relative move of 4 units along -X from wherever the boss stands.
            transform.DOMoveX(-4, moveTime).SetRelative().SetLink(gameObject).OnComplete(StopRun);
        }


        public override float HitEnemy()
        {
            base.HitEnemy();
            // The caller's wait is the variant's hit time plus 0.1. For example, the non-Ben model
            // gives 2.3 + 0.1 = 2.4.
            float hitDelay = GetHitTime() + 0.1f;
            PlayAttacked();
            return hitDelay;
        }

        public override float PlayFistHit(Transform fist)
        {
            base.PlayFistHit(fist);
            // Distance-based time at 8 units per second; for example, 4 units to the exit point
            // gives 0.5.
            float moveTime = Vector3.Distance(transform.position, _outPos) / 8;
            float soundTime = 0;
            if (_isBen)
            {
                soundTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02051.ogg").Length;
            }
            else
            {
                soundTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02052.ogg").Length;
            }
            _animator.transform.DOLocalRotate(new Vector3(0, -90, -40), 0.3f).SetLink(gameObject);
            fist.SetParent(transform);
            // The move itself always takes 0.5 seconds, and the boss is deactivated when it
            // arrives.
            transform.DOMove(_outPos, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
            // The returned wait is the longer of the distance-based time and the voice clip
            // length. For example, 0.5 against a 2.1 second clip returns 2.1.
            if (soundTime > moveTime)
            {
                moveTime = soundTime;
            }
            return moveTime;
        }


        public override float GetHitTime()
        {
            if (_isBen)
            {
                return 1.267f;
            }
            else
            {
                return 2.3f;
            }
        }


        public override Vector3 GetEnemyPos(HlLandAttackWidget.AttackBulletType bulletType)
        {
            // Three bullet types aim at named child points, looked up on every call; any other
            // type aims at _hitPoint.
            if (bulletType == HlLandAttackWidget.AttackBulletType.平底锅)
            {
                return BaseView.FindObject("PotPoint", transform).transform.position;
            }
            else if (bulletType == HlLandAttackWidget.AttackBulletType.射线)
            {
                return BaseView.FindObject("RayPoint", transform).transform.position;
            }
            else if (bulletType == HlLandAttackWidget.AttackBulletType.大拳头)
            {
                return BaseView.FindObject("FistPoint", transform).transform.position;
            }
            else
            {
                return _hitPoint.position;
            }
        }


        public override Vector3 GetFallPos(HlLandAttackWidget.AttackBulletType bulletType)
        {
            if (bulletType == HlLandAttackWidget.AttackBulletType.射线)
            {
                return BaseView.FindObject("FallPoint", transform).transform.position;
            }
            else if (bulletType == HlLandAttackWidget.AttackBulletType.闪电)
            {
                return BaseView.FindObject("FallPoint", transform).transform.position;
            }
            else
            {
                return _hitPoint.position;
            }
        }
        public override void ChangeMatAfterFlash(float delayRecoverTime)
        {
            base.ChangeMatAfterFlash(delayRecoverTime);
            // The renderer list is built on the first call only: the Ben variant gets one body
            // renderer, and the other variant gets six part renderers plus the body.
            if (_skinnedMeshRenderers == null)
            {
                _skinnedMeshRenderers = new System.Collections.Generic.List<SkinnedMeshRenderer>();
                string parent = "笨笨/汉字@新笨笨大魔王_NOani_0/BenBenDaMoWang";
                if (!_isBen)
                {
                    parent = "呆呆/汉字@呆呆大魔王_NOani_0/DDDMW_Bodyobj";
                    _skinnedMeshRenderers.Add(BaseView.FindObject("呆呆/汉字@呆呆大魔王_NOani_0/DDDMW_GuiKe_CiOBJ_01", transform).GetComponent<SkinnedMeshRenderer>());
                    _skinnedMeshRenderers.Add(BaseView.FindObject("呆呆/汉字@呆呆大魔王_NOani_0/DDDMW_GuiKe_CiOBJ_02", transform).GetComponent<SkinnedMeshRenderer>());
                    _skinnedMeshRenderers.Add(BaseView.FindObject("呆呆/汉字@呆呆大魔王_NOani_0/DDDMW_GuiKe_CiOBJ_03", transform).GetComponent<SkinnedMeshRenderer>());
                    _skinnedMeshRenderers.Add(BaseView.FindObject("呆呆/汉字@呆呆大魔王_NOani_0/DDDMW_GuiKe_CiOBJ_04", transform).GetComponent<SkinnedMeshRenderer>());
                    _skinnedMeshRenderers.Add(BaseView.FindObject("呆呆/汉字@呆呆大魔王_NOani_0/DDDMW_GuiKe_CiOBJ_05", transform).GetComponent<SkinnedMeshRenderer>());
                    _skinnedMeshRenderers.Add(BaseView.FindObject("呆呆/汉字@呆呆大魔王_NOani_0/DDDMW_GuiKe_CiOBJ_06", transform).GetComponent<SkinnedMeshRenderer>());
                }
                _skinnedMeshRenderers.Add(BaseView.FindObject(parent, transform).GetComponent<SkinnedMeshRenderer>());
                _changeBlock = new MaterialPropertyBlock();
            }
            // Removing the running transition first keeps a single color coroutine, so a second
            // flash restarts the timing instead of racing the first.
            if (_changeCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_changeCor);
            }
            _changeCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, TransitionColorOverTime(delayRecoverTime, 0.5f));//0.5微浮动到100透明度
        }



        public void PlayAttack()
        {
            // This only sets the trigger; the throw starts when the clip reaches the event
            // registered in InitFinder.
            _animator.SetTrigger("攻击");
        }

        private void PlayAttackCallback()
        {
            // Effect objects are located and shown on the first throw and reused afterwards.
            if (_effectTrans == null)
            {
                if (_isBen)
                {
                    _effectTrans = BaseView.FindObject("丢火球特效_Holder", _effectBornPoint).transform;
                    EffectManager.ShowHolders(_effectTrans.name, _effectTrans.gameObject);
                    _effectEnvironment = BaseView.FindObject("笨笨/汉字@新笨笨大魔王_NOani_0/丢火球特效_氛围_Holder", transform);
                    EffectManager.ShowHolders(_effectEnvironment.name, _effectEnvironment.gameObject);
                }
                else
                {
                    _effectTrans = BaseView.FindObject("水球特效_Holder", _effectBornPoint).transform;
                    EffectManager.ShowHolders(_effectTrans.name, _effectTrans.gameObject);
                    _effectBall = BaseView.FindObject("水球特效(Clone)/Eff_shuiqiu/Eff_qiu", _effectTrans);
                    _effectBallTrailMeshRender = BaseView.FindObject("水球特效(Clone)/Eff_shuiqiu/Eff_qiu/Eff_bw", _effectTrans).GetComponent<MeshRenderer>();
                    // The trail gets its own material so the tint tweens in PlayEffect change only
                    // this renderer.
                    Material newMat = new Material(_effectBallTrailMeshRender.material);
                    _effectBallTrailMeshRender.material = newMat;
                    _showColor = new Color(0.745f, 0.745f, 0.745f, 0.353f);
                    _hideColor = new Color(0.745f, 0.745f, 0.745f, 0f);
                }
            }

            // Clears any previous throw and puts the effect back at the hand before the new one
            // starts.
            ResetAttackState();
            _playEffectCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayEffect());


        }

        private IEnumerator PlayEffect()
        {
            _isInAttack = true;

            Vector3 beginPos = _effectTrans.position;
            Vector3 iniPos = _gunWidget.GetHitPos(_isBen);
            // Arc control point: halfway in X and Z, raised to 1.2 times the target's height. For
            // example, a begin of (0,1,0) and a target of (10,2,4) give (5,2.4,2).
            Vector3 middle = new Vector3((beginPos.x + iniPos.x) * 0.5f, 1.2f * iniPos.y, (beginPos.z + iniPos.z) * 0.5f);

            _pathWidget.GeneratePath(beginPos, iniPos, middle, 20);

            float speedScale = 16f;
            // Flight time at 16 units per second, so 8 units gives 0.5; every effect tween below
            // shares it.
            float moveTime = Vector3.Distance(beginPos, iniPos) / speedScale;
            // Moving the effect off the hand bone keeps the hand's animation from dragging it
            // during flight.
            _effectTrans.SetParent(_animator.transform);



            if (_isBen)
            {
                _effectEnvironment.SetActive(true);
                _effectTrans.DOScale(2, moveTime).SetLink(_effectTrans.gameObject);
                _effectTrans.gameObject.SetActive(true);
            }
            else
            {
                _effectBall.SetActive(true);
                _effectBallTrailMeshRender.material.SetColor("_TintColor", _hideColor);
                _effectBallTrailMeshRender.material.DOColor(_showColor, "_TintColor", moveTime).SetLink(_effectBallTrailMeshRender.gameObject);
                _effectTrans.localEulerAngles = new Vector3(-96.254f, -22.703f, -228.773f);
                _effectTrans.DOLocalRotate(new Vector3(-105.005f, -170.654f, -80.386999f), moveTime).SetLink(_effectTrans.gameObject);
                _effectTrans.localScale = Vector3.one * 0.5f;
                // The ball scales from 0.5 up to 1.7 over the first half of the flight, then down
                // to 1.5 over the second half, and is then hidden.
                _effectTrans.DOScale(1.7f, moveTime * 0.5f).SetLink(_effectTrans.gameObject).OnComplete(() =>
                 {
                     _effectTrans.DOScale(1.5f, moveTime * 0.5f).SetLink(_effectTrans.gameObject).OnComplete(() =>
                      {
                          _effectBall.SetActive(false);
                      });
                 });
                _effectTrans.gameObject.SetActive(true);
            }
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03051.ogg");
            // Completion of this path tween ends the attack and tells the gun it was hit.
            _effectTrans.DOPath(_pathWidget.GetPathPos().ToArray(), moveTime, PathType.CatmullRom, PathMode.Full3D)
            .SetLink(gameObject).SetOptions(false, AxisConstraint.None).SetEase(Ease.InOutSine).OnComplete(() =>
            {

                _isInAttack = false;
                if (_isBen)
                {
                    // Hidden on impact; ResetAttackState turns it back on for the next throw.
                    BaseView.FindObject("丢火球特效(Clone)/Eff_01", _effectTrans).SetActive(false);
                }
                _gunWidget.PlayAttacked(_isBen);
            });

            // The coroutine lives exactly as long as the flight.
            while (_isInAttack)
            {
                yield return null;
            }
        }

        private void ForceStopAttack()
        {
            // With nothing in the air, no trigger is set and nothing is reset.
            if (!_isInAttack)
            {
                return;
            }
            _animator.SetTrigger("待机");
            ResetAttackState();
        }


        private void ResetAttackState()
        {
            // Removing the coroutine does not stop the tweens; they are killed below.
            if (_playEffectCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_playEffectCor);
                _playEffectCor = null;
            }
            _isInAttack = false;
            // _effectTrans exists only after the first PlayAttackCallback, so this method must not
            // run before then.
            _effectTrans.gameObject.SetActive(false);
            _effectTrans.DOKill();
            // Returns the effect under the hand with an identity local transform, undoing the
            // reparent and scaling done in PlayEffect.
            _effectTrans.SetParent(_effectBornPoint);
            _effectTrans.LocalIdentity();
            if (_isBen)
            {
                BaseView.FindObject("丢火球特效(Clone)/Eff_01", _effectTrans).SetActive(true);
                _effectEnvironment.SetActive(false);
            }
            else
            {
                _effectBall.transform.DOKill();
                // The tint tween targets the material, so DOKill on _effectTrans does not stop it.
                _effectBallTrailMeshRender.material.DOKill();
            }
        }

        protected HlLandAttackEnemyBossWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {

            base.InitFinder();
            _isBen = AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").IsBen;
            if (_isBen)
            {
                _sprcialAniamtor = BaseView.FindObject("笨笨", transform).GetComponent<Animator>();
                BaseView.FindObject("笨笨", transform).SetActive(true);
                _animator = BaseView.FindObject("笨笨/汉字@新笨笨大魔王_NOani_0", transform).GetComponent<Animator>();
                _effectBornPoint = BaseView.FindObject("笨笨/汉字@新笨笨大魔王_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/RPalm/火球生成节点", transform).transform;
                // The projectile leaves at this point in the throw clip, not at the moment the
                // trigger is set.
                _animator.AddAnimationEvent("笨笨大魔王_boss战斗_丢辣椒", 1f / 3f, PlayAttackCallback);
            }
            else
            {
                _sprcialAniamtor = BaseView.FindObject("呆呆", transform).GetComponent<Animator>();
                BaseView.FindObject("呆呆", transform).SetActive(true);
                _animator = BaseView.FindObject("呆呆/汉字@呆呆大魔王_NOani_0", transform).GetComponent<Animator>();
                _effectBornPoint = BaseView.FindObject("呆呆/汉字@呆呆大魔王_NOani_0/pelvis/Spine1/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/RPalm/水球特效", transform).transform;
                _animator.AddAnimationEvent("呆呆大魔王_boss战斗_丢水弹", 0.53333336f, PlayAttackCallback);
            }
            _hitPoint = BaseView.FindObject("HitPoint", transform).transform;
        }
    }
}
