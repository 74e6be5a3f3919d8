/*
 * Drives a slot-based progress bar that fills as character cards are used. A show-or-hide notice
 * slides the Progress rect between its starting y and -100. An update notice flies a trail effect
 * from the given card's position to the next empty slot, and only when that flight ends does
 * UpdateProgress fill the slot, play its effect and sound, and advance _addIndex. _addIndex is the
 * state shared by the flight and the fill, and both read it as the slot to target. After four
 * fills the bar hides itself one second later.
 */
using App.Main;
using App.Main.Effects;
using DG.Tweening;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_CharacterUsingProgressMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_CharacterUsingProgressMediator";
        private readonly UI_Wnd_CharacterUsingProgressView _view;
        private RectTransform _progressRect;
        /// <summary>
        /// The hidden rest position, read from the prefab in OnRegistered; _enterPosY is the shown
        /// position.
        /// </summary>
        private float _orignsPosY;
        private float _enterPosY;
        /// <summary>
        /// Index of the next fill slot under FillContent. It only increases here and must stay
        /// below the slot count whenever an update arrives, since GetChild needs a valid index.
        /// </summary>
        private int _addIndex;
        private Transform _effectTwo;
        private Transform _effectOne;
        private Transform _fillPar;
        /// <summary>
        /// Number of filled slots after which the bar hides; UpdateProgress compares _addIndex with
        /// it.
        /// </summary>
        private int _successTimes=4;
        EffectPlayer _effectPlayer;
        SceneCameraProxy _sceneCameraProxy;
        public UI_Wnd_CharacterUsingProgressMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CharacterUsingProgressView;
        }

        #region 通知
        public override List<string> ListenNotices()
        {
            var result = new List<string>();
            result.Add("characterusingmanagercmds_show_or_hide_progress");
            result.Add("characterusingmanagercmds_update_progress");
            result.Add("characterusingmanagercmds_show_completed_effect");
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "characterusingmanagercmds_show_or_hide_progress":
                    {
                        if ((bool)args[0])
                            ShowProgress();
                        else
                            HideProgress();
                        break;
                    }
                case "characterusingmanagercmds_update_progress":
                    {
                        // Only args[1], the card's Transform, is used; the flight starts from its
                        // position.
                        PlayEffectAnim((Transform)args[1]);
                        break;
                    }
                case "characterusingmanagercmds_show_completed_effect":
                    {
                        var isShow = (bool)args[0];
                        if(isShow)
                            _effectPlayer?.Play("终点庆祝特效");
                        else
                            _effectPlayer?.Hide("终点庆祝特效");
                        break;
                    }
            }
        }
        #endregion
        public override void OnInitData()
        {
          
        }

      

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            // The Progress rect may sit directly under the view or under SafeArea; the direct path
            // is tried first and SafeArea/Progress is used when it is absent.
            var progressTrans =_view.transform.Find("Progress");
            
            if(null!=progressTrans)
            {
                _progressRect = progressTrans.GetComponent<RectTransform>();
            }
            else
            {
              
                _progressRect = _view.transform.Find("SafeArea/Progress").GetComponent<RectTransform>();
            }

            _orignsPosY = _progressRect.anchoredPosition.y;
            _enterPosY = -100f;
            _effectPlayer= _view.transform.Find("EffectPlayer").GetComponent<EffectPlayer>();
            _fillPar = _progressRect.Find("FillContent");
            // Every slot starts empty, so each fill animates from 0 to 1.
            for (int i = 0; i < _fillPar.childCount; i++)
            {
                _fillPar.GetChild(i).GetComponent<Image>().fillAmount = 0;
            }
            _effectOne = _view.transform.Find("特效1");
            _effectTwo = _view.transform.Find("特效2");
            _sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
        }
        #region 显示
        void ShowProgress()
        {
            _progressRect.DOAnchorPosY(_enterPosY, 0.6f).SetLink(_progressRect.gameObject).SetEase(Ease.OutBack);
        }
        void HideProgress()
        {
            // A running show tween is stopped first so two position tweens don't compete for y;
            // the trail effect is hidden as well.
            _progressRect.DOKill();
            _effectTwo.gameObject.SetActive(false);
            _progressRect.DOAnchorPosY(_orignsPosY, 0.6f).SetLink(_progressRect.gameObject).SetEase(Ease.OutBack);
        }
        #endregion
        #region 更新进度条
        /// <summary>
        /// 更新进度
        /// </summary>
        void UpdateProgress()
        {
            // Completes leftover fill tweens on every slot so a fast second update can't leave two
            // slots animating; completing a fill advances the index.
            for (int i = 0; i < _fillPar.childCount; i++)
            {
                _fillPar.GetChild(i).GetComponent<Image>().DOKill(true);
            }
            // The effect name is built from this slot's GameObject name, so a slot named 2 plays
            // 能量注入进度条特效_进度2.
            var tr=_fillPar.GetChild(_addIndex);
            tr.GetComponent<Image>().DOFillAmount(1, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                var name = "能量注入进度条特效_进度"+tr.name;
                _effectPlayer?.Play(name);
                Audio.Sound.PlayAsync("characterusingmanager.seg/audio/sound/sfxcgcjyy010.ogg", Token,false);
                // The index advances when the fill completes; a second update completes it at
                // once, so the second card fills the next slot.
                _addIndex++;
                // With _successTimes at 4, the fourth fill takes _addIndex from 3 to 4 and
                // schedules HideProgress one second later; SetLink kills that call if the Progress
                // object is destroyed first.
                if (_addIndex >= _successTimes)
                {
                    DOVirtual.DelayedCall(1, () =>
                    {
                        HideProgress();
                    }).SetLink(_progressRect.gameObject);
                }
            }).SetLink(tr.gameObject);
        }
        #endregion
        #region 播放特效
        void PlayEffectAnim(Transform tr)
        {
            // The trail starts at scale 1.8 and shrinks to 0.9 over the same 0.6 seconds as its
            // path.
            _effectTwo.localScale =new Vector3(1.8f,1.8f,1.8f);
            Vector3 start =  _fillPar.GetChild(_addIndex).position;
            Vector3 end= WorldPosToRectPos(tr.position);
            _effectTwo.transform.position = end;
            _effectPlayer.Play("字卡飞行拖尾特效_UI");
            Vector3[] pathPoints = new Vector3[3];
            pathPoints[0] = end;
            pathPoints[2] = start;
            // The middle control point is the midpoint shifted by 30% of the x distance toward the
            // slot and back by 10% of the y distance, which bends the Catmull-Rom path. Example:
            // card at (0,0), slot at (10,4): midpoint (5,2), control point (8,1.6), z 0.
            var x = (pathPoints[0].x + pathPoints[2].x) * 0.5f;
            var y = (pathPoints[0].y + pathPoints[2].y) * 0.5f;
            pathPoints[1] = new Vector3(x + 0.3f * (pathPoints[2].x - pathPoints[0].x), y - 0.1f * (pathPoints[2].y - pathPoints[0].y));
            // UpdateProgress runs only after the flight completes, and it reads _addIndex again
            // rather than reusing the start slot captured here.
            DOTween.Sequence().Append(_effectTwo.DOPath(pathPoints, 0.6f, PathType.CatmullRom, pathMode: PathMode.Full3D)).Join(_effectTwo.DOScale(0.9f, 0.6f)).OnComplete(() =>
            {
                UpdateProgress();
            }).SetLink(_effectTwo.gameObject);
        }

        public Vector3 WorldPosToRectPos(Vector3 worldPos)
        {
            // Maps a point seen by Camera.main to the scene camera's world space at the same
            // screen position. The Vector2 cast drops the screen depth, so ScreenToWorldPoint uses
            // depth 0, and z is then zeroed.
            var pos =  (Vector2)Camera.main.WorldToScreenPoint(worldPos);
             var position = _sceneCameraProxy.SceneCamera.ScreenToWorldPoint( (Vector3)pos) ;
            position = new Vector3(position.x, position.y, 0);
         return position;
        }
        #endregion
        protected override void OnRemoved()
        {

        }
    }
}
