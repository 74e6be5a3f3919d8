/*
 * Drives the camera and the ball-rolling sequence of the candy scene in response to four
 * notifications. The camera moves through the parent of the main camera, and its reference points
 * are cached on first use by CheckCameraData. Every camera move first completes and kills any
 * running tween on that parent, so a new command always starts from a settled pose. A roll caches
 * the path points and the shadow's starting pose once. It then runs a coroutine: the ball jumps to
 * the first point while its shadow follows and shrinks, then the ball rolls the path while the
 * camera tracks a matching path. At the end it sends a finish notice and restores the shadow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.Homeland;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Scene;
using Object = System.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 糖果屋 - 棒棒糖斗转星移界面交互模块
    /// </summary>
    public class HlCandySceneBallManagerBlock:BlockMediator 
    {
        public const string NAME = "HlCandySceneBallManagerBlock";
        private HomelandCandySpriteSceneView _view;
        
        private Transform _cameraCtrl;
        private Transform _chooseBallPoint;
        private Transform _playBallPoint;
        private Transform _ballRollingFollowPointsParent;
        /// <summary>
        /// Camera waypoints for the follow shot, read from the children of the follow-points parent
        /// on the first roll and reused afterwards.
        /// </summary>
        private Vector3[] _followWayPoints;

        /// <summary>
        /// The shadow's position and scale before the first roll; each roll ends by restoring them,
        /// so the next roll starts from the same pose.
        /// </summary>
        private Vector3 _oriShadowPos;
        private Vector3 _oriShadowScale;
        //滚珠路径
        private Vector3[] _ballRollPoints;
        public HlCandySceneBallManagerBlock() : base(NAME)
        {
        }
        
        /// <summary>
        /// Registers no proxies or commands of its own; this block only reacts to notifications.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }
        
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        
        public override List<string> ListenNotices()
        {
            List<string>  s = new List<string>();
            s.Add("homelandcandyspritecmds_shake_camera");
            s.Add("homelandcandyspritecmds_start_roll_ball");
            s.Add("homelandcandyspritecmds_set_choose_point");
            s.Add("homelandcandyspritecmds_move_to_play_point");
            return s;
        }
        
        /// <summary>
        /// Names outside the four listed are ignored, and args is never read.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandcandyspritecmds_shake_camera":
                    ShakeCamera();
                    break;
                case "homelandcandyspritecmds_start_roll_ball":
                    PlayRollBall();
                    break;
                case "homelandcandyspritecmds_set_choose_point":
                    SetChoosePoint();
                    break;
                case "homelandcandyspritecmds_move_to_play_point":
                    MoveToPlayPoint();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandCandySpriteSceneView;
        }

        protected override void OnRemoved()
        {
          
        }

        private void ShakeCamera()
        {
            Shake();
            AppCore.Facade.SendNotification("homelandcmds_shake_flower_title");
        }
        
        private void PlayRollBall()
        {
            // Runs only on the first roll, so the path points are read once in child order, with
            // index 0 as the jump target; later changes to those scene children are not picked up.
            if (_ballRollPoints == null)
            {
                _oriShadowPos = _view.PlayerBallShadow.transform.position;
                _oriShadowScale = _view.PlayerBallShadow.transform.localScale;
                _ballRollPoints = new Vector3[_view.RollBallPointAll.transform.childCount];
                for (int i = 0; i < _ballRollPoints.Length; i++)
                {
                    _ballRollPoints[i] = _view.RollBallPointAll.transform.GetChild(i).position;
                }
            }
            // The coroutine is owned by the current scene's coroutine runner rather than by this
            // block.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,PlayRollBallCor());
        }

        private IEnumerator PlayRollBallCor()
        {
            //撞击音播放
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                // The timeout fires 0.35s after the coroutine starts, before the 0.5s wait below
                // ends, so the impact sound leads the jump.
                Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05002.ogg");
            }, 0.35f, true);

            yield return Coro.Wait(0.5f);
            // The extra voice line plays only when the proxy's level type is the one named here.
            if (AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy").lollipopLevelType == HlCandyLollipopLevelType.简单)
            {
                Voice.Play("homelandcandysprite.seg/audio/voice/vjld05004.ogg");
            }
            //滚珠步骤
            float duration = _view.HlCandyPlayerBall_Widget.DeFactor * 0.3f + 0.1f;
            // For example, DeFactor 1 gives a jump of 0.4s. The shadow-to-ball offset is captured
            // before the jump so the shadow can keep that horizontal offset while the ball moves.
            Vector3 offset = _view.PlayerBallShadow.transform.position - _view.HlCandyPlayerBall_Widget.spriteBallTrans.position;
            _view.HlCandyPlayerBall_Widget.JumpToPosition(_ballRollPoints[0],duration);
            yield return Coro.Wait(0.15f);
            // Shrinking starts 0.15s into the jump and runs for the full duration, so the shadow
            // vanishes while trailing the ball.
            _view.PlayerBallShadow.transform.DOScale(0,duration).SetEase(Ease.Linear).SetLink(_view.PlayerBallShadow);
            float t = 0;
            // The loop adds the 0.15s already waited, so it ends when the jump does (0.4s jump
            // gives 0.25s of following). Y is pinned each frame so the shadow stays on the ground.
            while (t < duration - 0.15f)
            {
                t += Time.deltaTime;
                Vector3 pos = _view.HlCandyPlayerBall_Widget.spriteBallTrans.position + offset;
                pos.y = _view.PlayerBallShadow.transform.position.y;
                _view.PlayerBallShadow.transform.position = pos;
                yield return null;
            }
            _view.PlayerBallShadow.transform.gameObject.SetActive(false);
            duration = 4;
            // The ball's roll and the camera path share the same 4s, so the camera stays in step
            // with the ball.
            _view.HlCandyPlayerBall_Widget.PlayRollPath(_ballRollPoints,duration);
            PlayFollowBallRolling(duration);
            // 4 − 0.9 − 0.1 = 3.0s, so the end sound plays 1s before the roll ends. After the next
            // 0.1 + 1.4s, the finish notice goes out 4.5s after the roll began.
            yield return Coro.Wait(duration - 0.9f - 0.1f);
            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05003.ogg");
            yield return Coro.Wait(0.1f);
            yield return Coro.Wait(1.4f);
            AppCore.Facade.SendNotification("homelandcandyspritecmds_finish_roll_ball");
            // Restoring the shadow only after the finish notice undoes the earlier hide and shrink
            // for the next roll.
            _view.PlayerBallShadow.transform.position = _oriShadowPos;
            _view.PlayerBallShadow.transform.localScale = _oriShadowScale;
            _view.PlayerBallShadow.gameObject.SetActive(true);
        }

        private void CheckCameraData()
        {
            if (_cameraCtrl == null)
            {
                // The parent is moved instead of the camera itself, so the camera keeps its local
                // offset under it. Everything is cached together while _cameraCtrl is still null.
                _cameraCtrl = _view.Main_Camera.transform.parent;
                Transform point = GameObject.Find("机位点").transform;
                // The found object's children are expected in this order: 0 is the ball-choosing
                // pose, 1 is the launch pose and 2 is the parent of the follow waypoints.
                _chooseBallPoint = point.GetChild(0);
                _playBallPoint = point.GetChild(1);
                _ballRollingFollowPointsParent = point.GetChild(2);
            }
        }

        private void SetChoosePoint()
        {
            CheckCameraData();
            // DOKill(true) completes any move or shake first, so the snap below is not later
            // overridden by an old tween.
            _cameraCtrl.transform.DOKill(true);
            _cameraCtrl.position = _chooseBallPoint.position;
            _cameraCtrl.rotation = _chooseBallPoint.rotation;
        }
        
        private void PlayFollowBallRolling(float d)
        {
            CheckCameraData();
            _cameraCtrl.DOKill(true);
            if (_followWayPoints == null)
            {
                _followWayPoints = new Vector3[_ballRollingFollowPointsParent.childCount];
                for (int i = 0; i < _followWayPoints.Length; i++)
                {
                    _followWayPoints[i] = _ballRollingFollowPointsParent.GetChild(i).position;
                }
            }
            // A Catmull-Rom curve passes smoothly through every waypoint, with 10 samples per
            // segment. The linear ease keeps a constant speed along the path.
            _cameraCtrl.DOPath(_followWayPoints, d, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLink(_cameraCtrl.gameObject);
        }

        /// <summary>
        /// 移动到弹射位置(走镜)
        /// </summary>
        private void MoveToPlayPoint()
        {
            CheckCameraData();
            _cameraCtrl.DOKill(true);
            // Position and rotation both take 0.5s, so the camera arrives at the launch pose in
            // one motion.
            _cameraCtrl.DOMove(_playBallPoint.position, 0.5f).SetLink(_cameraCtrl.gameObject);
            _cameraCtrl.DORotate(_playBallPoint.eulerAngles, 0.5f).SetLink(_cameraCtrl.gameObject);
        }

        private void Shake()
        {
            CheckCameraData();
            _cameraCtrl.DOKill(true);
            // Shakes for 0.5s with strength 1.5, vibrato 10, randomness 90 and no snapping. The
            // shake fades out, so it settles back where it started.
            _cameraCtrl.DOShakePosition(0.5f, 1.5f, 10, 90, false, true).SetLink(_cameraCtrl.gameObject);
        }
    }
}
