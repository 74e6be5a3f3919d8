/*
 * Shows a bar of grid cells over a scene object and lights them one at a time when step notices
 * arrive. OnInitWidget caches the bar and its cells from the view and hides the bar. Init then
 * positions it, resets every cell to the normal color and, for a count of four, collapses the five
 * cells to four. Each UpPresent tints the next cell. Show and Hide scale the bar using _showScale,
 * which SetToVerticalBar can change along with a 90-degree rotation.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_HorizontalFillBarMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_HorizontalFillBarMediator";
        private readonly UI_Wnd_HorizontalFillBarView _view;

        private Transform _barTrans;
        private Image[] _gridImages;
        /// <summary>
        /// Index of the last lit cell; -1 means no cell is lit.
        /// </summary>
        private int _fillNum = -1;
        /// <summary>
        /// Highest cell index UpPresent may light; 4 covers all five cells.
        /// </summary>
        private int _maxFillNum = 4;
        private Color _highLightColor;
        private Color _normalColor;
        /// <summary>
        /// Target scale for Show; SetToVerticalBar replaces it.
        /// </summary>
        private float _showScale = 1;
        
        public UI_Wnd_HorizontalFillBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_HorizontalFillBarView;
        }
        
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add("interactionstepcmds_init_progress_bar");
            list.Add("interactionstepcmds_change_bar_verticle");
            list.Add("interactionstepcmds_show_progress_bar");
            list.Add("interactionstepcmds_hide_progress_bar");
            list.Add("interactionstepcmds_upprecent_progress_bar");
            return list;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "interactionstepcmds_init_progress_bar")
                Init((Vector3)args[0], (int)args[1]); 
            
            if (name == "interactionstepcmds_change_bar_verticle")
                SetToVerticalBar((float)args[0]);
            
            if (name == "interactionstepcmds_show_progress_bar")
                Show();
            
            if (name == "interactionstepcmds_hide_progress_bar")
                Hide();
            
            if (name == "interactionstepcmds_upprecent_progress_bar")
                UpPresent();
        }

        public override void OnInitData()
        {
            
        }

        public override void OnInitWidget()
        {
            _barTrans = _view.Bar;
            _gridImages = _view.GridImages;
            _barTrans.localScale = Vector3.zero;
            _barTrans.gameObject.SetActive(false);
        }

        public void Init(Vector3 pos, int num)
        {
            SceneCameraProxy scp = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // Uses the same main-camera to UI-camera projection as the competition bar to place
            // the bar over the scene point.
            _barTrans.position = AppCore.UI.UICamera.ScreenToWorldPoint(scp.mainCameraWidget.Self_Camera.WorldToScreenPoint(pos));
            _highLightColor = new Color(1f, 0.78f, 0.286f, 1f);
            _normalColor = new Color(0.96f, 0.91f, 0.85f, 1f);
            _fillNum = -1;
            foreach (var item in _gridImages)
            {
                item.color = _normalColor;
            }

            // A count of 4 hides the middle cell and shifts references so that indices 0 to 3 are
            // the four visible cells. The two inner cells move to -35 and 35 and are set 56 wide,
            // and _maxFillNum drops to 3. Both the decrement and the reshuffled array stay on this
            // instance for later Init calls.
            if (num == _maxFillNum)
            {
                _maxFillNum--;
                _gridImages[2].gameObject.SetActive(false);
                _gridImages[2] = _gridImages[3];
                _gridImages[3] = _gridImages[4];
                _gridImages[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(-35, 0);
                _gridImages[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(35, 0);
                _gridImages[1].GetComponent<RectTransform>().SetWidth(56);
                _gridImages[2].GetComponent<RectTransform>().SetWidth(56);
            }
        }

        private void SetToVerticalBar(float scale)
        {
            // Rotation only; the new scale takes effect on the next Show.
            _barTrans.localEulerAngles = new Vector3(0, 0, 90);
            _showScale = scale;
        }

        public void UpPresent()
        {
            _fillNum++;
            // Calls past the last cell are ignored; with all five cells in use, the sixth call
            // returns without tinting.
            if (_fillNum > _maxFillNum)
            {
                return;   
            }

            _gridImages[_fillNum].DOColor(_highLightColor, 0.3f).SetLink(_view.gameObject);
        }
        
        public void Show()
        {
            _barTrans.gameObject.SetActive(true);
            _barTrans.DOScale(_showScale, 0.3f).SetEase(Ease.OutBack).SetLink(_barTrans.gameObject);
        }
        
        public void Hide()
        {
            // Unlike Hide in the competition bar, this deactivates the object once the shrink
            // finishes.
            _barTrans.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(()=> _barTrans.gameObject.SetActive(false)).SetLink(_barTrans.gameObject);
        }
    }
}
