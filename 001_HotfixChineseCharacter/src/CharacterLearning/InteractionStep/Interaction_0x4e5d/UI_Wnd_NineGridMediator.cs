/*
 * Drives a candy-connect board inside a sliding panel. Candies are instantiated into slot
 * transforms under the view's point parent. The player presses one candy, drags across adjacent
 * candies of the same type and releases, and the chain is sent to a candy box. The mediator owns
 * the drag state (selected chain, current type, line effects), while the shared
 * Interaction_0x4e5d_Proxy holds the board model: types, grid coordinates and the
 * coordinate-to-widget dictionary that neighbour lookups read. A release with fewer than two
 * candies schedules a hint; 2–4 candies fly to the box, 5–6 add a row or column brush clear, and 7
 * or more add a bomb clear, followed by compaction, refill and regeneration when the proxy finds
 * no connection. On TV, notifications stand in for the pointer: a tip chain is pressed and
 * extended automatically, and the screen-down event acts as the release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using App.Main;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d
{
    public class UI_Wnd_NineGridMediator : ViewMediator
    {
        /// <summary>
        /// Registration name handed to the base mediator.
        /// </summary>
        public const string NAME = "UI_Wnd_NineGridMediator";
        /// <summary>
        /// Cast with as, so it is null if the view component is of another type; every later view
        /// access depends on it.
        /// </summary>
        private readonly UI_Wnd_NineGridView _view;
        private Interaction_0x4e5d_Proxy _interactionProxy;
        /// <summary>
        /// _rectRT is the background panel and _oriRTVer its on-screen anchored position, which
        /// Show slides back to and Hide offsets by 1000 to the right.
        /// </summary>
        private RectTransform _rectRT;
        private Vector2 _oriRTVer;
        private CandyType _canTipCandyType = CandyType.None;
        /// <summary>
        /// Owner handle for every delayed call and coroutine started here; it is disposed when the
        /// mediator is removed.
        /// </summary>
        private ISObject _refObj;
        /// <summary>
        /// Four line prefabs, indexed by the line type chosen in AddSelectLineEF.
        /// </summary>
        private GameObject[] _lineEffects;
        /// <summary>
        /// Indexed by (int)CandyType in InstiatiteCandy, so the order filled in OnInitData must
        /// match the enum's numeric values.
        /// </summary>
        private GameObject[] _candyPrefab;
        /// <summary>
        /// Index 0 is the bomb used for chains of seven or more, and index 1 is the brush used for
        /// chains of five or six.
        /// </summary>
        private GameObject[] _toolPrefab;
        private GameObject _brushToolMoveObj;
        /// <summary>
        /// Holds one line instance per consecutive pair of selected candies, so while a chain is
        /// drawn it stays one shorter than _selectCandyList.
        /// </summary>
        private List<GameObject> _lineList = new List<GameObject>();
        /// <summary>
        /// Board slots in child order; slot i receives the proxy's i-th candy type and grid
        /// coordinate in FillCandy.
        /// </summary>
        private List<Transform> _candyPosList = new List<Transform>();
        /// <summary>
        /// Column-major view of the slots: _candyColumnList[c][r] is slot c * rowNum + r, matching
        /// grid coordinates where x is the column and y the row.
        /// </summary>
        private List<List<Transform>> _candyColumnList = new List<List<Transform>>();
        /// <summary>
        /// The drag path in selection order; the last entry is the candy that a new candidate must
        /// neighbour.
        /// </summary>
        private List<CandyAI_Widget> _selectCandyList = new List<CandyAI_Widget>();
        private Transform _candyCollectPosTF;
        /// <summary>
        /// None means no drag is under way, and ClickDownEvent only starts a drag in that state.
        /// </summary>
        private CandyType _curSelectCandyType = CandyType.None;
        /// <summary>
        /// Counts failed releases since the last successful chain; at two or more the hint is
        /// requested almost at once.
        /// </summary>
        private int _wrongNum;
        private bool _isClickDown = false;
        /// <summary>
        /// Last candy of the successful chain; the bomb, the brush and the around, row and column
        /// lookups are centred on its slot.
        /// </summary>
        private CandyAI_Widget _lastSelectAI;
        private bool _isTV;
        /// <summary>
        /// Set once the SortingGroup has been added to the change effect, so that setup runs only
        /// once.
        /// </summary>
        private bool _isChangeLayer;
        /// <summary>
        /// Grid coordinate the TV cursor is on; it stays (-1, -1) until a TV selection is made.
        /// </summary>
        public Vector2 selcetCandyVec2OnTV = new Vector2(-1, -1);
        public CandyAI_Widget selcetCandyWidgetOnTV;
        /// <summary>
        /// Guide chain widgets from the proxy; the first and last supply the drag guide's
        /// endpoints.
        /// </summary>
        public List<CandyAI_Widget> guideTFList = new List<CandyAI_Widget>();

        public UI_Wnd_NineGridMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_NineGridView;
        }

        /// <summary>
        /// In TV mode, shows the screen-down check UI and registers for its events; the triggered
        /// event comes back through HandleNotices as the release of the TV selection.
        /// </summary>
        protected override void OnRegistered()
        {
            _refObj = new SObjectInternal();
            _isTV = ChineseCharacterUtility.IsTV();
            if (_isTV)
            {
                AppCore.UI.Show(UIs.FrmScreenDownCheck);
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
            }
        }

        protected override void OnRemoved()
        {
            _refObj?.Dispose();
        }

        /// <summary>
        /// Every name returned here needs a matching case in HandleNotices, or the notice is
        /// received and ignored.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();
            noticeList.Add("interaction_0x4e5dcmds_reset_candy_select_list");
            noticeList.Add("interaction_0x4e5dcmds_refresh_candy_area");
            noticeList.Add("interaction_0x4e5dcmds_hide_nine_grid_ui");
            noticeList.Add("interaction_0x4e5dcmds_select_candy_to_move_on_tv");
            noticeList.Add("screendowncmds_down_screen_event_triggered");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interaction_0x4e5dcmds_reset_candy_select_list":
                    ResetCandyList();
                    break;
                case "interaction_0x4e5dcmds_refresh_candy_area":
                    RefreshCandyAera();
                    break;
                case "interaction_0x4e5dcmds_hide_nine_grid_ui":
                    Hide();
                    break;
                case "interaction_0x4e5dcmds_select_candy_to_move_on_tv":
                    SelectOneCandyOnTV();
                    break;
                case "screendowncmds_down_screen_event_triggered":
                    OnReleaseTVButton();
                    break;
            }
        }

        /// <summary>
        /// Caches prefabs and effects and parks the panel 1000 units to the right so Show can slide
        /// it in. The mask starts active and is turned off in SuccessConnect when a guide chain
        /// completes.
        /// </summary>
        public override void OnInitData()
        {
            _candyCollectPosTF = _view.CollectCandyPos.transform;
            _candyPrefab = new GameObject[4];
            _candyPrefab[0] = _view.Red_UI;
            _candyPrefab[1] = _view.Green_UI;
            _candyPrefab[2] = _view.Orange_UI;
            _candyPrefab[3] = _view.Blue_UI;
            _toolPrefab = new GameObject[2];
            _toolPrefab[0] = _view.Boomb_UI;
            _toolPrefab[1] = _view.Brush_UI;
            _brushToolMoveObj = _view.Brush_UITool;

            _view.MaskObj.SetActive(true);
            _rectRT = _view.Bg.GetComponent<RectTransform>();
            _oriRTVer = _rectRT.anchoredPosition;
            _rectRT.anchoredPosition = _oriRTVer + Vector2.right * 1000f;

            // The line effect container must have at least four children; child i becomes the
            // prefab for line type i.
            _lineEffects = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                _lineEffects[i] = _view.LinesEffects.transform.GetChild(i).gameObject;
                EffectManager.PreloadHolders("糖果连线", _lineEffects[i]);
            }
        }

        /// <summary>
        /// Order matters: the proxy must be fetched before the grid helpers read its sizes, slots
        /// must be collected before columns are built from them, and candies must exist before
        /// Show's completion starts the guide.
        /// </summary>
        public override void OnInitWidget()
        {
            _interactionProxy = AppCore.Facade.GetProxy<Interaction_0x4e5d_Proxy>("Interaction_0x4e5d_Proxy");

            SetVectorIndex2Pos();
            GetEveryColumn();
            PreGenetatorCandy();
            Show();
        }

        /// <summary>
        /// Collects slots in hierarchy order, and that order defines the slot indices used
        /// everywhere else.
        /// </summary>
        private void SetVectorIndex2Pos()
        {
            var parentPos = _view.PointParent.transform;
            for (int i = 0; i < parentPos.childCount; i++)
            {
                _candyPosList.Add(parentPos.GetChild(i));
            }
        }

        /// <summary>
        /// Assumes _candyPosList holds at least columnNum * rowNum slots. Example with rowNum 6:
        /// column 1 gets slots 6 to 11, so grid (1, 2) is slot 8.
        /// </summary>
        private void GetEveryColumn()
        {
            for (int i = 0; i < _interactionProxy.columnNum; i++)
            {
                List<Transform> columnList = new List<Transform>();
                for (int j = 0; j < _interactionProxy.rowNum; j++)
                {
                    columnList.Add(_candyPosList[j + i * _interactionProxy.rowNum]);
                }

                _candyColumnList.Add(columnList);
            }
        }

        /// <summary>
        /// Slides the panel in over 0.5 s, and SetLink ties the tween's life to Bg. On completion
        /// it resets the box collection and, in guide mode, starts ShowGuideTip, which sets the
        /// proxy's isBoxReady when it finishes.
        /// </summary>
        public void Show()
        {
            _rectRT.DOAnchorPos(_oriRTVer, 0.5f).SetEase(Ease.OutBack).SetLink(_view.Bg).OnComplete(() =>
            {
                this.SendNotification("interaction_0x4e5dcmds_reset_candy_box_collect");
                if (_interactionProxy.isGuide)
                {
                    ChineseCharacterUtility.StartCor(_refObj, this.ShowGuideTip());
                }
            });
        }

        /// <summary>
        /// Slides the panel back out over 0.5 s; the candies are left in place.
        /// </summary>
        public void Hide()
        {
            _rectRT.DOAnchorPos(_oriRTVer + Vector2.right * 1000f, 0.5f).SetEase(Ease.InQuad).SetLink(_view.Bg);
        }

        /// <summary>
        /// Has the proxy roll a layout, forced to the guide layout in guide mode, and retries by
        /// recursion until the proxy's IsConnect check passes; candies are instantiated only after
        /// that.
        /// </summary>
        private void PreGenetatorCandy()
        {
            _interactionProxy.SetCandyType();
            if (_interactionProxy.isGuide)
            {
                _interactionProxy.SetGuideCandyType();
            }

            if (_interactionProxy.IsConnect(_view.gameObject))
            {
                FillCandy();
                // In guide mode only the two guide slots stay clickable.
                if (_interactionProxy.isGuide)
                {
                    SetOtherCandyIsClick(false);
                }
            }
            else
            {
                PreGenetatorCandy();
            }
        }

        private void FillCandy()
        {
            // Relies on candyTypeList, candyVec2List and _candyPosList sharing indices.
            for (int i = 0; i < _interactionProxy.candyTypeList.Count; i++)
            {
                InstiatiteCandy(_interactionProxy.candyTypeList[i], _candyPosList[i], _interactionProxy.candyVec2List[i]);
            }
        }

        /// <summary>
        /// Clones the prefab for the type into the slot and attaches a CandyAI_Widget. It wires the
        /// widget's pointer events to this mediator's handlers and records it in the proxy's
        /// coordinate dictionary, so neighbour checks and refills can find it. isReFillDown is
        /// forwarded to SetCandyAI for candies added by a refill.
        /// </summary>
        private void InstiatiteCandy(CandyType candyType, Transform parent, Vector2 indexPos, bool isReFillDown = false)
        {
            GameObject candyObj = GameObject.Instantiate(_candyPrefab[(int)candyType], parent);
            CandyAI_Widget candyAI_Widget = AddWidget<CandyAI_Widget>(candyObj.transform);
            candyAI_Widget.SetCandyCollectPos(_view.CollectCandyPos.transform);
            candyAI_Widget.SetCandyAI(candyType, parent, indexPos, isReFillDown);
            candyAI_Widget.SetPointerEvent(ClickDownEvent, CursorEnterEvent,CursorExitEvent, ClickUpEvent);
            _interactionProxy.RefreshCandyV2AIDic(indexPos, candyAI_Widget);
        }

        /// <summary>
        /// Toggles raycastTarget on the Image two levels under each occupied slot, which decides
        /// whether the pointer can hit that candy. Disabling skips slots 8 and 14; with rowNum 6
        /// these are grid (1, 2) and (2, 2), the cells SelectOneCandyOnTV uses for the guide.
        /// </summary>
        private void SetOtherCandyIsClick(bool isClick)
        {
            if (isClick)
            {
                for (int i = 0; i < _candyPosList.Count; i++)
                {
                    if (_candyPosList[i].childCount > 0)
                    {
                        _candyPosList[i].GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < _candyPosList.Count; i++)
                {
                    if (_candyPosList[i].childCount > 0)
                    {
                        if (i != 8 && i != 14)
                        {
                            _candyPosList[i].GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after a chain's candies have been reparented away, which leaves their slots empty.
        /// In the first pass, each empty row of a column, from low row to high, takes the candy of
        /// the nearest occupied slot above it. That candy is moved with ResetCandyAI and re-keyed
        /// in the proxy dictionary. Example: if row 1 of column 3 is empty and row 2 is occupied,
        /// the candy at (3, 2) moves to row 1 and is stored under (3, 1).
        /// </summary>
        public void ReFilledCandy()
        {
            //往下填入
            for (int j = 0; j < _candyColumnList.Count; j++)
            {
                for (int i = 0; i < _candyColumnList[j].Count; i++)
                {
                    if (_candyColumnList[j][i].childCount == 0)
                    {
                        for (int k = i + 1; k < _candyColumnList[j].Count; k++)
                        {
                            if (_candyColumnList[j][k].childCount != 0)
                            {
                                // If the dictionary entry for that occupied slot is null, the gap
                                // is left for the second pass to fill.
                                CandyAI_Widget indexAI = _interactionProxy.candyVec2AIDic[new Vector2(j, k)];
                                if (indexAI == null)
                                {
                                    break;
                                }

                                Vector2 pos = new Vector2(j, i);
                                indexAI.ResetCandyAI(_candyColumnList[j][i], pos);
                                _interactionProxy.RefreshCandyV2AIDic(pos, indexAI);
                                break;
                            }
                        }
                    }
                }
            }

            // Second pass: any slot still empty gets a new candy whose type comes from the proxy,
            // keyed by the slot's coordinate and flagged as a refill.
            for (int i = 0; i < _candyPosList.Count; i++)
            {
                if (_candyPosList[i].childCount == 0)
                {
                    CandyType candyType = _interactionProxy.GetCandyType();
                    InstiatiteCandy(candyType, _candyPosList[i], _interactionProxy.GetCandyPosVec2DicKey(_candyPosList[i], _candyPosList),true);
                }
            }
            
            Audio.Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03011.ogg", false);
            // The proxy's type list is rebuilt from the slots before IsConnect checks the new
            // board. If no connection is found the whole area is regenerated; otherwise a hint is
            // scheduled after 3.5 s.
            _interactionProxy.RefreshCandyTypeList(_candyPosList);

            if (_interactionProxy.IsConnect(_view.gameObject))
            {
                this.SendNotification("interaction_0x4e5dcmds_candy_tip_invoke", 3.5f);
            }
            else
            {
                RefreshCandyAera();
            }
        }

        /// <summary>
        /// Clears and regenerates the board, dropping isCandyFilled first so the input handlers
        /// ignore the board during the swap. After 0.5 s every slot child is destroyed, with its
        /// tweens killed first so none runs on a destroyed object. 0.3 s later a new connectable
        /// layout is generated and a hint is scheduled after 5 s.
        /// </summary>
        public void RefreshCandyAera()
        {
            Audio.Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03005.ogg", false);
            ShowRefreshAeraEF();
            _interactionProxy.isCandyFilled = false;
            ChineseCharacterUtility.Invoke(_refObj, () =>
            {
                // The mediator may have been removed during the delay.
                if (Destroyed)
                {
                    return;
                }

                for (int i = 0; i < _candyPosList.Count; i++)
                {
                    if (_candyPosList[i].childCount != 0)
                    {
                        for (int j = _candyPosList[i].childCount-1; j >= 0; j--)
                        {
                            _candyPosList[i].GetChild(j).DOKill();
                            GameObject.Destroy(_candyPosList[i].GetChild(j).gameObject);
                        }
                    }
                }

                ChineseCharacterUtility.Invoke(_refObj, () =>
                {
                    PreGenetatorCandy();
                    this.SendNotification("interaction_0x4e5dcmds_candy_tip_invoke", 5f);
                }, 0.3f);
            }, 0.5f);
        }

        /// <summary>
        /// Plays the transition effect for 1.5 s, which covers both delays in RefreshCandyAera.
        /// </summary>
        private void ShowRefreshAeraEF()
        {
            EffectManager.PlayHolders("糖果区过渡", _view.RefreshAeraEF);
            ChineseCharacterUtility.Invoke(_refObj, () =>
            {
                EffectManager.StopHolders("糖果区过渡", _view.RefreshAeraEF);
            }, 1.5f);
        }

        /// <summary>
        /// Called at the end of each removal sequence. The chain is cleared only here because the
        /// delayed callbacks before it still read _selectCandyList.
        /// </summary>
        private void CanStartFilled()
        {
            ReFilledCandy();
            ResetCandyList();
        }
        
        /// <summary>
        /// Starts a drag only when the board accepts input, no drag is active and no type is
        /// chosen; with an empty chain IsSelectable accepts any candy. The candy is given
        /// AddItemList as its selection callback and joins the chain through that call. The chain's
        /// type is fixed to this candy's type.
        /// </summary>
        public void ClickDownEvent(CandyAI_Widget candyAI)
        {
            if (!_interactionProxy.isBoxReady || !_interactionProxy.isCandyFilled)
            {
                return;
            }

            if (!_isClickDown && _curSelectCandyType == CandyType.None && IsSelectable(candyAI))
            {
                _isClickDown = true;
                this.SendNotification("guidecmds_hide_guide");
                this.SendNotification("interaction_0x4e5dcmds_cancel_candy_tip_invoke");
                _curSelectCandyType = candyAI.candyType;
                candyAI.SetOnSelect(AddItemList);
            }
        }

        /// <summary>
        /// Extends the chain while the press is held. IsSelectable both filters the candy and
        /// handles stepping back onto the previous one.
        /// </summary>
        public void CursorEnterEvent(CandyAI_Widget candyAI)
        {
            if (!_interactionProxy.isBoxReady || !_interactionProxy.isCandyFilled)
            {
                return;
            }

            if (!_isClickDown)
            {
                return;
            }

            if (IsSelectable(candyAI))
            {
                candyAI.SetOnSelect(AddItemList);
            }
        }

        public void CursorExitEvent(CandyAI_Widget itemAI)
        {
            if (!_isClickDown)
            {
                return;
            }
        }

        /// <summary>
        /// Ends the drag. A chain of fewer than two candies counts as a wrong attempt and is
        /// unwound; a longer chain is consumed by SuccessConnect.
        /// </summary>
        public void ClickUpEvent(CandyAI_Widget itemAI)
        {
            if (!_interactionProxy.isBoxReady||!_interactionProxy.isCandyFilled)
            {
                return;
            }
            _isClickDown = false;
            //重置已收集的连线
            ResetLineEFList();
            if (_selectCandyList.Count < 2)
            {
                _wrongNum++;
                //重置已选择的糖果列表
                for (int i = _selectCandyList.Count - 1; i >= 0; i--)
                {
                    _selectCandyList[i].DeOutSelect(null);
                }

                ResetCandyList();
                // Shows the drag guide again over the guide chain, which needs guideTFList to have
                // been filled by ShowGuideTip.
                if (_interactionProxy.isGuide)
                {
                    var guideLengh = guideTFList.Count;
                    var dragStarPos = guideTFList[0].transform.position;
                    var dragEndPos = guideTFList[guideLengh - 1].transform.position;
                    this.SendNotification("guidecmds_show_drag_guide", dragStarPos, dragEndPos, true);
                }

                // The hint delay is 0.01 s after two wrong releases or when the proxy's
                // isNoOperaterTip is set, and 3 s otherwise. Example: the first wrong release
                // waits 3 s, and the second triggers the hint at once.
                if (_wrongNum >= 2)
                {
                    this.SendNotification("interaction_0x4e5dcmds_candy_tip_invoke", 0.01f);
                }
                else if (_interactionProxy.isNoOperaterTip)
                {
                    this.SendNotification("interaction_0x4e5dcmds_candy_tip_invoke", 0.01f);
                }
                else
                {
                    this.SendNotification("interaction_0x4e5dcmds_candy_tip_invoke", 3f);
                }

                // On TV a new tip chain is pressed automatically, so the next release can act on
                // it.
                SelectOneCandyOnTV();
            }
            else
            {
                SuccessConnect();
            }
        }

        /// <summary>
        /// An empty chain accepts any candy. Otherwise the candy must match the chain's type and
        /// sit in the slot reached from the last chain candy by one of the proxy's direction
        /// offsets, within columns 0–4 and rows 0–5.
        /// </summary>
        public bool IsSelectable(CandyAI_Widget itemAI)
        {
            if (_selectCandyList.Count <= 0)
            {
                return true;
            }

            if (itemAI.candyType == _curSelectCandyType)
            {
                bool isAround = false;
                for (int i = 0; i < _interactionProxy.direction.Length; i++)
                {
                    CandyAI_Widget lastItem = _selectCandyList[_selectCandyList.Count - 1];
                    int tempX = (int)(lastItem.Index.x + _interactionProxy.direction[i].x);
                    int tempY = (int)(lastItem.Index.y + _interactionProxy.direction[i].y);
                    if (tempX < 0 || tempY < 0 || tempX >= 5 || tempY >= 6)
                    {
                        continue;
                    }

                    // The parent of the widget stored at the neighbour coordinate is compared with
                    // the candidate's parent, so adjacency is decided by slot transform.
                    if (_interactionProxy.candyVec2AIDic[new Vector2(tempX, tempY)].parent ==
                        itemAI.transform.parent)
                    {
                        isAround = true;
                        break;
                    }
                }

                if (isAround)
                {
                    // A candy already in the chain is never added again. If it is the one before
                    // the last, the cursor has moved back, so the last candy is dropped. Example:
                    // with chain A(1,2), B(2,2), moving back onto A removes B and its line,
                    // returns false and leaves A last.
                    if (_selectCandyList.Count > 1)
                    {
                        if (_selectCandyList.Contains(itemAI))
                        {
                            if (itemAI == _selectCandyList[_selectCandyList.Count - 2])
                            {
                                DeselectCandy();
                            }

                            return false;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The last candy clears itself and calls back RemoveItemList; the newest line goes with
        /// it, so lines stay one fewer than candies.
        /// </summary>
        private void DeselectCandy()
        {
            _selectCandyList[_selectCandyList.Count - 1].DeOutSelect(RemoveItemList);
            DeSelectLineEF();
        }

        /// <summary>
        /// Clears the chain in reverse, resetting each candy's selection effect and flag, and Clear
        /// afterwards also drops any null entries the loop skipped. It then restores the None type
        /// so a new drag can start and destroys the lines.
        /// </summary>
        private void ResetCandyList()
        {
            if (_selectCandyList.Count == 0)
            {
                return;
            }

            for (int i = _selectCandyList.Count - 1; i >= 0; i--)
            {
                if (_selectCandyList[i] != null)
                {
                    _selectCandyList[i].IsShowSelectEF(false);
                    RemoveItemList(_selectCandyList[i]);
                }
            }

            _curSelectCandyType = CandyType.None;
            _selectCandyList.Clear();
            ResetLineEFList();
        }

        /// <summary>
        /// Destroys every line instance; this runs on every release and on every chain reset.
        /// </summary>
        private void ResetLineEFList()
        {
            if (_lineList.Count < 1)
            {
                return;
            }

            for (int i = _lineList.Count - 1; i >= 0; i--)
            {
                if (_lineList[i] != null)
                {
                    GameObject.Destroy(_lineList[i]);
                }
            }

            _lineList.Clear();
        }

        /// <summary>
        /// Selection callback handed to candies through SetOnSelect; it also draws a line to the
        /// new candy from the previous one.
        /// </summary>
        public void AddItemList(CandyAI_Widget item)
        {
            _selectCandyList.Add(item);
            AddSelectLineEF();
        }

        /// <summary>
        /// Places a line halfway between the last two candies and picks its prefab from their grid
        /// step: same column gives 0, same row gives 1, both coordinates moving the same way gives
        /// 2, and opposite ways gives 3. Example: (1,2) to (2,3) gives 2, while (1,2) to (2,1)
        /// gives 3.
        /// </summary>
        private void AddSelectLineEF()
        {
            if (_selectCandyList.Count < 2)
            {
                return;
            }

            CandyAI_Widget selectAI = _selectCandyList[_selectCandyList.Count - 1];
            CandyAI_Widget preAI = _selectCandyList[_selectCandyList.Count - 2];
            Vector3 centerDelPos = (selectAI.transform.position + preAI.transform.position) / 2;
            int type = 0;
            if (selectAI.Index.x == preAI.Index.x)
            {
                type = 0;
            }
            else if (selectAI.Index.y == preAI.Index.y)
            {
                type = 1;
            }
            else if (selectAI.Index.y > preAI.Index.y && selectAI.Index.x > preAI.Index.x ||
                     selectAI.Index.y < preAI.Index.y && selectAI.Index.x < preAI.Index.x)
            {
                type = 2;
            }
            else
            {
                type = 3;
            }

            InstantiateLineEF(type, centerDelPos);
        }

        private void InstantiateLineEF(int lineIndex, Vector3 pos)
        {
            // The line is parented under the collect position, with its first child recentred and
            // enabled. In guide mode its renderer's sortingOrder is raised to 5, while the guide
            // candies' canvases sit at 6.
            var linetr =
                GameObject.Instantiate(_lineEffects[lineIndex], _candyCollectPosTF);
            linetr.transform.position = pos;
            linetr.transform.GetChild(0).localPosition = Vector3.zero;
            linetr.transform.GetChild(0).gameObject.SetActive(true);
            _lineList.Add(linetr);
            if (_interactionProxy.isGuide&&linetr.GetComponentInChildren<Renderer>())
            {
                linetr.GetComponentInChildren<Renderer>().sortingOrder = 5;
            }
        }

        /// <summary>
        /// Only reached from DeselectCandy when at least two candies are chained, so at least one
        /// line exists.
        /// </summary>
        private void DeSelectLineEF()
        {
            var last = _lineList[_lineList.Count - 1];
            _lineList.Remove(last);
            GameObject.Destroy(last);
        }

        /// <summary>
        /// Ignores candies that are not in the chain, so a second call for the same candy does
        /// nothing.
        /// </summary>
        private void RemoveItemList(CandyAI_Widget candyItem)
        {
            if (_selectCandyList.Contains(candyItem))
            {
                _selectCandyList.Remove(candyItem);
                candyItem.isSelect = false;
            }
        }

        /// <summary>
        /// Consumes a chain of at least two candies. The first success ends the guide: repeating
        /// voice tips stop, the mask hides and all candies become clickable. isCandyFilled is
        /// cleared to block input during the sequence, and every chain candy is moved under the
        /// collect position so its slot reads as empty to ReFilledCandy.
        /// </summary>
        private void SuccessConnect()
        {
            if (_interactionProxy.isGuide)
            {
                this.SendNotification("interaction_0x4e5dcmds_cancel_voice_tip_invoke_repeating");
                _interactionProxy.isGuide = false;
                _view.MaskObj.SetActive(false);
                SetOtherCandyIsClick(true);
            }

            _interactionProxy.isCandyFilled = false;
            _interactionProxy.isNoOperaterTip = false;
            _wrongNum = 0;
            this.SendNotification("interaction_0x4e5dcmds_cancel_candy_tip_invoke");
            _lastSelectAI = _selectCandyList[_selectCandyList.Count - 1];
            for (int i = 0; i < _selectCandyList.Count; i++)
            {
                _selectCandyList[i].transform.SetParent(_candyCollectPosTF);
            }

            // Chain size decides the reward: 7 or more adds a bomb clear, 2 to 4 just fly to the
            // box, and 5 or 6 add a brush clear. Example: a 6-candy chain takes the brush branch.
            if (_selectCandyList.Count >= 7)
            {
                var aroundBombItem = new List<CandyAI_Widget>();
                // Candies around the last slot are detached now, so their slots are already empty
                // when the refill runs.
                aroundBombItem = _interactionProxy.Around2CandyEvent(_lastSelectAI);
                for (int i = 0; i < aroundBombItem.Count; i++)
                {
                    aroundBombItem[i].transform.SetParent(_candyCollectPosTF);
                }
                // Captured before the chain moves; the change effect is placed relative to this
                // position.
                var lasterPos = _selectCandyList[_selectCandyList.Count - 1].transform.position;
                // The last candy is excluded; MoveToEndPos receives the whole chain, each candy's
                // index and 0.35 s, which matches the next delay.
                for (int i = 0; i < _selectCandyList.Count - 1; i++)
                {
                    _selectCandyList[i].MoveToEndPos(_selectCandyList.ToArray(),i,0.35f);
                }
                
                Audio.Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03001.ogg", false);
                // Timeline after the merge: the fly to the box and the change effect at 0.35 s,
                // the bomb at the last slot 0.2 s later, the explosion 0.5 s after that, the
                // cleared neighbours and board shake 0.3 s later, and the refill 0.3 s after that,
                // about 1.65 s in total.
                ChineseCharacterUtility.Invoke(_refObj, () =>
                {
                    this.SendNotification("interaction_0x4e5dcmds_fly_to_candy_box",
                        _selectCandyList.ToArray(), 0f,true, new Action(() =>
                        {
                        }));
                    ShowChangeCandyEF(lasterPos);
                    ChineseCharacterUtility.Invoke(_refObj, () =>
                    {
                        GameObject bomb = GameObject.Instantiate(_toolPrefab[0], _candyCollectPosTF);
                        bomb.transform.position = _lastSelectAI.parent.position;
                        ChineseCharacterUtility.Invoke(_refObj, () =>
                        {
                            if (Destroyed)
                            {
                                return;
                            }

                            // The explosion effect on the bomb's second child is detached so it
                            // outlives the bomb, moved to layer 5 and destroyed after 2 s.
                            Transform bombTs = bomb.transform.GetChild(1);
                            EffectManager.PlayHolders("通用炸弹爆炸", bombTs.gameObject);
                            ChineseCharacterUtility.ChangeLayer(bombTs, 5);
                            bombTs.SetParent(_view.CollectCandyPos.transform);
                            Audio.Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03006.ogg", false);
                            GameObject.Destroy(bombTs.gameObject, 2f);
                            GameObject.Destroy(bomb);
                            ChineseCharacterUtility.Invoke(_refObj, () =>
                            {
                                if (Destroyed)
                                {
                                    return;
                                }

                                if (aroundBombItem.Count > 0)
                                {
                                    for (int i = aroundBombItem.Count - 1; i >= 0; i--)
                                    {
                                        aroundBombItem[i].ShowMissEF();
                                        GameObject.Destroy(aroundBombItem[i].gameObject);
                                    }
                                }

                                _view.Bg.transform.DOShakePosition(1, 20, 10).SetLink(_view.Bg);
                                ChineseCharacterUtility.Invoke(_refObj, () =>
                                {
                                    CanStartFilled();
                                }, 0.3f);
                            }, 0.3f);
                        }, 0.5f);
                    }, 0.2f);
                }, 0.35f);
            }
            else if (_selectCandyList.Count < 5)
            {
                // Short chains go straight to the box; the refill waits for the fly callback plus
                // 0.3 s.
                this.SendNotification("interaction_0x4e5dcmds_fly_to_candy_box",
                    _selectCandyList.ToArray(), 0.1f, false, new Action(() => { DelayReFilledCandy(); }));
            }
            else
            {
                // Random.Range with int bounds excludes the maximum, so 0 and 1 each pick one
                // sweep direction.
                if (Random.Range(0, 2) == 0)
                {
                    DOToolCancelCandyAI(false);
                }
                else
                {
                    DOToolCancelCandyAI(true);
                }
            }
        }

        private void DelayReFilledCandy()
        {
            ChineseCharacterUtility.Invoke(_refObj, () =>
            {
                ReFilledCandy();
                ResetCandyList();
            }, 0.3f);
        }

        /// <summary>
        /// Brush clear: isVer takes the last slot's column from the proxy, and otherwise its row.
        /// Those candies are detached at once. The chain then merges and flies (0.3 s), the change
        /// effect plays (0.25 s), the brush appears (0.2 s), a trailing copy sweeps across (0.5 s),
        /// the swept candies are removed (0.2 s) and the board refills (0.3 s), about 1.75 s in
        /// total.
        /// </summary>
        private void DOToolCancelCandyAI(bool isVer)
        {
            List<CandyAI_Widget> desBrushItem = new List<CandyAI_Widget>();
            if (isVer)
            {
                desBrushItem = _interactionProxy.GetVerItemList(_lastSelectAI, _candyPosList);
            }
            else
            {
                desBrushItem = _interactionProxy.GetHorItemList(_lastSelectAI, _candyPosList);
            }

            for (int i = 0; i < desBrushItem.Count; i++)
            {
                desBrushItem[i].transform.SetParent(_candyCollectPosTF);
            }

            var lasterPos = _selectCandyList[_selectCandyList.Count - 1].transform.position;
            for (int i = 0; i < _selectCandyList.Count - 1; i++)
            {
                _selectCandyList[i].MoveToEndPos(_selectCandyList.ToArray(),i,0.25f);
            }

            ChineseCharacterUtility.Invoke(_refObj, () =>
            {
                this.SendNotification("interaction_0x4e5dcmds_fly_to_candy_box",
                    _selectCandyList.ToArray(), 0.2f, true, new Action(() => { }));
                Audio.Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03001.ogg", false);
                ChineseCharacterUtility.Invoke(_refObj, () =>
                {
                    ShowChangeCandyEF(lasterPos);
                    ChineseCharacterUtility.Invoke(_refObj, () =>
                    {
                        GameObject brush = GameObject.Instantiate(_toolPrefab[1], _candyCollectPosTF);
                        brush.transform.position = _lastSelectAI.parent.position;
                        ChineseCharacterUtility.Invoke(_refObj, () =>
                        {
                            GameObject brushobj = GameObject.Instantiate(_brushToolMoveObj, _candyCollectPosTF);
                            brushobj.transform.position = _lastSelectAI.parent.position;
                            EffectManager.PlayHolders("通用ui拖尾",
                                brushobj.transform.GetChild(0).GetChild(0).gameObject);
                            // A vertical sweep is rotated -90 degrees and moves from local y 350
                            // to -350 in 0.6 s. A horizontal sweep moves from local x -300 to 300
                            // in 0.5 s. Both set z to -50, and the sweeping object destroys itself
                            // when its tween completes.
                            if (isVer)
                            {
                                brushobj.transform.localEulerAngles = new Vector3(0, 0, -90);
                                brushobj.transform.localPosition = new Vector3(brushobj.transform.localPosition.x,
                                    350f, -50);
                                brushobj.transform.DOLocalMoveY(-350f, 0.6f).OnComplete(() =>
                                {
                                    GameObject.Destroy(brushobj);
                                }).SetLink(brushobj);
                            }
                            else
                            {
                                brushobj.transform.localEulerAngles = new Vector3(0, 0, 0);
                                brushobj.transform.localPosition = new Vector3(-300f, brushobj.transform.localPosition.y,
                                    -50);
                                brushobj.transform.DOLocalMoveX(300f, 0.5f).OnComplete(() =>
                                {
                                    GameObject.Destroy(brushobj);
                                }).SetLink(brushobj);
                            }

                            Audio.Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03007.ogg", false);
                            ChineseCharacterUtility.Invoke(_refObj, () =>
                            {
                                for (int i = desBrushItem.Count - 1; i >= 0; i--)
                                {
                                    desBrushItem[i].ShowMissEF();
                                    RemoveWidget(desBrushItem[i], true);
                                    GameObject.Destroy(desBrushItem[i].gameObject);
                                }

                                GameObject.Destroy(brush);
                                ChineseCharacterUtility.Invoke(_refObj, () => { CanStartFilled(); }, 0.3f);
                            }, 0.2f);
                        }, 0.5f);
                    }, 0.2f);
                }, 0.25f);
            }, 0.3f);
        }

        /// <summary>
        /// The first call preloads the effect and puts a SortingGroup on its first child, using the
        /// fourth entry of SortingLayer.layers and order 4. The flag is set only when that child
        /// exists, so the setup is retried otherwise. The effect is then placed 65 units below the
        /// given position and stopped after 1 s.
        /// </summary>
        private void ShowChangeCandyEF(Vector3 lastTrans)
        {
            if (!_isChangeLayer)
            {
                EffectManager.PreloadHolders("通用变身效果", _view.CandyChange);
                if (_view.CandyChange.transform.childCount > 0)
                {
                    var sortingGroup = _view.CandyChange.transform.GetChild(0).gameObject.AddComponent<SortingGroup>();
                    sortingGroup.sortingLayerName = SortingLayer.layers[3].name;
                    sortingGroup.sortingOrder = 4;
                    _isChangeLayer = true;
                }
            }

            lastTrans.y -= 65f;
            Audio.Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03012.ogg", false);
            _view.CandyChange.transform.position = lastTrans;
            EffectManager.PlayHolders("通用变身效果", _view.CandyChange);
            ChineseCharacterUtility.Invoke(_refObj, () =>
            {
                EffectManager.StopHolders("通用变身效果", _view.CandyChange);
            }, 1f);
        }

        /// <summary>
        /// Guide start: collects the guide widgets, raises each canvas to sortingOrder 6 and shows
        /// its guide with 0.05 s between them. It then shows the drag guide from first to last and
        /// starts repeating voice tips. isBoxReady is set only after all this, so input is ignored
        /// until the guide is on screen.
        /// </summary>
        IEnumerator ShowGuideTip()
        {
            guideTFList.AddRange(_interactionProxy.GetGuideWList());
            yield return Coro.Wait(0.25f);
            for (int i = 0; i < guideTFList.Count; i++)
            {
                guideTFList[i].transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 6;
                guideTFList[i].ShowGuide();
                yield return Coro.Wait(0.05f);
            }

            yield return Coro.Wait(0.1f);
            Vector3 dragStarPos = guideTFList[0].transform.position;
            Vector3 dragEndPos = guideTFList[guideTFList.Count - 1].transform.position;
            this.SendNotification("guidecmds_show_drag_guide", dragStarPos, dragEndPos, true);
            this.SendNotification("interaction_0x4e5dcmds_voice_tip_invoke_repeating", 0f);
            _interactionProxy.isBoxReady = true;
            SelectOneCandyOnTV();
        }

        /// <summary>
        /// Moves the TV cursor to a grid coordinate and, if a widget is there, feeds it to
        /// CursorEnterEvent as a hover. In guide mode only (2, 2), the second guide cell, counts.
        /// </summary>
        private void OnSelectMoveTV(Vector2 pos)
        {
            if (_isTV)
            {
                CandyAI_Widget widget;
                if (_interactionProxy.candyVec2AIDic.TryGetValue(pos, out widget))
                {
                    selcetCandyVec2OnTV = pos;
                    selcetCandyWidgetOnTV = widget;
                    if (_interactionProxy.isGuide)
                    {
                        if (selcetCandyVec2OnTV == new Vector2(2, 2))
                        {
                            CursorEnterEvent(selcetCandyWidgetOnTV);
                        }
                    }
                    else
                    {
                        CursorEnterEvent(selcetCandyWidgetOnTV);
                    }
                }
            }
        }

        /// <summary>
        /// The screen-down event acts as a pointer release on the TV-selected candy.
        /// </summary>
        private void OnReleaseTVButton()
        {
            if (!_interactionProxy.isBoxReady || !_interactionProxy.isCandyFilled)
            {
                return;
            }

            if (selcetCandyWidgetOnTV == null)
            {
                return;
            }

            ClickUpEvent(selcetCandyWidgetOnTV);
        }

        /// <summary>
        /// Builds a two-candy chain for TV: it presses a start candy and moves the cursor onto a
        /// neighbour, so a release completes the chain. In guide mode the chain runs from
        /// guideTFList[0] at (1, 2) to (2, 2); otherwise GetTipPos picks it from the proxy's tip
        /// positions.
        /// </summary>
        public void SelectOneCandyOnTV()
        {
            if (!_interactionProxy.isBoxReady || !_interactionProxy.isCandyFilled)
            {
                return;
            }

            if (_isTV)
            {
                if (_interactionProxy.isGuide)
                {
                    selcetCandyVec2OnTV = new Vector2(1, 2);
                    selcetCandyWidgetOnTV = guideTFList[0];
                    ClickDownEvent(selcetCandyWidgetOnTV);
                    selcetCandyVec2OnTV = new Vector2(2, 2);
                }
                else
                {
                    var tipPosList = _interactionProxy.GetTipCandyTypePosList();
                    var widgets = _interactionProxy.GetCandyPos2Widget(tipPosList);
                    GetTipPos(tipPosList, widgets);
                }

                OnSelectMoveTV(selcetCandyVec2OnTV);
            }
        }

        /// <summary>
        /// Needs at least two positions with a matching number of widgets. It picks a random start
        /// and asks the proxy for positions connected to it. A start with none is removed and the
        /// search repeats, ending when one or fewer remain. Example: with three candidates and an
        /// isolated pick, the next call draws from the other two. The chosen start is pressed and
        /// the cursor target is set to the first connected position.
        /// </summary>
        private void GetTipPos(List<Vector2> tipPosList, List<CandyAI_Widget> widgets)
        {
            if (tipPosList.Count <= 1 || widgets.Count <= 1 || tipPosList.Count != widgets.Count)
            {
                return;
            }

            var showTipIndex = Random.Range(0, tipPosList.Count);
            var posList = _interactionProxy.GetConnetList(tipPosList[showTipIndex], tipPosList);
            
            if (posList == null||posList.Count==0)
            {
                tipPosList.RemoveAt(showTipIndex);
                widgets.RemoveAt(showTipIndex);
                GetTipPos(tipPosList, widgets);
                return;
            }
            
            selcetCandyVec2OnTV = tipPosList[showTipIndex];
            selcetCandyWidgetOnTV = widgets[showTipIndex];
            ClickDownEvent(selcetCandyWidgetOnTV);
            selcetCandyVec2OnTV = posList[0];
        }
    }
}
