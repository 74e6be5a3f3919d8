/*
 * Runs a two-page selection screen in which a word panel (page 选汉字) and a question panel (page
 * 选题型) slide between three anchor transforms with DOTween. ShowTable plays the entry tween,
 * OnClickSureButton moves forward to 选题型 and OnClickLastButton moves back to 选汉字. Each of these
 * opens the module mask and sets _isMoving until its tween completes, and the completion callback
 * settles the page, the title and the mask. A frame loop registered in OnRegistered turns
 * horizontal swipes into those same two calls, and it forwards OnUpdate to the word panel while on
 * 选汉字. OnDisable resets the panels, sibling order and page, and download notices start or stop the
 * question panel's download.
 */
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class UI_Frm_TrainAutoPageMediator : ViewMediator
    {
        /// <summary>
        /// The two pages: on 选汉字 the word panel sits at the front anchor, and on 选题型 the question
        /// panel does.
        /// </summary>
        private enum Page
        {
            选汉字,
            选题型
        }
        public new const string NAME = "UI_Frm_TrainAutoPageMediator";
        private readonly UI_Frm_TrainAutoPageView _view;
        
        #region 私有

        private AutoPanelWidget _wordPanel;
        private AutoQuestionPanelWidget _questionPanel;
        private TrainModuleProxy _moduleProxy;
        private TrainAutoProxy _autoProxy;
        private SharjahEventProxy _sharjahProxy;

        /// <summary>
        /// Changes only in tween completion callbacks and in OnDisable, so during a transition it
        /// still names the page being left.
        /// </summary>
        private Page _currnetPage = Page.选汉字;
        /// <summary>
        /// Anchors pos1, pos2 and pos3 under 内容. [0] is where both panels start at 0.8 scale and
        /// where the question panel parks. [1] is the front position. [2] is where the word panel
        /// parks while 选题型 is shown.
        /// </summary>
        private Transform[] _movePos;
        /// <summary>
        /// Frame-loop handle created in OnRegistered; removing it in OnRemoved stops OnUpdate from
        /// being called.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _updateTimeHnadler;
        /// <summary>
        /// True while a page tween runs; OnUpdate ignores press and release input meanwhile.
        /// </summary>
        private   bool _isMoving;
        /// <summary>
        /// _isDrad marks a press that is waiting for its release, and _pos keeps the press position
        /// so the release can measure horizontal distance.
        /// </summary>
        private  bool _isDrad;
        private  Vector3 _pos;
        
        #endregion
        
        
        public UI_Frm_TrainAutoPageMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_TrainAutoPageView;
        }
        
        #region OnInitData & OnInitWidget & OnRegistered & OnRemoved
        public override void OnInitData()
        {
            // Registers a fresh TrainAutoProxy before the lookup below, and OnRemoved removes it
            // again by name.
            AppCore.Facade.RegisterSceneProxy(new TrainAutoProxy());
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>(TrainModuleProxy.NAME);
            _autoProxy  = AppCore.Facade.GetProxy<TrainAutoProxy>(TrainAutoProxy.NAME);
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
        }

        public override void OnInitWidget()
        {
            _questionPanel = AddWidget<AutoQuestionPanelWidget>(_view.QuestionPanel_Transform);
            _questionPanel.SetClickLastCallback(OnClickLastButton);
            _wordPanel = AddWidget<AutoPanelWidget>(_view.WordPanel_Transform);
            _wordPanel.SetClickSureButton(OnClickSureButton);
            // OnInitWidget must run before ShowTable and the click handlers, which read these
            // anchors.
            _movePos = new Transform[3];
            _movePos[0] = _view.transform.Find("内容/pos1");
            _movePos[1] = _view.transform.Find("内容/pos2");
            _movePos[2] = _view.transform.Find("内容/pos3");
        }

        protected override void OnRegistered()
        {
            _updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene,OnUpdate);
        }

        protected override void OnRemoved()
        {
            // Removes the proxy registered in OnInitData, but only when the lookup had found it.
            if (_autoProxy != null)
            {
                AppCore.Facade.RemoveProxy(TrainAutoProxy.NAME);
            }
            if (_updateTimeHnadler != null)
            {
                // Null-conditional access tolerates a scene or timer that is already gone at
                // removal time.
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
            }
        }
        #endregion

        #region 整体逻辑

        public override void OnShowed()
        {
            ShowTable();
        }

        public override void OnDisable()
        {
            // Stops effects and downloads first, then restores both panels, hides the mask and
            // re-stacks siblings so the mask is topmost, the word panel is below it and the
            // question panel is lowest.
            _wordPanel.HideSearchEffect();
            _questionPanel.StopDownload();
            if(_currnetPage == Page.选汉字)
            {
                _wordPanel.SetDafaultState(false);
                _questionPanel.SetDafaultState();
                _view.Mask.SetActive(false);
                _view.QuestionPanel_Transform.SetAsLastSibling();
                _view.WordPanel_Transform.SetAsLastSibling();
                _view.Mask.transform.SetAsLastSibling();
            }
            else if(_currnetPage == Page.选题型)
            {
                _questionPanel.SetDafaultState();
                _wordPanel.SetDafaultState(false);
                _view.Mask.SetActive(false);
                _view.QuestionPanel_Transform.SetAsLastSibling();
                _view.WordPanel_Transform.SetAsLastSibling();
                _view.Mask.transform.SetAsLastSibling();
            }
            // The next show starts from 选汉字 whatever page was visible when hidden.
            _currnetPage = Page.选汉字;
            ChangeTitle();
        }

        #endregion

        #region 接收广播
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add(TrainModuleCmds.AUTO_DOWNLOAD_VERIFY);        //下载验证事件
            // Raw notice name, matched by the same literal in HandleNotices.
            list.Add("networkstatuscmds_network_disconnected"); //         切网信号 
            
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Any other notice name is ignored.
            switch (name)
            {
                case TrainModuleCmds.AUTO_DOWNLOAD_VERIFY:           //资源未验证  - 开始验证
                    _questionPanel.StartDownload();
                    break;
                case "networkstatuscmds_network_disconnected":                    //资源未验证  - 关闭验证
                    _questionPanel.StopDownload();
                    break;
            }
        }
        #endregion
        
        #region Private
        private   void OnUpdate(float t)
        {
            // The frame loop stays registered while the view is hidden, so it exits early when the
            // view is inactive.
            if (!_view.gameObject.activeSelf)
                return;
            if (!_isMoving)
            {
                // Swipes are also ignored while the question panel's download object is visible.
                if (!_questionPanel.downloadObj.activeSelf)
                {
                    if (!_isDrad)
                    {
                        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                        {
                            _isDrad = true;
                            _pos = Input.mousePosition;
                        }
                    }
                    else
                    {
                        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                        {
                            _isDrad = false;
                            // Only horizontal distance counts. Screen.width / 6 is integer
                            // division, so on a 1920-pixel screen the threshold is 320: a release
                            // 400 pixels left of the press on 选汉字 calls OnClickSureButton, while a
                            // 400-pixel rightward swipe there does nothing.
                            var testX = Input.mousePosition.x - _pos.x;
                            if (Mathf.Abs(testX) > Screen.width / 6)
                            {
                                XPI.Log.Info(testX + " --------- " + Screen.width);
                                if (testX > 0 && _currnetPage == Page.选题型)
                                {
                                    OnClickLastButton();
                                }
                                else if (testX < 0 && _currnetPage == Page.选汉字)
                                {
                                    OnClickSureButton();
                                }
                            }
                        }
                    }
                }
            }

            // Runs even during tweens and drags, so the word panel updates on every visible frame
            // of 选汉字.
            if (_currnetPage == Page.选汉字)
            {
                _wordPanel.OnUpdate();
            }
        }
        private  void ShowTable()
        {
            // Announces the page as PageType.自选 with its transform before the entry animation
            // starts.
            SendNotification(TrainModuleCmds.SHOW_PAGE_FINISH,TrainModuleProxy.PageType.自选,_view.transform);
            _moduleProxy.OpenMask();
            _view.Mask.SetActive(true);
            _view.WordPanel_Transform.gameObject.SetActive(true);
            _view.QuestionPanel_Transform.gameObject.SetActive(true);
            // The word panel keeps its own y and takes pos1's x and z, while the question panel
            // takes pos1 fully.
            _view.WordPanel_Transform.position = new Vector3(_movePos[0].position.x,_view.WordPanel_Transform.position.y,_movePos[0].position.z);
            _view.WordPanel_Transform.localScale = Vector3.one * 0.8f;
            _view.QuestionPanel_Transform.position = _movePos[0].position;
            _view.QuestionPanel_Transform.localScale = Vector3.one * 0.8f;
            _wordPanel.SetDafaultState(true);
            _wordPanel.ShowReady();
            // Input stays blocked until the 0.6 s entry tween completes; only the move tween
            // carries the completion callback.
            _isMoving = true;
            // SetLink ties each tween to the panel's GameObject so the tween is killed if that
            // object is destroyed.
            _view.WordPanel_Transform.DOScale(Vector3.one, 0.6f).SetLink(_view.WordPanel_Transform.gameObject);
            // The word panel is brought to the top of its siblings as soon as the move starts.
            _view.WordPanel_Transform.DOMoveX(_movePos[1].position.x, 0.6f).SetLink(_view.WordPanel_Transform.gameObject).OnStart(() => _view.WordPanel_Transform.SetAsLastSibling()).OnComplete(
                () =>
                {
                    _isMoving = false;
                    _isDrad = false;
                    _currnetPage = Page.选汉字;
                    ChangeTitle();
                    // Closes the module mask opened at the start of ShowTable.
                    _moduleProxy.CloseMask();
                });
            // Reports entry into the 选字 step of the review flow.
            _sharjahProxy.SendReviewEnter(SharjahEventProxy.AutoReivewLink.选字);
        }

        private  void OnClickSureButton()
        {
            _moduleProxy.OpenMask();
            _wordPanel.CloseSelectedPanel(true);
            // At 0.3 s, halfway through the 0.6 s tweens, the mask and then the question panel go
            // last, so the question panel draws above the mask and the word panel stays behind it.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _view.Mask.transform.SetAsLastSibling();
                _view.QuestionPanel_Transform.SetAsLastSibling();
            }, 0.3f);
            _isMoving = true;
            _view.WordPanel_Transform.DOMoveX(_movePos[2].position.x,0.6f).SetLink(_view.WordPanel_Transform.gameObject);
            _view.WordPanel_Transform.DOScale(Vector3.one*0.8f, 0.6f).SetLink(_view.WordPanel_Transform.gameObject);
            _view.QuestionPanel_Transform.DOScale(Vector3.one, 0.6f).SetLink(_view.QuestionPanel_Transform.gameObject);
            // Completion is hooked to the question panel's move only; all four tweens share the
            // 0.6 s duration.
            _view.QuestionPanel_Transform.DOMove(_movePos[1].position, 0.6f).SetLink(_view.QuestionPanel_Transform.gameObject).OnComplete(
                () =>
                {
                    _isMoving = false;
                    _isDrad = false;
                    _currnetPage = Page.选题型;
                    ChangeTitle();
                    _moduleProxy.CloseMask();
                });
        }

        private  void OnClickLastButton()
        {
            _moduleProxy.OpenMask();
            // Mirror of the forward step: halfway through, the word panel is placed above the
            // mask.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _view.Mask.transform.SetAsLastSibling();
                _view.WordPanel_Transform.SetAsLastSibling();
            }, 0.3f);
            _isMoving = true;
            // Reverses OnClickSureButton: the question panel returns to pos1 at 0.8 scale, and the
            // word panel returns to pos2's x at full scale.
            _view.QuestionPanel_Transform.DOMove(_movePos[0].position, 0.6f).SetLink(_view.QuestionPanel_Transform.gameObject);
            _view.QuestionPanel_Transform.DOScale(Vector3.one*0.8f, 0.6f).SetLink(_view.QuestionPanel_Transform.gameObject);
            _view.WordPanel_Transform.DOScale(Vector3.one, 0.6f).SetLink(_view.WordPanel_Transform.gameObject);
            _view.WordPanel_Transform.DOMoveX(_movePos[1].position.x, 0.6f).SetLink(_view.WordPanel_Transform.gameObject).OnComplete(
                () =>
                {
                    _isMoving = false;
                    _isDrad = false;
                    _currnetPage = Page.选汉字;
                    ChangeTitle();
                    _moduleProxy.CloseMask();
                });
        }

        private void ChangeTitle()
        {
            // Exactly one of the two titles is visible on each page.
            _view.TitleObj.SetActive(_currnetPage == Page.选题型); //动态设置标题
            _view.TitleSelectedObj.SetActive(_currnetPage == Page.选汉字); //动态设置子标题
        }
        #endregion
    }
}
