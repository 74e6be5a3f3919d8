/*
 * Drives the bottom-right entry button menu and the effects on its training and sprite buttons.
 * Init shows the entry menu form, sends the right-down-button notification with false and the
 * move-out notification, fetches EntryButtonMenuProxy, then loads effect prefabs under the proxy's
 * button transforms. Show sends the move-in notification. Later methods read the proxy or effects
 * set up in Init, so Init must run first, and SetSpawnTrainingButtonEffect must be called before
 * Init reaches LoadTraining to have any effect.
 */
using System;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.StoryMap;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Timeline;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    ///     界面右下三排按钮
    /// </summary>
    public class EnterButtonGroupWidget : BaseWidget
    {
        // 精灵曲线飞出时的拖尾特效
        GameObject _spriteTrailEffect;
        // 精灵飞入按钮是会有特效
        GameObject _spriteEffect;
        
        /// <summary>
        /// Read only in LoadTraining and false by default, so the training response effect is
        /// skipped unless set true before Init awaits LoadTraining.
        /// </summary>
        private bool _isNeedLoadTrainingEffect = false;
        private EntryButtonMenuProxy _entryButtonMenuProxy;

        private GameObject _trainingButtonResponseEffect;

        public async void Init()
        {
            await AppCore.UI.ShowAsync(UIs.FrmEntryMenu);
            AppCore.Facade.SendNotification("entrycmds_set_right_down_button",false);
            AppCore.Facade.SendNotification("entrycmds_move_out");
            // LoadTraining, LoadTrainingEffect and GetTrainingPos all read this proxy's fields, so
            // they throw on null if run before this line.
            _entryButtonMenuProxy = AppCore.Facade.GetProxy<EntryButtonMenuProxy>(nameof(EntryButtonMenuProxy));
            
            // 设置精灵按钮的特效
            await LoadTraining().SuppressCancellationThrow();
            
        }

        /// <summary>
        ///   设置是否需要生成精灵按钮的特效
        /// </summary>
        public void SetSpawnTrainingButtonEffect(bool value)
        {
            _isNeedLoadTrainingEffect = value;
        }

        async UniTask LoadTraining()
        {
            // 设置精灵按钮的特效
            if (_isNeedLoadTrainingEffect)
            {
                await LoadTrainingEffect().SuppressCancellationThrow();
            }
            // 加载精灵飞入按钮的时的效果预制体
            var ret = await AppCore.Res.LoadAsync<GameObject>(_entryButtonMenuProxy.spriteFlyOutEffect, Token);
            // The feedback effect is loaded only after the trail effect loads, so _spriteEffect
            // can stay null while _spriteTrailEffect exists. Both start inactive under
            // buttonSprite.
            if (ret.IsLoaded)
            {
                _spriteTrailEffect = GameObject.Instantiate(ret.Result,_entryButtonMenuProxy.buttonSprite);
                _spriteTrailEffect.SetActive(false);
                ret = await AppCore.Res.LoadAsync<GameObject>(_entryButtonMenuProxy.spriteFlyOutFeedBackEffect, Token);
                if (ret.IsLoaded)
                {
                    _spriteEffect = GameObject.Instantiate(ret.Result,_entryButtonMenuProxy.buttonSprite);
                    _spriteEffect.SetActive(false);
                }
            }
        }

        public void Show()
        {
            AppCore.Facade.SendNotification("entrycmds_set_right_down_button",false);
            AppCore.Facade.SendNotification("entrycmds_move_in");
        }

        /// <summary>
        ///   加载按钮响应效果
        /// </summary>
        async UniTask LoadTrainingEffect()
        {
            var ret = await AppCore.Res.LoadAsync<GameObject>(_entryButtonMenuProxy.commonUiLightBallTrailEffect, Token);
            if (ret.IsLoaded)
            {
                _trainingButtonResponseEffect = UnityEngine.Object.Instantiate(ret.Result,_entryButtonMenuProxy.buttonTraining);
                _trainingButtonResponseEffect.SetActive(false);
                // Sets a uniform local scale of 200 on every axis, replacing the prefab's own
                // scale.
                _trainingButtonResponseEffect.transform.localScale = Vector3.one*200;
            }
        }

        /// <summary>
        ///   显示按钮响应效果
        /// </summary>
        public void ShowTrainingButtonResponseEffect()
        {
            // Turning the effect off and then on restarts it even when it is already active, so
            // each call replays it. The effect is null unless LoadTrainingEffect loaded it.
            _trainingButtonResponseEffect.SetActive(false);
            _trainingButtonResponseEffect.SetActive(true);
        }

        public Vector3 GetTrainingPos()
        {
            return _entryButtonMenuProxy.buttonTraining.position;
        }

        // 显示精灵的拖尾飞出效果
        public void ShowSpriteTrailFlyOutEffect(Camera sceneCam, Vector3 targetPos)
        {
            //场景相机下的拖尾精灵坐标，需要转为2D相机下的坐标
            var Point = AppCore.UI.UICamera.ScreenToWorldPoint(sceneCam.WorldToScreenPoint(targetPos));
            _spriteTrailEffect.SetActive(true);
            var tran = _spriteTrailEffect.transform;
            // The trail's resting spot under buttonSprite is saved before it is moved, and becomes
            // the curve's destination. The trail therefore flies from the converted point back to
            // the button.
            var chutuPos = tran.position;
            tran.position = Point;
            Babybus.CodingTools.CurveMover.Move(_spriteTrailEffect, chutuPos, Vector3.up, 0.5f, () =>
            {
                // When the move ends the feedback effect turns on and the trail turns off. The
                // feedback effect is left active.
                _spriteEffect.SetActive(true);
                _spriteTrailEffect.SetActive(false);
            }, 0.5f, Ease.OutCubic);
        }

        protected EnterButtonGroupWidget(Transform transform) : base(transform){}
        
        protected override void InitFinder()
        {
            base.InitFinder();
            
        }
    }
}
