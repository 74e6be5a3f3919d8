/*
 * A study window with three content panels (认识汉字, 写写汉字, 巩固练习) and a row of tab buttons. Only one
 * panel is shown at a time. currentStudyType records which panel is active, and every tab switch
 * first hides and stops the old panel, then shows the new one. The window also shares a
 * StudyWindowProxy: it registers one on the facade if none exists and removes it on dispose only
 * when it did the registering. For TV remote control, BindTVButton/UnBindTVButton register and
 * unregister the close button and tabs by notification, and OpenTVButton/CloseTVButton attach and
 * detach the OnSelected handler, which turns focus movement along the tab row into tab switches.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Paint;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.SubAppSys;
using static Hotfix.AppCore;
using DG.Tweening;
using PureMVC.Patterns.Proxy;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Object = System.Object;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class StudyWindowWidget : BaseWidget
    {
        /// <summary>
        /// One entry per child of the "Toggle" object, in child order; null until Initialize runs,
        /// which SelectTypeButton and OnTypeButtonClick check for.
        /// </summary>
        protected StudyWindowTypeButtonWidget[] _typeButtons;
        
        protected StudyWindowRealizePanelWidget _realizePanel;

        protected StudyWindowWritePanelWidget _writePanel;
        
        protected StudyWindowExercisePanelWidget _exercisePanel;
        
        public StudyType currentStudyType =  StudyType.认识汉字;
        
        /// <summary>
        /// Null until the first RefershWord; compared there so that the panels are not reloaded for
        /// the same word.
        /// </summary>
        public string currentWord = null;
        
        protected StudyWindowProxy _proxy;
        
        private Action _clickCloseCallBack;

        /// <summary>
        /// True only when InitProxy created the proxy, so OnDispose removes a proxy it registered
        /// and leaves one owned by someone else in place.
        /// </summary>
        private bool _isRegisterProxy = false; //是否代码动态注册的Proxy
        
        public new const string AB = "studywindow.seg/prefab/studywindow.prefab";

        protected Button _closeButton;
        
        protected override void Initialize()
        {
            // The proxy is resolved first so it is available before any panel or tab callback can
            // use it.
            InitProxy();
            Transform t = FindObject("认识汉字Panel", this.transform).transform;
            _realizePanel = AddWidget<StudyWindowRealizePanelWidget>(t);

            t = FindObject("写写汉字Panel", this.transform).transform;
            _writePanel = AddWidget<StudyWindowWritePanelWidget>(t);

            t = FindObject("巩固练习Panel", this.transform).transform;
            _exercisePanel = AddWidget<StudyWindowExercisePanelWidget>(t);

            t = FindObject("Toggle", this.transform).transform;
            // The array is sized from the child count, e.g. three children under "Toggle" give
            // three tab widgets, each wired to OnTypeButtonClick.
            _typeButtons = new StudyWindowTypeButtonWidget[t.childCount];
            for (int i = 0; i < t.childCount; i++)
            {
                _typeButtons[i] = AddWidget<StudyWindowTypeButtonWidget>(t.GetChild(i));
                _typeButtons[i].SetClickCallback(OnTypeButtonClick);
            }
            
            // _closeButton is assigned in InitFinder, so that must have run before this line or it
            // is null.
            _closeButton.onClick.AddListener(OnClickCloseButton);
        }
        
        protected void InitProxy()
        {
            if (!Facade.HasProxy(StudyWindowProxy.NAME))
            {
                Facade.RegisterSceneProxy(new StudyWindowProxy());
                _isRegisterProxy = true;
            }

            // Fetched in both cases, so _proxy refers to the facade's instance whether this widget
            // created it or not.
            _proxy = Facade.GetProxy<StudyWindowProxy>(StudyWindowProxy.NAME);
        }

        protected override void OnDispose()
        {
            if (gameObject == null)
                return;

            _closeButton.onClick.RemoveAllListeners();

            // Removal is guarded twice: ownership via the flag and presence on the facade, so a
            // proxy already removed elsewhere is not removed again.
            if (_isRegisterProxy)
            {
                if (Facade.HasProxy(StudyWindowProxy.NAME))
                {
                    Facade.RemoveProxy(StudyWindowProxy.NAME);
                    _isRegisterProxy = false;
                }
            }
        }

        /// <summary>
        /// The view is always reset to the 认识汉字 panel and tab, even for a repeated word; only the
        /// proxy notification and panel reload are skipped when the word is unchanged.
        /// </summary>
        public virtual void RefershWord(string word)
        {
            SetObjActive(_realizePanel.gameObject, true);
            SetObjActive(_writePanel.gameObject, false);
            SetObjActive(_exercisePanel.gameObject, false);
            currentStudyType = StudyType.认识汉字;
            SelectTypeButton(currentStudyType);
            
            if (currentWord != null && currentWord == word)
                return;
            
            // The proxy receives the new word and the previous one (null on first use) before
            // currentWord is overwritten.
            _proxy.OnRefreshWord(word, currentWord);
            currentWord = word;
            
            RefreshPanel();
        }
        
        /// <summary>
        /// Pushes currentWord to all three panels, including the hidden ones, so switching tabs
        /// later shows data for the same word.
        /// </summary>
        protected virtual void RefreshPanel()
        {
            _realizePanel.RefreshPanel(currentWord);
            _writePanel.RefreshPanel(currentWord);
            _exercisePanel.RefreshPanel(currentWord);
        }
        
        public virtual void SetDefaultState()
        {
            // Already on 认识汉字: only its step playback is stopped and nothing else is reset, which
            // is why this branch returns early.
            if (currentStudyType == StudyType.认识汉字)
            {
                _realizePanel.StopStep();
                return;
            }
            else if(currentStudyType == StudyType.写写汉字)
            {
                _writePanel.StopAll();
                SetObjActive(_writePanel.gameObject, false);
                // The write panel is hidden first and then ShowPen is called on it, after StopAll
                // has ended its activity.
                _writePanel.ShowPen();
            }
            else if (currentStudyType == StudyType.巩固练习)
            {
                SetObjActive(_exercisePanel.gameObject, false);
                _exercisePanel.OnHide();
            }

            // Reached for the two other types: the view returns to the 认识汉字 panel and its tab is
            // highlighted.
            currentStudyType = StudyType.认识汉字;
            SelectTypeButton(currentStudyType);
            SetObjActive(_realizePanel.gameObject, true);
            _realizePanel.OnShow();
        }
        
        private void SelectTypeButton(StudyType type)
        {
            if (_typeButtons == null)
                return;
            
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                // Exactly the tab whose buttonType matches is selected (and made
                // non-interactable); all the others are re-enabled.
                if (_typeButtons[i].buttonType == type)
                {
                    _typeButtons[i].Select();
                }
                else
                {
                    _typeButtons[i].Unselect();
                }
            }
        }

        public void ClosePen()
        {
            Log.Warning($"===ClosePen:{currentStudyType == StudyType.认识汉字}====");
            // The pen belongs to the write panel, but the call is made in both non-认识汉字 states,
            // including 巩固练习.
            if (currentStudyType == StudyType.认识汉字)
                return;
            
            _writePanel.ClosePen();
        }

        public void CloseGuide()
        {
            if (currentStudyType != StudyType.巩固练习)
                return;
            
            _exercisePanel.CloseGuide();
        }
        
        public void SetClickCloseCallBack(Action action)
        {
            _clickCloseCallBack = action;
        }

        protected void OnClickCloseButton()
        {
            // The external callback runs before the proxy is cleared, so it can still read proxy
            // state.
            _clickCloseCallBack?.Invoke();
            _proxy.Clear(true);
        }
        
        protected virtual void OnTypeButtonClick(StudyType type)
        {
            if (_typeButtons == null)
                return;

            SelectTypeButton(type);

            // The outgoing panel is stopped and hidden based on the old currentStudyType, before
            // it is replaced below.
            if (currentStudyType == StudyType.认识汉字)
            {
                _realizePanel.StopStep();
                SetObjActive(_realizePanel.gameObject, false);
            }
            else if(currentStudyType == StudyType.写写汉字)
            {
                _writePanel.StopAll();
                SetObjActive(_writePanel.gameObject, false);
            }
            else if(currentStudyType == StudyType.巩固练习)
            {
                _exercisePanel.OnHide();
                SetObjActive(_exercisePanel.gameObject, false);
            }

            // Updated only after the old panel is torn down, because the block above branches on
            // the previous value.
            currentStudyType = type;
            
            if (type == StudyType.认识汉字)
            {
                SetObjActive(_realizePanel.gameObject, true);
                _realizePanel.OnShow();
            }
            else if(type == StudyType.写写汉字)
            {
                SetObjActive(_writePanel.gameObject, true);
                _writePanel.OnShow();
            }
            else if(type == StudyType.巩固练习)
            {
                SetObjActive(_exercisePanel.gameObject, true);
                _exercisePanel.OnShow();
            }

            // Reapplies the TV default focus for the new panel; SetDefaultItem does nothing off TV
            // or outside 认识汉字.
            SetDefaultItem(false);
        }

        private void SetObjActive(GameObject obj, bool value)
        {
            if (obj == null)
                return;
            
            // Skips redundant SetActive calls, e.g. hiding a panel that is already inactive.
            if (value == obj.activeSelf)
                return;
            
            obj.SetActive(value);
        }
        
        public void ShowStudyPanel()
        {
            this.gameObject.SetActive(true);
        }

        public void CloseStudyPanel()
        {
            // The panel state is reset to 认识汉字 before the window is hidden, so the next
            // ShowStudyPanel starts from that tab.
            SetDefaultState();
            this.gameObject.SetActive(false);
        }
        
        #region 电视

        private readonly string _tvName = "StudyWindow";

        protected StudyWindowWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _closeButton = FindObject("关闭", this.transform).GetComponent<Button>();
        }
        
        public void BindTVButton()
        {
            // Everything registered here is grouped under _tvName with direction Up, and
            // UnBindTVButton sends matching remove notifications.
            Facade.SendNotification("tvremotecontrollercmds_add_button", _tvName, RemoteControlDirection.Up, _closeButton.gameObject);

            var config = gameObject.AddComponent<RemoteControlItemConfig>();
            List<GameObject> items = new List<GameObject>();
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                items.Add(_typeButtons[i].gameObject);

                RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                info.item = items[i];
                // Each tab item gets the same screen offset of (0, 30), stored in a component
                // added to this GameObject.
                info.screenOffset = new Vector2(0, 30);
                config.configs.Add(info);
            }
            
            Facade.SendNotification("tvremotecontrollercmds_add_buttons", _tvName, RemoteControlDirection.Up, items.ToArray());
            Facade.SendNotification("tvremotecontrollercmds_add_item_config", _tvName, config);
            
            // Bound last among this window's own items, after the buttons and item config are
            // sent; the child panels then add their own items under the same name.
            Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _tvName, RemoteControlDirection.Up, RemoteControlNavigation.Mode.Self);
            
            _realizePanel.BindTVButton(_tvName);
            _writePanel.BindTVButton(_tvName);
            _exercisePanel.BindTVButton(_tvName);
        }
        
        public void OpenTVButton()
        {
            // Pairs with CloseTVButton and UnBindTVButton, which remove the same handler.
            RemoteControlManager.Caster.Add("OnSelected", OnSelected);
            
            _writePanel.OpenTVButton();
        }

        public void SetDefaultItem(bool isFirst)
        {
            if (!ChineseCharacterUtility.IsTV())
                return;

            if (currentStudyType == StudyType.认识汉字)
            {
                _realizePanel.SetDefaultItem(_tvName, isFirst);
            }
        }

        public void CloseTVButton()
        {
            RemoteControlManager.Caster.Remove("OnSelected", OnSelected);
            
            _writePanel.CloseTVButton();
        }
        
        public void UnBindTVButton()
        {
            Facade.SendNotification("tvremotecontrollercmds_remove_button", _tvName, RemoteControlDirection.Up, _closeButton.gameObject);
            
            List<GameObject> items = new List<GameObject>();
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                items.Add(_typeButtons[i].gameObject);
            }
            
            Facade.SendNotification("tvremotecontrollercmds_remove_buttons", _tvName, RemoteControlDirection.Up, items.ToArray());
            Facade.SendNotification("tvremotecontrollercmds_remove_item_config", _tvName);
            
            _realizePanel.UnBindTVButton(_tvName);
            _writePanel.UnBindTVButton(_tvName);
            _exercisePanel.UnBindTVButton(_tvName);
            
            RemoteControlManager.Caster.Remove("OnSelected", OnSelected);
        }
        
        /// <summary>
        /// The previously focused object; OnSelected uses it to tell whether focus moved within the
        /// tab row or came into it from elsewhere.
        /// </summary>
        private GameObject _lastSelectedObj;
        
        private void OnSelected(object obj)
        {
            var item = (GameObject)obj;

            // Tabs are recognised because their parent's name contains "Toggle".
            if (item.transform.parent.name.Contains("Toggle"))
            {
                // Focus moved sideways between tabs: landing on a tab that is still interactable
                // (not the active one) switches to that tab right away.
                if (_lastSelectedObj.transform.parent.name.Contains("Toggle"))
                {
                    for (int i = 0; i < _typeButtons.Length; i++)
                    {
                        if (_typeButtons[i].gameObject == item)
                        {
                            if (_typeButtons[i].typeButton.interactable)
                            {
                                _lastSelectedObj = _typeButtons[i].gameObject;
                                OnTypeButtonClick(_typeButtons[i].buttonType);
                                if (currentStudyType == StudyType.写写汉字)
                                {
                                    // The cursor is shown after switching into 写写汉字, where the pen
                                    // is used.
                                    RemoteControlManager.IsShowCursor = true;
                                }
                                return;   
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _typeButtons.Length; i++)
                    {
                        if (_typeButtons[i].buttonType == currentStudyType)
                        {
                            // Focus came from outside the row, so it is redirected to the active
                            // tab's button instead of whichever tab was entered.
                            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(_tvName);
                            if (manifest != null)
                            {
                                _lastSelectedObj = _typeButtons[i].gameObject;
                                manifest.Select(_typeButtons[i].gameObject);
                                return;
                            }
                        }
                    }
                }
            }
            
            // Reached for non-tab items and for tab cases that did not return above, such as
            // landing on the already active tab.
            _lastSelectedObj = item;
        }
        
        #endregion
    }
}
