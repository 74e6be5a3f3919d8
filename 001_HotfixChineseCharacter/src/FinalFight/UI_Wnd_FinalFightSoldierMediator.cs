/*
 * Drives the soldier's floating health bar, and can refill it when the soldier revives. An init
 * notice binds the bar to the soldier's transform and sizes it from the soldier's heart count and
 * the screen width. It then registers a per-frame loop that keeps the view projected over the
 * soldier. Hit notices lower a running count, slide the fill toward a clamped target, and flash a
 * minus sign and digit. Relive-begin shrinks the view to nothing. Relive-end grows it back and
 * only then refills the bar, so later hits count from full again.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using App.Main;
using DG.Tweening;
using static Hotfix.Audio;
using ArabicSupport;
using Babybus.Evo.Caching;
using Babybus.Evo.Product;
using Babybus.Evo.SubAppSys;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using static PureMVC.Patterns.Observer.Notification;
using PureMVC.Patterns.Mediator;
using PureMVC.Patterns.Observer;
using PureMVC.Patterns.Proxy;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class UI_Wnd_FinalFightSoldierMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_FinalFightSoldierMediator";
        private readonly UI_Wnd_FinalFightSoldierView _view = null;
        private FinalFightDataProxy _dataProxy;

        public UI_Wnd_FinalFightSoldierMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FinalFightSoldierView;
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("finalfightcmds_final_fight_init_soldier_UI");
            list.Add("finalfightcmds_final_fight_soldier_hit");
            list.Add("finalfightcmds_final_fight_soldier_relive_end");
            list.Add("finalfightcmds_final_fight_soldier_relive_begin");
            list.Add("finalfightcmds_final_fight_hide_or_show_ui");
            return list;
        }

        /// <summary>
        /// The args are cast without checks: init expects a Transform, hit a boxed int, and
        /// hide/show a boxed bool.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "finalfightcmds_final_fight_init_soldier_UI":
                    Init(args[0] as Transform);
                    break;
                case "finalfightcmds_final_fight_soldier_hit":
                    Hit((int)args[0]);
                    break;
                case "finalfightcmds_final_fight_soldier_relive_end":
                    ReliveEnd();
                    break;
                case "finalfightcmds_final_fight_soldier_relive_begin":
                    ReliveBegin();
                    break;
                case "finalfightcmds_final_fight_hide_or_show_ui":
                    _view.gameObject.SetActive((bool)args[0]);
                    break;
            }
        }

        /// <summary>
        /// spriteUI is assigned only in Init, so a relive notice that arrives before init would
        /// dereference null.
        /// </summary>
        private void ReliveBegin()
        {
            spriteUI.DOScale(0, 0.1f).SetLink(spriteUI.gameObject);
        }

        private void ReliveEnd()
        {
            // The bar is reset in the completion callback, so the refill happens only after the
            // 0.1s regrow finishes.
            spriteUI.DOScale(1, 0.1f).OnComplete((() =>
            {
                ReliveSprite();
            })).SetLink(spriteUI.gameObject);
        }
        
        public override void OnInitData() { }

        public override void OnInitWidget() { }
		
        private Transform _sprite; 
		/// <summary>
		/// Once Init has run, this is the same transform as _view.transform.
		/// </summary>
		public Transform spriteUI; 
        /// <summary>
        /// The anchored x the fill slides toward: 0 is full and -_maxValSprite + 20 is the floor.
        /// </summary>
        private float _targetValSprite;
        private float _maxValSprite;
        private int _spriteHeartNum;
        private ITimeHandler _updateId;
        private int _heartNum;
        private void Init(Transform sprite)
        {
            _sprite = sprite;
            spriteUI = _view.transform;
            _dataProxy = Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy");
            _spriteHeartNum = _dataProxy.CurrentLevelData.soldierData.heartNum;
            _heartNum = _spriteHeartNum; //这里的heart就用来表示血条
            // Example: 3 hearts on a 1920-wide screen give 3 * 15 + 20 ≈ 65.
            _maxValSprite = _spriteHeartNum * 15f + 0.010416667f * Screen.width;
            _view.spriteHeartLineUI.transform.parent.GetComponent<RectTransform>().SetWidth(_maxValSprite);
            _view.spriteHeartLineUI.GetComponent<RectTransform>().SetWidth(_maxValSprite - 10);
            _view.spriteHeartLineUI.transform.parent.parent.GetComponent<RectTransform>().DOScale(1, 0.5f)
                .SetLink(_view.spriteHeartLineUI.transform.parent.parent.gameObject);
            OnUpdate(0);
            _view.gameObject.SetActive(true);
            // OnUpdate runs once first so the view is already placed over the soldier when it
            // becomes visible; the handle is kept for OnRemoved.
            _updateId = ILRSTunnel.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
        }
        
        
        private void Hit(int num)
        {
			Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01011.ogg", false);
            _heartNum -= num;
            // This branch does not pop or hide the view, so it stays at scale 1 and a later relive
            // can refill it.
            if (_heartNum < 0)
            {
                ShowNumUI(num);
                var trans = _view.spriteHeartLineUI.GetComponent<RectTransform>();
                _targetValSprite = -_maxValSprite  + 20;
                ChangeUIRectValue(null, trans, _targetValSprite);
                return;
            }
            ShowNumUI(num);
            var trans2 = _view.spriteHeartLineUI.GetComponent<RectTransform>();
            // The step uses _maxValSprite - 25 while the clamp floor uses + 20. Example: width 80
            // and 4 hearts give a step of 55 / 4 = 13.75, so four single hits reach -55; the
            // below-zero branch then snaps the target to -60.
            _targetValSprite -= num * (_maxValSprite - 25) / _spriteHeartNum;
            _targetValSprite = Mathf.Clamp(_targetValSprite, -_maxValSprite + 20, 0);
            ChangeUIRectValue(null, trans2, _targetValSprite);
        }
        
        private void OnUpdate(float t)
        {
            // Anchors the bar 1.5 units above the soldier's position.
            spriteUI.position = ChangePos(_sprite.position + new Vector3(0, 1.5f, 0));
            var x = _view.transform.GetComponent<RectTransform>().anchoredPosition.x;
            // Because the position is rewritten every frame, shifting left by half the bar width
            // centers the bar without the shift building up.
            _view.transform.GetComponent<RectTransform>().AnchorPositionX(x - _maxValSprite / 2f);
        }
        
        private Vector3 ChangePos(Vector3 changePos)
        {
            // Projects from the main camera into screen space and back out through UICamera; z is
            // then zeroed.
            var trans = UI.UICamera.ScreenToWorldPoint(_dataProxy.MainCam.WorldToScreenPoint(changePos)); 
            trans = new Vector3(trans.x, trans.y, 0);
            return trans;
        }
        
        public void ReliveSprite()
        {
            // The target resets to full here, and _heartNum and _targetValSprite reset with it, so
            // later hits continue from a full bar.
            _heartNum = _spriteHeartNum;
            _targetValSprite = 0;
            // A duration of 0 snaps the fill straight back to anchored x 0, the full position.
            _view.spriteHeartLineUI.GetComponent<RectTransform>().DOAnchorPosX(0, 0).SetLink(_view.spriteHeartLineUI);
        }
        
        private void ShowNumUI(int num)
        {
            var minus = _view.minus_Sprite;
            var parentTrans = spriteUI;
            // The minus sign is placed 1.5 world units left of the view.
            minus.position = parentTrans.position + new Vector3(-1.5f, 0, 0);
            // num must be between 1 and the array length, because it indexes num - 1.
            var numUI = _view.numUI_Sprite[num - 1]; 
            minus.GetComponent<Image>().enabled = true;
            numUI.SetActive(true);
            Fade(true, minus);
            Fade(false, numUI.transform);
        }
        
        private void Fade(bool isMinus, Transform fadeTrans)
        {
            var seq = DOTween.Sequence();
            // Fades the image in and then out over 0.4s in total; the digit is left active at
            // alpha 0.
            seq.Append(fadeTrans.GetComponent<Image>().DOFade(1, 0.2f).SetLink(fadeTrans.gameObject))
                .Append(fadeTrans.GetComponent<Image>().DOFade(0, 0.2f).SetLink(fadeTrans.gameObject)).SetLink(fadeTrans.gameObject);
            if (isMinus)
            {
                var endVal = fadeTrans.localPosition.y;
                // Only the minus sign rises, by 10 local units over the same 0.4s.
                fadeTrans.DOLocalMoveY(endVal + 10, 0.4f).SetLink(fadeTrans.gameObject);
            }
        }
        
        private void ChangeUIRectValue(GameObject effect, RectTransform trans, float targetValue)
        {
            // Killing any unfinished slide lets each hit restart from the fill's current x instead
            // of racing an older tween.
            trans.DOKill();
            trans.DOAnchorPosX(targetValue, 0.2f).SetEase(Ease.Linear).SetLink(trans.gameObject);
        }
						
        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            if (null != _view.transform)
            {
                // Kills the view's own tweens, including the relive scale tweens, which target the
                // same transform.
                _view.transform.DOKill();
            }

            // _updateId is null if Init never ran.
            if (ILRSTunnel.CurrentScene != null && ILRSTunnel.CurrentScene.Time != null && _updateId != null)
            {
                ILRSTunnel.CurrentScene.Time.Remove(_updateId);
            }
        }
    }
}
