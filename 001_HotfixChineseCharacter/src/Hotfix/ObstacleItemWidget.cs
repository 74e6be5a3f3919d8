/*
 * Drives one map obstacle made of several child pieces. SetObstacleType wraps each child in a
 * SingleObstacleWidget, records its collider, counts the pieces and starts loading a floating
 * guide icon asynchronously. When a car enters the trigger area, notifications pass control to
 * outside commands, which call back into EnterAreaBox, ShowGuideIcon, HideGuideIcon or
 * CallAssemblyCar. A finger-guide coroutine is started when the car stops and stopped when it
 * moves, through listeners on CarProxy's stopMove and moved events. ObstacleOverCome counts
 * overcome pieces down, may launch a prop reward or coin effect, and at zero calls DestroySelf to
 * finish the obstacle and destroy its object.
 */
using System.Collections.Generic;
using System.Linq;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using static XPI.Aud;
using Random = UnityEngine.Random;

namespace Hotfix.VehicleWorld
{
    public partial class ObstacleItemWidget : BaseWidget
    {
        /// <summary>
        /// Set once in SetObstacleType. It picks where the icon sits, the spider-web scale factor,
        /// which types get the prop bubble, and the tool looked up in CallAssemblyCar.
        /// </summary>
        public MapItemProxy.ObstacleType ObstacleType { get; private set; }
        protected List<Transform> ChildList { get; set; }
        protected BoxCollider _checkAreaBox;
        //方位
        protected Vector3 _pos;
        //子对象
        protected List<SingleObstacleWidget> _singleObstacleList;
        /// <summary>
        /// Latest sequence from CheckLastTime, kept so OnDispose can kill it.
        /// </summary>
        protected Tween _waitT;
        protected Transform _enterTrans;
        //自动解决障碍物的时间
        protected float _autoResolveTime;
        //是否解决
        protected bool _isFix;
        //需要克服的障碍数
        protected int _needOvercomeNum;
        //资源管理代理对象
        protected ResManagerProxy _resProxy;
        protected EventStatisticsProxy _eventStatisticsProxy;
        protected System.Action _stopGuideAction;
        protected System.Action _beginGuideAction;
        /// <summary>
        /// The "MapArea" area fetched in Initialize. It owns the finger-guide coroutine and the
        /// timeout scheduled in ShowPropPosTipBubble.
        /// </summary>
        SArea _area;
        private CarProxy _carProxy;
        private DragCarPointerProxy _pointerProxy;
        /// <summary>
        /// Instantiated only after the asynchronous load in InstanceGuideIcon finishes, so it is
        /// null before then. HideGuideIcon() and FingerGuide check for null, and the other members
        /// expect it to be loaded.
        /// </summary>
        private GameObject _guideIcon;
        /// <summary>
        /// Spawn-point transform passed to SetObstacleType. Its name selects the tool icon, yields
        /// _splitName, and is saved as the unlocked point when a bound area loads.
        /// </summary>
        private Transform _pointTf;
        /// <summary>
        /// Set by EnterAreaBox. FingerGuide needs it to project the guide target to screen space,
        /// so EnterAreaBox must run before the coroutine fires.
        /// </summary>
        private Camera _mainCam;
        private ObjBtnWidget _iconBtnWidget;
        private ScaleWidget _iconScaleWidget;
        /// <summary>
        /// Default sprite read from the icon prefab. ChangeIconTex(true) restores it.
        /// </summary>
        private Sprite _guideIconTex;
        /// <summary>
        /// Tool sprite loaded per point name in InstanceGuideToolIcon. ChangeIconTex(false) shows
        /// it.
        /// </summary>
        private Sprite _toolIconTex;
        //活动的碰撞区
        private List<Collider> _inSideBoxes;
        private List<Transform> _obstacleGoldList;
        private System.Action<ObstacleItemWidget, SingleObstacleWidget> _singleDownCallBack;
        private System.Action<ObstacleItemWidget, SingleObstacleWidget> _singleUpCallBack;
        /// <summary>
        /// Delayed destroy sequence built by AutoResolve.
        /// </summary>
        private Tween _autoDisT;
        private Tween _guideIconScaleT;
        private MapItemProxy.PosData _posData;
        private MapItemProxy _mapItemProxy;
        /// <summary>
        /// Id of the running FingerGuide coroutine, where null means none is running. BeginGuide
        /// relies on this to avoid starting a second one, and StopGuide resets it.
        /// </summary>
        private global::ILRuntime.Redstone.ILRSCoroutine.CoroutineID _corID;
        /// <summary>
        /// 触发碰撞检测的key
        /// </summary>
        private string _key;
        /// <summary>
        /// 能否生成道具奖励
        /// </summary>
        protected bool _isPropReward;
        /// <summary>
        /// 生成道具的索引
        /// </summary>
        protected int _propIndex;
        /// <summary>
        /// 生成额外场景的名字
        /// </summary>
        private string _areaName;
        /// <summary>
        /// When true, coins are spawned at generation time by notification, and overcome pieces do
        /// not play the per-piece coin effect.
        /// </summary>
        private bool _isTimeGold;
        /// <summary>
        /// Set by both GenerateObstacleProp and GenerateObstacleGold. It enables the per-piece coin
        /// branch in ObstacleOverCome and the gold reveal in ShowTimeGoldReward.
        /// </summary>
        private bool _isGold;
        /// <summary>
        /// Chosen per tool point in InstanceGuideToolIcon. A resident icon plays it when tapped.
        /// </summary>
        private string _iconVoiceKey;
        /// <summary>
        /// 障碍物图标要长驻？
        /// </summary>
        private bool _isConstGuideIcon;
        /// <summary>
        /// 是否正在快速组装？
        /// </summary>
        private bool _isCallingQuickAssembly;
        /// <summary>
        /// Second underscore-separated part of the point name; for example, "A_CZF_1" gives "CZF".
        /// It gates the guide character (contains "CZR") and prop spawning (equals "ZR" or "ZF").
        /// </summary>
        protected string _splitName;
        /// <summary>
        /// Set only after ShowPropPosTipBubble finds a matching prop point and finishes loading.
        /// From then on, that method returns at once.
        /// </summary>
        private bool _hasGuidedPropPos;
        /// <summary>
        /// Child 0 of the icon, which shows the prop icon.
        /// </summary>
        private Transform _propIconTrans;
        /// <summary>
        /// Child 1 of the icon, which shows the prop-position bubble.
        /// </summary>
        private Transform _propPosIconTrans;
        /// <summary>
        /// Original scales of child 0 and child 1, in that order. It stays null until
        /// ShowPropPosTipBubble fills it, and SwitchIcon uses that as its guard.
        /// </summary>
        private Vector3[] _iconIniScales;
        /// <summary>
        /// 引导帮助方式
        /// </summary>
        public void SetConstGuideIcon()
        {
            // Hides the icon, returns to the guide sprite and clears the resident flag, so later
            // taps take the normal car-request path in CallAssemblyCar. For 木箱 and 火苗 it also
            // swaps the bubble back to the prop icon; SwitchIcon does nothing if no bubble was
            // ever set up.
            _guideIcon.transform.DOKill();
            _guideIcon.SetActive(false);
            ChangeIconTex(true);
            _isConstGuideIcon = false;
            if (ObstacleType == MapItemProxy.ObstacleType.木箱 || ObstacleType == MapItemProxy.ObstacleType.火苗)
            {
                SwitchIcon(true);
            }
        }
        /// <summary>
        /// 显示引导图标，播放pointer动画
        /// </summary>
        public void ShowGuideIcon(Vector3 camPos)
        {
            // Removes each piece's exclamation mark so that only the icon guides the player.
            if(null!=_singleObstacleList&& _singleObstacleList.Count>0)
            {
                for (int i = 0; i < _singleObstacleList.Count; i++)
                {
                    _singleObstacleList[i].HideExclamationMark();
                }
            }
            // Target scale: the icon grows from its current scale to 0.5 over 0.3 s, and only then
            // does ScaleWidget start its looping pulse.
            float scale = 0.5f;
            //位置处理为障碍物中心点上

            if (ObstacleType == MapItemProxy.ObstacleType.蜘蛛网)
            {
                // For 蜘蛛网, 破纸 and 喷泉 the icon is placed at _pos. Other types place it 1.5 units
                // above this object's position.
                _guideIcon.transform.position = _pos;
            }
            else if (ObstacleType == MapItemProxy.ObstacleType.破纸)
            {
                _guideIcon.transform.position = _pos;
            }
            else if (ObstacleType == MapItemProxy.ObstacleType.喷泉)
            {
                _guideIcon.transform.position = _pos;
            }
            else
            {
                //内扣
                _guideIcon.transform.position = transform.position + new Vector3(0f, 1.5f, 0f);
            }
            //转向摄像头
            _guideIcon.transform.forward = new Vector3(camPos.x, _guideIcon.transform.position.y, camPos.z) - _guideIcon.transform.position;
            // The facing vector above replaces the camera's height with the icon's own, so the
            // icon only turns about the vertical axis toward the camera.
            _guideIcon.SetActive(true);
            _iconBtnWidget.SetEnable(true);
            // Re-enables the piece colliders that CallAssemblyCar disabled. Clearing
            // _isCallingQuickAssembly lets the next tap send a request again.
            SetInSideBox(true);
            _isCallingQuickAssembly = false;
            // Kills any running scale tween first, so a shrink from CallAssemblyCar cannot fight
            // this grow.
            _guideIconScaleT?.Kill();
            _guideIconScaleT = _guideIcon.transform.DOScale(scale, 0.3f).OnComplete(() =>
            {
                _iconScaleWidget.StartFlow();
            });
        }

        public void HideGuideIcon(bool isRightTool, Vector3 camPos)
        {
            // With the right tool, each piece gets an exclamation mark (spider-web pieces at scale
            // factor 2) and colliders come back. Before the obstacle guide is complete, the
            // running coroutine is dropped so BeginGuide, which starts only when _corID is null,
            // launches a fresh one with a full wait.
            _guideIcon.SetActive(false);
            if (isRightTool)
            {
                for (int i = 0; i < _singleObstacleList.Count; i++)
                {
                    if (ObstacleType == MapItemProxy.ObstacleType.蜘蛛网)
                    {
                        _singleObstacleList[i].SetScaleFactor(2);
                    }
                    _singleObstacleList[i].InitExclamationMark(camPos, _isFix, _pos);
                }
                SetInSideBox(true);
                if (!SaveDataProxy.GetCompleteGuideObstacle())
                {
                    _area.Coroutine.Remove(_corID);
                    _corID = null;
                }
                BeginGuide();
            }
        }
        public void HideGuideIcon()
        {
            // The null check covers calls made before the asynchronous icon load has finished.
            if (null!=_guideIcon)
            {
                _guideIcon.transform.DOKill();
                _guideIcon.SetActive(false);
            }
        }

        protected void SetInSideBox(bool isEnable)
        {
            // Null entries come from children without a Collider and are skipped.
            for (int i = 0; i < _inSideBoxes.Count; i++)
            {
                if (null != _inSideBoxes[i])
                {
                    _inSideBoxes[i].enabled = isEnable;
                }
            }
        }
        /// <summary>
        /// 快速召唤汽车
        /// </summary>
        public void CallAssemblyCar()
        {
            //再次点击
            if (_isCallingQuickAssembly)
            {
                //播放图标声音
                if (_isConstGuideIcon && (Audio.Voice.CurrentAudio == null || !Audio.Voice.CurrentAudio.IsPlaying ||
                     Audio.Voice.CurrentAudio.Key != _iconVoiceKey))
                {
                    // A repeat tap during a pending call only replays the tool voice. It does so
                    // only for a resident icon, and only when nothing is playing or a different
                    // clip is playing, so the same line never restarts over itself.
                    Audio.Voice.Play(_iconVoiceKey, false);
                }
                // Returning here keeps repeat taps from sending a second car request.
                return;
            }
            // A resident icon stays clickable so later taps can replay its voice. Otherwise the
            // button stays disabled until ShowGuideIcon enables it.
            if (!_isConstGuideIcon) //长驻引导
            {
                _iconBtnWidget.SetEnable(false);
            }
            // Disables the piece colliders and detaches the car listeners so that a car stop
            // during the request cannot restart the finger guide.
            SetInSideBox(false);
            _isCallingQuickAssembly = true;
            if (null != _stopGuideAction)
            {
                _carProxy.moved.RemoveListener(_stopGuideAction);
                _stopGuideAction = null;
            }
            if (null != _beginGuideAction)
            {
                _carProxy.stopMove.RemoveListener(_beginGuideAction);
                _beginGuideAction = null;
            }
            StopGuide();
            if (_isConstGuideIcon)
            {
                // Resident path: the voice clip's length becomes the bubble delay, and no car
                // request is sent.
                float time = Audio.Voice.Play(_iconVoiceKey, false).Length;
                _iconScaleWidget.StartFlow();
                //障碍物顶部气泡提示
                if (ObstacleType == MapItemProxy.ObstacleType.木箱 || ObstacleType == MapItemProxy.ObstacleType.火苗)
                {
                    ShowPropPosTipBubble(time);
                }
                return;
            }
            // Normal path: the car is restricted, and the icon stops pulsing, then shrinks to 0
            // over 0.5 s after a 0.3 s delay before it is deactivated.
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            _iconScaleWidget.PauseFlow();
            _guideIconScaleT?.Kill();
            _guideIconScaleT = _guideIcon.transform.DOScale(0, 0.5f)
                .SetDelay(0.3f).OnComplete(() =>
                   {
                       _guideIcon.SetActive(false);
                   });
            GameProxy gProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            if (null == _mapItemProxy)
            {
                // The proxy is fetched lazily here, in ShowPropPosTipBubble and in
                // ObstacleOverCome, whichever runs first.
                _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            }
            // Stores the tool that solves this obstacle type, and the type itself, on GameProxy
            // for the command that follows. If the player already has a vehicle with that tool, a
            // car change is requested; otherwise quick assembly is requested.
            var targetToolType = _mapItemProxy.toolResloveObstacleDic[ObstacleType];
            gProxy.targeteToolType = targetToolType;
            gProxy.targetObstacleType = ObstacleType;
            if (gProxy.HasToolVehicle(targetToolType))
            {
                AppCore.Facade.SendNotification("mapcmds_guide_change_car");
            }
            else
            {
                AppCore.Facade.SendNotification("mapcmds_guide_quick_assemble");
            }
        }

        /// <summary>
        /// Stays true until the first FingerGuide wait ends. It shortens that first wait when BC is
        /// not yet unlocked.
        /// </summary>
        private bool _isFirstShow = true;
        /// <summary>
        /// Loads the icon prefab with a strong reference and instantiates it hidden under this
        /// widget. If the widget was disposed during the load, nothing is instantiated. A click
        /// calls CallAssemblyCar unless a car is being dragged. Afterwards, the three tool points
        /// load their tool icon.
        /// </summary>
        private async void InstanceGuideIcon()
        {
            //实例化引导图标
            string path = "vehicleworld/prefab/obstacle/obstacleicon.prefab";
            var res = await _resProxy.mapObstacleResManager.LoadAsync<GameObject>(
                path, releasePolicy: XPI.Res.ReleasePolicy.KeepStrongReference);
            if (null != res && !IsDisposed)
            {
                _guideIcon = UnityEngine.Object.Instantiate(res.Result, transform);
                _guideIcon.SetActive(false);
                _iconBtnWidget = this.AddWidget<ObjBtnWidget>(_guideIcon.transform);
                _iconScaleWidget = this.AddWidget<ScaleWidget>(_guideIcon.transform);
                _iconBtnWidget.SetClickCallback(widget =>
                {
                    if (null != _pointerProxy && _pointerProxy.isDraging)
                    {
                        return;
                    }
                    //点击召唤汽车
                    CallAssemblyCar();
                });

                //获取长压材质
                var icon = _guideIcon.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
                _guideIconTex = icon.sprite;
            }

            //直接实例化工具图标
            if (_pointTf.name.Equals("A_CZF_1") || _pointTf.name.Equals("A_CZF_2") || _pointTf.name.Equals("C_CZF_1"))
            {
                InstanceGuideToolIcon();
            }
        }
        /// <summary>
        /// 直接实例化工具图标
        /// </summary>
        private async void InstanceGuideToolIcon()
        {
            string path = null;
            var props = SaveDataProxy.GetProps<LoadAssetsDataProxy.ToolType>();
            bool isHasTool = false;
            Vector3 iconPos = Vector3.zero;
            switch (_pointTf.name)
            {
                case "A_CZF_1":
                    path = "vehicleworld/ui/diyworkspace/tool/tool02.png";
                    isHasTool = props.Contains(LoadAssetsDataProxy.ToolType.挖掘臂);
                    _iconVoiceKey = "$voice/vs6901026.ogg";
                    iconPos = -transform.GetComponent<BoxCollider>().center + transform.position + new Vector3(0, 2, 0);
                    break;
                case "A_CZF_2":
                    path = "vehicleworld/ui/diyworkspace/tool/tool03.png";
                    isHasTool = props.Contains(LoadAssetsDataProxy.ToolType.水枪);
                    _iconVoiceKey = "$voice/vs6901027.ogg";
                    iconPos = -transform.GetComponent<BoxCollider>().center + transform.position + new Vector3(0, 2, 0);
                    break;
                case "C_CZF_1":
                    path = "vehicleworld/ui/diyworkspace/tool/tool05.png";
                    isHasTool = props.Contains(LoadAssetsDataProxy.ToolType.大炮);
                    _iconVoiceKey = "$voice/vs6901028.ogg";
                    iconPos = -transform.GetComponent<BoxCollider>().center + transform.position + new Vector3(0, 2, 0);
                    break;
            }

            // The icon becomes resident only when the player lacks the required tool, so the icon
            // then keeps pointing at that tool.
            _isConstGuideIcon = !isHasTool;
            var res = await _resProxy.mapObstacleResManager.LoadAsync<Sprite>(
                path, releasePolicy: XPI.Res.ReleasePolicy.KeepStrongReference);
            if (null != res && !IsDisposed)
            {
                _toolIconTex = res.Result;
                // The tool sprite is always kept for later use. Only a missing tool makes the icon
                // switch to it right away and move it to iconPos at half scale.
                if (!isHasTool)
                {
                    //换成推荐工具
                    ChangeIconTex(false);
                    _guideIcon.transform.position = iconPos;
                    _guideIcon.transform.localScale = Vector3.one * 0.5f;
                }
            }
        }
        /// <summary>
        /// Every call resets the grandchild's scale to 0.2 before swapping sprites. true selects
        /// the guide sprite and false the tool sprite.
        /// </summary>
        private void ChangeIconTex(bool isToGuide)
        {
            var icon = _guideIcon.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
            _guideIcon.transform.GetChild(0).GetChild(0).localScale = Vector3.one * 0.2f;
            icon.sprite = isToGuide ? _guideIconTex : _toolIconTex;
        }

        /// <summary>
        /// 木箱 maps to 大炮 and 火苗 maps to 水枪, each with its own bubble texture. Other types keep None
        /// and an empty path. The bubble is shown only if some prop point's first prop name equals
        /// the tool's enum name.
        /// </summary>
        private async void ShowPropPosTipBubble(float length)
        {
            if (_hasGuidedPropPos)
            {
                return;
            }
            //换成道具位置icon
            LoadAssetsDataProxy.ToolType toolType = LoadAssetsDataProxy.ToolType.None;
            string path = "";
            switch (ObstacleType)
            {
                case MapItemProxy.ObstacleType.木箱:
                    toolType = LoadAssetsDataProxy.ToolType.大炮;
                    path = "vehicleworld/ui/map/obstaclepropmap/浮想框-瀑布.png";
                    break;
                case MapItemProxy.ObstacleType.火苗:
                    toolType = LoadAssetsDataProxy.ToolType.水枪;
                    path = "vehicleworld/ui/map/obstaclepropmap/浮想框-电梯.png";
                    break;
            }
            bool canGuide = false;
            if (null == _mapItemProxy)
            {
                _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            }
            // Stops at the first prop point whose list starts with that name. Empty or null lists
            // never match.
            for (int i = 0; i < _mapItemProxy.propPointInfoList.Count; i++)
            {
                List<string> propNameList = _mapItemProxy.propPointInfoList[i].propNameList;
                if (null != propNameList && propNameList.Count > 0 && propNameList[0] == toolType.ToString())
                {
                    canGuide = true;
                    break;
                }
            }
            if (!canGuide)
            {
                // Returning here leaves _hasGuidedPropPos false, so a later call checks the prop
                // points again.
                return;
            }
            _propIconTrans = _guideIcon.transform.GetChild(0);
            _propPosIconTrans = _guideIcon.transform.GetChild(1);
            // Stores the scales before the first swap so that SwitchIcon can grow each child back
            // to its own size.
            _iconIniScales = new Vector3[] { _propIconTrans.localScale, _propPosIconTrans.localScale };
            SwitchIcon(false);
            var mat = _propPosIconTrans.GetComponent<Renderer>().materials[1];

            //一些特殊障碍物，贴完图片以后就会进行道具引导
            if (ObstacleType == MapItemProxy.ObstacleType.火苗)
            {
                // The delay equals the voice length, so the tool guide starts once the clip ends.
                // Input and car movement are blocked in the meantime.
                _area.Time.AddTimeout(
                        _area, () =>
                        {
                            AppCore.Facade.SendNotification("guideroadcmds_start_obstacle_tool_guide", toolType);
                        }, length
                    );
                AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            }
            //加载材质
            var res = await _resProxy.mapObstacleResManager.LoadAsync<Texture>(
                   path, releasePolicy: XPI.Res.ReleasePolicy.KeepStrongReference);
            // The texture goes into the second material of the bubble child. A load that finishes
            // after disposal is ignored.
            if (null != res && !IsDisposed)
            {
                mat.mainTexture = res.Result;
            }
            _hasGuidedPropPos = true;
        }
        /// <summary>
        /// Shrinks the hidden child to 0 over 0.3 s, swaps which child is active, then grows the
        /// shown child from 0 to its stored scale over 0.3 s, 0.6 s in total. true shows the prop
        /// icon.
        /// </summary>
        private void SwitchIcon(bool isPropIcon)
        {
            if (null == _iconIniScales)
            {
                return;
            }
            Transform showTrans;
            Transform hideTrans;
            Vector3 iniScale;
            if (isPropIcon)
            {
                showTrans = _propIconTrans;
                hideTrans = _propPosIconTrans;
                iniScale = _iconIniScales[0];
            }
            else
            {
                showTrans = _propPosIconTrans;
                hideTrans = _propIconTrans;
                iniScale = _iconIniScales[1];
            }
            var seq = DOTween.Sequence();
            seq.Append(hideTrans.DOScale(0, 0.3f));
            seq.AppendCallback(() =>
            {
                hideTrans.gameObject.SetActive(false);
                showTrans.localScale = Vector3.zero;
                showTrans.gameObject.SetActive(true);
            });
            seq.Append(showTrans.DOScale(iniScale, 0.3f));
            seq.Play();
        }

        /// <summary>
        /// A non-empty name makes DestroySelf save the point and load that area instead of
        /// revealing gold.
        /// </summary>
        public void SetAreaName(string area)
        {
            _areaName = area;
        }

        #region MyRegion

        /// <summary>
        /// Creates the lists and fetches the proxies that SetObstacleType and the guide methods
        /// rely on, so this must run before them.
        /// </summary>
        protected override void Initialize()
        {
            _singleObstacleList = new List<SingleObstacleWidget>();
            _inSideBoxes = new List<Collider>();
            ChildList = Utility.GetChildrenTransforms(transform, true);
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            _eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>("EventStatisticsProxy");
            _carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            _pointerProxy = AppCore.Facade.GetProxy<DragCarPointerProxy>("DragCarPointerProxy");
            _area = SGlobal.CurrentScene.GetOrCreateArea("MapArea");
        }
        /// <summary>
        /// 设置物体类型
        /// </summary>
        public virtual void SetObstacleType(Transform pName, MapItemProxy.ObstacleType obstacleType, string key, System.Action<ObstacleItemWidget, SingleObstacleWidget> downCallBack, System.Action<ObstacleItemWidget, SingleObstacleWidget> upCallBack)
        {
            // The point name must contain an underscore; otherwise the [1] index is out of range.
            _pointTf = pName;
            _splitName = _pointTf.name.Split(new char[] { '_' })[1];
            ObstacleType = obstacleType;
            _key = key;
            _singleDownCallBack = downCallBack;
            _singleUpCallBack = upCallBack;
            // Each child adds its collider (null if it has none) and becomes a piece widget whose
            // press and release pass through the drag check in OnDownCallBack and OnUpCallBack.
            for (int i = 0; i < ChildList.Count; i++)
            {
                //获得碰撞器
                _inSideBoxes.Add(ChildList[i].GetComponent<Collider>());
                SingleObstacleWidget singleObstacleWidget = this.AddWidget<SingleObstacleWidget>(ChildList[i]);
                singleObstacleWidget.SetCallBack(OnDownCallBack, OnUpCallBack);
                _singleObstacleList.Add(singleObstacleWidget);
            }
            // Remaining-piece counter, for example 3 for three children. ObstacleOverCome
            // decrements it and destroys the obstacle at 0.
            _needOvercomeNum = Utility.GetChildrenTransforms(transform, true).Count;

            //实例化引导图标
            InstanceGuideIcon();
        }
        /// <summary>
        /// Presses are ignored while a car is being dragged; otherwise they are forwarded with this
        /// obstacle attached.
        /// </summary>
        private void OnDownCallBack(SingleObstacleWidget obj)
        {
            if (null != _pointerProxy && _pointerProxy.isDraging)
            {
                return;
            }
            _singleDownCallBack?.Invoke(this, obj);
        }
        /// <summary>
        /// Releases are ignored while a car is being dragged; otherwise they are forwarded with
        /// this obstacle attached.
        /// </summary>
        private void OnUpCallBack(SingleObstacleWidget obj)
        {
            if (null != _pointerProxy && _pointerProxy.isDraging)
            {
                return;
            }
            _singleUpCallBack?.Invoke(this, obj);
        }

        private void OnOutSideTriggerEnter(object obj)
        {
            // GuideCharacter counts only at points whose middle segment contains "CZR". Any
            // collider whose name contains "Car" is remembered as the entering car before the
            // obstacle commands are notified.
            var col = (Collider)obj;
            if (col.name.Equals("GuideCharacter") && _splitName.Contains("CZR"))
            {
                //指引小人进入障碍物
                AppCore.Facade.SendNotification("mapobstacleinstancecmds_guider_enter_obstacle", this);
                AppCore.Facade.SendNotification("guideroadcmds_guider_enter_obstacle", transform);
            }
            else if (col.name.Contains("Car"))
            {
                _enterTrans = col.transform;
                AppCore.Facade.SendNotification("mapobstacleinstancecmds_enter_obstacle_area", this);
            }
        }

        private void OnOutSideTriggerExit(object obj)
        {
            // Any exit hides the icon and kills its tweens before checking who left.
            _guideIcon.transform.DOKill();
            _guideIcon.SetActive(false);
            var go = ((Collider)obj).gameObject;
            if (go.name.Equals("GuideCharacter") && _splitName.Contains("CZR"))
            {
                //指引小人离开障碍物
                AppCore.Facade.SendNotification("guideroadcmds_guider_exit_obstacle");
            }
            else if (go.name.Contains("Car"))
            {
                _enterTrans = null;
                // Passes false and the trigger key. DestroySelf sends the same notification with
                // true.
                AppCore.Facade.SendNotification("mapobstacleinstancecmds_exit_obstacle_area", this, false, _key);
            }
        }

        /// <summary>
        /// Before the obstacle guide is complete, car movement is restricted. The target is the
        /// visible icon if one is active, otherwise the first active piece, otherwise the origin;
        /// it is projected through _mainCam and shown as a click guide.
        /// </summary>
        private System.Collections.IEnumerator FingerGuide()
        {
            //隐藏汽车流程
            if (!SaveDataProxy.GetCompleteGuideObstacle())
            {
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            }
            //等待3s   3

            //第一次出现先等一会，等BC解锁飞机动
            float time = _isFirstShow && !SaveDataProxy.IsUnlockBC() ? 0.2f : 3;
            // First show with BC still locked waits 0.2 s; every other run waits 3 s.
            yield return Coro.Wait(time);
            if (_isFirstShow)
            {
                _isFirstShow = false;
            }
            //获取障碍物或者图标的坐标
            Vector3 obstaclePos = Vector3.zero;
            if (null != _guideIcon && _guideIcon.activeSelf)
            {
                obstaclePos = _guideIcon.transform.position;
            }
            else
            {
                for (int i = 0; i < _singleObstacleList.Count; i++)
                {
                    if (_singleObstacleList[i].gameObject.activeSelf)
                    {
                        obstaclePos = _singleObstacleList[i].transform.position;
                        break;
                    }
                }
            }
            //转换为屏幕坐标
            Vector3 vec = _mainCam.WorldToScreenPoint(obstaclePos);
            //播放手指引导
            AppCore.Facade.SendNotification("appcmd_show_click_guide", vec);
        }

        /// <summary>
        /// The null-check keeps a stop event from starting a second coroutine while one is still
        /// tracked.
        /// </summary>
        private void BeginGuide()
        {
            if (null == _corID)
            {
                _corID = _area.Coroutine.Add(_area, FingerGuide());
            }
        }

        /// <summary>
        /// Detaches both car listeners and hides the guide. OnDispose relies on this.
        /// </summary>
        public void RemoveDel()
        {
            if (null != _beginGuideAction)
            {
                _carProxy.stopMove.RemoveListener(_beginGuideAction);
                _beginGuideAction = null;
            }
            if (null != _stopGuideAction)
            {
                _carProxy.moved.RemoveListener(_stopGuideAction);
                _stopGuideAction = null;
            }
            StopGuide();
        }

        /// <summary>
        /// Removes any existing listeners before adding new ones so repeated calls do not stack.
        /// Afterwards a car stop starts the finger guide and car movement stops it.
        /// </summary>
        public void AddDel()
        {
            if (null != _beginGuideAction)
            {
                _carProxy.stopMove.RemoveListener(_beginGuideAction);
                _beginGuideAction = null;
            }
            if (null != _stopGuideAction)
            {
                _carProxy.moved.RemoveListener(_stopGuideAction);
                _stopGuideAction = null;
            }
            _beginGuideAction = BeginGuide;
            _carProxy.stopMove.AddListener(_beginGuideAction);
            _stopGuideAction = StopGuide;
            _carProxy.moved.AddListener(_stopGuideAction);
        }
        /// <summary>
        /// Hides the guide UI even when no coroutine is tracked.
        /// </summary>
        private void StopGuide()
        {
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            if (null != _corID)
            {
                _area.Coroutine.Remove(_corID);
                _corID = null;
            }
        }

        /// <summary>
        /// 进入卡车
        /// </summary>
        public virtual void EnterAreaBox(Camera cam)
        {
            // Stores the camera that FingerGuide projects with. Only once the obstacle guide is
            // complete does it attach the stop and move listeners here.
            _mainCam = cam;
            AppCore.Facade.SendNotification("camerascmds_enable_layer_nine_cam");
            if (SaveDataProxy.GetCompleteGuideObstacle())
            {
                if (null != _beginGuideAction)
                {
                    _carProxy.stopMove.RemoveListener(_beginGuideAction);
                    _beginGuideAction = null;
                }
                if (null != _stopGuideAction)
                {
                    _carProxy.moved.RemoveListener(_stopGuideAction);
                    _stopGuideAction = null;
                }
                _beginGuideAction = BeginGuide;
                _carProxy.stopMove.AddListener(_beginGuideAction);
                _stopGuideAction = StopGuide;
                _carProxy.moved.AddListener(_stopGuideAction);
            }
        }

        /// <summary>
        /// 离开卡车
        /// </summary>
        public virtual void ExitAreaBox()
        {
            // Undoes EnterAreaBox: disables the layer camera, detaches the listeners, stops the
            // guide and clears the exclamation marks.
            AppCore.Facade.SendNotification("camerascmds_disable_layer_nine_cam");
            if (null != _beginGuideAction)
            {
                _carProxy.stopMove.RemoveListener(_beginGuideAction);
                _beginGuideAction = null;
            }
            if (null != _stopGuideAction)
            {
                _carProxy.moved.RemoveListener(_stopGuideAction);
                _stopGuideAction = null;
            }
            StopGuide();
            for (int i = 0; i < _singleObstacleList.Count; i++)
            {
                _singleObstacleList[i].HideExclamationMark();
            }
        }

        /// <summary>
        /// 自动结束
        /// </summary>
        public virtual void AutoResolve()
        {
            //有障碍物自动解决
            for (int i = 0; i < _singleObstacleList.Count; i++)
            {
                //使碰撞体不可点击
                _singleObstacleList[i].gameObject.GetComponent<BoxCollider>().enabled = false;
                _singleObstacleList[i].DestroyExclamationMark();
            }
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(_autoResolveTime).AppendCallback(() =>
            {
                //有障碍物自动解决
                for (int i = 0; i < _singleObstacleList.Count; i++)
                {
                    //使碰撞体不可点击
                    _singleObstacleList[i].gameObject.SetActive(false);
                    //跟新导航网格
                    AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
                    AppCore.Facade.SendNotification("guideroadcmds_guider_exit_obstacle");
                }
                DestroySelf();
            });
            _autoDisT = seq;
        }

        public virtual void DownAction(SingleObstacleWidget singleObstacleWidget, CarWidget car, float time)
        {
            // The base only stops the guide, and subclasses extend it. The UpAction base does
            // nothing.
            StopGuide();
        }
        public virtual void UpAction()
        {

        }
        /// <summary>
        /// 检测修复时间
        /// </summary>
        protected void CheckLastTime(float time, System.Action callBack, GameObject go = null)
        {
            // Runs callBack after time seconds. Only the latest sequence is kept in _waitT.
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(time).AppendCallback(() =>
            {
                callBack?.Invoke();
            });
            _waitT = seq;
        }

        public void GenerateObstacleProp(ElementWidget ew, MapItemProxy.PosData posData)
        {
            _posData = posData;
            _isGold = true;
            _isPropReward = true;
            //保证障碍物必定被解开   
            _propIndex = Random.Range(1, _needOvercomeNum + 1);
            ew.PropParentTrans.gameObject.SetActive(false);
            // The prop parent is hidden here and is shown again by ObstacleOverCome when the prop
            // is revealed.
            AppCore.Facade.SendNotification("mappropinstancecmds_spawn_map_prop", ew, posData, false);
            //障碍物上的金币可以发光
            SetObstacleOutLine();
        }

        public void GenerateObstacleGold(List<Transform> goldPosList, MapItemProxy.PosData posData, bool isTimeGold)
        {
            _posData = posData;
            _isGold = true;
            _isTimeGold = isTimeGold;
            // A null or empty list sets only the flags. Otherwise the nodes are hidden until
            // ShowTimeGoldReward reactivates them, and time gold is spawned right away.
            if (null != goldPosList && goldPosList.Count != 0)
            {
                _obstacleGoldList = goldPosList;
                //隐藏节点
                for (int i = 0; i < goldPosList.Count; i++)
                {
                    goldPosList[i].gameObject.SetActive(false);
                }
                if (_isTimeGold)
                {
                    AppCore.Facade.SendNotification("mapgoldinstancecmds_instance", posData.posName, goldPosList, posData.goldDisType);
                }
            }
            //障碍物上的金币可以发光
            SetObstacleOutLine();
        }

        /// <summary>
        /// Hook called after prop or gold generation. The base does nothing.
        /// </summary>
        protected virtual void SetObstacleOutLine()
        {

        }
        #endregion

        protected override void OnDispose()
        {
            // Kills the icon and wait tweens, detaches the car listeners and undoes the trigger
            // subscriptions made in InitFinder.
            base.OnDispose();
            _guideIconScaleT?.Kill();
            _waitT?.Kill();
            RemoveDel();
            gameObject.UnHandleOnTriggerEnterEvent(OnOutSideTriggerEnter);
            gameObject.UnHandleOnTriggerExitEvent(OnOutSideTriggerExit);
        }

        protected void ObstacleOverCome(SingleObstacleWidget singleObstacleWidget)
        {
            //最后一个进行判定 
            if (_needOvercomeNum == _propIndex && _isPropReward)
            {
                // This branch runs once, for the piece overcome while the remaining count equals
                // _propIndex, because _isPropReward is cleared. Guide listeners are detached and
                // the guide is stopped first.
                if (null != _beginGuideAction)
                {
                    _carProxy.stopMove.RemoveListener(_beginGuideAction);
                    _beginGuideAction = null;
                }
                if (null != _stopGuideAction)
                {
                    _carProxy.moved.RemoveListener(_stopGuideAction);
                    _stopGuideAction = null;
                }
                StopGuide();
                _isPropReward = false;
                // Only points whose middle segment is exactly ZR or ZF spawn the prop. At other
                // points the reward flag is simply consumed.
                if (_splitName.Equals("ZR") || _splitName.Equals("ZF"))
                {
                    //找到生成道具的位置，生成道具
                    if (null == _mapItemProxy)
                    {
                        _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
                    }
                    // Moves the point's prop parent, found by _posData.posName, to the overcome
                    // piece and shows it. Its colliders are disabled so it cannot be collected
                    // mid-flight.
                    _mapItemProxy.pointInfoDic[_posData.posName].PropParentTrans.transform.position = singleObstacleWidget.gameObject.transform.position;
                    Transform propParent = _mapItemProxy.pointInfoDic[_posData.posName].PropParentTrans;
                    propParent.gameObject.SetActive(true);
                    var colList = propParent.GetComponentsInChildren<Collider>();
                    for (int i = colList.Length - 1; i >= 0; i--)
                    {
                        if (colList[i].enabled)
                        {
                            colList[i].enabled = false;
                        }
                    }
                    //屏蔽操作
                    AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
                    // Input and car movement are blocked while the prop flies.
                    AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
                    //设置生成道具的位置
                    var p = AppCore.Facade.GetProxy<CarProxy>("CarProxy");

                    var curve = AppCore.ComplexData.GetCurve("ObstaclePropCurve");
                    var seq = DOTween.Sequence();
                    // Jumps to 1 unit above the car with power 2.5, one hop, over 0.7 s on the
                    // curve. From 0.2 s it scales to 1 over 0.2 s.
                    seq.Append(propParent.DOJump(p.carTrans.position + Vector3.up * 1, 2.5f, 1, 0.7f, false).SetEase(curve));
                    seq.Insert(0.2f, propParent.DOScale(1f, 0.2f).SetEase(Ease.InExpo));

                    if (_posData.propTypeList.Count > 0 && !_posData.propTypeList.Contains(MapItemProxy.AllPropType.贴纸))
                    {
                        // Spins 360 degrees every 0.7 s, looping forever, unless the prop list is
                        // empty or contains 贴纸. SetTarget ties the whole sequence to propParent.
                        seq.Insert(0, propParent.DOBlendableRotateBy(new Vector3(0, 360, 0), 0.7f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1));
                    }
                    seq.SetTarget(propParent);
                    // At 0.5 s the colliders are turned back on if the parent still exists and has
                    // children, so the car can pick up the prop as it lands.
                    seq.InsertCallback(0.5f, () =>
                    {
                        if (null != propParent && propParent.childCount > 0)
                        {
                            for (int i = 0; i < colList.Length; i++)
                            {
                                colList[i].enabled = true;
                            }
                        }
                    });
                }
            }
            else if (!_isTimeGold && _isGold)
            {
                // Non-time gold pieces give one coin. The effect is spawned under this transform
                // and shifted by the piece's local position before it is handed to the effect
                // controller.
                AppCore.Facade.SendNotification("appcmd_get_coin", 1, false);
                var fxPrefabPath = "vehicleworld/effect/障碍金币特效.prefab";
                //不知道为什么预制件有偏移求，所以我们重新赋值
                var eff = App.Main.EffectManager.Load(fxPrefabPath, transform);
                eff.localPosition += singleObstacleWidget.transform.localPosition;
                AppCore.Facade.SendNotification("effectcontrollercmds_effect_add", eff.gameObject, 0.9f, 0f);
            }


            // Every piece, rewarded or not, loses its mark and tweens, leaves the list, is hidden
            // and triggers a nav-mesh update.
            singleObstacleWidget.DestroyExclamationMark();
            singleObstacleWidget.transform.DOKill();
            _singleObstacleList.Remove(singleObstacleWidget);

            singleObstacleWidget.gameObject.SetActive(false);

            //更新寻路网格
            AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");

            // With three pieces, the third overcome brings this to 0 and destroys the obstacle.
            _needOvercomeNum--;
            //变成0发送销毁
            if (_needOvercomeNum == 0)
            {
                DestroySelf();
            }
        }

        /// <summary>
        /// Disables the layer camera, detaches the listeners and stops the guide. The first
        /// finished obstacle marks the obstacle guide complete. Then it loads the bound area or
        /// reveals gold, notifies exit with true, disposes, and destroys the GameObject last.
        /// </summary>
        protected void DestroySelf()
        {
            //解除场景的层级摄像机
            AppCore.Facade.SendNotification("camerascmds_disable_layer_nine_cam");
            if (null != _beginGuideAction)
            {
                _carProxy.stopMove.RemoveListener(_beginGuideAction);
                _beginGuideAction = null;
            }
            if (null != _stopGuideAction)
            {
                _carProxy.moved.RemoveListener(_stopGuideAction);
                _stopGuideAction = null;
            }
            StopGuide();
            //这里进行桥接
            if (!SaveDataProxy.GetCompleteGuideObstacle())
            {
                SaveDataProxy.SetCompleteGuideObstacle(true);
            }
            if (!string.IsNullOrEmpty(_areaName))
            {
                //镜头已经加载的保存点（障碍物长驻点）
                SaveDataProxy.SetUnlockBindAreaCZFPos(_pointTf.name);
                AppCore.Facade.SendNotification("mapcmds_load_area", _areaName);
            }
            else    //直接生成点
            {
                ShowTimeGoldReward();
            }
            //障碍物引导结束
            AppCore.Facade.SendNotification("mapobstacleinstancecmds_exit_obstacle_area", this, true, _key);
            Dispose(false);
            UnityEngine.Object.Destroy(gameObject);
        }

        #region private 
        /// <summary>
        /// 展示碰触的金币奖励
        /// </summary>
        private void ShowTimeGoldReward()
        {
            // Applies only to gold obstacles with stored positions. It reactivates the nodes
            // hidden in GenerateObstacleGold and notifies with the grandparent's name, so this
            // transform needs a parent and a grandparent.
            if (_isGold)
            {
                if (null != _obstacleGoldList && _obstacleGoldList.Count != 0)
                {
                    for (int i = 0; i < _obstacleGoldList.Count; i++)
                    {
                        _obstacleGoldList[i].gameObject.SetActive(true);
                    }
                    AppCore.Facade.SendNotification("mapgoldinstancecmds_show", transform.parent.parent.name, _posData.goldShowType);
                }
            }
        }
        #endregion
    }
}
