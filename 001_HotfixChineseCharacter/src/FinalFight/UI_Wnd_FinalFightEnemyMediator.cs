/*
 * Drives a health bar that floats over the enemy, using three notices. An init notice binds the
 * bar to the enemy's transform, a hit notice shrinks the bar, and a shared notice shows or hides
 * the view. Init sizes the bar from the enemy's heart count and the screen width. It then
 * registers a per-frame loop that keeps the view over the enemy by projecting through the main
 * camera into the UI camera. Each hit lowers a running count, slides the fill's anchored x toward
 * a clamped target, and flashes a minus sign and digit. When the count drops below zero, the whole
 * view pops and shrinks away.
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
using UnityEngine;
using UnityEngine.UI;
using static PureMVC.Patterns.Observer.Notification;
using PureMVC.Patterns.Mediator;
using PureMVC.Patterns.Observer;
using PureMVC.Patterns.Proxy;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class UI_Wnd_FinalFightEnemyMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_FinalFightEnemyMediator";
        /// <summary>
        /// Set by an `as` cast in the constructor, so it is null if the view component has another
        /// type, and every handler that touches it would then throw.
        /// </summary>
        private readonly UI_Wnd_FinalFightEnemyView _view = null;
        private FinalFightDataProxy _dataProxy;

        public UI_Wnd_FinalFightEnemyMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FinalFightEnemyView;
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("finalfightcmds_final_fight_init_enemy_UI");
            list.Add("finalfightcmds_final_fight_enemy_hit_ui_perform");
            list.Add("finalfightcmds_final_fight_hide_or_show_ui");
            return list;
        }

        /// <summary>
        /// The args are cast without checks: the init notice needs a Transform in args[0], the hit
        /// notice a boxed int, and the hide/show notice a boxed bool.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "finalfightcmds_final_fight_init_enemy_UI":
                    Init(args[0] as Transform);
                    break;
                case "finalfightcmds_final_fight_enemy_hit_ui_perform":
                    Hit((int)args[0]);
                    break;
                case "finalfightcmds_final_fight_hide_or_show_ui":
                    _view.gameObject.SetActive((bool)args[0]);
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }
        
        public Transform monsterUI; 
        private Transform _monster; 
        /// <summary>
        /// The anchored x the fill slides toward: 0 is a full bar and -_maxValMonster + 20 is
        /// empty. It starts at 0 as a field default and Init does not reset it.
        /// </summary>
        private float _targetValMonster;
        private float _maxValMonster;
        private int _monsterHeartNum;
        private ITimeHandler _updateId;
        /// <summary>
        /// A running count, set by Init and lowered by each hit; it can go negative.
        /// </summary>
        private int _heartNum;
        private void Init(Transform monster)
        {
            _monster = monster;
            _dataProxy = Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy");
            _monsterHeartNum = _dataProxy.CurrentLevelData.enemyData.heartNum;
            _heartNum = _monsterHeartNum; //这里的heart就用来表示血条
            // Example: 4 hearts on a 1920-wide screen give 4 * 15 + 0.010416667 * 1920 ≈ 60 + 20 =
            // 80.
            _maxValMonster = _monsterHeartNum * 15f + 0.010416667f * Screen.width;
            _view.monsterHeartLineUI.transform.parent.GetComponent<RectTransform>().SetWidth(_maxValMonster);
            // The fill is 10 narrower than its parent frame, which is sized on the previous line.
            _view.monsterHeartLineUI.GetComponent<RectTransform>().SetWidth(_maxValMonster - 10);
            // The bar's grandparent scales up to 1 over 0.5s, and SetLink ties the tween's life to
            // that object.
            _view.monsterHeartLineUI.transform.parent.parent.GetComponent<RectTransform>().DOScale(1, 0.5f)
                .SetLink(_view.monsterHeartLineUI.transform.parent.parent.gameObject);
            // One call before activation places the view over the enemy for its first visible
            // frame. The handle returned by the loop registration is kept so OnRemoved can
            // unregister it.
            OnUpdate(0);
            _view.gameObject.SetActive(true);
            _updateId = ILRSTunnel.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
        }
        
        
        private void Hit(int num)
        {
			Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01011.ogg", false);
            // A count that lands exactly on zero takes the normal path below; only a count below
            // zero takes this branch.
            _heartNum -= num;
            if (_heartNum < 0)
            {
                ShowNumUI(num);
                var trans = _view.monsterHeartLineUI.GetComponent<RectTransform>();
                // Snaps the target to the empty floor, which is the same as the clamp's lower
                // bound.
                _targetValMonster = -_maxValMonster  + 20;
                ChangeUIRectValue(null, trans, _targetValMonster);
                ScaleUI();
                return;
            }
            ShowNumUI(num);
            var trans2 = _view.monsterHeartLineUI.GetComponent<RectTransform>();
            // Example: width 80 and 4 hearts give a step of (80 - 20) / 4 = 15 per heart, so four
            // single hits move the target 0 → -60, which is the floor.
            _targetValMonster -= num * (_maxValMonster - 20) / _monsterHeartNum;
            _targetValMonster = Mathf.Clamp(_targetValMonster, -_maxValMonster + 20, 0);
            ChangeUIRectValue(null, trans2, _targetValMonster);
        }
        
        //让血条慢慢减少
        private void ChangeUIRectValue(GameObject effect, RectTransform trans, float targetValue)
        {
            // Killing any unfinished slide keeps two tweens from fighting over anchored x, so each
            // hit restarts from wherever the fill is now.
            trans.DOKill();
            trans.DOAnchorPosX(targetValue, 0.2f).SetEase(Ease.Linear).SetLink(trans.gameObject);
        }
        
        private void OnUpdate(float t)
        {
            _view.transform.position = ChangePos(_monster.position + new Vector3(0, 2f, 0));
            var x = _view.transform.GetComponent<RectTransform>().anchoredPosition.x;
            // The position is rewritten every frame just above, so subtracting half the bar width
            // recenters the bar each frame and does not build up.
            _view.transform.GetComponent<RectTransform>().AnchorPositionX(x - _maxValMonster / 2f);
        }
        
        private Vector3 ChangePos(Vector3 changePos)
        {
            // Projects from the main camera into screen space and back out through the UI camera;
            // z is then zeroed.
            var trans = UI.uiCamera.ScreenToWorldPoint(_dataProxy.MainCam.WorldToScreenPoint(changePos)); 
            trans = new Vector3(trans.x, trans.y, 0);
            return trans;
        }
        
        private void ScaleUI()
        {
            var seq = DOTween.Sequence();
            var trans = _view.transform;
            // The 0.2s wait matches the slide in ChangeUIRectValue. The sequence runs 1.3s in
            // total and ends at scale 0, so the view is hidden while still active.
            seq.AppendInterval(0.2f).Append(trans.DOScale(1.5f, 0.4f).SetLink(trans.gameObject))
                .Append(trans.DORotate(new Vector3(0, 0, 20), 0.05f).SetLink(trans.gameObject))
                .Append(trans.DORotate(new Vector3(0, 0, -20), 0.1f).SetLink(trans.gameObject))
                .Append(trans.DORotate(new Vector3(0, 0, 15), 0.1f).SetLink(trans.gameObject))
                .Append(trans.DORotate(new Vector3(0, 0, 0), 0.05f).SetLink(trans.gameObject))
                .Append(trans.DOScale(0, 0.4f).SetLink(trans.gameObject)).SetLink(trans.gameObject);
        }
        
        private void ShowNumUI(int num)
        {
            var minus = _view.minus_Monster;
            var parentTrans = _view.transform;
            // The minus sign is placed 1.5 world units left of the view.
            minus.position = parentTrans.position + new Vector3(-1.5f, 0, 0);
            // num must be between 1 and the array length, since it indexes num - 1.
            var numUI = _view.numUI_Monster[num - 1]; 
            minus.GetComponent<Image>().enabled = true;
            numUI.SetActive(true);
            Fade(true, minus);
            Fade(false, numUI.transform);
        }
        
        private void Fade(bool isMinus, Transform fadeTrans)
        {
            var seq = DOTween.Sequence();
            // The image fades in and then out over 0.4s in all; the digit stays active with alpha
            // 0 afterwards.
            seq.Append(fadeTrans.GetComponent<Image>().DOFade(1, 0.2f).SetLink(fadeTrans.gameObject))
                .Append(fadeTrans.GetComponent<Image>().DOFade(0, 0.2f).SetLink(fadeTrans.gameObject)).SetLink(fadeTrans.gameObject);
            if (isMinus)
            {
                var endVal = fadeTrans.localPosition.y;
                // Only the minus sign also rises 10 local units during the same 0.4s.
                fadeTrans.DOLocalMoveY(endVal + 10, 0.4f).SetLink(fadeTrans.gameObject);
            }
        }
						
        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            if (null != _view.transform)
            {
                _view.transform.DOKill();
            }

            // _updateId stays null if Init never ran, and then there is no loop to remove.
            if (ILRSTunnel.CurrentScene != null && ILRSTunnel.CurrentScene.Time != null && _updateId != null)
            {
                ILRSTunnel.CurrentScene.Time.Remove(_updateId);
            }
        }
    }
}
