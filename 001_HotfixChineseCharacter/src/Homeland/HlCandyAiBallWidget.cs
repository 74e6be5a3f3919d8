/*
 * Drives a computer-controlled ball: InitAiData reads the current level's settings from
 * HlCandySpriteProxy, StartAI runs the PlayAI coroutine and StopAI removes it. Each PlayAI cycle
 * waits, then either chases the follow target or heads for a random point within 3 units of the
 * center. Every frame it steers through SetMoveTargetPos, which accelerates, damps and wall-clamps
 * the ball's velocity. A crash or SetOnPoint stops the coroutine, and OnFinishCrash restarts it
 * unless the ball is staying or still needs guidance.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandyAiBallWidget : HlCandyPlayerBallWidget
    {
        Transform _followTarget;

        ILRSCoroutine.CoroutineID _aiCor;
        /// <summary>
        /// Center of the wandering area; random targets are picked at most 3 units from it on the
        /// horizontal plane.
        /// </summary>
        Vector3 _centerPoint;

        HlCandyLollipopLevelType _levelType;

        float _gotoPlayerRate;
        float _gotoCandyRate;

        /// <summary>
        /// Set by SetMoveTargetPos when the ball comes within 0.01 of a target; PlayAI then picks a
        /// fresh random point and clears it.
        /// </summary>
        bool _isArriveTarget;
        /// <summary>
        /// Seconds of steering per PlayAI cycle; PositiveInfinity on 困难 means the first cycle never
        /// ends, so the ball keeps moving and never re-rolls its follow-or-wander choice.
        /// </summary>
        float _moveDuration;
        float _waitDuration;
        Vector3 _targetP;

        public const string AB = "homelandcandysprite.seg/prefab/hlcandyaiball.prefab";

        public void InitAiData(Transform follow, Vector3 center)
        {
            isAi = true;
            _followTarget = follow;
            _centerPoint = center;
            // The center takes the ball's own height so random targets lie in its movement plane
            // and the 0.01 arrival distance can be reached.
            _centerPoint.y = transform.position.y;
            HlCandyLevelData currentLevelData = AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy").GetCurrentLevelData();
            _levelType = currentLevelData.levelType;
            _gotoPlayerRate = currentLevelData.goToPlayerRate;
            _gotoCandyRate = currentLevelData.goToCandyRate;
            // 简单 and 中等 both take move and idle times from _ballData; any other level type leaves
            // the previous durations in place.
            switch (_levelType)
            {
                case HlCandyLollipopLevelType.简单: 
                    _moveDuration = _ballData.moveDuration;
                    _waitDuration = _ballData.idleDuration;
                    break;
                case HlCandyLollipopLevelType.中等: 
                    _moveDuration = _ballData.moveDuration;
                    _waitDuration = _ballData.idleDuration;
                    break;
                case HlCandyLollipopLevelType.困难: 
                    _moveDuration = float.PositiveInfinity;
                    _waitDuration = 0f;
                    break;
            }

            _crushLimit = 0.3f;
        }

        public void ShowForAI()
        {
            gameObject.SetActive(true);
            InitEffects();
            _isStay = false;
        }

        public void StartAI(bool goStraightToTarget=false)
        {
            // Stopping first means repeated StartAI calls replace the running coroutine rather
            // than adding a second one.
            StopAI();
            if (_isStay) return;
            XPI.Log.Info("ai 启动");
            _aiCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayAI(goStraightToTarget));
            // The guide notification is sent only on the first start that still needs guidance;
            // clearing the flag also lets OnFinishCrash restart the AI later.
            if(_isNeedGuide)
            {
                AppCore.Facade.SendNotification("homelandcandyspritecmds_on_ai_move");
                _isNeedGuide = false;
            }

            _isCheckWall = true;
        }

        public void StopAI()
        {
            _isCheckWall = false;
            SGlobal.CurrentScene.Coroutine.Remove(_aiCor);
        }

        bool _isFollow;
        IEnumerator PlayAI(bool goStraightToTarget)
        {
            // With goStraightToTarget, the first cycle skips the wait and the random choice, so
            // the ball heads for the _targetP left from an earlier run.
            _isFollow = false;

            while (true)
            {
                if (Mathf.Approximately(Time.timeScale, 0f))
                {
                    yield return null;
                }
                else
                {
                    float moveD = 0f;
                    _isArriveTarget = false;
                    // INIT
                    if(!goStraightToTarget)
                    {
                        yield return Coro.Wait(_waitDuration);
                        // 随机决定接下来是去追玩家，还是去某个随机点
                        ResetPhysicState();
                        // Example: with _gotoPlayerRate 0.3, about 30 percent of cycles chase the
                        // follow target and the rest wander.
                        _isFollow = UnityEngine.Random.Range(0f, 1f) < _gotoPlayerRate;
                        if (!_isFollow)
                        {
                            // random pos
                            Vector2 idv2 = UnityEngine.Random.insideUnitCircle;
                            _targetP = _centerPoint +new UnityEngine.Vector3(idv2.x, 0f, idv2.y).normalized* UnityEngine.Random.Range(0f, 3f) ;
                        }
                    }
                    goStraightToTarget = false;
                    

                    // moveD sums only unpaused frame times, so a pause lengthens a cycle rather
                    // than shortening it.
                    while (moveD < _moveDuration)
                    {
                        if (Mathf.Approximately(Time.timeScale, 0f))
                        {
                            yield return null;
                        }
                        else
                        {
                            if (_isArriveTarget) // 每次抵达随机点后 更新随机点位置
                            {
                                Vector2 idv2 = UnityEngine.Random.insideUnitCircle;
                                _targetP = _centerPoint + new UnityEngine.Vector3(idv2.x, 0f, idv2.y).normalized * UnityEngine.Random.Range(0f, 3f);
                                _isArriveTarget = false;
                            }
                            moveD += Time.deltaTime;

                            // MOVE
                            if (_isFollow)
                            { 
                                SetMoveTargetPos(_followTarget.position);
                            }
                            else
                            {
                                SetMoveTargetPos(_targetP);
                            }

                            UpdateRotate();

                            yield return null;
                        }
                    }
                } 
            }
            
        }

        /// <summary>
        /// Steers toward p. Velocity gains acceleration along the direction on each call, is
        /// flattened to the horizontal and moves the ball through CheckWall, then loses 3*deltaTime
        /// of itself. Example: acceleration 0.5 at 60 fps gives 3*dt = 0.05, so the speed settles
        /// where v = (v + 0.5) * 0.95, about 9.5 units per second.
        /// </summary>
        public void SetMoveTargetPos(Vector3 p)
        {
            if ((p - spriteBallTrans.position).magnitude <= 0.01f)
            {
                _isArriveTarget = true;
                return;
            }
            _velocity += ((p - spriteBallTrans.position).normalized) * _ballData.acceleration;
            // While slowed, speed is pinned to _slowDownV after acceleration is added, keeping
            // only the direction.
            if (_isSlowDonw)
            {
                _velocity = _velocity.normalized * _slowDownV;
            }
            _velocity.y = 0f;
            spriteBallTrans.position = CheckWall(spriteBallTrans.position + _velocity * Time.deltaTime);

            _velocity += -_velocity * Time.deltaTime * 3f;
        }

        protected override void OnCrash()
        {
            base.OnCrash();
            StopAI();
        }

        protected override void OnFinishCrash()
        {
            base.OnFinishCrash();
            if (!_isStay && !_isNeedGuide)
            {
                StartAI();
            }
        }

        public override void SetOnPoint(Transform p, bool fix = true, float factor = 1)
        {
            base.SetOnPoint(p, fix, factor);
            StopAI();
        }

        #region AUTO_GENERATE
        public UnityEngine.GameObject SpriteParent { get; private set; }
        public UnityEngine.GameObject BallParent { get; private set; }
        public UnityEngine.GameObject HangPoint { get; private set; }
        #endregion

        protected HlCandyAiBallWidget(Transform transform) : base(transform)
        {
        }

        #region AUTO_GENERATE
        protected override void InitFinder()
        {
            base.InitFinder();
            SpriteParent = FindObject("SpriteParent", transform);
            BallParent = FindObject("BallParent", transform);
            HangPoint = FindObject("HangPoint", transform);
        }

       
        #endregion
    } 
}
