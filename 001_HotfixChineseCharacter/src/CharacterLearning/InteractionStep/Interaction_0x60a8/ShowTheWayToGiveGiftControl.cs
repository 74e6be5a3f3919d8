/*
 * Runs a grid path-drawing game: the player drags a finger across grid cells, or uses the remote's
 * arrow buttons on TV, to lay a carpet path, a boy walks along it, and a give-gift sequence plays
 * when he stands beside a grandpa cell. Initialize creates the widgets and lays out round 0 from a
 * JSON map list through SetMap. Init must run after it: it indexes the registered cells into a
 * two-dimensional grid, and StartInteraction then hooks per-frame input. Touch, drag and remote
 * input all go through CheckHitCell, which extends or trims the shared path and its parallel
 * carpet list, while OnBoyWalkToCell moves the boy one cell at a time. PlayGiveGift counts
 * deliveries and then continues the round, loads the next map, or calls the finish callback after
 * the last round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8
{
    public class ShowTheWayToGiveGiftControl:BaseWidgetWithSObject
    {
        /// <summary>
        /// Rounds read from JSON by GetJson; _roundIndex selects the entry, whose coordinateList
        /// lays out the grid and whose targetGiftIndexList gives, per grandpa in placement order,
        /// the gift pool index in its x component.
        /// </summary>
        public List<NinMap> mapList = new List<NinMap>();
        public BoyNinControl boy;
        /// <summary>
        /// Every grandpa widget under the Grandfathers object; SetMap draws from this list in turn
        /// through GetGrandPa, so it is also the pool for every round.
        /// </summary>
        public List<GrandPaNinControl> grandPaList = new List<GrandPaNinControl>();
        /// <summary>
        /// Obstacle pools indexed by cell type minus 6, so type 6 uses pool 0 and type 7 uses pool
        /// 1.
        /// </summary>
        public List<ItemPoolWidget> obstaclePoolList = new List<ItemPoolWidget>();
        /// <summary>
        /// Gift pools indexed by cell type minus 2, so cell types 2 to 5 map to pools 0 to 3.
        /// </summary>
        public List<ItemPoolWidget> giftPoolList = new List<ItemPoolWidget>();
        public ItemPoolWidget carpetPool;

        public int cornerVerticesCount = 1;
        public float up = 0.1f;
        public string character;


        public Transform CameraPoint { get; private set; }
        public Transform CellParent { get; private set; }

        public GameObject HideEffect { get; private set; }

        public GameObject FinishEffect { get; private set; }

        public GameObject BoyNinTram { get; private set; }

        public GameObject Grandfathers { get; private set; }

        public GameObject Gifts { get; private set; }

        public GameObject Plane { get; private set; }

        public GameObject LinePool { get; private set; }

        public GameObject CarpetPool { get; private set; }

        public GameObject Cameraprojection { get; private set; }

        public GameObject Characterdisappearance { get; private set; }

        public GameObject Obstacles { get; private set; }

        public GameObject Dao_ju_tuo_wei { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        /// <summary>
        /// Grid indexed as [x][y], where x is the child index under CellParent and y is the
        /// grandchild index; filled by Init from _cellItemsList.
        /// </summary>
        private List<List<CellItem>> _allCellList = new List<List<CellItem>>();

        /// <summary>
        /// Every gift and obstacle placed this round; HideAll hides it and clears it before the
        /// next SetMap.
        /// </summary>
        private List<ItemOnFloor> _itemList = new List<ItemOnFloor>();

        /// <summary>
        /// Only the gift items of the current round; FindWayToGrandPa searches it for the due
        /// grandpa's gift.
        /// </summary>
        private List<ItemOnFloor> _giftList = new List<ItemOnFloor>();

        /// <summary>
        /// Grandpas placed this round, in coordinateList order; position i matches
        /// targetGiftIndexList[i] and the frame shown for it.
        /// </summary>
        private List<GrandPaNinControl> _grandPaList = new List<GrandPaNinControl>();
        /// <summary>
        /// Cursor into grandPaList that is not reset between rounds. Starting at -1 makes the first
        /// GetGrandPa return index 0.
        /// </summary>
        private int _grandPaIndex = -1;

        /// <summary>
        /// Set by NearGrandPa to the grandpa adjacent to the boy and read throughout the give-gift
        /// sequence and by the GrandPa* methods.
        /// </summary>
        private GrandPaNinControl _hitGrandPa;


        /// <summary>
        /// The drawn path. Index 0 is the boy's starting cell, and each entry is orthogonally
        /// adjacent to the one before it.
        /// </summary>
        private List<CellItem> _passItemList = new List<CellItem>();

        /// <summary>
        /// Kept parallel to _passItemList: carpet i lies on path cell i, so both lists grow and
        /// shrink together. Grandpa carpets are not stored here.
        /// </summary>
        private List<CarpetItem> _carpetList = new List<CarpetItem>();

        private Camera _cam;

        private int _roundIndex = 0;

        private Action _finish;

        private Ray _ray;

        private RaycastHit[] _hits;

        /// <summary>
        /// Index in _passItemList of the cell the boy currently stands on.
        /// </summary>
        private int _boyWalkIndex = 0;
        /// <summary>
        /// Grandpas served in the current round; the round ends when it reaches _grandPaList.Count.
        /// </summary>
        private int _giveGrandPaCount = 0;

        /// <summary>
        /// Maps each grid cell GameObject to its CellItem; raycast hits are turned into cells
        /// through this lookup.
        /// </summary>
        private Dictionary<GameObject, CellItem> _cellItemsList = new Dictionary<GameObject, CellItem>();
        /// <summary>
        /// Frame slot for the gift image popups, alternating 0 and 1.
        /// </summary>
        private int _frameIndex = 0;

        private bool _isShowingGuide=false;
        private bool _isGivingGift = false;

        /// <summary>
        /// Gates MyUpdate: when false, touch input is ignored. It is cleared while a gift is being
        /// given and set again afterwards.
        /// </summary>
        private bool _isEnent = false;

        /// <summary>
        /// True while the pointer is held; it stops the idle hint from restarting while the player
        /// is still dragging.
        /// </summary>
        private bool _isDown = false;

        private AudioHintManagerWidget _audioHintManager;
        
        private bool _isTv;

        protected ShowTheWayToGiveGiftControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each scene part is looked up by its object name under this widget's transform.
            this.CameraPoint = BaseView.FindObject("相机点", transform).transform;
            this.CellParent = BaseView.FindObject("格子", transform).transform;
            this.HideEffect = BaseView.FindObject("角色消失", transform);
            this.FinishEffect = BaseView.FindObject("成功特效大爱心", transform);
            this.BoyNinTram = BaseView.FindObject("小男孩", transform);
            this.Grandfathers = BaseView.FindObject("爷爷们", transform);
            this.Gifts = BaseView.FindObject("礼物", transform);
            this.Plane = BaseView.FindObject("Plane", transform);
            this.LinePool = BaseView.FindObject("[线池]", transform);
            this.CarpetPool = BaseView.FindObject("[地毯池]", transform);
            this.Cameraprojection = BaseView.FindObject("[实时相机投影]", transform);
            this.Characterdisappearance = BaseView.FindObject("角色消失", transform);
            this.Obstacles = BaseView.FindObject("障碍", transform);
            this.Dao_ju_tuo_wei = BaseView.FindObject("道具拖尾", transform);
            this.CharacterEffect = BaseView.FindObject("成功特效大爱心/字特效", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The boy widget must exist before GetJson and SetMap, because SetMap places him on
            // the type 0 cell.
            boy = this.AddWidget<BoyNinControl>(this.BoyNinTram.transform);
            GetJson();
            for (int i = 0; i < Grandfathers.transform.childCount; i++)
            {
                grandPaList.Add(AddWidget<GrandPaNinControl>(Grandfathers.transform.GetChild(i)));
            }

            for (int i = 0; i < Obstacles.transform.childCount; i++)
            {
                obstaclePoolList.Add(AddWidget<ItemPoolWidget>(Obstacles.transform.GetChild(i)));
            }
            
            for (int i = 0; i < Gifts.transform.childCount; i++)
            {
                giftPoolList.Add(AddWidget<ItemPoolWidget>(Gifts.transform.GetChild(i)));
            }

            carpetPool = AddWidget<ItemPoolWidget>(CarpetPool.transform);
            
            // Grandpa widgets are passed to OutOfOrder before SetMap draws from grandPaList, so
            // whatever order it leaves them in decides which model stands on each grandpa cell.
            ChineseCharacterUtility.OutOfOrder(grandPaList);
            // The true argument makes SetMap create and register a CellItem for every grid object;
            // later rounds reuse these.
            SetMap(true);
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);

            _isTv = ChineseCharacter.ChineseCharacterUtility.IsTV();
        }

        private void GetJson()
        {
            // When loading returns null, mapList keeps its empty default, and anything indexing
            // mapList[_roundIndex] later fails.
            var textRes = AppCore.Res.Load<TextAsset>("z_0x60a8.seg/prefab/scriptsninlistjson.json");
            if (textRes==null)
            {
                return;
            }
            var data = BBJson.Deserialize(textRes.Result.text).To(typeof(NinListJson)) as NinListJson;
           this.mapList = data.mapList;
        }

        public void MoveToCameraPoint()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", new object[]
            {
                this.CameraPoint,0.7f
            });
        }

        public void Init(Action finish)
        {
            // The grid is built here, not in Initialize, because it reads _cellItemsList, which
            // SetMap(true) fills during Initialize.
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _allCellList.Clear();
            for (int i = 0; i < CellParent.childCount; i++)
            {
                List<CellItem> list = new List<CellItem>();
                for (int j = 0; j < CellParent.GetChild(i).childCount; j++)
                {
                    list.Add(_cellItemsList[CellParent.GetChild(i).GetChild(j).gameObject]);
                    // Sets the coordinates SetMap already assigned again, so x and y match the
                    // [i][j] position in _allCellList.
                    list[list.Count - 1].SetXY(i, j);
                }
                _allCellList.Add(list);
            }

            this._finish = finish;
            // Uses the character field, so it must be set before Init is called.
            LoadCharacterEffect();
        }

        # region 移动触碰准备    

        public void StartInteraction()
        {
            if (_isTv) {
                AddRemoteControlButtonListen();
            }
            
            // Registers MyUpdate to run every frame for this object; the _isEnent flag then
            // decides whether input is handled.
            this.gameObject.HandleUpdateEvent(MyUpdate);
            _isEnent = true;
            ShowFantacyFrame();
            // ShowGuide is the hint callback. The first hint waits for the length of the opening
            // voice clip, and later restarts pass a null clip and zero length.
            _audioHintManager.SetHintCallback(ShowGuide, false);
            var length = Audio.Voice.Play("z_0x60a8.seg/audio/voice/vxznin006.ogg").Length;
            _audioHintManager.StartHint("z_0x60a8.seg/audio/voice/vxznin006.ogg", length);
        }

        void MyUpdate()
        {
            if (!_isEnent)
            {
                return;
            }
            // On the press frame GetMouseButton is also true, so OnDrag runs too, but it returns
            // early because the position has not moved from the one OnDown stored.
            if (Input.GetMouseButtonDown(0))
            {
                OnDown(Input.mousePosition);
            }

            
            if (Input.GetMouseButton(0))
            {
                OnDrag(Input.mousePosition);
            }

            if (Input.GetMouseButtonUp(0))
            {
                OnUp();
            }
        }

        /// <summary>
        /// Shows one gift image per target of the round above the grandpa at the same index, and
        /// records on that grandpa which frame slot it uses so CheckGiveGift can hide the right
        /// image. With two targets the slots are 0 and 1; _frameIndex wraps at 2.
        /// </summary>
        void ShowFantacyFrame()
        {
            AppCore.UI.Show(UIs.WndImageBox0x60a8);
            for (int i = 0; i < mapList[_roundIndex].targetGiftIndexList.Count; i++)
            {
                var giftModel = giftPoolList[(int)mapList[_roundIndex].targetGiftIndexList[i].x].GetItem().gameObject;
                // Turns off the first child of the pooled gift model used for the popup image.
                giftModel.transform.GetChild(0).gameObject.SetActive(false);
                // The third round's first grandpa gets a wider horizontal offset (0.32 instead of
                // 0.22) for its popup.
                if (_roundIndex == 2 && i == 0)
                {
                    Vector3 screenPos1 = _cam.WorldToScreenPoint(_grandPaList[i].GrandPa.position + new Vector3(0.32f,1.4f, 0f));
                    AppCore.Facade.SendNotification("interaction_0x60a8cmds_show_image", new object[] { _frameIndex, screenPos1, giftModel });    
                }
                else
                {
                    Vector3 screenPos1 = _cam.WorldToScreenPoint(_grandPaList[i].GrandPa.position + new Vector3(0.22f,1.4f, 0f));
                    AppCore.Facade.SendNotification("interaction_0x60a8cmds_show_image", new object[] { _frameIndex, screenPos1, giftModel });    
                }
                
                _grandPaList[i].frameIndex = _frameIndex;
               
                _frameIndex++;
                if (_frameIndex >= 2)
                {
                    _frameIndex = 0;
                }
            }
        }

        /// <summary>
        /// Handles a press: hides the guide, stops the hint and feeds every grid cell under the
        /// pointer to CheckHitCell. Unlike OnDrag it does not stop after the first cell.
        /// </summary>
        void OnDown(Vector3 pos)
        {
            if (_isGivingGift)
            {
                return;
            }
            _isDown = true;
            HideGuide();
            _audioHintManager.StopHint(false);
            _ray = _cam.ScreenPointToRay(pos);
            _hits = Physics.RaycastAll(_ray, 50f);
            for (int i = 0; i < _hits.Length; i++)
            {
                // Only colliders named "p" count as grid cells. Obstacle cells (type above 5) and
                // grandpa cells (type 1) can never join the path.
                if (_hits[i].transform.name.Equals("p"))
                {
                    var cell = _cellItemsList[_hits[i].transform.gameObject];
                    if (cell.Type>5||cell.Type==1)
                    {
                        continue;
                    }
                    
                    CheckHitCell(cell);
                }
            }

            _currentPos = pos;
        }

        private Vector3 _currentPos;
        
        void OnDrag(Vector3 pos)
        {
            if (_isGivingGift)
            {
                return;
            }

            // Ignores moves of under one pixel since the last processed position, so holding still
            // does not recheck the same cell every frame.
            if (Vector3.Distance(_currentPos,pos)<1)
            {
                return;
            }
            _ray = _cam.ScreenPointToRay(pos);
            _hits = Physics.RaycastAll(_ray, 50f);
          
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Equals("p"))
                {
                    var cell = _cellItemsList[_hits[i].transform.gameObject];
                    if (cell.Type>5||cell.Type==1)
                    {
                        continue;
                    }
                  
                    CheckHitCell(cell);
                    break;

                }
    
            }
            
            _currentPos = pos;
        }

        /// <summary>
        /// Adds or removes path cells for a touched cell. A cell already in the path, other than
        /// its last entry, cuts the path back to that cell; a cell next to the path's end is added
        /// to it. Anything else, including touching the last cell again, does nothing.
        /// </summary>
        void CheckHitCell(CellItem c)
        {
            if (_isGivingGift)
            {
                return;
            }

            // When the path already ends next to the grandpa currently due, further input cannot
            // change the path.
            if (_passItemList.Count > 0 && CheckNear(_passItemList[_passItemList.Count - 1], _grandPaList[DueGrandPaIndex()].cell))
            {
                return;
            }
            
            bool hasCell = false;
           
            int hasCellIndex = 0;
            // The last entry is left out on purpose, so touching the path's end neither trims nor
            // extends it.
            for (int i = 0; i < _passItemList.Count-1; i++)
            {
                if (!hasCell&&_passItemList[i] == c)
                {
                    hasCell = true;
                    hasCellIndex = i;
                    break;
                }

                
            }

            if (hasCell)
            {
                // Example: with path A,B,C,D and the boy at index 3, touching B (index 1) gives 3
                // >= 0, so C and D are removed and the boy is moved back to B. With the boy at
                // index 0, touching C (index 2) gives 0 >= 1 false, so only D is removed and the
                // walk goes on.
                if (_boyWalkIndex>=hasCellIndex-1)
                {

                    // While the boy is picking up a gift, cutting back behind him is ignored.
                    if (!boy.isGettingGift)
                    {
                        // Removes entries from the end down to the touched index, recycling each
                        // carpet at the same index so the two lists stay parallel.
                        for (int i = _passItemList.Count - 1; i > hasCellIndex; i--)
                        {
                            var cItem = _passItemList[i];
                            if (cItem.hideEffect!=null)
                            {
                                cItem.hideEffect.gameObject.SetActive(false);
                                cItem.hideEffect.Recycle();
                                cItem.hideEffect=null;
                            }

                            Audio.Sound.Play("z_0x60a8.seg/audio/sound/sfxcgxznin08703.ogg", PlayPolicy.Replace);
                            _passItemList.RemoveAt(i);
                            _carpetList[i].Recycle();
                            _carpetList.RemoveAt(i);
                        }
                        // Puts the boy on the new path end and passes the cell before it, or null
                        // when only the start cell remains.
                        boy.SetToPath(_passItemList[_passItemList.Count - 1],_passItemList.Count>1? _passItemList[_passItemList.Count - 2]:null);
                       
                        _boyWalkIndex = _passItemList.Count - 1;
                        
                        // The cut may leave the boy beside a grandpa, so the handover is checked
                        // immediately.
                        CheckGiveGift();
                    }
                }
                else
                {
                    for (int i = _passItemList.Count - 1; i > hasCellIndex; i--)
                    {
                        var cItem = _passItemList[i];
                        if (cItem.hideEffect!=null)
                        {
                            cItem.hideEffect.gameObject.SetActive(false);
                            cItem.hideEffect.Recycle();
                            cItem.hideEffect=null;
                        }
                        Audio.Sound.Play("z_0x60a8.seg/audio/sound/sfxcgxznin08703.ogg", PlayPolicy.Replace);
                        _passItemList.RemoveAt(i);
                        _carpetList[i].Recycle();
                        _carpetList.RemoveAt(i);
                    }
                }
                    
            }
            else if (CheckNear(_passItemList[_passItemList.Count - 1],c))
            {
       
                _passItemList.Add(c);
                var curPipe = carpetPool.GetItemByType<CarpetItem>();
                curPipe.SetCell(c);
             
                Audio.Sound.Play("z_0x60a8.seg/audio/sound/sfxcgxznin08701.ogg", PlayPolicy.Replace);
                if (c.hideEffect != null)
                {
                    c.hideEffect.gameObject.SetActive(false);
                    c.hideEffect.Recycle();
                    c.hideEffect = null;
                }
                
                _carpetList.Add(curPipe);
          
                
                // When the boy is idle, he starts toward the cell after his current one. A walking
                // boy picks up new cells through OnBoyWalkToCell instead.
                if (!boy.isWalking)
                {
                    boy.PlayPath(_passItemList[_boyWalkIndex+1],OnBoyWalkToCell);
                }
            }
        }

        /// <summary>
        /// True only for orthogonal neighbours: (2,3) and (2,4) are near, (2,3) and (3,4) are not,
        /// and a cell is not near itself.
        /// </summary>
        bool CheckNear(CellItem oriCell, CellItem targetCell)
        {
            if (oriCell.x == targetCell.x)
            {
                if (oriCell.y + 1 == targetCell.y || oriCell.y - 1 == targetCell.y)
                {
                    return true;
                }

                return false;
            }
            else if (oriCell.y == targetCell.y)
            {
                if (oriCell.x + 1  == targetCell.x || oriCell.x - 1 == targetCell.x)
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }
        void OnUp()
        {
            _isDown = false;
            // When the finger lifts and the boy is not walking, the idle hint timer starts again.
            if (!boy.isWalking)
            {
                _audioHintManager.StartHint(null, 0f);
            }
        }

        /// <summary>
        /// Walk-step callback: finds the boy's new cell in the path, updates _boyWalkIndex and
        /// keeps walking. At the path's end it tries the gift handover, and if none is possible it
        /// idles the boy and restarts the hint unless a finger is still down.
        /// </summary>
        void OnBoyWalkToCell()
        {
            for (int i = 0; i < _passItemList.Count; i++)
            {
                if (boy.boyCell==_passItemList[i])
                {
                    _boyWalkIndex = i;
                    if (_isGivingGift)
                    {
                        return;
                    }
                    
                    if (i + 1 < _passItemList.Count)
                    {
                        boy.PlayPath(_passItemList[i+1],OnBoyWalkToCell);
                    }
                    else
                    {
                        if (!CheckGiveGift())
                        {
                            boy.PlayIdle();
                            if (!_isDown)
                            {
                                _audioHintManager.StartHint(null, 0f);
                            }
                        }
                        
                    }

                    break;
                }

            }
        }

        /// <summary>
        /// Starts the handover when the boy's cell touches a grandpa cell. It turns off input,
        /// hides that grandpa's popup frame and runs PlayGiveGift as a coroutine; _isGivingGift
        /// then blocks input until the coroutine clears it.
        /// </summary>
        bool CheckGiveGift()
        {
            if (NearGrandPa(boy.boyCell)&&!_isGivingGift)
            {
                _audioHintManager.StopHint(false);
                _isEnent = false;
                AppCore.Facade.SendNotification("interaction_0x60a8cmds_hide_image", new object[]{_hitGrandPa.frameIndex});
                ChineseCharacterUtility.StartCor(RefSObject, PlayGiveGift());
                _isGivingGift = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the left, right, lower and upper neighbours in that order and keeps the first
        /// grandpa found in _hitGrandPa. The row length for the upper bound is taken from column 0,
        /// so every column is assumed to have the same count.
        /// </summary>
        bool NearGrandPa(CellItem c)
        {
            if (c.x > 0 && _allCellList[c.x - 1][c.y].Type == 1)
            {
                _hitGrandPa = _allCellList[c.x - 1][c.y].grandPa;
                return true;
            }

            if (c.x < _allCellList.Count - 1 && _allCellList[c.x + 1][c.y].Type == 1)
            {
                _hitGrandPa = _allCellList[c.x + 1][c.y].grandPa;
                return true;
            }

            if (c.y > 0 && _allCellList[c.x][c.y - 1].Type == 1)
            {
                _hitGrandPa = _allCellList[c.x][c.y - 1].grandPa;
                return true;
            }

            if (c.y < _allCellList[0].Count - 1 && _allCellList[c.x][c.y + 1].Type == 1)
            {
                _hitGrandPa = _allCellList[c.x][c.y + 1].grandPa;
                return true;
            }

            return false;
        }

        private void StopGuide()
        {
            HideGuide();
            _audioHintManager?.StopHint(false);
        }
        
        /// <summary>
        /// Removes the guide, the hint, the remote listener, the image window and every coroutine
        /// on the shared object, so no callback runs after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            StopGuide();
            RemoveRemoteControlButtonListen();

            AppCore.UI.Close(UIs.WndImageBox0x60a8);
            RefSObject.RemoveAllCor();
        }

        # endregion

        # region 送礼物

        /// <summary>
        /// Timed handover: turn to face each other for 0.3s, play the give animations, wait 1.5s,
        /// show the success effect halfway between them, wait 1.4s, then play a voice line and wait
        /// 4.5s before the grid is updated.
        /// </summary>
        IEnumerator PlayGiveGift()
        {
            boy.PlayIdle();
            boy.LookAtPath(boy.boyCell, _hitGrandPa.cell, 0.3f);
            _hitGrandPa.LookAtPath(_hitGrandPa.cell, boy.boyCell, 0.3f);
            yield return Coro.Wait(0.3f);
            boy.PlayGive();
            _hitGrandPa.PlayGetGift();
            Audio.Sound.Play("z_0x60a8.seg/audio/sound/sfxcgxznin08704.ogg");
            Audio.Voice.Play("z_0x60a8.seg/audio/voice/vxznin005.ogg");
            yield return Coro.Wait(1.5f);
            FinishEffect.SetActive(false);
            // Midpoint: grandpa at (0,0,0) and boy at (2,0,0) gives g + (b - g) * 0.5 = (1,0,0).
            FinishEffect.transform.position = (_hitGrandPa.GrandPa.position + (boy.Boy.position - _hitGrandPa.GrandPa.position)*0.5f);
            FinishEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            yield return Coro.Wait(1.4f);
            boy.HideBox();
            FinishEffect.SetActive(false);
            // Gets this grandpa's target gift from its position in _grandPaList, which matches
            // targetGiftIndexList order.
            var giftIndex = mapList[_roundIndex].targetGiftIndexList[_grandPaList.FindIndex((p) => p == _hitGrandPa)];
            var _reshowItemList = new List<ItemOnFloor>();
            for (int i = 0; i < boy.getGiftList.Count; i++)
            {
                // Gifts the boy carries that are not this grandpa's target (carried type minus 2
                // differs from the target pool index) are shown again later in this method.
                if ((int) giftIndex.x != (boy.getGiftList[i].type - 2))
                {
                    _reshowItemList.Add(boy.getGiftList[i]);
                }
            }

            // The first delivery of round 0 and round 2 plays one voice clip; every other delivery
            // plays the other.
            if (_roundIndex == 0 || ((_roundIndex == 2) && (_giveGrandPaCount == 0)))
            {
                Audio.Voice.Play("z_0x60a8.seg/audio/voice/vxznin004.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x60a8.seg/audio/voice/vxznin002.ogg");
            }
            
            yield return Coro.Wait(4.5f);

            // Freeing the cell and clearing the grandpa's cell link makes DueGrandPaIndex skip
            // this grandpa from now on.
            _hitGrandPa.cell.Type = -1;
            _hitGrandPa.cell = null;


            _giveGrandPaCount++;
            FinishEffect.SetActive(false);
            if (_giveGrandPaCount >= _grandPaList.Count)
            {
                AppCore.UI.Close(UIs.WndImageBox0x60a8);
                
                // After the last map the remote listener is removed and the finish callback runs.
                // Otherwise the next round is set up.
                if (_roundIndex >= mapList.Count - 1)
                {
                    RemoveRemoteControlButtonListen();
                    GrandPaHideBox();
                    yield return Coro.Wait(1.5f);
                    this._hitGrandPa.SetLookAt(0, 0.3f);
                    yield return Coro.Wait(0.3f);
                    this._finish();
                }
                else
                {
                    // Order matters here. Carpets and the path are cleared before ShowAll, because
                    // ShowCharacterAndGift puts the boy's start cell back as path entry 0. HideAll
                    // also empties _grandPaList and _itemList before SetMap fills them again for
                    // the new round.
                    HideLines();
                    _passItemList.Clear();
                    _boyWalkIndex = 0;
                    HideAll();
                    yield return Coro.Wait(0.55f);
                    _roundIndex++;
                    _giveGrandPaCount = 0;
                    SetMap();
                    
                    
                    ShowAll(true);
                    
                    yield return Coro.Wait(0.3f);
                    
                    ShowFantacyFrame();
                    _isEnent = true;
                    _isGivingGift = false;
                    _audioHintManager.StartHint(null, 0f);
                }

            }
            else
            {
                // Another grandpa remains in this round, so only the served one disappears with
                // the hide effect while the path stays.
                HideEffect.SetActive(false);
                HideEffect.transform.position = _hitGrandPa.GrandPa.position;
                HideEffect.SetActive(true);
                _hitGrandPa.Hide(true);
                // Clears the grandpa link and type of the path's last cell.
                _passItemList[_passItemList.Count - 1].grandPa = null;
                _passItemList[_passItemList.Count - 1].Type = -1;
                boy.RestBoy();
                yield return Coro.Wait(0.3f);
                for (int i = 0; i < _reshowItemList.Count; i++)
                {
                    _reshowItemList[i].Show(false);
                }
               yield return Coro.Wait(0.3f);
                _isEnent = true;
                _isGivingGift = false;
                _audioHintManager.StartHint(null, 0f);
            }
            
        }
        # endregion

        # region 地图设置

        /// <summary>
        /// Lays out the current round. It resets every cell to type -1 (free), then applies
        /// coordinateList entries (x = row, y = column, z = type). Type 0 holds the boy, 1 a
        /// grandpa, 2 to 5 a gift from giftPoolList[type-2], and 6 and above an obstacle from
        /// obstaclePoolList[type-6].
        /// </summary>
        void SetMap(bool isInit = false)
        {
            CellItem tempCell = null;
            for (int i = 0; i < CellParent.childCount; i++)
            {
                for (int j = 0; j < CellParent.GetChild(i).childCount; j++)
                {
                    if (isInit)
                    {
                        // Only the first call creates CellItem widgets, so calling with isInit
                        // true a second time would add dictionary keys that already exist.
                        tempCell = AddWidget<CellItem>(CellParent.GetChild(i).GetChild(j));
                        _cellItemsList.Add(CellParent.GetChild(i).GetChild(j).gameObject,tempCell);    
                    }
                    else
                    {
                        tempCell = _cellItemsList[CellParent.GetChild(i).GetChild(j).gameObject];
                    }
                    
                    tempCell.Type = -1;
                    tempCell.SetXY(i,j); //从0开始
                }
            }

            _giftList.Clear();
            List<Vector3> xyLs = mapList[_roundIndex].coordinateList;
            ItemOnFloor obItem = null;
            CellItem cell = null;
            for (int i = 0; i < xyLs.Count; i++)
            {
                 cell = _cellItemsList[CellParent.GetChild((int)xyLs[i].x).GetChild((int)xyLs[i].y).gameObject];
                 
                 cell.Type = (int)xyLs[i].z;
                 if (cell.Type >= 0)
                 {
                     if (cell.Type == 0)
                     {
                         // The boy and every grandpa are placed with the same rotation,
                         // (-30,180,0).
                         boy.SetPos(cell.transform.position,new Vector3(-30,180,0));
                         boy.boyCell = cell;
                         boy.Hide(false);
                     }
                     else if (cell.Type == 1)
                     {
                         var nin = GetGrandPa();
                         nin.SetPos(cell.transform.position,new Vector3(-30,180,0));
                         
                         cell.grandPa = nin;
                         nin.Hide(false);
                         nin.cell = cell;
                         _grandPaList.Add(nin); 
                     }
                     else if (cell.Type < 6)
                     {
                         obItem = giftPoolList[(int) xyLs[i].z - 2].GetItemByType<ItemOnFloor>();
                         // Gifts start with their first child off and are lifted 0.43 above the
                         // cell; ShowCharacterAndGift turns that child on again.
                         obItem.Item.GetChild(0).gameObject.SetActive(false);
                         EffectManager.ShowHolders("展示特效",obItem.Item.gameObject);
                         obItem.SetPos(cell.transform.position + Vector3.up * 0.43f);
                         obItem.SetCell(cell);
                         _itemList.Add(obItem);
                         _giftList.Add(obItem);
                         cell.item = obItem;
                     }
                     else
                     {
                         obItem = obstaclePoolList[(int) xyLs[i].z - 6].GetItemByType<ItemOnFloor>();
                         obItem.SetPos(cell.transform.position + new Vector3(0, 0, -0.1f));
                         _itemList.Add(obItem);
                     }
                     
                 }
            }
        }

        /// <summary>
        /// With true, shows the boy, grandpas and every item; with false, shows only obstacle items
        /// (type above 5).
        /// </summary>
        public void ShowAll(bool includeCharacterAndGift = true)
        {
            if (includeCharacterAndGift)
            {
                ShowCharacterAndGift();
                for (int i = 0; i < _itemList.Count; i++)
                {
                    _itemList[i].Show(false);
                }
            }
            else
            {
                for (int i = 0; i < _itemList.Count; i++)
                {
                    if (_itemList[i].type > 5)
                    {
                        _itemList[i].Show(false);
                    }
                   
                }
            }
        }

        public void HideAll()
        {
            boy.Hide(true);
            for (int i = 0; i < _grandPaList.Count; i++)
            {
                _grandPaList[i].Hide(true);
            }

            _grandPaList.Clear();

            for (int i = 0; i < _itemList.Count; i++)
            {
                _itemList[i].Hide(false,true);
            }
            _itemList.Clear();
        }

        /// <summary>
        /// Also gives each grandpa a carpet on its own cell, then puts the boy's start cell at path
        /// entry 0 with its carpet at index 0, which keeps the path and carpet lists aligned.
        /// </summary>
        public void ShowCharacterAndGift()
        {
            boy.Show();
            for (int i = 0; i < _grandPaList.Count; i++)
            {
                var curPipe = carpetPool.GetItemByType<CarpetItem>();
                curPipe.SetCell( _grandPaList[i].cell);
                _grandPaList[i].carpet = curPipe;
                _grandPaList[i].Show();
            }
            for (int i = 0; i < _itemList.Count; i++)
            {
                if (_itemList[i].type<=5)
                {
                    _itemList[i].Show(false);
                    _itemList[i].Item.GetChild(0).gameObject.SetActive(true);
                }
                
            }
            var startCarpet = carpetPool.GetItemByType<CarpetItem>();
            startCarpet.SetCell(boy.boyCell);
            _carpetList.Add(startCarpet);

            _passItemList.Add(boy.boyCell);
            _boyWalkIndex = 0;
        }



        /// <summary>
        /// Returns grandpas in round-robin order, wrapping to index 0 after the last; the cursor
        /// carries over between rounds.
        /// </summary>
        GrandPaNinControl GetGrandPa()
        {
            _grandPaIndex++;
            if (_grandPaIndex >= grandPaList.Count)
            {
                _grandPaIndex = 0;
            }

            return grandPaList[_grandPaIndex];
        }

        void HideLines()
        {
            for (int i = 0; i < _carpetList.Count; i++)
            {
                _carpetList[i].Recycle();
            }
            
            _carpetList.Clear();
        }

        public void GrandPaHideBox()
        {
            _hitGrandPa.PlayHideBox();
        }

        public void GrandPaPlayTalk()
        {
            _hitGrandPa.PlayTalk(); 
        }
        
        public void GrandPaPlayIdle()
        {
            _hitGrandPa.PlayIdle();
        }
        # endregion

        private void ShowGuide() {
            if (!_isShowingGuide) {
                Vector3[] list = FindWayToGrandPa();
                AppCore.UI.Show(UIs.WndGuidefinger0x60a8);
                AppCore.Facade.SendNotification("interaction_0x60a8cmds_show_guidefinger",new object[] {list});
                _isShowingGuide = true;
            }
        }
        
        private void HideGuide()
        {
            AppCore.Facade.SendNotification("interaction_0x60a8cmds_hide_guidefinger");
            _isShowingGuide = false;
        }

        /// <summary>
        /// First grandpa in placement order whose cell is still set, meaning not yet served; when
        /// all are served it returns the delivery count.
        /// </summary>
        private int DueGrandPaIndex()
        {
            for (int i = 0; i < _grandPaList.Count; i++)
            {
                if (_grandPaList[i].cell != null)
                {
                    return i;
                }
            }

            return _giveGrandPaCount;
        }
        
        /// <summary>
        /// Builds the guide finger route as world positions. When the boy carries no gift, the
        /// route first goes to the gift that matches the due grandpa, then to that grandpa. Each
        /// segment's first cell is skipped because it repeats the previous end.
        /// </summary>
        private Vector3[] FindWayToGrandPa() {
            List<CellItem> cellList = new List<CellItem>() { boy.boyCell};
            var _find = new List<CellItem>();
            var due = DueGrandPaIndex();
            if (boy.getGiftList.Count <= 0) {
                for (int i = 0; i < _giftList.Count; i++) {
                    if (_giftList[i].cell != null && _giftList[i].cell.Type - 2 == mapList[_roundIndex].targetGiftIndexList[due].x) {
                        _find = this.ConnectTwoCell(cellList[cellList.Count - 1], _giftList[i].cell);
                        break;
                    }
                }
                for (int j = 1; j < _find.Count; j++) {
                    cellList.Add(_find[j]);
                }
            }
            _find.Clear();
            _find = ConnectTwoCell(cellList[cellList.Count - 1], _grandPaList[due].cell);
            for (int j = 1; j < _find.Count; j++) {
                cellList.Add(_find[j]);
            }
            Vector3[] posList = new Vector3[cellList.Count];
            for (int i = 0; i < cellList.Count; i++) {
                posList[i] = cellList[i].Cell.position;
            }
            return posList;
        }
        
        /// <summary>
        /// Tries an x-first greedy walk; when that does not reach e within its step cap, it uses
        /// the y-first walk's result instead.
        /// </summary>
        private List<CellItem> ConnectTwoCell(CellItem s, CellItem e) {
            List<CellItem> list = this.XFirstFindWay(s, e);
            if (list[list.Count - 1] != e) {
                list = this.YFirstFindWay(s, e);
            }
            return list;
        }
        
        /// <summary>
        /// Greedy walk of at most 100 steps: move one cell along x toward e, and when that cell is
        /// an obstacle (type above 5) step along y toward e instead; once x matches, move along y
        /// with the same sidestep along x. Example: s=(0,0), e=(2,1) with (1,0) blocked gives
        /// (0,1), (1,1), (2,1).
        /// </summary>
        private List<CellItem> XFirstFindWay(CellItem s, CellItem e) {
            List<CellItem> t = new List<CellItem>() { s };
            List<CellItem> list =t;
            int i = 0;
            int maxn = 100;
            CellItem target = null;
            for (; i < maxn; i++) {
                target = list[list.Count - 1];
                if (e.x != target.x) {
                    int index = e.x > target.x ? 1 : -1;
                    if (_allCellList[target.x + index][target.y].Type <= 5) {
                        list.Add(_allCellList[target.x + index][target.y]);
                    } else {
                        index = e.y > target.y ? 1 : -1;
                        list.Add(_allCellList[target.x][target.y + index]);
                    }
                } else {
                    int index = e.y > target.y ? 1 : -1;
                    if (this._allCellList[target.x][target.y + index].Type <= 5) {
                        list.Add(this._allCellList[target.x][target.y + index]);
                    } else {
                        index = e.x > target.x ? 1 : -1;
                        list.Add(this._allCellList[target.x + index][target.y]);
                    }
                }
                if (list[list.Count - 1] == e) {
                    break;
                }
            }
            return list;
        }
        
        /// <summary>
        /// The same greedy walk as XFirstFindWay with the axes swapped: y is matched first and x is
        /// used to step around obstacles.
        /// </summary>
        private List<CellItem> YFirstFindWay(CellItem s, CellItem e) {
            List<CellItem> t = new List<CellItem>() { s };
            List<CellItem> list = t;
            int i = 0;
            int maxn = 100;
            CellItem target = null;
            for (; i < maxn; i++) {
                target = list[list.Count - 1];
                if (e.y != target.y) {
                    int index = e.y > target.y ? 1 : -1;
                    if (this._allCellList[target.x][target.y + index].Type <= 5) {
                        list.Add(this._allCellList[target.x][target.y + index]);
                    } else {
                        index = e.x > target.x ? 1 : -1;
                        list.Add(this._allCellList[target.x + index][target.y]);
                    }
                } else {
                    int index = e.x > target.x ? 1 : -1;
                    if (this._allCellList[target.x + index][target.y].Type <= 5) {
                        list.Add(this._allCellList[target.x + index][target.y]);
                    } else {
                        index = e.y > target.y ? 1 : -1;
                        list.Add(this._allCellList[target.x][target.y + index]);
                    }
                }
                if (list[list.Count - 1] == e) {
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// Turns on the prop camera and the effect holder, loads the character effect prefab with
        /// this widget's token, and when it loads, creates the effect for the character field with
        /// white face and red outline.
        /// </summary>
        async private void LoadCharacterEffect() {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            CharacterEffect.SetActive(true);
            var model = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", this.Token);
            if (model!=null)
            {
                GameObject characterEffect = GameObject.Instantiate(model.Result, CharacterEffect.transform);
                CharacterEffectWidget characterEffectWidget =
                    this.AddWidget<CharacterEffectWidget>(characterEffect.transform);
                characterEffectWidget.GetCharacterEffect(character,CharacterEffectType.叠字);
                characterEffectWidget.SetFaceColor(Color.white);
                characterEffectWidget.SetOutLineColor(ColorType.红色);
            }
        }

        /// <summary>
        /// Both methods touch the remote listener only on TV, so calling them elsewhere does
        /// nothing.
        /// </summary>
        private void AddRemoteControlButtonListen() {
            if (_isTv) {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add(
                    "HandlePressOrHold", OnPressTVButton);
            }
        }
        
        private void RemoveRemoteControlButtonListen() {
            if (_isTv) {
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove(
                    "HandlePressOrHold", OnPressTVButton);
            }
        }

        /// <summary>
        /// Steps one cell from the path's end per arrow press: right adds 1 to x, left subtracts 1,
        /// up adds 1 to y and down subtracts 1. Out-of-grid, obstacle and grandpa cells are
        /// ignored, as with touch. Presses count only under the default manifest and outside a gift
        /// handover.
        /// </summary>
        private void OnPressTVButton(object buttonObject) {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) {
                return;
            }
            if (_isGivingGift) {
                return;
            }
            StopGuide();
            var cell = _passItemList[_passItemList.Count - 1];
            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.右) {
                if (cell.x + 1 < _allCellList.Count) {
                    cell = _allCellList[cell.x + 1][cell.y];
                    if (cell.Type < 6 && cell.Type != 1) {
                        CheckHitCell(cell);        
                    }
                }
            } else if (button == RemoteControlButton.左) {
                if (cell.x - 1 >= 0) {
                    cell = _allCellList[cell.x - 1][cell.y];
                    if (cell.Type < 6 && cell.Type != 1) {
                        CheckHitCell(cell);        
                    }
                }
            } else if (button == RemoteControlButton.下) {
                if (cell.y - 1 >= 0) {
                    cell = _allCellList[cell.x][cell.y - 1];
                    if (cell.Type < 6 && cell.Type != 1) {
                        CheckHitCell(cell);        
                    }
                }
            } else if (button == RemoteControlButton.上) {
                if (cell.y + 1 < _allCellList[0].Count) {
                    cell = _allCellList[cell.x][cell.y + 1];
                    if (cell.Type < 6 && cell.Type != 1) {
                        CheckHitCell(cell);        
                    }
                }
            }
           
            // Remote input has no release event, so the idle hint is restarted after each press
            // while the boy stands still.
            if (!boy.isWalking)
            {
                _audioHintManager.StartHint(null, 0f);
            }
            
           
        }
    }
}
