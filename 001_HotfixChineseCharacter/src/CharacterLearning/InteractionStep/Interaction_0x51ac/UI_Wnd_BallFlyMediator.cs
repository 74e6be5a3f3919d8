/*
 * Mediator for the ball-fly window that reacts to three notifications: one flies the view's
 * FlyEffect from a screen point to the progress bar icon, one hides it, and one replays a screen
 * effect. The fly tween is tied to the view's GameObject. Only when the ball arrives does it ask
 * the progress bar to advance and play a reaction effect, so the bar moves after the ball lands.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Hotfix.ChineseCharacter;
using static Hotfix.Audio;
using App.Main;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    public class UI_Wnd_BallFlyMediator:ViewMediator
    {
        public new const string NAME = "UI_Wnd_BallFlyMediator";

        private readonly UI_Wnd_BallFlyView _view;

        public UI_Wnd_BallFlyMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // as gives null for any other type, and the handlers use _view without a check, so the
            // mediator has to be built with a UI_Wnd_BallFlyView.
            _view = viewComponent as UI_Wnd_BallFlyView;
        }

        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();

            noticeList.Add("interaction_0x51accmds_ball_fly_show");
            noticeList.Add("interaction_0x51accmds_ball_fly_hide");
            noticeList.Add("interaction_0x51accmds_snow_screen_effect_show");

            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interaction_0x51accmds_ball_fly_show":
                {
                    // The show notice must carry exactly one argument, a screen-space Vector3; any
                    // other count is ignored.
                    if (args.Length != 1) return;
                    BallFlyShow((Vector3)args[0]);
                    break;
                }
                case "interaction_0x51accmds_ball_fly_hide":
                {
                    _view.FlyEffect.SetActive(false);
                    break;
                }
                case "interaction_0x51accmds_snow_screen_effect_show":
                {
                    // Hides, then shows, the holders, so each notice triggers the effect again
                    // even if it is already showing.
                    EffectManager.HideHolders("砸雪球屏幕效果",_view.gameObject);
                    EffectManager.ShowHolders("砸雪球屏幕效果",_view.gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// 雪球飞入效果
        /// </summary>
        /// <param name="targetPos"></param>
        private void BallFlyShow(Vector3 targetPos)
        {
            //飞行球位置起始点
            Transform ballTransform = _view.FlyEffect.transform;
            Vector3 flyWorldPos = AppCore.UI.uiCamera.ScreenToWorldPoint(targetPos);
            // Setting z to the camera's own z puts the ball on the camera plane, instead of the
            // depth that ScreenToWorldPoint derives from targetPos.z.
            flyWorldPos.z = AppCore.UI.uiCamera.transform.position.z;
            ballTransform.transform.position = flyWorldPos;
            //飞行球开启
            ballTransform.gameObject.SetActive(true);
            //获取进度条球世界坐标
            Vector3 screenPos =
                AppCore.UI.uiCamera.ScreenToWorldPoint(AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconScreenPos());
            // SetLink ties the tween to the view object, so DOTween kills it if that object is
            // destroyed before the 0.5-second move ends.
            ballTransform.transform.DOMove(screenPos, 0.5f).SetLink(_view.gameObject).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect",
                    ProgressBarReactionEffectType.通用UI光球拖尾反馈02);
            });
        }

        /// <summary>
        /// 初始化UI数据
        /// </summary>
        public override void OnInitData()
        {
            
        }

        /// <summary>
        /// 初始化UI组件
        /// </summary>
        public override void OnInitWidget()
        {
            
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
