/*
 * Positions a segmented competition progress bar over a scene object and moves its fill and flag
 * marker in equal steps when step notices arrive. Init must come first. It sets the screen
 * position, resets _currentIndex and builds the _targetWidth table that UpPresent and BackProgress
 * index. UpPresent overshoots each intermediate step by _offset, and BackProgress settles it back
 * onto the exact step. Show and Hide only scale the root object.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_CompetitionBarMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_CompetitionBarMediator";
        private readonly UI_Wnd_CompetitionBarView _view;
        
        /// <summary>
        /// Number of steps reached since Init; it indexes _targetWidth.
        /// </summary>
        private int _currentIndex;
        
        private float _width;
        /// <summary>
        /// Fill X position for each step, from 0 to the full width, with times + 1 entries.
        /// </summary>
        private float[] _targetWidth;
        /// <summary>
        /// Overshoot added on intermediate steps, one tenth of the bar width.
        /// </summary>
        private float _offset;
        private int _times;
        /// <summary>
        /// Flag X at step 0, half the width left of the anchor, so flag X is always this value plus
        /// the fill X.
        /// </summary>
        private float _oriFlagWidth;
        
        public UI_Wnd_CompetitionBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CompetitionBarView;
        }
        
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("interactionstepcmds_init_progress_bar");
            list.Add("interactionstepcmds_show_progress_bar");
            list.Add("interactionstepcmds_hide_progress_bar");
            list.Add("interactionstepcmds_upprecent_progress_bar");
            list.Add("interactionstepcmds_back_progress_bar");
            return list;
        }
        
        /// <summary>
        /// Each notice name is tested on its own. The init notice needs a boxed Vector3 and then a
        /// boxed int, or the casts throw. UI_Wnd_HorizontalFillBarMediator listens to the same
        /// names.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "interactionstepcmds_init_progress_bar")
                Init((Vector3)args[0], (int)args[1]); 
            
            if (name == "interactionstepcmds_show_progress_bar")
                Show();
            
            if (name == "interactionstepcmds_hide_progress_bar")
                Hide();
            
            if (name == "interactionstepcmds_upprecent_progress_bar")
                UpPresent();
            
            if (name == "interactionstepcmds_back_progress_bar")
                BackProgress();
        }
        
        private void Init(Vector3 pos, int times)
        {
            _currentIndex = 0;
            _times = times;
            var scp = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // Projects the world point through the main scene camera to screen space, then back
            // into world space on the UI camera, so the bar sits over the scene object.
            _view.ParentTrans.transform.position = AppCore.UI.uiCamera.ScreenToWorldPoint(scp.mainCameraWidget.Self_Camera.WorldToScreenPoint(pos));
            
            _width = _view.Progress.rect.width;
            _oriFlagWidth = -_width / 2;
            _offset = _width * 0.1f;
            _targetWidth = new float[_times + 1];
            // Example: a width of 300 and times of 3 give targets 0, 100, 200 and 300 and an
            // offset of 30.
            for (int i = 0; i <= _times; i++)
            {
                _targetWidth[i] = _width / _times * i;
            }
            // Returns fill and flag to step 0 with a tween rather than instantly.
            _view.Progress.DOAnchorPosX(_targetWidth[0], 0.5f).SetEase(Ease.OutQuad).SetLink(_view.ParentTrans);
            _view.Flag.DOAnchorPosX(_oriFlagWidth, 0.5f).SetEase(Ease.OutQuad).SetLink(_view.Flag.gameObject); 
        }   
        
        public void Show()
        {
            _view.ParentTrans.SetActive(true);
            _view.ParentTrans.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetLink(_view.ParentTrans);
        }
        
        private void Hide()
        {
            // Only scales to zero and leaves the object active; Show activates it again.
            _view.ParentTrans.transform.DOScale(0, 0.5f).SetLink(_view.ParentTrans);
        }
        
        private void UpPresent()
        {
            // Call this at most times times after Init, or _targetWidth is indexed past its end.
            _currentIndex++;
            float progressX = _targetWidth[_currentIndex] + _offset;
            float flagX = _oriFlagWidth + _targetWidth[_currentIndex] + _offset;
            // The last step gets no overshoot, so the fill stops exactly at full width. With the
            // example above, step 1 moves the fill to 130 and the flag to -20, and step 3 moves
            // them to 300 and 150.
            if (_currentIndex == _times)
            {
                progressX = _targetWidth[_currentIndex];
                flagX = _oriFlagWidth + _targetWidth[_currentIndex];
            }
            _view.Progress.DOAnchorPosX(progressX, 0.5f).SetEase(Ease.OutQuad).SetLink(_view.ParentTrans);
            _view.Flag.DOAnchorPosX(flagX, 0.5f).SetEase(Ease.OutQuad).SetLink(_view.Flag.gameObject);
        }

        private void BackProgress()
        {
            // Settles an overshot position back onto the current step, for example 130 back to 100
            // with the flag at -50.
            _view.Progress.DOAnchorPosX(_targetWidth[_currentIndex], 0.3f).SetEase(Ease.OutBack).SetLink(_view.Progress.gameObject);
            _view.Flag.DOAnchorPosX(_oriFlagWidth + _targetWidth[_currentIndex], 0.3f).SetEase(Ease.OutBack).SetLink(_view.Flag.gameObject); 
        }
        
        public override void OnInitData()
        {
            
        }

        public override void OnInitWidget()
        {
            // Starting inactive at zero scale lets Show's scale tween grow the bar from nothing.
            _view.ParentTrans.SetActive(false);
            _view.ParentTrans.transform.localScale = Vector3.zero;
        }
    }
}
