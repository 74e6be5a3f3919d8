/*
 * Mediator block for the main land scene that keeps one holiday entrance object and forwards scene
 * notices to it. INIT_HOLIDAY_DATA stores the entrance passed in. When the proxy's enter type is
 * not 无, it also opens the holiday perform UI with that type and entrance. The later notices act
 * on the stored entrance: starting interaction, placing the sprite, popup click, auto enter, and
 * boss-attack show or hide. Each of them does nothing while no entrance has been stored. The view
 * and main land proxy are only fetched in OnRegistered, so the handlers depend on registration
 * having run first.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandHolidayBlock : BlockMediator
    {
        public const string NAME = "HlLandHolidayBlock";
        private HomelandMainLandSceneView _view;

        /// <summary>
        /// Set only by INIT_HOLIDAY_DATA and null until then, which is why every handler that
        /// touches it checks for null first.
        /// </summary>
        private HlHolidayEntranceBase _holidayEntrance;

        /// <summary>
        /// Read by InitHolidayData for the enter type and by the interaction log line, so it must
        /// be resolved before those notices arrive.
        /// </summary>
        private HlMainLandProxy _mainLandProxy;
        public HlLandHolidayBlock() : base(NAME)
        {

        }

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
            // HandleNotices has a case for each of these eight names, and anything else falls
            // through the switch unhandled.
            List<string> noticeLst = new List<string>();
            noticeLst.Add(HomelandMainLandCmds.INIT_HOLIDAY_DATA);
            noticeLst.Add(HomelandMainLandCmds.HOLIDAY_PREFORM_END);
            noticeLst.Add(HomelandMainLandCmds.START_HOLIDAY_INTERACTIVE);
            noticeLst.Add(HomelandMainLandCmds.PUT_SPRITE_TO_HOLIDAY_ENTRANCE);
            noticeLst.Add(HomelandMainLandCmds.CLICK_POP_TO_HOLIDAY_ENTRANCE);
            noticeLst.Add(HomelandMainLandCmds.AUTO_ENTER_HOLIDAY_ENTRANCE);
            noticeLst.Add(HomelandMainLandCmds.SHOW_SCENE_THING_DURING_BOSS_ATTACK);
            noticeLst.Add(HomelandMainLandCmds.HIDE_SCENE_THING_DURING_BOSS_ATTACK);
            return noticeLst;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandMainLandCmds.INIT_HOLIDAY_DATA:
                    InitHolidayData(args);
                    break;
                case HomelandMainLandCmds.HOLIDAY_PREFORM_END:
                    PerformEnd();
                    break;
                case HomelandMainLandCmds.START_HOLIDAY_INTERACTIVE:
                    StartHolidayInteractive();
                    break;
                case HomelandMainLandCmds.PUT_SPRITE_TO_HOLIDAY_ENTRANCE:
                    // The argument is cast directly, so a missing or non-Transform args[0] throws
                    // here instead of being ignored.
                    PutSpriteToHolidayEntrance((Transform)args[0]);
                    break;
                case HomelandMainLandCmds.CLICK_POP_TO_HOLIDAY_ENTRANCE:
                    ClickPopToHolidayEntrance();
                    break;
                case HomelandMainLandCmds.AUTO_ENTER_HOLIDAY_ENTRANCE:
                    AutoEnterHolidayEntrance();
                    break;
                case HomelandMainLandCmds.SHOW_SCENE_THING_DURING_BOSS_ATTACK:
                    // Boss-attack notices can arrive before any entrance is stored, so the effect
                    // calls are skipped in that case.
                    if (_holidayEntrance != null)
                    {
                        _holidayEntrance.ShowBuildingEffect();
                    }
                    break;
                case HomelandMainLandCmds.HIDE_SCENE_THING_DURING_BOSS_ATTACK:
                    if (_holidayEntrance != null)
                    {
                        _holidayEntrance.HideBuildingEffect();
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandMainLandSceneView;
            _mainLandProxy = AppCore.Facade.GetProxy<HlMainLandProxy>(HlMainLandProxy.NAME);
        }


        #region 节日入口协议
        /// <summary>
        /// 初始化节日入口信息
        /// </summary>
        private void InitHolidayData(object[] args)
        {
            // The cast is unchecked, so args[0] must be an HlHolidayEntranceBase or the cast
            // throws before the UI step.
            _holidayEntrance = (HlHolidayEntranceBase)args[0];
            // With enter type 无, no perform UI is shown, but the entrance is still kept for the
            // later notices.
            if (_mainLandProxy.holidayEnterType != HolidayEnterType.无)
            {
                AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.FrmHlHolidayPerform, _mainLandProxy.holidayEnterType, _holidayEntrance);
            }
        }

        /// <summary>
        /// 演出入口出现结束
        /// </summary>
        private void PerformEnd()
        {
            // Sends the mask-state notice with false once the entrance appearance performance has
            // finished.
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_PERFORM_MASK_STATE, false);
        }

        /// <summary>
        /// 开启当前节日入口交互
        /// </summary>
        private void StartHolidayInteractive()
        {
            if (_holidayEntrance == null)
            {
                return;
            }

            XPI.Log.Info($"开启当前节日入口交互:{_mainLandProxy.CurrentHolidayType}--{_mainLandProxy.holidayEnterType}--{_holidayEntrance.TypeIndex}", Color.yellow);
 
            _holidayEntrance.AddInteractive();
        }

        /// <summary>
        /// 设置入口喇叭根节点
        /// </summary>
        private void PutSpriteToHolidayEntrance(Transform sprite)
        {
            if (_holidayEntrance == null)
            {
                return;
            }

            // The popup-click and auto-enter paths also end in the download check, but this path
            // first positions the given sprite on the entrance.
            _holidayEntrance.SetSpritePos(sprite);
            _holidayEntrance.CheckHolidayIsNeedDownload();
        }

        /// <summary>
        /// 弹窗点击入口
        /// </summary>
        private void ClickPopToHolidayEntrance()
        {
            if (_holidayEntrance == null)
            {
                return;
            }

            _holidayEntrance.CheckHolidayIsNeedDownload();
        }

        /// <summary>
        /// 自动进入入口
        /// </summary>
        private void AutoEnterHolidayEntrance()
        {
            if (_holidayEntrance == null)
            {
                return;
            }

            _holidayEntrance.CheckHolidayIsNeedDownload();
        }
        #endregion

        /// <summary>
        /// Nothing is released here, so _holidayEntrance keeps its last reference after removal.
        /// </summary>
        protected override void OnRemoved()
        {

        }
    }
}
