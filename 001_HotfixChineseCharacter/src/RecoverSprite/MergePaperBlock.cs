/*
 * Runs the paper-pasting step of sprite recovery on a rotary table of 4 rings by 8 sectors. The
 * start notification calls Init, and tween or async callbacks then chain the camera move, the
 * table load, slot collection, level-based random placement of four paper pieces, and StartGame.
 * Slots sit in _paperSpriteParents and _parentMats at index ring * 8 + sector, and each
 * PaperSpriteCtrl keeps its own RingNum and SectorNum, which the drag handlers, CheckProgressOver
 * and Guidance all read. FinishAnimation and the MovePaperSpritesCor coroutine merge the pieces
 * into the sprite, and FinishGame then reports completion.
 */
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using PureMVC.Interfaces;
using System.Collections.Generic;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Cysharp.Threading.Tasks;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using System;
using Babybus.Evo.InformationSave;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    /// <summary>
    /// 粘贴精灵中介
    /// </summary>
    public class MergePaperBlock : BlockMediator
    {
        /// <summary>
        /// Key this mediator is registered under; the constructor passes it to BlockMediator.
        /// </summary>
        public const string NAME = "MergePaperBlock";

        //--------------变量定义--------------
        private RecoverSpriteSceneView _view;

        private Camera _mainCamera;

        private Transform _thisTf;
        private GameObject _thisObj;
        private Transform _centerButton;  // 中心按钮
        /// <summary>
        /// 32 slots indexed ring * 8 + sector; OnDragUp reorders a ring's entries after the ring is
        /// turned.
        /// </summary>
        private Transform[] _paperSpriteParents;    // 谜底父物体
        private Transform[] _btnHoles;   // 按钮镂空面板
        private Transform[] _posCircles; // 放置点位示意
        private Vector3 _dragPos;    // 拖拽时鼠标或手指位置
        private Vector3 _oriDownPos; // 按下时鼠标或手指的原始位置
        /// <summary>
        /// Indexed by slot, not by object, and not rewritten after a ring turn; RotateRing adds the
        /// drag angle to these stored values.
        /// </summary>
        private Vector3[] _parentLocalEulers;   // 每一个父物体的localEulerAngle
        private int _level;     // 难度等级
        private int _repeatRingNum; // 重复环数量
        private int _repeatNum;     // 重复次数
        private int _glueType;      // 胶水类型
        /// <summary>
        /// Sector under the press, 0 to 7, set in OnDragDown and read by OnDrag and MoveRing.
        /// </summary>
        private int _sectorNum;     // 按照扇区编号
        /// <summary>
        /// Ring index picked in OnDragDown from _disArray; RotateRing and OnDragUp act on this
        /// ring.
        /// </summary>
        private int _rotateRingNum; // 旋转了的环编号
        private int[] _rows;    // 重复的环编号列表
        private int[] _cols;    // 重复的列编号列表
        private float _limitDragAngle;  // 限制拖拽的角度
        private float _limitDragDis;    // 限制拖拽的距离
        private bool _isProgressFinish; // 进度条是否完成
        private bool _isHitWheel;   // 是否点中转盘
        private bool _isCheck; // 是否检测方向
        private bool _isRing;  // 是否按环
        private Tween _buttonTween;
        /// <summary>
        /// World point used as the wheel's center: OnDragDown and OnDrag measure every hit distance
        /// and drag angle from it, so moving the table without changing this point changes which
        /// ring and sector a touch selects.
        /// </summary>
        private Vector3 _centerHitPoint = new Vector3(0, 0.6f, 6.1f);   // 中心碰撞点
        private Material[] _parentMats; // 每一个父物体的材质
        private RotaryTableWidget _rotaryTableWidget;
        /// <summary>
        /// Four controllers, one per piece; their RingNum and SectorNum decide completion and which
        /// hint Guidance shows.
        /// </summary>
        private PaperSpriteCtrl[] _paperSpriteCtrls;
        private Animator _spriteAni;
        private Transform _didaTf;
        /// <summary>
        /// Texture offset Y of the touched sector on each of the 4 rings, captured in OnDragDown;
        /// MoveRing adds or subtracts whole steps to these, so one drag's offsets stay relative to
        /// where it started.
        /// </summary>
        private float[] _matOffsetYValues = new float[4];   // 材质offsetY的值
        /// <summary>
        /// Outer radius of each ring, measured from _centerHitPoint in the horizontal plane:
        /// OnDragDown takes the first entry larger than the touch distance, so a distance of 2.0
        /// selects ring 1 because 1.35 is not larger but 2.09 is. Neighbouring entries are 0.74
        /// apart, the same step MoveRing divides by.
        /// </summary>
        private float[] _disArray = new float[] { 1.35f, 2.09f, 2.83f, 3.57f };
        private RecoverSpriteProxy _recoverSpriteProxy;
        private RuntimeAnimatorController _spriteController; // 精灵动画控制器
        private AudioClip _spriteHappyAudioClip; // 精灵开心音效
        private AudioClip _spriteNameVoiceAudioClip; // 精灵名字音效
        private GameObject _rotaryTableEffectObj;   // 转盘选中效果
        private IAudioPlaybackInfo _dragSoundInfo;    // 拖拽音效信息
        private DragEvent3D _drag3D;    // 拖拽3D对象
        private Ray _ray;   // 鼠标射线
        /// <summary>
        /// Reused buffer for RaycastNonAlloc in OnDragDown; hits beyond the first 20 are dropped.
        /// </summary>
        private RaycastHit[] _hits = new RaycastHit[20];    // 射线命中信息数组
        private bool _isClickButton;    // 是否点击按钮
        private GameObject _centerObj;  // 中心物体
        private Tween _guidanceTween;  // 引导动画
        private Tween _loopGuideVoiceTween; // 循环引导语音

        /// <summary>
        /// 构造函数
        /// </summary>
        public MergePaperBlock() : base(NAME)
        {

        }

        //–1.需要注册的代理有哪些---------begin------
        public override List<IProxy> RegisterProxies()
        {
            // No proxies of its own; RecoverSpriteProxy is fetched from the facade in Init.
            return null;
        }
        //–1.end--------------------------------------

        //–2.需要注册的命令有哪些---------begin------
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }
        //–2.end--------------------------------------

        //–3.需要监听的通知有哪些---------begin------
        public override List<string> ListenNotices()
        {
            // This single notification is the entry point; the rest of the block is started by
            // Init's callback chain or by the input handlers.
            return new List<string> {
                "recoverspritecmds_start_merge_paper"
            };
        }


        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "recoverspritecmds_start_merge_paper":
                    // Init is async void, so this returns before the asset loads and camera move
                    // finish; a second notice runs the whole setup again.
                    Init();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Cast with as, so _view is null if the view component is another type; LoadWidgetInfo
            // and MovePaperSprites parent objects under _view.transform.
            _view = ViewComponent as RecoverSpriteSceneView;
        }

        protected override void OnRemoved()
        {

        }
        //–3.end--------------------------------------



        /// <summary>
        /// 初始化
        /// </summary>
        private async void Init()
        {
            XPI.Log.Info("当前环节： 粘贴精灵");
            // The proxy supplies the animator, audio clips, glue type, lesson number and texture;
            // the three awaits below run one after another before the camera moves.
            _recoverSpriteProxy = AppCore.Facade.GetProxy<RecoverSpriteProxy>("RecoverSpriteProxy");

            _spriteController = await _recoverSpriteProxy.GetSpriteDefaultAnimator();
            _spriteHappyAudioClip = await _recoverSpriteProxy.GetSpriteHappySoundAudioClip();
            _spriteNameVoiceAudioClip = await _recoverSpriteProxy.GetSpriteNameVoiceAudioClip();
            _glueType = _recoverSpriteProxy.GlueType;

            // Camera found by its hierarchy path; if nothing is at that path, Find returns null
            // and GetComponent throws.
            _mainCamera = GameObject.Find("场景加载/相机/Main Camera").GetComponent<Camera>();
            CameraInfo.Information information = _mainCamera.GetCameraInformation("转盘");
            Transform mainCamTf = _mainCamera.transform;
            // DOKill first so earlier camera tweens do not fight the new move; both tweens last
            // 0.2 s and LoadWidgetInfo runs when the rotation completes, so the table appears only
            // after the camera reaches the 转盘 pose.
            mainCamTf.DOKill();
            mainCamTf.DOMove(information.position, 0.2f).SetLink(_mainCamera.gameObject);
            mainCamTf.DORotate(information.eulerAngles, 0.2f).SetLink(_mainCamera.gameObject).OnComplete(LoadWidgetInfo);
        }

        /// <summary>
        /// 加载组件信息
        /// </summary>
        private void LoadWidgetInfo()
        {
            // Synchronous loads: the table goes under the view, and the default sprite under the
            // table so it moves with it until FinishAnimation places it.
            _thisObj = LoadPrefab("recoversprite.seg/prefab/rotarytable.prefab", _view.transform);
            _thisTf = _thisObj.transform;
            _didaTf = LoadPrefab("recoversprite.seg/prefab/defaultsprite.prefab", _thisTf).transform;
            // FinishAnimation fires the Push trigger on this animator.
            _spriteAni = _didaTf.GetChild(0).GetComponent<Animator>();

            _rotaryTableWidget = AddWidget<RotaryTableWidget>(_thisTf);
            _thisTf.name = "转盘";

            _centerButton = _rotaryTableWidget.CenterButton.transform;
            // Hidden until the pieces line up in one sector; OnDragUp then shows it.
            _centerButton.gameObject.SetActive(false);

            Transform btnHolesParentTf = _rotaryTableWidget.HoleSwitchParent.transform;
            int holesLength = btnHolesParentTf.childCount;
            _btnHoles = new Transform[holesLength];
            for (int i = 0; i < holesLength; i++)
            {
                _btnHoles[i] = btnHolesParentTf.GetChild(i);
            }
            // Puts every hole panel at X 0 and scale 1, the closed state; CtrlHole(true) later
            // opens them for the center button.
            CtrlHole(false);

            // This scale tween runs beside the sequence rather than inside it. The sequence lifts
            // the table, drops it and pulses its scale, 1.1 s in total, and only then calls
            // LoadPaperSpriteParentInfo, so slots are read after the table has settled.
            _thisTf.DOScale(1, 0.5f).SetLink(_thisObj);
            Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01010.ogg");
            DOTween.Sequence().Append(_thisTf.DOLocalMoveY(2, 0.5f).SetLink(_thisObj))
                .Append(_thisTf.DOLocalMoveY(0, 0.2f).SetEase(Ease.Linear).SetLink(_thisObj))
                .Append(_thisTf.DOScale(1.1f, 0.2f).SetEase(Ease.Linear).SetLink(_thisObj))
                .Append(_thisTf.DOScale(1, 0.2f).SetEase(Ease.Linear).SetLink(_thisObj)).SetLink(_thisObj)
                .OnComplete(LoadPaperSpriteParentInfo);

            // Collected right after the sequence starts, so the circles exist before its
            // completion callback; Guidance uses indices 0 to 3, so the parent needs at least four
            // children.
            Transform posParentTf = _rotaryTableWidget.PosCircleParent.transform;
            int count = posParentTf.childCount;
            _posCircles = new Transform[count];
            for (int i = 0; i < _posCircles.Length; i++)
            {
                _posCircles[i] = posParentTf.GetChild(i);
            }
        }

        /// <summary>
        /// 加载谜底父物体信息
        /// </summary>
        private void LoadPaperSpriteParentInfo()
        {
            // 获取对象信息
            int length = 32;    // 总长度为32个
            // Children 0 to 3 of the table are the rings and each holds 8 sector slots; num = ring
            // * 8 + sector, so ring 2, sector 5 lands at index 21. Every other method finds slots
            // by this rule.
            _paperSpriteParents = new Transform[length];
            _parentMats = new Material[length];
            _parentLocalEulers = new Vector3[length];
            int num = 0;
            for (int i = 0; i < 4; i++)
            {
                Transform parentTf = _thisTf.GetChild(i);
                for (int j = 0; j < 8; j++)
                {
                    Transform tf = parentTf.GetChild(j);
                    _paperSpriteParents[num] = tf;
                    _parentLocalEulers[num] = tf.localEulerAngles;
                    // Renderer.material gives each slot its own material instance, so offset
                    // changes here and in MoveRing touch one slot only.
                    _parentMats[num] = tf.GetComponent<MeshRenderer>().material;
                    if (i == 0 || i == 2)
                    {
                        Vector2 offset = Vector2.zero;
                        offset.y = 0.5f; // 初始状态下，偶数等级（下标为0或2的等级），全不匹配
                        _parentMats[num].SetTextureOffset("_MainTex", offset);
                    }
                    num++;
                }
            }

            // 根据关卡号，加载纸片信息
            LoadInfo();
        }

        /// <summary>
        /// 加载信息
        /// </summary>
        private void LoadInfo()
        {
            // 元素为关卡数阈值，索引用于该关卡的阈值
            int[] level    = new int[] { 66,  90,  130, 138, 150, 190, 210, 230, 266, 278, 320, 365 };
            // ringRep and numRep are read at the index of the matched threshold: ringRep picks the
            // placement rule below and numRep how many pieces share the repeated ring.
            int[] ringRep  = new int[] {  0,   1,    1,   1,   2,   1,   1,   1,   1,   2,   1,   1  };
            int[] numRep   = new int[] {  0,   2,    3,   4,   2,   2,   3,   2,   3,   2,   2,   3  };

            // 获取关卡难度
            int currLevel = _recoverSpriteProxy.CurrentLessonID;
            // A lesson of -1 is logged as an error and treated as 0, which matches the first
            // threshold.
            if (currLevel == -1)
            {
                currLevel = 0;
                XPI.Log.Error("关卡数不能为-1，请使用作弊菜单修改关卡");
            }
            // Takes the first threshold not below the lesson. Example: lesson 100 passes 66 and 90
            // and matches 130 at index 2, giving one repeated ring holding 3 pieces. A lesson
            // above 365 matches nothing, so _level keeps its current value, which is 0 on a first
            // run and leads to the <= 66 branch.
            for (int i = 0; i < level.Length; i++)
            {
                if (level[i] - currLevel >= 0)
                {
                    _level = level[i];
                    _repeatRingNum = ringRep[i];
                    _repeatNum = numRep[i];
                    break;
                }
            }

            List<int> ringNumList = new List<int>();
            List<int> sectorNumList = new List<int>();

            List<int> ringRandomList = new List<int>();
            List<int> sectorRandomList = new List<int>();

            // Up to 66, one piece goes on each ring with its own random sector; the four draws are
            // independent, so two rings can share a sector.
            if (_level <= 66) // <= 66
            {
                List<int> sectors = new List<int> { 0, 1, 2, 3 };

                ringRandomList = sectors;

                for (int j = 0; j < ringRandomList.Count; j++)
                {
                    sectorRandomList.AddRange(RandomNoRepeat(8, 1));

                    ringNumList.Add(ringRandomList[j]);
                    sectorNumList.Add(sectorRandomList[j]);
                }
            }
            else
            {
                // _repeatRingNum is 0 only at the 66 threshold, which the branch above handles, so
                // only 1 and 2 reach this switch.
                switch (_repeatRingNum)
                {
                    case 1: // 设置一个环重复多次，位置随机，其余不重复
                        // One random ring receives _repeatNum distinct sectors; ringRandomList has
                        // one entry, so the loop runs once.
                        ringRandomList = RandomNoRepeat(4, 1);
                        for (int ring = 0; ring < ringRandomList.Count; ring++)
                        {
                            sectorRandomList.AddRange(RandomNoRepeat(8, _repeatNum));
                        }
                        for (int i = 0; i < sectorRandomList.Count; i++)
                        {
                            ringNumList.Add(ringRandomList[0]);
                            sectorNumList.Add(sectorRandomList[i]);
                        }

                        sectorRandomList.Clear();   // 清空列表，缓存区域扇形列表

                        // RandomNoRepeat counts the excluded ring toward its length and then
                        // removes it, so this gives 4 - _repeatNum other rings: one for _repeatNum
                        // 3, two for 2, none for 4, which leaves all four pieces on the repeated
                        // ring. Each case ends with four pieces.
                        List<int> temp = RandomNoRepeat(4, 4 - _repeatNum + 1, ringRandomList[0]);  // 设置不重复的环（剩余仍需填充结果的环数量 = 4 - （重复次数 -1））

                        for (int i = 0; i < temp.Count; i++)
                        {
                            ringNumList.Add(temp[i]);
                            sectorRandomList.AddRange(RandomNoRepeat(8, 1));
                            // sectorRandomList was cleared, so index i here is the sector just
                            // drawn for temp[i].
                            sectorNumList.Add(sectorRandomList[i]);
                        }

                        // _rows ends as the repeated ring followed by the other rings, while _cols
                        // holds only the other rings' sectors.
                        ringRandomList.AddRange(temp);  // 将环编号随机数列表更新
                        break;
                    case 2: // 设置两个环重复二次，位置随机
                        // Two distinct rings each get two distinct sectors, four pieces in total.
                        ringRandomList = RandomNoRepeat(4, 2);
                        for (int ring = 0; ring < ringRandomList.Count; ring++)
                        {
                            sectorRandomList.AddRange(RandomNoRepeat(8, 2));
                            // This inner loop goes over only the two sectors just drawn for this
                            // ring.
                            for (int i = ring * 2; i < sectorRandomList.Count; i++)
                            {
                                ringNumList.Add(ringRandomList[ring]);
                                sectorNumList.Add(sectorRandomList[i]);
                            }
                        }
                        break;
                }
            }

            _rows = ringRandomList.ToArray();
            _cols = sectorRandomList.ToArray();
            // Both lists now hold four entries, one per piece, in matching order.
            LoadPaperSprite(ringNumList, sectorNumList);
        }

        private async void LoadPaperSprite(List<int> ringNumList, List<int> sectorNumList)
        {
            // One controller per piece; ringNumList and sectorNumList must hold at least four
            // entries.
            int length = 4;
            _paperSpriteCtrls = new PaperSpriteCtrl[length];

            // The texture is generated once and cached on the proxy, so a later run of this step
            // reuses it.
            if (_recoverSpriteProxy.SpriteTexture == null)
            {
                _recoverSpriteProxy.SpriteTexture = _recoverSpriteProxy.GetSpriteTexture(_thisTf); // 生成新的精灵纹理
            }
            Texture2D spriteTexture = _recoverSpriteProxy.SpriteTexture;

            Vector3 localScale = Vector3.one * 1.5f;
            Vector3 localEuler = new Vector3(0, 155, 0);
            Vector3 localPosition = new Vector3(-0.44f, 0.55f, 1.02f);
            Vector3 forwardPoint = new Vector3(-0.28f, 0, 0.68f);

            int rowValue = UnityEngine.Random.Range(0, 7);   // 若设置了两个环重复，但没有设置全环重复时，板块编号不能为一样的，否则不可拼接。 取值范围[0,7)
            for (int i = 0; i < length; i++)
            {
                int ring = ringNumList[i];
                int col = rowValue;
                // rowValue is used only where a sector entry is -1.
                if (sectorNumList[i] != -1)
                {
                    col = sectorNumList[i];
                }
                // Slot index by the ring * 8 + sector rule; ring 3, sector 6 gives slot 30.
                int index = ring * 8 + col;
                // Prefabs load one at a time; if any load fails the method returns, leaving later
                // controllers unset and StartGame uncalled.
                GameObject prefab = await LoadPrefabAsync("recoversprite.seg/prefab/turntable_papersprite.prefab", _paperSpriteParents[index].transform);
                if (prefab == null)
                    return;

                Transform paperSpriteTf = prefab.transform;
                // Offsets each piece by one step along forwardPoint per ring so it sits at its
                // ring's radius.
                paperSpriteTf.localPosition = localPosition + ring * forwardPoint;
                paperSpriteTf.localEulerAngles = localEuler;
                // Starts at zero scale and grows to 1.5 over 0.15 s.
                paperSpriteTf.localScale = Vector3.zero;

                paperSpriteTf.DOScale(localScale, 0.15f).SetLink(_thisObj);

                PaperSpriteCtrl paperSpriteCtrl = new PaperSpriteCtrl();
                paperSpriteCtrl.Init(paperSpriteTf, spriteTexture);
                paperSpriteCtrl.ShowGlueEffect(_glueType);
                // RingNum and SectorNum start at the slot the piece was placed in; the drag
                // handlers update them and CheckProgressOver compares them.
                paperSpriteCtrl.RingNum = ring;
                paperSpriteCtrl.SectorNum = col;
                _paperSpriteCtrls[i] = paperSpriteCtrl;
            }

            StartGame();
        }

        /// <summary>
        /// 游戏开始
        /// </summary>
        private void StartGame()
        {
            // Passes control straight to FinishAnimation, which reads _paperSpriteCtrls and
            // _centerButton, so the setup above must be done first.
            FinishAnimation();
        }

        /// <summary>
        /// 拖拽按下
        /// </summary>
        /// <param name="dragEvent3D"></param>
        private void OnDragDown(DragEvent3D dragEvent3D)
        {
            // Hides hint arrows, circles and the looping voice as soon as the player presses.
            StopGuidance();

            _ray = _mainCamera.ScreenPointToRay(dragEvent3D.PointerEventData.position);
            // Takes the first hit whose collider name contains 转盘 and ignores the rest.
            int hitCount = Physics.RaycastNonAlloc(_ray, _hits, 20.0F);
            for (int i = 0; i < hitCount; i++)
            {
                RaycastHit hit = _hits[i];
                if (hit.collider.name.Contains("转盘"))
                {
                    // A press counts only within 4.5 of the center. Within 0.6 the angle limit is
                    // 45 degrees rather than 3.7, so near the hub a drag is far more likely to be
                    // read as a column slide than a ring turn.
                    if (Vector3.Distance(_hits[i].point, _centerHitPoint) < 4.5f)
                    {
                        _isHitWheel = true;
                    }
                    if (Vector3.Distance(_hits[i].point, _centerHitPoint) < 0.6f)
                    {
                        _limitDragAngle = 45;
                    }
                    else
                    {
                        _limitDragAngle = 3.7f;
                    }
                    _oriDownPos = _hits[i].point;
                    break;
                }
            }

            // Without a wheel hit, OnDrag ignores the whole drag.
            if (!_isHitWheel)
                return;

            float xPos = _oriDownPos.x;
            float zPos = _oriDownPos.z;

            // 求角度，以确定扇区编号
            Vector3 referenceDir = (new Vector3(1, 0.6f, 6.1f) - _centerHitPoint).normalized;
            Vector3 downDir = (_oriDownPos - _centerHitPoint).normalized;
            float deg = Mathf.Acos(Vector3.Dot(referenceDir, downDir)) * Mathf.Rad2Deg;
            if (Vector3.Cross(referenceDir, downDir).y < 0)
            {
                deg = 360 - deg;
            }
            // Sector numbers sit one step back from the 45-degree bands: 10 degrees gives (0 + 7)
            // % 8 = 7, 50 degrees gives (1 + 7) % 8 = 0 and 100 degrees gives 1.
            _sectorNum = ((int)(deg / 45) + 7) % 8;

            // Distance is taken in the horizontal plane by using the center's Y. Beyond 3.57 no
            // entry matches and _rotateRingNum keeps its previous value.
            float dis = Vector3.Distance(new Vector3(xPos, _centerHitPoint.y, zPos), _centerHitPoint);
            for (int i = 0; i < _disArray.Length; i++)
            {
                if (_disArray[i] - dis > 0)
                {
                    _rotateRingNum = i;
                    break;
                }
            }

            // DOKill(true) completes running snap and offset tweens so the offsets read below are
            // final values.
            for (int i = 0; i < _parentMats.Length; i++)
            {
                _paperSpriteParents[i].DOKill(true);
                _parentMats[i].DOKill(true);
            }

            // 获取材质
            for (int i = 0; i < 4; i++)
            {
                // Snapshots the touched sector's offset on each ring by the ring * 8 + sector
                // rule.
                _matOffsetYValues[i] = _parentMats[i * 8 + _sectorNum].GetTextureOffset("_MainTex").y;
            }

            // A drag must move more than 0.2 along the sector direction before OnDrag reads it as
            // a column slide.
            _limitDragDis = 0.2f;
        }

        private void OnDragUp(DragEvent3D dragEvent3D)
        {
            // Clears the highlight left by OnDrag or Guidance and resets the drag flags, so the
            // next press picks its mode again.
            if (_rotaryTableEffectObj != null)
            {
                EffectManager.HideHolders(_rotaryTableEffectObj.name, _rotaryTableEffectObj);
            }

            _isCheck = false;
            _isHitWheel = false;
            if (_isRing)
            {
                // 处理按环拖动结束的纸片对象的结束位置
                int RingLength = 8;
                Transform[] tempTfs = new Transform[RingLength];  // 每一环父物体的副本
                Material[] tempMats = new Material[RingLength];
                int value = _rotateRingNum * 8;   // 第一个对象的索引
                float eulerAnglesY = _paperSpriteParents[value].transform.localEulerAngles.y;
                // offset comes from how far the ring's first slot turned: a Y of 90 degrees gives
                // 8 - 2 = 6. A Y near 0 or 360 gives 8 or 0, which leaves the order unchanged.
                int offset = RingLength - Mathf.RoundToInt(eulerAnglesY / 45);

                Vector3 target = Vector3.zero;
                for (int i = 0; i < RingLength; i++)
                {
                    Transform tf = _paperSpriteParents[value + i];
                    // Each slot snaps to the nearest multiple of 45 degrees over 0.3 s; the
                    // target's X and Z are 0.
                    target.y = Mathf.RoundToInt(tf.localEulerAngles.y / 45) * 45;
                    tf.DOLocalRotate(target, 0.3f).SetLink(_thisObj);

                    // Slot i takes the object that was at slot (offset + i) % 8, so with offset 6
                    // slot 2 takes the old slot 0; copying into tempTfs and tempMats first keeps
                    // an entry from being overwritten before it is read.
                    int tempIndex = value + (offset + i) % RingLength;   // 每个对象应该转到的位置 ，避免副本同步
                    
                    tempTfs[i] = _paperSpriteParents[tempIndex];
                    tempMats[i] = _parentMats[tempIndex];
                }

                // 根据副本，重新生成主体对象
                for (int i = 0; i < RingLength; i++)
                {
                    // The arrays are rewritten in the new order, and every later ring * 8 + sector
                    // lookup uses it.
                    int tempIndex = value + i;
                    _paperSpriteParents[tempIndex] = tempTfs[i];
                    _parentMats[tempIndex] = tempMats[i];
                }

                // 修改环上的纸片对象的环编号
                for (int i = 0; i < _paperSpriteCtrls.Length; i++)
                {
                    PaperSpriteCtrl paperSpriteCtrl = _paperSpriteCtrls[i];
                    if (paperSpriteCtrl.RingNum == _rotateRingNum)
                    {
                        // Shifts each piece on the turned ring the same way: with offset 6, sector
                        // 0 becomes (0 - 6 + 8) % 8 = 2, the slot its object moved to.
                        paperSpriteCtrl.SectorNum = (paperSpriteCtrl.SectorNum - offset + 8) % 8;
                    }
                }
            }
            else
            {

                for (int i = 0; i < _paperSpriteCtrls.Length; i++)
                {
                    PaperSpriteCtrl paperSpriteCtrl = _paperSpriteCtrls[i];
                    // Only pieces flagged as moving are settled: RingNum takes TempRingNum and the
                    // piece is reparented to the slot at its new ring and its current sector.
                    if (paperSpriteCtrl.IsMove)
                    {
                        paperSpriteCtrl.StopMove();
                        // 重设父物体与环编号
                        paperSpriteCtrl.IsMove = false;
                        paperSpriteCtrl.RingNum = paperSpriteCtrl.TempRingNum;
                        paperSpriteCtrl.GetTransform().SetParent(_paperSpriteParents[paperSpriteCtrl.RingNum * 8 + paperSpriteCtrl.SectorNum].transform);
                    }
                }
            }

            // _isProgressFinish makes the reveal run once; later drags that keep the pieces
            // aligned skip it.
            if (CheckProgressOver() && !_isProgressFinish)
            {
                _isProgressFinish = true;
                _centerButton.localScale = Vector3.zero;
                // The callback runs after the 0.2 s hole animation: the button grows and rises and
                // the table's BoxCollider is disabled, and only after the rise is dragging turned
                // off, the click handler attached and the bounce hint started.
                CtrlHole(true, () =>
                {
                    _centerButton.DOScale(1, 0.2f).SetLink(_thisObj);
                    _centerButton.gameObject.SetActive(true);
                    _thisTf.GetComponent<BoxCollider>().enabled = false;
                    Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01013.ogg");
                    _centerButton.DOLocalMoveY(0.085f, 0.2f).SetEase(Ease.InOutBack).OnComplete(() =>
                    {
                        _drag3D.enabled = false;
                        _centerButton.OnClick(OnButtonClick);
                        DoButtonTips();
                    }).SetLink(_thisObj);
                });
            }
            else
            {
                // Not solved yet, so another hint is scheduled 5 s later.
                BeginGuidance();
            }
        }

        private void OnButtonClick()
        {
            // Blocks repeat taps; nothing in this block clears the flag, so the button acts once.
            if (_isClickButton)
                return;
            _isClickButton = true;

            Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01012.ogg");
            StopButtonTips();
            // The button sinks over 0.2 s before FinishAnimation starts.
            _centerButton.transform.DOLocalMoveY(-0.21f, 0.2f).SetEase(Ease.Linear).OnComplete(FinishAnimation).SetLink(_thisObj);
        }

        /// <summary>
        /// 完成动画
        /// </summary>
        private void FinishAnimation()
        {
            _centerButton.gameObject.SetActive(false);

            int length = 4;
            int j = 0;
            Transform[] spriteTrans = new Transform[length];
            int sectorNum = _paperSpriteCtrls[0].SectorNum;
            // Gathers children whose name contains PaperSprite, scanning slots in index order, so
            // spriteTrans ends ordered by ring then sector; the array has room for four, the
            // number of pieces LoadPaperSprite places.
            for (int i = 0; i < _paperSpriteParents.Length; i++)
            {
                Transform parentTf = _paperSpriteParents[i];
                for (int index = 0; index < parentTf.childCount; index++)
                {
                    Transform tf = parentTf.GetChild(index);
                    if (tf.name.Contains("PaperSprite"))
                    {
                        spriteTrans[j] = tf;
                        j++;
                    }
                }
            }

            Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01096.ogg");
            _didaTf.SetParent(_thisTf);
            _didaTf.position = _centerButton.transform.position;
            _didaTf.localScale = Vector3.zero;
            _didaTf.gameObject.SetActive(true);
            _didaTf.DOLookAt(spriteTrans[3].transform.localPosition, 0.1f).SetLink(_thisObj);
            _didaTf.DOLocalMoveY(1, 0.3f).SetLink(_thisObj);
            _didaTf.DOScale(2, 0.3f).OnComplete(() =>
            {
                // The table is turned by the rotation that takes the last gathered piece's
                // -forward onto (1, 0, 0), the difference of the two vectors.
                Vector3 eulerAngles = Quaternion.FromToRotation(-spriteTrans[3].transform.forward, new Vector3(1, 0.1f, 6) - new Vector3(0, 0.1f, 6)).eulerAngles;
                _thisTf.DOBlendableRotateBy(eulerAngles, 0.5f).SetLink(_thisObj);
                _didaTf.DORotate(new Vector3(-11.4f, 101.6f, 0f), 0.5f).SetLink(_thisObj);
                // The camera moves to a fixed pose over 1 s; the push animation, effect and
                // MovePaperSprites start only when its rotation completes.
                _mainCamera.transform.DOMove(new Vector3(0, 6.38f, -3.56f), 1).SetLink(_thisObj);
                _mainCamera.transform.DOLocalRotate(new Vector3(28.38f, 0, 0), 1).OnComplete(() =>
                {
                    Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01097.ogg");
                    _spriteAni.SetTrigger("Push");
                    EffectManager.HideHolders("小嘀嗒推动效果", _didaTf.gameObject);
                    EffectManager.ShowHolders("小嘀嗒推动效果", _didaTf.gameObject);
                    MovePaperSprites(spriteTrans);
                }).SetLink(_thisObj);
            }).SetLink(_thisObj);

        }

        private async void MovePaperSprites(Transform[] trans)
        {
            ShowFlowerWidget showFlowerWidget = null;
            // The flower widget is loaded only when the proxy's IsDisplay is false; a failed load
            // leaves it null.
            if ( !_recoverSpriteProxy.IsDisplay)
            {
                GameObject prefab = await LoadPrefabAsync("recoversprite.seg/prefab/showflower.prefab", _view.transform);
                if (prefab != null)
                {
                    showFlowerWidget = AddWidget<ShowFlowerWidget>(prefab.transform);
                }
            }
            
            // If the sticker texture fails to load the method stops and the merge coroutine never
            // starts.
            Texture texture = await LoadTex();
            if (texture == null)
                return;

            // Hands the coroutine to the current scene's coroutine runner.
            ILRSTunnel.CurrentScene.Coroutine.Add(ILRSTunnel.CurrentScene, MovePaperSpritesCor(trans, texture, showFlowerWidget));
        }

        private System.Collections.IEnumerator MovePaperSpritesCor(Transform[] trans, Texture texture, ShowFlowerWidget showFlowerWidget)
        {
            // The sprite is recorded through StorageCommonDataProxy before any of the merge
            // animation plays.
            AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").AddSprite(_recoverSpriteProxy.SpriteId, false);
            // KillAll stops every running tween, including the guidance loops, button bounce and
            // voice loop, so only tweens created from here on run.
            DOTween.KillAll();
            Transform tf = trans[0];
            // Child 6 of the table is detached to the table's parent and kept in _centerObj, so
            // OnRemove destroys it separately.
            Transform parentTf = _thisTf.GetChild(6);
            parentTf.SetParent(_thisTf.parent);
            _centerObj = parentTf.gameObject;
            int length = 4;
            Tween[] tws = new Tween[length];
            for (int i = 0; i < length; i++)
            {
                Sequence sequence = DOTween.Sequence();
                // Each piece moves toward piece 3, stopping (3 - i) percent of the gap back toward
                // its own start: piece 0 ends 3 percent short after 0.6 s, and piece 3 has zero
                // duration. The 1 s delay plus the longest 0.6 s move make up the 1.6 s wait
                // below.
                sequence.Append(trans[i].DOMove(trans[3].position + (i - 3) * (trans[3].position - trans[i].position) * 0.01f, (3 - i) * 0.2f))
                        .SetDelay(1f).SetEase(Ease.Linear).SetLink(_thisObj);
                tws[i] = sequence;
            }

            yield return Coro.Wait(1.6f);

            Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01098.ogg");
            EffectManager.HideHolders("纸板黏合效果", tf.gameObject);
            EffectManager.ShowHolders("纸板黏合效果", tf.gameObject);
            // Piece 0 becomes the merged paper: its inner material takes the sticker texture, a
            // tint and render queue 3002, and pieces 1 to 3 are hidden below.
            Material mat = tf.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material;
            mat.SetTexture("_StickersTex", texture);
            mat.SetColor("_color", new Color(1f, 243f / 255f, 188f / 255f, 1));
            mat.renderQueue = 3002;

            // 蛋蛋1缩小消失
            _didaTf.DOScale(0, 0.2f).SetLink(_thisObj);
            CtrlHole(false);

            for (int i = 0; i < _paperSpriteCtrls.Length; i++)
            {
                _paperSpriteCtrls[i].HideGlueEffect(_glueType);
            }
            for (int i = 1; i < 4; i++)     // 关闭其他纸片
            {
                trans[i].gameObject.SetActive(false);
            }

            yield return Coro.Wait(1f);

            // 纸片图飞出，与精灵融合
            ChineseCharacterUtility.ChangeLayer(_thisTf, 0);

            // The table moves to layer 0 and the detached center object to layer 12 before the
            // paper flies into it.
            ChineseCharacterUtility.ChangeLayer(parentTf, 12);

            parentTf.position = new Vector3(0, 1.5f, 4.9f);
            parentTf.localEulerAngles = Vector3.zero;
            parentTf.localScale = Vector3.one * 2.5f;

            tf.GetChild(1).gameObject.SetActive(false);
            // Piece 0 is reparented under the center object and its rotations zeroed, so the spin
            // below turns spriteChild about its own local Y.
            tf.SetParent(parentTf);
            tf.localScale = Vector3.one;
            tf.localEulerAngles = Vector3.zero;
            tf.GetChild(0).localEulerAngles = Vector3.zero;
            Transform spriteChild = tf.GetChild(0).GetChild(0);
            spriteChild.localEulerAngles = Vector3.zero;

            Vector3 tagPos = new Vector3(0, 2.125f, 4.9f);

            // Found by name; the trail object must exist under piece 0 or the access throws.
            GameObject trailEffect = tf.transform.Find("纸片变精灵效果_拖尾").gameObject;
            CurveMover.Move(tf.gameObject, tagPos, Vector3.up, 0.5f, null, 0.5f);

            tf.DOScale(Vector3.one * 1.25f, 0.5f).SetLink(_thisObj);

            EffectManager.HideHolders(trailEffect.name, trailEffect);
            EffectManager.ShowHolders(trailEffect.name, trailEffect);

            yield return Coro.Wait(1.5f);
            EffectManager.HideHolders("纸片变精灵效果_炸开", _rotaryTableWidget.RowCenter);
            EffectManager.ShowHolders("纸片变精灵效果_炸开", _rotaryTableWidget.RowCenter);
            Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01099.ogg");

            // 此时隐藏返回按钮导致叠问题
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.FrmBack);

            // Two loops of a 0.3 s full turn, which the 0.6 s wait below covers.
            spriteChild.DOLocalRotate(new Vector3(0, 360, 0), 0.3f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(2).SetLink(_thisObj);

            yield return Coro.Wait(0.6f);
            EffectManager.HideHolders(trailEffect.name, trailEffect);
            tf.gameObject.SetActive(false);
            ChineseCharacterUtility.ChangeLayer(_didaTf, 12);

            // The finished sprite from the proxy takes the paper's place at the center object's
            // origin, faces the camera, is scaled to 1.2 times the proxy's size and uses the
            // animator controller loaded in Init.
            Transform mergeSpriteTf = _recoverSpriteProxy.SpriteTf;
            mergeSpriteTf.SetParent(parentTf);
            mergeSpriteTf.localPosition = Vector3.zero;
            mergeSpriteTf.DOLookAt(_mainCamera.transform.position, 0f).SetLink(_thisObj);
            mergeSpriteTf.localScale = _recoverSpriteProxy.GetSpriteSize() * 1.2f * Vector3.one;
            mergeSpriteTf.GetComponent<Animator>().runtimeAnimatorController = _spriteController;
            mergeSpriteTf.gameObject.SetActive(true);

            // Each clip plays only if Init obtained one; the name voice follows the happy sound by
            // 0.3 s.
            if (_spriteHappyAudioClip != null)
            {
                Audio.Sound.Play(_spriteHappyAudioClip.name, _spriteHappyAudioClip);
            }

            yield return Coro.Wait(0.3f);

            if (_spriteNameVoiceAudioClip != null)
            {
                Audio.Voice.Play(_spriteNameVoiceAudioClip.name, _spriteNameVoiceAudioClip);
            }

            // Hides all four pieces, including piece 0, which is already hidden.
            for (int i = 0; i < 4; i++)
            {
                trans[i].gameObject.SetActive(false);
            }

            StorageBabyInfoProxy storageBabyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            // With the sprite island on, the sprite is hidden after 2 s and a fly-out effect is
            // requested with the camera and its position, 4 s in total; otherwise it shrinks over
            // 0.5 s, 2.75 s in total, before FinishGame.
            if (storageBabyInfoProxy.SpriteIslandState)
            {
                AppCore.Facade.SendNotification("segmentcmds_show_sprite_island");
                yield return Coro.Wait(2f);
                mergeSpriteTf.gameObject.SetActive(false);
                Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01096_1.ogg");
                AppCore.Facade.SendNotification("segmentcmds_show_sprite_island_fly_out_effect", _mainCamera, mergeSpriteTf.position);
                yield return Coro.Wait(2f);
            }
            else
            {
                // X秒后开始：精灵缩小效果
                yield return Coro.Wait(2f);
                mergeSpriteTf.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetLink(mergeSpriteTf.gameObject);
                yield return Coro.Wait(0.75f);
            }
            
            //流程结束
            FinishGame();
        }

        private async void FinishGame()
        {
            // Fetched by name again; nothing happens here unless IsNeedOver is true.
            RecoverSpriteProxy recoverSpriteProxy = AppCore.Facade.GetProxy<RecoverSpriteProxy>("RecoverSpriteProxy");
            if (recoverSpriteProxy.IsNeedOver)
            {
                recoverSpriteProxy.SharjahFinish(false);
                // The checkpoint report is skipped in test mode; 5 is passed along with the sprite
                // ID.
                if (!recoverSpriteProxy.IsTest)
                {
                    GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                    gameProxy.SpriteGameCheckpointFinish(recoverSpriteProxy.SpriteId, 5, null);
                }
                // The consolidate window is awaited before the end-panel notification carries the
                // level words and the all-right flag.
                await AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.WndCharacterConsolidate);
                SendNotification("_segmentsettlementcmds_is_show_end_panel", _recoverSpriteProxy.LevelWords, _recoverSpriteProxy.IsAllRight);
            }
        }

        // 加载图片纹理
        private async UniTask<Texture> LoadTex()
        {
            // Returns null when the load handle is null; the asset follows the Life release policy
            // and the block's token.
            var tex = await AppCore.Res.LoadAsync<Texture>("recoversprite.seg/texture/s01.png", Token, ReleasePolicy.Life);
            return tex?.Result;
        }

        private void DoButtonTips()
        {
            // After 2 s the click sound plays and the button bounces twice between 0.085 and 0; -1
            // loops with Yoyo repeat it, alternately backward, until StopButtonTips or the global
            // KillAll.
            _buttonTween = DOTween.Sequence().AppendInterval(2).AppendCallback(() => { Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01013.ogg"); })
                .Append(_centerButton.transform.DOLocalMoveY(0, 0.2f).SetLink(_thisObj))
                .Append(_centerButton.transform.DOLocalMoveY(0.085f, 0.2f).SetLink(_thisObj))
                .Append(_centerButton.transform.DOLocalMoveY(0, 0.2f).SetLink(_thisObj))
                .Append(_centerButton.transform.DOLocalMoveY(0.085f, 0.2f).SetLink(_thisObj))
                .SetLoops(-1, LoopType.Yoyo).SetLink(_thisObj);
        }

        private void StopButtonTips()
        {
            _buttonTween?.Kill();
        }

        private void OnDrag(DragEvent3D dragEvent3D)
        {
            if (!_isHitWheel) return; // 转盘未被选中拖入。

            Ray ray = _mainCamera.ScreenPointToRay(dragEvent3D.PointerEventData.position);
            // If no hit is on the wheel, _dragPos keeps its last value and the drag holds its last
            // position.
            RaycastHit[] hits = Physics.RaycastAll(ray, 20.0F);
            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];
                if (hit.collider.name.Contains("转盘"))
                {
                    _dragPos = hit.point;
                    break;
                }
            }

            // Unsigned angle, 0 to 180, between the press and current directions from the center.
            float deg = Mathf.Acos(Vector3.Dot((_oriDownPos - _centerHitPoint).normalized, (_dragPos - _centerHitPoint).normalized)) * Mathf.Rad2Deg;

            // 求向量垂直
            Vector3 forward = Quaternion.AngleAxis(22.5f, Vector3.down) * Vector3.back;    // 45 / 2 = 22.5f

            Vector3 right;
            // right is the base direction, 22.5 degrees off Vector3.back, turned 45 degrees about
            // Y per sector number; for sector 0 both branches give the same vector.
            if (_sectorNum > 0)
            {
                right = Quaternion.AngleAxis(45 * _sectorNum, Vector3.up) * forward;
            }
            else
            {
                right = forward;
            }

            // isInOrOut is the sign of the drag along right, and tempDis its length along right,
            // ignoring the sideways part.
            bool isInOrOut = Vector3.Dot(_dragPos - _oriDownPos, right) > 0;

            float tempDis = Vector3.Project((_dragPos - _oriDownPos), right.normalized).magnitude;
            // The mode is chosen once per drag and the angle test goes first, so a drag past both
            // limits turns a ring. Example: pressing 2.0 from the center, a 4 degree turn exceeds
            // 3.7 and picks ring mode. The call that picks the mode moves nothing; movement starts
            // on the next drag event.
            if (!_isCheck)
            {
                if (deg > _limitDragAngle)
                {
                    _isCheck = true;
                    _isRing = true;
                }
                else if (tempDis > _limitDragDis)
                {
                    _isCheck = true;
                    _isRing = false;
                }

            }
            else
            {
                // 调整角度方向
                if (Vector3.Cross((_oriDownPos - _centerHitPoint).normalized, (_dragPos - _centerHitPoint).normalized).y < 0)
                {
                    deg = -deg;
                }

                // The drag sound starts on first use and restarts only after the previous one has
                // finished and the drag is past a limit.
                if (_dragSoundInfo == null || (!_dragSoundInfo.IsPlaying && (deg > _limitDragAngle || tempDis > _limitDragDis)))
                {
                    _dragSoundInfo = Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01011.ogg");
                }
                if (_isRing)
                {
                    // Ring mode highlights the touched ring and rotates it by the signed angle.
                    _rotaryTableEffectObj = _rotaryTableWidget.Zhuan_pan_xuan_zhong_xiao_guo.transform.GetChild(_rotateRingNum).gameObject;
                    RotateRing(deg);

                }
                else
                {
                    _rotaryTableEffectObj = _rotaryTableWidget.Zhuan_pan_xuan_zhong_xiao_guo__lie;
                    // Column mode turns the column highlight to (sector - 1) * 45 degrees and
                    // slides the touched sector's pieces.
                    _rotaryTableEffectObj.transform.localEulerAngles = new Vector3(90, (_sectorNum - 1) * 45, 0);
                    MoveRing(isInOrOut, tempDis);
                }

                EffectManager.HideHolders(_rotaryTableEffectObj.name, _rotaryTableEffectObj);
                EffectManager.ShowHolders(_rotaryTableEffectObj.name, _rotaryTableEffectObj);
            }
        }

        /// <summary>
        /// 控制洞
        /// </summary>
        /// <param name="open"></param>
        private void CtrlHole(bool open, Action callBack = null)
        {
            // Opening slides holes 0 and 1 apart by 0.39 each and shrinks every hole to zero, so
            // it needs at least two holes; closing returns all of them to X 0 and scale 1.
            if (open)
            {
                _btnHoles[0].DOLocalMoveX(0.39f, 0.2f).SetLink(_thisObj);
                _btnHoles[1].DOLocalMoveX(-0.39f, 0.2f).SetLink(_thisObj);
                for (int i = 0; i < _btnHoles.Length; i++)
                {
                    _btnHoles[i].DOScale(0, 0.2f).SetLink(_thisObj);
                }
            }
            else
            {
                for (int i = 0; i < _btnHoles.Length; i++)
                {
                    _btnHoles[i].DOLocalMoveX(0, 0.2f).SetLink(_thisObj);
                    _btnHoles[i].DOScale(1, 0.2f).SetLink(_thisObj);
                }
            }
            // The callback fires after 0.2 s, the length of the hole tweens, and is linked to the
            // table so it is dropped with it.
            DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
            {
                callBack?.Invoke();
            }).SetLink(_thisObj);
        }

        private bool CheckProgressOver()
        {
            // Solved means all pieces share one sector, whatever their rings: sectors 3, 3, 3, 3
            // pass and 3, 3, 3, 4 fail.
            int sectorNum = _paperSpriteCtrls[0].SectorNum;
            for (int i = 1; i < _paperSpriteCtrls.Length; i++)
            {
                if (_paperSpriteCtrls[i].SectorNum != sectorNum)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 旋转环
        /// </summary>
        /// <param name="angle"></param>
        private void RotateRing(float angle)
        {
            // Ring 2 covers slots 16 to 23. Each angle is set from the stored start angles plus
            // the drag angle, so repeated calls during one drag do not accumulate.
            for (int i = _rotateRingNum * 8; i < (_rotateRingNum + 1) * 8; i++)
            {
                _paperSpriteParents[i].localEulerAngles = _parentLocalEulers[i] + new Vector3(0, angle, 0);
            }
        }

        // 移动
        private void MoveRing(bool inOrOut, float dis)
        {
            // Steps of 0.74, the ring spacing: a distance of 0.8 rounds to 1 step and 1.2 to 2,
            // and each step shifts a texture offset by 0.5.
            int disStep = Mathf.RoundToInt(dis / 0.74f);
            for (int i = 0; i < _paperSpriteCtrls.Length; i++)
            {
                // Pieces in the touched sector follow the drag through PaperSpriteCtrl.Move.
                if (_paperSpriteCtrls[i].SectorNum == _sectorNum)
                {
                    _paperSpriteCtrls[i].Move(inOrOut, dis);
                }
            }

            if (inOrOut)
            {
                // Outward, ring 0 always shifts, and each outer ring shifts only when its current
                // fractional offset differs from its inner neighbour's by more than 0.3: 0.5
                // against 0 shifts, 0.5 against 0.5 does not. C#'s % keeps the sign, so -0.5 % 1
                // is -0.5. The inward branch mirrors this from ring 3 toward ring 0 and subtracts.
                for (int i = 0; i < 4; i++)
                {
                    if (i > 0)
                    {
                        float offsetY = _parentMats[_sectorNum + 8 * i].GetTextureOffset("_MainTex").y;
                        float offsetYPrevious = _parentMats[_sectorNum + 8 * (i - 1)].GetTextureOffset("_MainTex").y;
                        if (Mathf.Abs(offsetY % 1 - offsetYPrevious % 1) > 0.3f)      // 判断条件
                            _parentMats[_sectorNum + 8 * i].DOOffset(new Vector2(0, _matOffsetYValues[i] + disStep * 0.5f), 0.2f).SetLink(_thisObj);
                    }
                    else
                    {
                        _parentMats[_sectorNum + 8 * i].DOOffset(new Vector2(0, _matOffsetYValues[i] + disStep * 0.5f), 0.2f).SetLink(_thisObj);
                    }

                }
            }
            else
            {
                for (int i = 3; i >= 0; i--)
                {
                    if (i < 3)
                    {
                        float offsetY = _parentMats[_sectorNum + 8 * i].GetTextureOffset("_MainTex").y;
                        float offsetYPrevious = _parentMats[_sectorNum + 8 * (i + 1)].GetTextureOffset("_MainTex").y;
                        if (Mathf.Abs(offsetY % 1 - offsetYPrevious % 1) > 0.3f)
                            _parentMats[_sectorNum + 8 * i].DOOffset(new Vector2(0, _matOffsetYValues[i] - disStep * 0.5f), 0.2f).SetLink(_thisObj);
                    }
                    else
                    {
                        _parentMats[_sectorNum + 8 * i].DOOffset(new Vector2(0, _matOffsetYValues[i] - disStep * 0.5f), 0.2f).SetLink(_thisObj);
                    }
                }
            }
        }

        private void BeginGuidance(bool isImmediate = false)
        {
            // No hint once solved; the 0.15 s delay is used only when a caller passes true.
            if (_isProgressFinish)
                return;
            float time;
            time = isImmediate ? 0.15f : 5f;
            _guidanceTween = DOTween.Sequence().SetLink(_thisObj).AppendInterval(time).AppendCallback(Guidance);
        }

        /// <summary>
        /// 引导动画
        /// </summary>
        private void Guidance()
        {
            // 统计环的个数
            bool dragOnRing = false;
            int ringLength = 4;
            int ringCount = 0;

            int sectorLength = 8;
            int maxIndex = 0;
            int maxValue = -1;
            int[] rings = new int[ringLength];
            int[] sectors = new int[sectorLength];

            GameObject arrow;

            // Counts pieces per ring and per sector. A ring holding two or more pieces makes the
            // hint a ring drag on the first such ring; otherwise it is a column drag. maxIndex is
            // the sector with most pieces, the lowest on ties: sectors 2, 5, 5, 7 give 5.
            for (int i = 0; i < _paperSpriteCtrls.Length; i++)
            {
                rings[_paperSpriteCtrls[i].RingNum]++;
                sectors[_paperSpriteCtrls[i].SectorNum]++;
            }
            for (int i = 0; i < rings.Length; i++)
            {
                if (rings[i] > 1)
                {
                    ringCount = i;
                    dragOnRing = true;
                    break;
                }
            }
            for (int i = 0; i < sectors.Length; i++)
            {
                if (sectors[i] > maxValue)
                {
                    maxIndex = i;
                    maxValue = sectors[i];
                }
            }

            // 演示按环拖动
            arrow = _rotaryTableWidget.ColArrow;
            if (dragOnRing)
            {
                int sectorNumber = -1;
                // Attaches the arrow to the first piece on that ring and loops its child 0.3 along
                // the piece's right at constant height.
                for (int i = 0; i < _paperSpriteCtrls.Length; i++)
                {
                    if (_paperSpriteCtrls[i].RingNum == ringCount)
                    {
                        sectorNumber = _paperSpriteCtrls[i].SectorNum;
                        arrow.transform.SetParent(_paperSpriteParents[sectorNumber + ringCount * 8].transform);
                        arrow.transform.localPosition = new Vector3(-1.2f, -0.2f, 1.8f);
                        arrow.transform.GetChild(0).DOKill(false);
                        arrow.transform.GetChild(0).localPosition = Vector3.zero;   // 重置位置
                        float y = arrow.transform.GetChild(0).position.y;
                        arrow.transform.GetChild(0).forward = _paperSpriteCtrls[i].GetTransform().right;
                        Vector3 pos = arrow.transform.GetChild(0).position + arrow.transform.GetChild(0).right * 0.3f;
                        pos = new Vector3(pos.x, y, pos.z);
                        arrow.transform.GetChild(0).DOMove(pos, 1).SetLoops(-1).SetLink(_thisObj);
                        arrow.SetActive(true);
                        PlayLoopVoice("recoversprite.seg/audio/voice/vgg02006.ogg", 5f);
                        break;
                    }
                }

                _rotaryTableEffectObj = _rotaryTableWidget.Zhuan_pan_xuan_zhong_xiao_guo__lie;
                // Highlights the column at (sector - 1) * 45 degrees, as OnDrag does.
                _rotaryTableEffectObj.transform.localEulerAngles = new Vector3(90, (sectorNumber - 1) * 45, 0);
            }
            else // 无环重复
            {
                // 演示按列拖动
                Transform rowArrowTf = _rotaryTableWidget.RowArrow.transform;
                Transform rowCenterTf = _rotaryTableWidget.RowCenter.transform;
                int ringNum = -1;
                // Picks the first piece outside the fullest sector, places the row arrow at its
                // slot, then reparents it to RowCenter keeping its world pose, so RowCenter's
                // looping 30 degree turn carries it.
                for (int i = 0; i < _paperSpriteCtrls.Length; i++)
                {
                    if (_paperSpriteCtrls[i].SectorNum != maxIndex)
                    {
                        ringNum = _paperSpriteCtrls[i].RingNum;
                        rowArrowTf.SetParent(_paperSpriteParents[ringNum * 8 + _paperSpriteCtrls[i].SectorNum].transform);
                        rowArrowTf.localPosition = new Vector3(-0.12f, 0f, 1.4f + ringNum * (0.7f));
                        rowArrowTf.localEulerAngles = new Vector3(0, 135, 0);
                        rowArrowTf.localScale = new Vector3(-0.5f, 0.5f, 0.5f);
                        rowArrowTf.SetParent(rowCenterTf);
                        rowCenterTf.DOKill(false);
                        rowCenterTf.localEulerAngles = Vector3.zero;
                        rowCenterTf.DOLocalRotate(new Vector3(0, 30f, 0f), 1f, RotateMode.Fast).SetLoops(-1).SetLink(_thisObj);
                        rowArrowTf.gameObject.SetActive(true);
                        PlayLoopVoice("recoversprite.seg/audio/voice/vgg02005.ogg", 5f);
                        break;
                    }
                }

                // 生成放置点位示意
                for (int i = 0; i < 4; i++)
                {

                    // Each circle is placed relative to the center button, then moved under the
                    // fullest sector's slot on ring i keeping its world pose. It is shown only
                    // when it is that slot's only child, pushed out 1.1 + 0.74 * i along the
                    // sector direction, so ring 2's circle moves 2.58.
                    _posCircles[i].SetParent(_centerButton.transform);
                    _posCircles[i].localPosition = new Vector3(0, 0.4f, 0.25f);
                    _posCircles[i].localEulerAngles = Vector3.zero;
                    _posCircles[i].SetParent(_paperSpriteParents[i * 8 + maxIndex].transform);

                    if (_posCircles[i].transform.parent.childCount < 2)
                    {
                        Vector3 forward = Quaternion.AngleAxis(22.5f, Vector3.down) * Vector3.back;    // 45 / 2 = 22.5f
                        Vector3 right = Quaternion.AngleAxis(45 * maxIndex, Vector3.up) * forward;
                        _posCircles[i].position += 0.74f * i * right + right * (1.1f);
                        _posCircles[i].gameObject.SetActive(true);
                    }
                }

                if(ringNum != -1)
                {
                    // ringNum stays -1 only when every piece is already in the fullest sector; the
                    // highlight then keeps its previous object.
                    _rotaryTableEffectObj = _rotaryTableWidget.Zhuan_pan_xuan_zhong_xiao_guo.transform.GetChild(ringNum).gameObject;
                }
            }

            EffectManager.HideHolders(_rotaryTableEffectObj.name, _rotaryTableEffectObj);
            EffectManager.ShowHolders(_rotaryTableEffectObj.name, _rotaryTableEffectObj);
        }

        private void PlayLoopVoice(string key, float interval = 5f)
        {
            // The first play is immediate; each repeat waits the interval plus the clip length, so
            // 5 s with a 3 s clip replays every 8 s.
            StopLoopVoice();
            interval += Audio.Voice.Play(key).Length;
            _loopGuideVoiceTween = DOTween.Sequence().SetLink(_thisTf.gameObject).AppendInterval(interval).AppendCallback(() =>
            {
                Audio.Voice.Play(key);
            }).SetLoops(-1);
        }

        private void StopLoopVoice()
        {
            _loopGuideVoiceTween?.Kill();
        }

        /// <summary>
        /// 关闭引导
        /// </summary>
        private void StopGuidance()
        {
            // Each object is checked for null so this works before the widgets have been created.
            if (_rotaryTableEffectObj != null)
            {
                EffectManager.HideHolders(_rotaryTableEffectObj.name, _rotaryTableEffectObj);
            }
            if (_posCircles != null)
            {
                for (int i = 0; i < _posCircles.Length; i++)
                {
                    Transform tf = _posCircles[i];
                    if (tf != null)
                    {
                        tf.gameObject.SetActive(false);
                    }
                }
            }
            if (_rotaryTableWidget != null)
            {
                if (_rotaryTableWidget.ColArrow != null)
                {
                    _rotaryTableWidget.ColArrow.transform.DOKill();
                    _rotaryTableWidget.ColArrow.SetActive(false);
                }
                if (_rotaryTableWidget.RowArrow != null)
                {
                    _rotaryTableWidget.RowArrow.transform.DOKill();
                    _rotaryTableWidget.RowArrow.SetActive(false);
                }
            }
            _guidanceTween?.Kill();
            StopLoopVoice();
        }

        public override void OnRemove()
        {
            // _centerObj was detached from the table, so destroying _thisObj alone would not
            // remove it.
            if (_centerObj != null) UnityEngine.Object.Destroy(_centerObj);
            if (_thisObj != null) UnityEngine.Object.Destroy(_thisObj);
        }

        /// <summary>
        /// 加载预制
        /// </summary>
        /// <param name="assestsName"></param>
        /// <param name="parent"></param>
        private GameObject LoadPrefab(string assestsName, Transform parent)
        {
            // Blocking load; .Result is used directly and the prefab's lifetime follows
            // ReleasePolicy.Life.
            var prefab = AppCore.Res.Load<GameObject>(assestsName, ReleasePolicy.Life).Result;
            return UnityEngine.Object.Instantiate(prefab,parent);
        }

        private async UniTask<GameObject> LoadPrefabAsync(string assestsName, Transform parent)
        {
            var task = await AppCore.Res.LoadAsync<GameObject>(assestsName, Token, ReleasePolicy.Life);
            // Returns null when the asset did not load; callers check for null.
            return task.IsLoaded ? UnityEngine.Object.Instantiate(task.Result, parent) : null;
        }

        /// <summary>
        /// 不重复随机
        /// </summary>
        /// <param name="maxNum">最大数，不包含这个数的界限</param>
        /// <param name="length">总共输出的长度</param>
        /// <param name="repeatRing">避开重复的环编号</param>
        /// <returns></returns>
        private List<int> RandomNoRepeat(int maxNum, int length, int repeatRing = -1)
        {
            // A repeatRing seeds the list so it is never drawn and counts toward length, then is
            // removed, so the result has length - 1 entries: (4, 2, 1) might build [1, 3] and
            // return [3]. length must not exceed maxNum, or the loop never ends.
            List<int> temp = new List<int>();
            if (repeatRing != -1)
            {
                temp.Add(repeatRing);
            }
            while (temp.Count < length)
            {
                int value = UnityEngine.Random.Range(0, maxNum);
                if (!temp.Contains(value))
                {
                    temp.Add(value);
                }
            }
            if (repeatRing != -1)
            {
                temp.Remove(repeatRing);
            }
            return temp;
        }


    }
}
