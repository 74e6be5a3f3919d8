/*
 * Drives the two mechanical-arm animators of the DIY crafting area and tidies up when the player
 * leaves it. InitFinder looks up both arms and the background, freezes both animators, and starts
 * PlayAnimTakeTurns. PlayAnimTakeTurns is a looping DOTween sequence that decides which arm runs
 * by setting Animator.speed. The sequence is kept in _animControlT so that OnDispose and hiding
 * the interaction part can kill it. Crafting freezes both arms and then calls back, and
 * ExitThisArea sends a notification and destroys any PlayableDirector on the vehicle and its tool.
 */
using System;
using DG.Tweening;
using static Hotfix.Audio;
using UnityEngine;
using UnityEngine.Playables;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class DIYCraftingAreaWidget : DIYAreaBaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/crafting/diycraftingarea.prefab";

        public GameObject SolderingMechanicalArm { get; private set; }

        public Animator SolderingMechanicalArm_Animator { get; private set; }

        public GameObject AssemblyMechanicalArm { get; private set; }

        public Animator AssemblyMechanicalArm_Animator { get; private set; }

        public Transform BackGround { get; private set; }

        /// <summary>
        /// Holds the looping turn-taking sequence so that a restart, disposal or hiding can kill
        /// it, since an infinite loop never completes by itself.
        /// </summary>
        private Tween _animControlT;

        /// <summary>
        /// Kills any earlier sequence first, so calling this again never leaves two loops fighting
        /// over the animator speeds. One cycle lasts 6.567 + 7.733 = 14.3 seconds: the soldering
        /// arm runs for the first 6.567 s, then the assembly arm runs for 7.733 s, and SetLoops(-1)
        /// restarts the cycle without end. Pausing an arm with speed 0 keeps its clip position, so
        /// the arm resumes where it stopped.
        /// </summary>
        public void PlayAnimTakeTurns()
        {
            if (null != _animControlT)
            {
                _animControlT?.Kill();
            }

            var s = DOTween.Sequence();
            s.AppendCallback(() =>
            {
                //开始轮流动画
                //1.停止安装机械臂动画
                AssemblyMechanicalArm_Animator.speed = 0;
                //2.播放焊接机械臂动画
                SolderingMechanicalArm_Animator.speed = 1;
            });
            s.AppendInterval(6.567f); //该动画时间
            s.AppendCallback(() =>
            {
                //1.停止焊接机械臂动画
                SolderingMechanicalArm_Animator.speed = 0;
                //2.播放安装机械臂动画
                AssemblyMechanicalArm_Animator.speed = 1;
            });
            s.AppendInterval(7.733f); //该动画时间
            s.SetLoops(-1, LoopType.Restart);
            _animControlT = s;
        }

        public void PlayCraftingAnimation(LoadAssetsDataProxy.ToolType toolType, Action callBack)
        {
            PlayMechanicalArm(toolType, callBack);
        }

        /// <summary>
        /// Freezes both arms by setting their speed to zero, then invokes callBack synchronously;
        /// toolType is not read here. The looping sequence is left running, so its next callback
        /// sets one arm moving again.
        /// </summary>
        private void PlayMechanicalArm(LoadAssetsDataProxy.ToolType toolType, Action callBack)
        {
            //设置成组装零件状态
            SolderingMechanicalArm_Animator.speed = 0;
            AssemblyMechanicalArm_Animator.speed = 0;

            callBack?.Invoke();
        }

        protected override void OnDispose()
        {
            _animControlT?.Kill();
            base.OnDispose();
        }

        /// <summary>
        /// Hiding kills the turn-taking loop without resetting the speeds, so each arm keeps
        /// whatever speed the last callback gave it. The leave notification is sent only when
        /// hiding.
        /// </summary>
        public override void SetShowInteractionPart(bool isShow)
        {
            base.SetShowInteractionPart(isShow);
            if (!isShow)
            {
                _animControlT?.Kill();
                AppCore.Facade.SendNotification("diycraftingcmds_leave_crafting");
            }
        }

        /// <summary>
        /// Runs the base exit first. It then removes the PlayableDirector components from the
        /// vehicle and, if there is a tool, from the tool, so those timelines stop when the area is
        /// left.
        /// </summary>
        public override void ExitThisArea(DIYVehicleEntityWidget vehicleEntityWidget, DIYAreaBaseWidget targetWidget,
            Action callback, int index, bool isNext)
        {
            base.ExitThisArea(vehicleEntityWidget, targetWidget, callback, index, isNext);
            AppCore.Facade.SendNotification("diycraftingcmds_kill_audio_tween");

            var vehicleDirector = vehicleEntityWidget.gameObject.GetComponent<PlayableDirector>();
            if (null != vehicleDirector)
            {
                UnityEngine.Object.Destroy(vehicleDirector);
            }

            if (vehicleEntityWidget.tool != null)
            {
                var toolDirector = vehicleEntityWidget.GetTool().gameObject.GetComponent<PlayableDirector>();
                if (null != toolDirector)
                {
                    UnityEngine.Object.Destroy(toolDirector);
                }
            }
        }

        protected DIYCraftingAreaWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Order matters here: the animators must be found before their speeds are zeroed and
        /// PlayAnimTakeTurns starts, because the sequence callbacks read these properties. The last
        /// step adds the "Tool" entry to the inherited _checkHitStrList.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            SolderingMechanicalArm = BaseView.FindObject("机械臂/宝莎拉蒂@焊接机械臂_NOani_0", transform);
            SolderingMechanicalArm_Animator = SolderingMechanicalArm.GetComponent<Animator>();

            AssemblyMechanicalArm = BaseView.FindObject("机械臂/宝莎拉蒂@安装机械臂_NOani_0", transform);
            AssemblyMechanicalArm_Animator = AssemblyMechanicalArm.GetComponent<Animator>();

            BackGround = BaseView.FindObject("特效/宝莎拉蒂-DIY场景-工具区-背景墙01", transform).transform;

            SolderingMechanicalArm_Animator.speed = 0;
            AssemblyMechanicalArm_Animator.speed = 0;

            PlayAnimTakeTurns();
            _checkHitStrList.Add("Tool");
        }
    }
}
