/*
 * Runs a grid path-drawing puzzle over three rounds. Each round's layout comes from a JSON asset
 * as a list of (row, column, type) entries. The layout places a walking girl, a waiting girl and
 * pooled obstacles on a grid of cell widgets. Touch input, drag input or TV remote arrows extend
 * or cut back a carpet path that starts at the walking girl's cell, and she walks it one cell at a
 * time through a completion-callback chain. When she stands next to the waiting girl, a coroutine
 * plays the meeting and then either loads the next map or calls the finish callback. An idle audio
 * hint and a guide finger, fed by a depth-first route search, prompt the player between touches.
 */
using Animancer;
using static Hotfix.AppCore;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using PureMVC.Patterns;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using Babybus.Evo.Gestures;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
    /// <summary>
    /// Call order matters. Initialize builds the pools and lays out round 0. Init must come next to
    /// fetch the camera and build the row lists. ShowAll or ShowCharacter must run before
    /// StartInteraction, because it puts the start cell into the path that CheckHitCell reads.
    /// </summary>
    public class MeetGirlControl : BaseWidgetWithSObject
	{
	    public Transform MoveGirlParent { get; private set; }
		public Transform WaitGirlParent { get; private set; }
		public Transform CameraPoint { get; private set; }
		public Transform CellParent { get; private set; }
		public GameObject HideEffect { get; private set; }
        public Transform CharacterEffect { get; private set; }
        public GameObject DisappearEffect { get; private set; }
        public GameObject Obstacles { get; private set; }
        public GameObject CarpetPool { get; private set; }
		public GameObject Pathdisappearance { get; private set; }
        public GameObject FallEffects { get; private set; }


        /// <summary>
        /// Holds one pool per child of the Obstacles object, in child order. A map entry of type z
        /// takes its obstacle from pool z - 6.
        /// </summary>
        public List<ItemPoolWidget> obstaclePoolList = new List<ItemPoolWidget>();
        /// <summary>
        /// Each map entry holds x as a child index of CellParent, y as a child index inside that
        /// row, and z as the cell type. Type -1 is empty, 0 is the walking girl's start, 1 is the
        /// waiting girl's cell and above 5 is an obstacle. Types 2 to 5 are stored on the cell and
        /// count as walkable, but SetMap spawns nothing for them.
        /// </summary>
        public Vector3[] map0;
        public Vector3[] map1;
        public Vector3[] map2;
        public ItemPoolWidget carpetPool;
        public ItemPoolWidget carpetDisapearEffectPool;

		public int cornerVerticesCount = 1;
		public float up = 0.1f;
		public GameObject[] fallEffects;
        public string character;

        /// <summary>
        /// SetMap replaces both girls every round with the child of MoveGirlParent or
        /// WaitGirlParent at _roundIndex.
        /// </summary>
        GirlMeatEachOther _moveGirl;
        GirlMeatEachOther _waitGirl;

        /// <summary>
        /// Holds rows of cells indexed [x][y]. Init fills it in the same child order SetMap uses,
        /// so CellItem.x and CellItem.y can index straight into it.
        /// </summary>
        List<List<CellItem>> _allCellList = new List<List<CellItem>>();
        List<ItemOnFloor> _itemList = new List<ItemOnFloor>();
        /// <summary>
        /// Holds the laid path, with index 0 the walking girl's start cell. _carpetList runs
        /// parallel to it: carpet i sits on path cell i, and both lists are always shortened at the
        /// same index.
        /// </summary>
        List<CellItem> _passItemList = new List<CellItem>();
        List<CarpetItem> _carpetList = new List<CarpetItem>();

        /// <summary>
        /// Maps each grid child GameObject to its widget so raycast hits can be turned into cells.
        /// SetMap(true) fills it once; later rounds only look entries up.
        /// </summary>
        Dictionary<GameObject, CellItem> _cellItemsList = new Dictionary<GameObject, CellItem>();
        List<Vector3[]> _mapList;
        /// <summary>
        /// Work stacks for the guide search: _pathStack holds the current route and _triedStack
        /// holds every cell ever visited in one search.
        /// </summary>
        Stack<CellItem> _pathStack = new Stack<CellItem>();
        Stack<CellItem> _triedStack = new Stack<CellItem>();

        DragEvent3D _event;

        Camera _cam;

        /// <summary>
        /// Selects the map in _mapList and the girl children used by SetMap; PlayMeetGirl advances
        /// it.
        /// </summary>
        int _roundIndex;
        Action _finish;

        Ray _ray;
        RaycastHit[] _hits;

        /// <summary>
        /// Holds the index in _passItemList of the cell the walking girl last reached.
        /// </summary>
        int _walkIndex;

        public GirlMeatEachOther TalkGril
        {
            get { return _moveGirl; }
        }

        public GirlMeatEachOther WaitGril
        {
            get { return _waitGirl; }
        }

        bool _isShowingGuide;

        AudioHintManagerWidget _audioHintManager;

        protected MeetGirlControl(Transform transform) : base(transform)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();

            MoveGirlParent=BaseView.FindObject("走路女孩", transform).transform;
            WaitGirlParent = BaseView.FindObject("终点女孩", transform).transform;
            CameraPoint = BaseView.FindObject("相机点", transform).transform;
            CellParent = BaseView.FindObject("格子", transform).transform;
            HideEffect = BaseView.FindObject("角色消失", transform);
            CharacterEffect = BaseView.FindObject("字特效", transform).transform;
            DisappearEffect = BaseView.FindObject("消失特效", transform);
            Obstacles = BaseView.FindObject("障碍", transform);
            CarpetPool = BaseView.FindObject("[地毯池]", transform);
            Pathdisappearance = BaseView.FindObject("路径消失特效池", transform);
            FallEffects = BaseView.FindObject("FallEffects", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Switches on the prop camera, loads the character-effect prefab under CharacterEffect and
        /// sets its text to the character field. This is async void, so Init returns before loading
        /// ends, and nothing is added if the load yields null.
        /// </summary>
        private async void LoadCharacterEffect()
        {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            CharacterEffect.gameObject.SetActive(true);
            IRes<GameObject> effectRes = await AppCore.Res.LoadAsync<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab", Token);
            if (effectRes != null)
            {
                GameObject effect = GameObject.Instantiate(effectRes.Result, CharacterEffect.transform);
                CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(effect.transform);
                characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
                characterEffectWidget.SetFaceColor(Color.white);
                characterEffectWidget.SetOutLineColor(ColorType.蓝色);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Must run before SetMap, which reads _mapList[_roundIndex].
            GetJson();

            for (int i = 0; i < Obstacles.transform.childCount; i++)
            {
                obstaclePoolList.Add(AddWidget<ItemPoolWidget>(Obstacles.transform.GetChild(i)));
            }

            // Takes exactly the first two children of FallEffects: index 0 goes to the walking
            // girl and index 1 to the waiting girl.
            fallEffects = new GameObject[2];
            fallEffects[0] = FallEffects.transform.GetChild(0).gameObject;
            fallEffects[1] = FallEffects.transform.GetChild(1).gameObject;

			carpetPool = AddWidget<ItemPoolWidget>(CarpetPool.transform);
			carpetDisapearEffectPool = AddWidget<ItemPoolWidget>(Pathdisappearance.transform);

            // With true, SetMap creates a CellItem widget for every grid child and registers it,
            // then lays out round 0.
            SetMap(true);

            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            _isTv = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Reads the three maps from the JSON asset and stores them in round order. A missing asset
        /// makes it return early, leaving map0 to map2 and _mapList unassigned.
        /// </summary>
        private void GetJson()
        {
            var jsonAsset = AppCore.Res.Load<TextAsset>("z_0x89c1.seg/prefab/scriptsninlistjson.json");
            if (jsonAsset == null)
            {
                return;
            }

            NinListJson json =
                (NinListJson) Babybus.Uno.BBJson.Deserialize(jsonAsset.Result.text, null).To(typeof(NinListJson));
            map0 = json.map0;
            map1 = json.map1;
            map2 = json.map2;

            _mapList = new List<Vector3[]>();
            _mapList.Add(map0);
            _mapList.Add(map1);
            _mapList.Add(map2);
        }

        /// <summary>
        /// Resets every cell to type -1 and writes its grid coordinates. It then applies the
        /// current round's map entries. A second entry for the same cell overwrites that cell's
        /// type, but the objects spawned for the earlier entry stay.
        /// </summary>
        void SetMap(bool isInit = false)
        {
            CellItem cellItem = null;
            CellItem lastCell = null;
            for (int i = 0; i < CellParent.childCount; i++)
            {
                for (int j = 0; j < CellParent.GetChild(i).childCount; j++)
                {
                    if (isInit)
                    {
                        cellItem = AddWidget<CellItem>(CellParent.GetChild(i).GetChild(j));
                        _cellItemsList.Add(CellParent.GetChild(i).GetChild(j).gameObject, cellItem);
                    }
                    else
                    {
                        cellItem = _cellItemsList[CellParent.GetChild(i).GetChild(j).gameObject];
                    }

                    cellItem.Type = -1;
                    cellItem.SetXY(i, j);
                }
            }

            // Entries of type 2 to 5 only set Type; no branch below handles them.
            var map = _mapList[_roundIndex];
            ItemOnFloor item = null;
            lastCell = null;
            for (int i = 0; i < map.Length; i++)
            {
                lastCell = _cellItemsList[CellParent
                    .GetChild((int)map[i].x)
                    .GetChild((int)map[i].y).gameObject];
                lastCell.Type = (int)map[i].z;
                if (lastCell.Type >= 0)
                {
                    if (lastCell.Type == 0)
                    {
                        // Each girl is placed on her cell's position with a fixed rotation and
                        // kept hidden until ShowAll or ShowCharacter.
                        _moveGirl = AddWidget<GirlMeatEachOther>(MoveGirlParent.GetChild(_roundIndex));
                        _moveGirl.fallEffect = fallEffects[0];
                        _moveGirl.SetPos(
                            lastCell.transform.position,
                            new Vector3(-45, 180, 0));
                        _moveGirl.cell = lastCell;
                        _moveGirl.Hide();
                    }
                    else if (lastCell.Type == 1)
                    {
                        _waitGirl = AddWidget<GirlMeatEachOther>(WaitGirlParent.GetChild(_roundIndex));
                        _waitGirl.fallEffect = fallEffects[1];
                        _waitGirl.SetPos(
                            lastCell.transform.position,
                            new Vector3(-45, 180, 0));
                        _waitGirl.Hide();
                        _waitGirl.cell = lastCell;
                    }
                    else if (lastCell.Type > 5)
                    {
                        // For example, z = 7 takes an item from obstaclePoolList[1]. The item sits
                        // 0.1 units toward negative z from the cell and is tracked in _itemList so
                        // HideAll can release it.
                        item = obstaclePoolList[(int)(map[i].z - 6)].GetItemByType<ItemOnFloor>();
                        item.SetPos(lastCell.transform.position + new Vector3(0, 0, -0.1f));
                        _itemList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// With includeCharacter, shows both girls, lays the start carpets and shows every item.
        /// Without it, shows only items whose own type is above 5.
        /// </summary>
        public void ShowAll(bool includeCharacter = true)
        {
            if (includeCharacter)
            {
                ShowCharacter();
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

        /// <summary>
        /// Shows both girls and the items whose own type is 5 or less, turning on their first
        /// child. It then seeds the path with the start cell and its carpet and resets _walkIndex.
        /// </summary>
        public void ShowCharacter()
        {
            _moveGirl.Show();
            // The waiting girl's carpet is kept on her and not in _carpetList. Path cutting and
            // HideLines therefore leave it alone; PlayMeetGirl recycles it.
            CarpetItem item = carpetPool.GetItemByType<CarpetItem>();
            item.SetCell(_waitGirl.cell);
            _waitGirl.carpet = item;
            _waitGirl.Show();
            for (int i = 0; i < _itemList.Count; i++)
            {
                if(_itemList[i].type <= 5)
                {
                    _itemList[i].Show(false);
                    _itemList[i].Item.GetChild(0).gameObject.SetActive(true);
                }
            }

            // This start carpet becomes _carpetList[0], aligned with the start cell added as
            // _passItemList[0].
            item = carpetPool.GetItemByType<CarpetItem>();
            item.SetCell(_moveGirl.cell);
            _carpetList.Add(item);
            _passItemList.Add(_moveGirl.cell);

            _walkIndex = 0;
        }

        public void MoveToCameraPoint()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.7f);
        }

        /// <summary>
        /// Stores the finish callback, caches the scene camera used for raycasts and rebuilds
        /// _allCellList from the widgets registered by SetMap(true).
        /// </summary>
        public void Init(Action finish)
        {
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;

            _allCellList.Clear();
            for (int i = 0; i < CellParent.childCount; i++)
            {
                List<CellItem> items = new List<CellItem>();
                for (int j = 0; j < CellParent.GetChild(i).childCount; j++)
                {
                    items.Add(_cellItemsList[CellParent.GetChild(i).GetChild(j).gameObject]);
                    items[items.Count - 1].SetXY(i, j);
                }

                _allCellList.Add(items);
            }

            _finish = finish;

            LoadCharacterEffect();
        }

        /// <summary>
        /// Enables input, registers the TV listener on TV and hooks MyUpdate to the frame update.
        /// It sets ShowGuide as the hint callback, plays the intro voice, shows the guide at once
        /// and starts the hint with that voice clip and its length.
        /// </summary>
        public void StartInteraction()
        {
            _isEnable = true;
            if (_isTv)
            {
                AddRemoteControlButtonListen();
            }
            gameObject.HandleUpdateEvent(MyUpdate);
            _audioHintManager.SetHintCallback(ShowGuide, false);
            float length = Audio.Voice.Play("z_0x89c1.seg/audio/voice/vxzjian002.ogg", false).Length;
            ShowGuide();
            _audioHintManager.StartHint("z_0x89c1.seg/audio/voice/vxzjian002.ogg", length);
        }
        
        /// <summary>
        /// On the press frame, both GetMouseButtonDown and GetMouseButton are true, so OnDown and
        /// OnDrag both run. The second call hits the cell that is now the path end, and
        /// CheckHitCell ignores it.
        /// </summary>
        private void MyUpdate()
        {
            if (!_isEnable)
            {
                return;
            }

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

        bool _isDown;

        /// <summary>
        /// Marks the finger as down, hides the guide and stops the hint, then handles the cells
        /// under the pointer the same way OnDrag does.
        /// </summary>
        void OnDown(Vector3 pos)
        {
            _isDown = true;
            HideGuide();
            _audioHintManager.StopHint(false);
            _ray = _cam.ScreenPointToRay(pos);
            // RaycastAll finds a cell collider even when other colliders within the 50-unit ray
            // lie in front of it.
            _hits = Physics.RaycastAll(_ray, 50f);
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Equals("p"))
                {
                    // Only colliders named "p" count. The lookup needs that collider object to be
                    // the registered grid child itself.
                    CellItem cell = _cellItemsList[_hits[i].transform.gameObject];
                    // Skips obstacle cells (above 5) and the waiting girl's cell (1), so a path
                    // can only end beside her.
                    if (cell.Type <= 5 && cell.Type != 1)
                    {
                        CheckHitCell(cell);
                    }
                }
            }
        }

        void OnDrag(Vector3 pos)
        {

            _ray = _cam.ScreenPointToRay(pos);
            _hits = Physics.RaycastAll(_ray, 50f);
            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Equals("p"))
                {
                    CellItem cell = _cellItemsList[_hits[i].transform.gameObject];
                    if (cell.Type <= 5 && cell.Type != 1)
                    {
                        CheckHitCell(cell);
                    }
                }
            }
        }

        /// <summary>
        /// Extends, cuts back or ignores the path for a touched cell. If c is already on the path
        /// but is not its end, every cell after c is removed and its carpet is replaced by a
        /// one-second disappear effect. If c touches the path end on a side, it is appended with a
        /// new carpet. Anything else does nothing.
        /// </summary>
        void CheckHitCell(CellItem c)
        {
            // Once the path end is next to the waiting girl, the path is locked and further
            // touches are ignored.
            if (_passItemList.Count > 0 &&
                CheckNear(_passItemList[_passItemList.Count - 1], _waitGirl.cell))
            {
                return;
            }

            bool isBack = false;
            int t = 0;
            // The last entry is excluded, so touching the current end is not a cut. It then falls
            // through to CheckNear, which returns false for a cell against itself.
            for (int i = 0; i < _passItemList.Count - 1; i++)
            {
                if (!isBack && _passItemList[i] == c)
                {
                    isBack = true;
                    t = i;
                    break;
                }
            }

            if (isBack) //回溯
            {
                
                // Path [A,B,C,D,E] with C touched gives t = 2. If _walkIndex is 1 or more, the
                // girl is at or past B and may already be beyond C. The path is cut to [A,B,C],
                // she is snapped onto C facing from B, and _walkIndex becomes 2.
                if (_walkIndex >= t - 1)
                {
                    for (int i = _passItemList.Count - 1; i > t; i--)
                    {
                        CellItem cell = _passItemList[i];
                        if (cell.hideEffect != null)
                        {
                            cell.hideEffect.gameObject.SetActive(false);
                            cell.hideEffect.Recycle();
                            cell.hideEffect = null;
                        }

                        var effect = carpetDisapearEffectPool.GetItem();
                        effect.gameObject.SetActive(false);
                        effect.transform.position = _carpetList[i].Carpet.position;
                        effect.gameObject.SetActive(true);
                        // The effect is stored on the cell so a new carpet laid there before the 1
                        // s timer runs out can recycle it early. The timer then finds another
                        // value and recycles nothing.
                        cell.hideEffect = effect;
                        ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
                        {
                            if (cell.hideEffect == effect)
                            {
                                cell.hideEffect.gameObject.SetActive(false);
                                cell.hideEffect.Recycle();
                                cell.hideEffect = null;
                            }
                        });

                        _passItemList.RemoveAt(i);
                        _carpetList[i].Recycle();
                        _carpetList.RemoveAt(i);
                    }

                    // The second argument is the previous path cell, or null when only the start
                    // remains.
                    _moveGirl.SetToPath(_passItemList[_passItemList.Count - 1],
                        _passItemList.Count > 1 ? _passItemList[_passItemList.Count - 2] : null);
                    _walkIndex = _passItemList.Count - 1;
                    // The new end may already be next to the waiting girl, in which case the round
                    // ends here.
                    CheckReachTarget();
                    return;
                }

                // Here the girl is still before cell t, so the path is only cut. She keeps
                // walking, and OnBoyWalkToCell stops her when she runs out of path.
                for (int i = _passItemList.Count - 1; i > t; i--)
                {
                    CellItem cell = _passItemList[i];
                    if (cell.hideEffect != null)
                    {
                        cell.hideEffect.gameObject.SetActive(false);
                        cell.hideEffect.Recycle();
                        cell.hideEffect = null;
                    }

                    // Same disappear-effect handling as the branch above: a later carpet on this
                    // cell recycles the effect early, and the timer then skips it.
                    var effect = carpetDisapearEffectPool.GetItem();
                    effect.gameObject.SetActive(false);
                    effect.transform.position = _carpetList[i].Carpet.position;
                    effect.gameObject.SetActive(true);
                    cell.hideEffect = effect;
                    ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
                    {
                        if (cell.hideEffect == effect)
                        {
                            cell.hideEffect.gameObject.SetActive(false);
                            cell.hideEffect.Recycle();
                            cell.hideEffect = null;
                        }
                    });
                    _passItemList.RemoveAt(i);
                    _carpetList[i].Recycle();
                    _carpetList.RemoveAt(i);
                }

                return;
            }

            // The new cell must share a side with the current path end; gaps and diagonal jumps
            // are ignored.
            if (CheckNear(_passItemList[_passItemList.Count - 1], c))
            {
                _passItemList.Add(c);
                CarpetItem item = carpetPool.GetItemByType<CarpetItem>();
                item.SetCell(c);
                Audio.Sound.Play("z_0x89c1.seg/audio/sound/sfxcgxznin08701.ogg");
                // Recycles a disappear effect still playing on this cell from an earlier cut, so
                // it does not show on top of the new carpet.
                if (c.hideEffect != null)
                {
                    c.hideEffect.gameObject.SetActive(false);
                    c.hideEffect.Recycle();
                    c.hideEffect = null;
                }

                _carpetList.Add(item);
                // Only an idle girl is started here. A walking girl picks up newly added cells
                // through the OnBoyWalkToCell chain. _walkIndex + 1 is valid because the path now
                // has at least one cell past her.
                if (!_moveGirl.isWalking)
                {
                    _moveGirl.PlayPath(_passItemList[_walkIndex + 1], OnBoyWalkToCell);
                }
            }
        }

        /// <summary>
        /// Returns true only for cells that share a side. For example, (2,3) and (2,4) are near,
        /// (2,3) and (3,4) are not, and a cell is not near itself.
        /// </summary>
        bool CheckNear(CellItem oriCell, CellItem targetCell)
        {
            if (oriCell.x == targetCell.x)
            {
                if (oriCell.y + 1 == targetCell.y || oriCell.y - 1 == targetCell.y)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (oriCell.y == targetCell.y)
            {
                if (oriCell.x + 1 == targetCell.x || oriCell.x - 1 == targetCell.x)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Lifting the finger restarts the idle hint only when the girl is standing still;
        /// otherwise OnBoyWalkToCell restarts it when she stops.
        /// </summary>
        void OnUp()
        {
            _isDown = false;
            if (!_moveGirl.isWalking)
            {
                _audioHintManager.StartHint(null);
            }
        }

        /// <summary>
        /// Runs when the girl reaches a cell. It finds her cell in the path, records its index and
        /// sends her to the following cell if one exists. At the path end it either ends the round
        /// through CheckReachTarget or idles her and restarts the hint unless a finger is down.
        /// </summary>
        void OnBoyWalkToCell()
        {
            for (int i = 0; i < _passItemList.Count; i++)
            {
                if (_moveGirl.cell == _passItemList[i])
                {
                    _walkIndex = i;
                    if (i + 1 < _passItemList.Count)
                    {
                        _moveGirl.PlayPath(_passItemList[i + 1], OnBoyWalkToCell);
                    }
                    else if (!CheckReachTarget())
                    {
                        _moveGirl.PlayIdle();
                        if (!_isDown)
                        {
                            _audioHintManager.StartHint(null);
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// When the girl's cell borders the waiting girl, disables input and the hint and starts
        /// the meeting coroutine. It returns true in that case.
        /// </summary>
        bool CheckReachTarget()
        {
            if (NearTarget(_moveGirl.cell))
            {
                _audioHintManager.StopHint(false);
                _isEnable = false;
                ChineseCharacterUtility.StartCor(RefSObject, PlayMeetGirl());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the four side neighbours for type 1. For example, c = (0,2) skips the x - 1 test
        /// and checks (1,2), (0,1) and (0,3).
        /// </summary>
        bool NearTarget(CellItem c)
        {
            if (c.x > 0 && _allCellList[c.x - 1][c.y].Type == 1)
            {
                return true;
            }

            if (c.x < _allCellList.Count - 1 && _allCellList[c.x + 1][c.y].Type == 1)
            {
                return true;
            }

            if (c.y > 0 && _allCellList[c.x][c.y - 1].Type == 1)
            {
                return true;
            }

            // The y bound uses row 0's length, so every row is taken to have the same number of
            // cells.
            if (c.y < _allCellList[0].Count - 1 && _allCellList[c.x][c.y + 1].Type == 1)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Turns both girls, plays their show animations, replays the character effect between them
        /// and plays the pronunciation or the voice. On the last map it waits and calls _finish.
        /// Otherwise it clears the path and items, lays out the next map, shows it and re-enables
        /// input.
        /// </summary>
        IEnumerator PlayMeetGirl()
        {
            _moveGirl.PlayIdle();
            _moveGirl.SetLookAt(0, 0.3f);
            _waitGirl.SetLookAt(0, 0.3f);
            yield return Coro.Wait(0.3f);
            _moveGirl.PlayShow();
            _waitGirl.PlayShow();
            yield return Coro.Wait(1.5f);
            CharacterEffect.gameObject.SetActive(false);
            // Places the effect at the midpoint of the two girls, raised 0.95 and moved 0.2 in z.
            // It is switched off and on so its contents are re-enabled at the new spot.
            CharacterEffect.position = (_moveGirl.Girl.position+_waitGirl.Girl.position)*0.5f + new Vector3(0, 0.95f, 0.2f);
            CharacterEffect.gameObject.SetActive(true);
            if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy")
                .CheckIsReuseInteraction(character))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            else
            {
                Audio.Voice.Play("z_0x89c1.seg/audio/voice/vxzjian004.ogg", false);
            }

            // Unmarks the target cell; SetMap resets all types again before the next round.
            _waitGirl.cell.Type = -1;
            _waitGirl.cell = null;
            // With three maps, rounds 0 and 1 loop back and round 2 finishes. The remote listener
            // is removed only on this last round.
            if (_roundIndex >= _mapList.Count - 1)
            {
                RemoveRemoteControlButtonListen();
                yield return Coro.Wait(1.8f);
                _finish();
            }
            else
            {
                // The walking girl's carpets go through HideLines; the waiting girl's separate
                // carpet is recycled here.
                yield return Coro.Wait(3.3f);
                _waitGirl.carpet.Recycle();
                _waitGirl.carpet = null;
                HideLines();
                _passItemList.Clear();
                _walkIndex = 0;
                HideAll(false);
                yield return Coro.Wait(0.5f);
                _roundIndex++;
                SetMap();
                ShowAll();
                yield return Coro.Wait(0.3f);
                _isEnable = true;
                _audioHintManager.StartHint(null);
            }
        }

        /// <summary>
        /// Recycles every path carpet, including the start carpet at index 0.
        /// </summary>
        void HideLines()
        {
            for (int i = 0; i < _carpetList.Count; i++)
            {
                _carpetList[i].Recycle();
            }

            _carpetList.Clear();
        }

        /// <summary>
        /// Hides both girls and releases every obstacle item. _itemList is cleared so SetMap can
        /// fill it again.
        /// </summary>
        public void HideAll(bool showEffect=false)
        {
            _moveGirl.Hide();
            _waitGirl.Hide();

            if (showEffect)
            {
                DisappearEffect.SetActive(true);
            }
            for(int i=0; i<_itemList.Count; i++)
            {
                _itemList[i].Hide(false, true);
            }
            _itemList.Clear();
        }

        /// <summary>
        /// Shows the guide finger only once until HideGuide clears the flag, and never while a
        /// finger is down. The route is sent as world points to the guide window.
        /// </summary>
        void ShowGuide()
        {
            if (_isDown)
            {
                return;
            }

            if (!_isShowingGuide)
            {
                Vector3[] path = FindWayToTarget();
                AppCore.UI.Show(UIs.WndGuidefinger0x89c1);
                AppCore.Facade.SendNotification("interaction_0x89c1cmds_show_guide_finger", path);
                _isShowingGuide = true;
            }
        }

        void HideGuide()
        {
            AppCore.Facade.SendNotification("interaction_0x89c1cmds_hide_guide_finger");
            _isShowingGuide = false;
        }

        /// <summary>
        /// Runs the depth-first search from the walking girl's current cell to the waiting girl's
        /// cell. If no route exists, the stack is back to the start cell alone and a one-point path
        /// is returned.
        /// </summary>
        Vector3[] FindWayToTarget()
        {
            _pathStack.Clear();
            _triedStack.Clear();
            _pathStack.Push(_moveGirl.cell);
            _triedStack.Push(_moveGirl.cell);
            FindTheWay(_moveGirl.cell, _waitGirl.cell);
            Vector3[] path = new Vector3[_pathStack.Count];
            // Popping fills the array from the back, so path[0] is the start cell and the last
            // element is the target.
            for (int i = path.Length - 1; i >= 0; i--)
            {
                // Every point is shifted by (0.2, -0.3, 0) from the cell position.
                path[i] = _pathStack.Pop().Cell.position + new Vector3(0.2f, -0.3f, 0);
            }

            return path;
        }

        /// <summary>
        /// Greedy recursive depth-first search. A cell may be stepped on if it exists, has type 5
        /// or less and is not in _triedStack, so no cell is visited twice. A dead end pops the
        /// route and retries from the previous cell, and the search stops on reaching e or when it
        /// backs up to the start. The carpet already laid is not taken into account.
        /// </summary>
        void FindTheWay(CellItem s, CellItem e)
        {
            CellItem nextCell = null;
            // Direction order depends on where e lies, with x compared first. For s = (1,1) and e
            // = (3,1), it tries (2,1), then (1,2), (1,0) and (0,1). If (2,1) is an obstacle, the
            // route goes through (1,2).
            if (s.x < e.x)
            {
                if (s.x + 1 < _allCellList.Count && _allCellList[s.x + 1][s.y].Type <= 5 &&
                    !_triedStack.Contains(_allCellList[s.x + 1][s.y]))
                {
                    nextCell = _allCellList[s.x + 1][s.y];
                }
                else if (s.y + 1 < _allCellList[s.x].Count &&
                         _allCellList[s.x][s.y + 1].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x][s.y + 1]))
                {
                    nextCell = _allCellList[s.x][s.y + 1];
                }
                else if (s.y > 0 && _allCellList[s.x][s.y - 1].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x][s.y - 1]))
                {
                    nextCell = _allCellList[s.x][s.y - 1];
                }
                else if (s.x > 0 && _allCellList[s.x - 1][s.y].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x - 1][s.y]))
                {
                    nextCell = _allCellList[s.x - 1][s.y];
                }
            }
            else if (s.x > e.x)
            {
                if (s.x > 0 && _allCellList[s.x - 1][s.y].Type <= 5 &&
                    !_triedStack.Contains(_allCellList[s.x - 1][s.y]))
                {
                    nextCell = _allCellList[s.x - 1][s.y];
                }
                else if (s.y + 1 < _allCellList[s.x].Count &&
                         _allCellList[s.x][s.y + 1].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x][s.y + 1]))
                {
                    nextCell = _allCellList[s.x][s.y + 1];
                }
                else if (s.y > 0 && _allCellList[s.x][s.y - 1].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x][s.y - 1]))
                {
                    nextCell = _allCellList[s.x][s.y - 1];
                }
                else if (s.x + 1 < _allCellList.Count && _allCellList[s.x + 1][s.y].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x + 1][s.y]))
                {
                    nextCell = _allCellList[s.x + 1][s.y];
                }
            }
            else if (s.y > e.y)
            {
                if (s.y > 0 && _allCellList[s.x][s.y - 1].Type <= 5 &&
                    !_triedStack.Contains(_allCellList[s.x][s.y - 1]))
                {
                    nextCell = _allCellList[s.x][s.y - 1];
                }
                else if (s.x + 1 < _allCellList.Count && _allCellList[s.x + 1][s.y].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x + 1][s.y]))
                {
                    nextCell = _allCellList[s.x + 1][s.y];
                }
                else if (s.x > 0 && _allCellList[s.x - 1][s.y].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x - 1][s.y]))
                {
                    nextCell = _allCellList[s.x - 1][s.y];
                }
                else if (s.y + 1 < _allCellList[s.x].Count &&
                         _allCellList[s.x][s.y + 1].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x][s.y + 1]))
                {
                    nextCell = _allCellList[s.x][s.y + 1];
                }
            }
            else if (s.y < e.y)
            {
                if (s.y + 1 < _allCellList[s.x].Count && _allCellList[s.x][s.y + 1].Type <= 5 &&
                    !_triedStack.Contains(_allCellList[s.x][s.y + 1]))
                {
                    nextCell = _allCellList[s.x][s.y + 1];
                }
                else if (s.x + 1 < _allCellList.Count && _allCellList[s.x + 1][s.y].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x + 1][s.y]))
                {
                    nextCell = _allCellList[s.x + 1][s.y];
                }
                else if (s.x > 0 && _allCellList[s.x - 1][s.y].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x - 1][s.y]))
                {
                    nextCell = _allCellList[s.x - 1][s.y];
                }
                else if (s.y > 0 && _allCellList[s.x][s.y - 1].Type <= 5 &&
                         !_triedStack.Contains(_allCellList[s.x][s.y - 1]))
                {
                    nextCell = _allCellList[s.x][s.y - 1];
                }
            }

            // Popping back to the previous cell keeps the dead-end cell in _triedStack, so the
            // retry picks a different neighbour.
            if (nextCell == null)
            {
                if (_pathStack.Count <= 1)
                {
                    return;
                }

                _pathStack.Pop();
                FindTheWay(_pathStack.Peek(), e);
            }
            else
            {
                _pathStack.Push(nextCell);
                _triedStack.Push(nextCell);
                // e has type 1, so it passes the type test and ends up as the last route entry.
                if (nextCell == e)
                {
                    return;
                }

                FindTheWay(nextCell, e);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveRemoteControlButtonListen();
        }

        private bool _isTv;
        private bool _isEnable;

        /// <summary>
        /// Registers the remote-button handler only on TV; Initialize sets _isTv.
        /// </summary>
        private void AddRemoteControlButtonListen()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Add("HandlePressOrHold", new Action<object>(this.OnPressTVButton));
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePressOrHold", new Action<object>(this.OnPressTVButton));
            }
        }

        private bool _isMeeting;

        /// <summary>
        /// Moves the path end by one cell per arrow press. Right is x + 1, Left is x - 1, Up is y -
        /// 1 and Down is y + 1. Presses are ignored unless the default remote manifest is active
        /// and input is enabled.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            if (!_isEnable)
            {
                return;
            }

            StopGuide();
            // The step starts from the path end, not from the girl. Pressing the way back selects
            // the previous path cell, which CheckHitCell treats as a cut to that cell.
            CellItem cell = _passItemList[_passItemList.Count - 1];
            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.Right)
            {
                if (cell.x + 1 < _allCellList.Count)
                {
                    cell = _allCellList[cell.x + 1][cell.y];
                    // Only obstacles are filtered here. A press onto the waiting girl's cell can
                    // only happen when the path end already borders her, and CheckHitCell's first
                    // check then ignores it.
                    if (cell.Type < 6)
                    {
                        CheckHitCell(cell);
                    }
                }
            }
            else if (button == RemoteControlButton.Left)
            {
                if (cell.x - 1 >= 0)
                {
                    cell = _allCellList[cell.x - 1][cell.y];
                    if (cell.Type < 6)
                    {
                        CheckHitCell(cell);
                    }
                }
            }
            else if (button == RemoteControlButton.Up)
            {
                if (cell.y - 1 >= 0)
                {
                    cell = _allCellList[cell.x][cell.y - 1];
                    if (cell.Type < 6)
                    {
                        CheckHitCell(cell);
                    }
                }
            }
            else if (button == RemoteControlButton.Down)
            {
                if (cell.y + 1 < _allCellList[0].Count)
                {
                    cell = _allCellList[cell.x][cell.y + 1];
                    if (cell.Type < 6)
                    {
                        CheckHitCell(cell);
                    }
                }
            }

            if (!_moveGirl.isWalking)
            {
                _audioHintManager.StartHint(null);
            }
        }

        /// <summary>
        /// Hides the guide finger and stops the hint together, as OnDown does for touch.
        /// </summary>
        void StopGuide()
        {
            HideGuide();
            _audioHintManager.StopHint(false);
        }
    }
}
