/*
 * Shows a segmented progress bar that floats over a 3D object and fills in equal steps. The init
 * notice supplies the transform to follow, the number of steps, a display scale and a world
 * offset. It precomputes the fill amount for each step and hooks Update to the view object's
 * update event, which projects the followed point through the scene camera into UI space. Show
 * snaps to the tracked position and pops the bar in from zero scale, each upgrade notice fills to
 * the next step, and hide shrinks and deactivates it. Init must come first, because the other
 * notices read the scale, targets and camera it sets.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using PureMVC.Interfaces;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class UI_Wnd_NormalBarWithoutIconMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_NormalBarWithoutIconMediator";
        private readonly UI_Wnd_NormalBarWithoutIconView _view;
        private int _maxLength;
        private int _currentIndex;
        private float[] _targetValue;
        Transform _linkTrans;
        Vector3 _offset;
        Camera _sceneCam;
        float _scale;
        public UI_Wnd_NormalBarWithoutIconMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_NormalBarWithoutIconView;
        }

        public override List<string> ListenNotices()
        {
            List<string> lstNotice = new List<string>();
            lstNotice.Add("interactionstepcmds_init_normal_progress_without_icon");
            lstNotice.Add("interactionstepcmds_upgrade_normal_progress_without_icon");
            lstNotice.Add("interactionstepcmds_hide_normal_progress_without_icon");
            lstNotice.Add("interactionstepcmds_show_normal_progress_without_icon");
            return lstNotice;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interactionstepcmds_init_normal_progress_without_icon":
                    Init(args[0] as Transform, (int)args[1], (float)args[2], (Vector3)args[3]);
                    break;
                case "interactionstepcmds_show_normal_progress_without_icon":
                    // Positions the bar first so that the pop-in starts at the tracked spot.
                    Update();
                    _view.ParentTrans.SetActive(true);
                    _view.ParentTrans.transform.localScale = Vector3.zero;
                    // Grows back to the scale passed to Init, not to 1.
                    _view.ParentTrans.transform.DOScale(_scale, 0.3f).SetLink(_view.ParentTrans).SetEase(Ease.OutBack);
                    break;
                case "interactionstepcmds_upgrade_normal_progress_without_icon":
                    UpgradeProgress();
                    break;
                case "interactionstepcmds_hide_normal_progress_without_icon":
                    HideProgress();
                    break;
                default:
                    break;
            }

        }
        void Init(Transform linkTrans, int maxLength, float scale, Vector3 offset)
        {
            _offset = offset;
            _scale = scale;
            _view.ParentTrans.transform.localScale = new Vector3(scale, scale, scale);
            _maxLength = maxLength;
            _targetValue = new float[_maxLength];
            // Starts at -1 so the first upgrade fills to index 0.
            _currentIndex = -1;
            for (int i = 0; i < _targetValue.Length; i++)
            {
                // Step i fills to (i+1)/maxLength; for example, maxLength 4 gives 0.25, 0.5, 0.75
                // and 1.0.
                _targetValue[i] = 1.0f / _maxLength * (i + 1);
            }
            _linkTrans = linkTrans;
            // The scene camera used for projection is fetched once here.
            SceneCameraProxy proxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _sceneCam = proxy.SceneCamera;
            // Hooks Update to the view object's update event; OnRemoved unhooks it.
            _view.gameObject.HandleUpdateEvent(Update);

        }


        void UpgradeProgress()
        {
            _currentIndex++;
            // Upgrades past the last step are ignored, although _currentIndex keeps counting up.
            if (_currentIndex >= _targetValue.Length)
            {
                return;
            }
            _view.Progress_Image.DOFillAmount(_targetValue[_currentIndex], 0.3f).SetLink(_view.Progress.gameObject);
        }

        void HideProgress()
        {
            // Deactivation waits until the 0.3 s shrink completes.
            _view.ParentTrans.transform.DOScale(0, 0.3f).SetEase(Ease.InBack).SetLink(_view.ParentTrans.gameObject).OnComplete(() =>
            {
                _view.ParentTrans.gameObject.SetActive(false);
            });
        }

        void Update()
        {
            // Unity's bool check on the Transform is false once the followed object is destroyed,
            // so the bar then stays where it was last placed.
            if(_linkTrans)
            {
                // Maps the world point plus offset to screen pixels with the scene camera, then
                // back to a world point with the UI camera, and sets z to 0.
                var pos = _sceneCam.WorldToScreenPoint(_linkTrans.position + _offset);
                pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
                _view.ParentTrans.transform.position = new Vector3(pos.x,pos.y,0);
            }

        }

        public override void OnInitData()
        {

        }

        public override void OnInitWidget()
        {

        }
        protected override void OnRegistered()
        {
            // Hidden until the show notice.
            _view.ParentTrans.SetActive(false);
        }

        protected override void OnRemoved()
        {
            // Unhooks Update so it no longer moves the view after removal.
            if (null != _view.gameObject)
            {
                _view.gameObject.UnHandleUpdateEvent(Update);
            }
        }

    }
}
