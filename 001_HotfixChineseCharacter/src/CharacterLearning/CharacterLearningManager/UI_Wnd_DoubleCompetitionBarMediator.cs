/*
 * Runs a two-lane competition bar where an NPC and the player each have a fill image and a marker
 * that climbs with it. Registering the mediator creates a ProgressBarProxy, which handles the
 * icon, the markers' first children and the reaction effects; removing the mediator removes the
 * proxy. OnInitWidget empties both lanes, parks both markers at y -295 and scales the bar to zero.
 * Notices then load the sprites, scale the bar in or out, raise one lane by a fraction, or forward
 * reaction effects to the proxy.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_DoubleCompetitionBarMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_DoubleCompetitionBarMediator";
        private readonly UI_Wnd_DoubleCompetitionBarView _view;

        public UI_Wnd_DoubleCompetitionBarMediator( object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_DoubleCompetitionBarView;
        } 
        public override List<string> ListenNotices()
        {
            var result = new List<string>();
            result.Add("interactionstepcmds_init_progress_bar");
            result.Add("interactionstepcmds_show_progress_bar");
            result.Add("interactionstepcmds_upprecent_progress_bar");
            result.Add("interactionstepcmds_hide_progress_bar");
            result.Add("interactionstepcmds_init_progress_bar_reaction_effect");
            result.Add("interactionstepcmds_show_progress_bar_reaction_effect");
            result.Add("interactionstepcmds_hide_progress_bar_reaction_effect");
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interactionstepcmds_init_progress_bar":
                    {
                        // The three arguments are asset keys, converted with ToString, for the
                        // KingImage, NpcImage and PlayerImage sprites in that order.
                        InitBar(args[0].ToString(), args[1].ToString(), args[2].ToString());
                        break;
                    }
                case "interactionstepcmds_show_progress_bar":
                    {

                        Show((ShowBarParams)args[0]);
                        break;
                    }
                case "interactionstepcmds_upprecent_progress_bar":
                    {
                        UpToPercent((bool)args[0], (float)args[1]);
                        break;
                    }
                case "interactionstepcmds_hide_progress_bar":
                    {
                        Hide();
                        break;
                    }
                case "interactionstepcmds_init_progress_bar_reaction_effect":
                    {
                        // The whole args array goes to the proxy along with the YellowRing
                        // transform. All three reaction cases rely on _barProxy, which is set in
                        // OnRegister.
                        _barProxy.InitReactionEffect(args, _view.YellowRing.transform);
                        break;
                    }
                case "interactionstepcmds_show_progress_bar_reaction_effect":
                    {
                        _barProxy.ShowReactionEffect((ProgressBarReactionEffectType)args[0]);
                        break;
                    }
                case "interactionstepcmds_hide_progress_bar_reaction_effect":
                    {
                        _barProxy.HideReactionEffect((ProgressBarReactionEffectType)args[0]);
                        break;
                    }
            }
        }
        public override void OnInitData()
        {
         
        }
        /// <summary>
        /// Because this is async void, callers cannot await it. Each load is awaited in turn, so
        /// the sprites are set one after another, and Destroyed is checked after every await so a
        /// view torn down mid-load is not touched.
        /// </summary>
        private async void InitBar(string iconImage,string npcImage,string playerImage)
        {

            _barProxy.SetBarIcon(_view.KingImage.transform);
            _barProxy.SetNpcPlayer(_view.NpcLinePos.transform.GetChild(0), _view.PlayerLinePos.transform.GetChild(0));
            
            var iconRes =await AppCore.Res.LoadAsync<Sprite>(iconImage, Token);
            if (Destroyed)
                return;
            _view.KingImage_Image.sprite = iconRes.Result;
            var mnpcRes = await AppCore.Res.LoadAsync<Sprite>(npcImage, Token);
            if (Destroyed)
                return;
            _view.NpcImage_Image.sprite =mnpcRes.Result;
            var playerRes = await AppCore.Res.LoadAsync<Sprite>(playerImage, Token);
            if (Destroyed)
                return;
            _view.PlayerImage_Image.sprite = playerRes.Result;

        }

        private float _originY;
        private float _topY;
        private ProgressBarProxy _barProxy;
        /// <summary>
        /// Distance a marker travels for a full fill of 1. With the start y of -295, the top is 501
        /// - 295 = 206.
        /// </summary>
        float _fillHight = 501f;
        /// <summary>
        /// Starting anchored position of both markers, applied in OnInitWidget.
        /// </summary>
        private Vector3 _localPosition= new Vector3(0, -295, 0);

     /// <summary>
     /// Options for Show: the target scale, the tween duration in seconds, and a callback run after
     /// the scale tween completes.
     /// </summary>
     public class ShowBarParams
        {
            public float scale;
            public float duration;
            public TweenCallback callback;
        }
       public override void OnInitWidget()
        {
            _originY = _localPosition.y;
            _topY = _fillHight + _originY;
            _view.NpcFill_Image.fillAmount = 0;
            _view.PlayerFill_Image.fillAmount = 0;
            _view.NpcLinePos_RectTransform.anchoredPosition = _localPosition;
            _view.PlayerLinePos_RectTransform.anchoredPosition = _localPosition; 
            // The bar starts at scale zero and stays hidden until Show scales it up.
            _view.Progress.transform.localScale = Vector3.zero;
            
            IsShowYellowRingImage(false);
        }

        #region 显示
       public void Show(ShowBarParams showBarParams=null)
        {
            // With no parameters the bar grows to scale 1 in 0.3 seconds with no callback.
            if (showBarParams == null)
            {
                showBarParams = new ShowBarParams()
                {
                    scale = 1f,
                    duration=0.3f
                };
            }
            _view.Progress.transform.DOScale(showBarParams.scale, showBarParams.duration).SetLink(_view.Progress).SetEase(Ease.OutBack).OnComplete(()=> {
                showBarParams.callback?.Invoke();
            });
        }
        public void Hide()
        {
            // Mirrors Show, using InBack easing, and runs no callback when it finishes.
            _view.Progress.transform.DOScale(0, 0.3f).SetLink(_view.Progress).SetEase(Ease.InBack);
        }
        #endregion

        public void IsShowYellowRingImage(bool isShow)
        {
            // Only the Image component is toggled, so the YellowRing object and its children stay
            // active.
            _view.YellowRing_Image.enabled = isShow;
        }
        #region 更新进度条
        /// <summary>
        /// 更新进度条
        /// </summary>
        /// <param name="isPlayer"></param>
        /// <param name="addPercent">每次新增百分比</param>
        public void UpToPercent(bool isPlayer, float addPercent)
        {
            // Defaults to the player's lane and switches to the NPC's when isPlayer is false.
            var rectTransform=_view.PlayerLinePos_RectTransform;
            var moveImage = _view.PlayerFill_Image;
            if (!isPlayer)
            {
                rectTransform = _view.NpcLinePos_RectTransform;
                moveImage = _view.NpcFill_Image ;
            }
            // Completing the pending fill tween first makes startFillAmount the previous target
            // rather than a mid-animation value.
            moveImage.DOKill(true);
            rectTransform.DOKill(true);
            var startFillAmount = moveImage.fillAmount;
            var endFillAmount = startFillAmount + addPercent;
            // The fill is capped at 1: at 0.8, adding 0.5 gives 1.3, which becomes 1.
            endFillAmount = endFillAmount >= 1 ? 1 : endFillAmount;
            // SetTarget ties this float tween to moveImage so that the DOKill(true) above reaches
            // it on the next call. SetUpdate(false) keeps it on the normal, time-scaled update.
            DOVirtual.Float(startFillAmount, endFillAmount, 0.2f, (x) => {
                moveImage.fillAmount = x;
            }).SetTarget(moveImage).SetLink(_view.gameObject).SetUpdate(false);
    
            // The marker target is computed from its current y; any unfinished tween was completed
            // above, so this is the previous target. Example: y -295, add 0.5, target -44.5.
            var position =  rectTransform.anchoredPosition.y+ _fillHight * addPercent;
            // The marker is capped at _topY separately from the fill: from 105.8 (fill 0.8),
            // adding 0.5 gives 356.3, which becomes 206.
            position  =position >= _topY? _topY : position;
            rectTransform.DOAnchorPosY(position, 0.2f).OnComplete(() => {
                // The notice is sent when the marker arrives, not when the fill does; both tweens
                // take 0.2 seconds.
                SendNotification("interactionstepcmds_after_progress_up");
            }).SetLink(rectTransform.gameObject);
        }
        #endregion
        #region 注册
        public override void OnRegister()
        {
            base.OnRegister();
            // The proxy is created on each registration and fetched back by the name
            // ProgressBarProxy, the same name OnRemove uses to remove it.
            AppCore.Facade.RegisterSceneProxy(new ProgressBarProxy());
            _barProxy= AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");

        }
        public override void OnRemove()
        {
            base.OnRemove();
            AppCore.Facade.RemoveProxy("ProgressBarProxy");
        }
        #endregion
    }
}
