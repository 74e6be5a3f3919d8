/*
 * Runs the decoration stage of a vehicle DIY workshop as a mediator that reacts to notices. When
 * it receives the enter-area notice, it parents the vehicle and loads the toolbar UI, a render
 * target, a decal helper and a per-shell rotation map. It then binds the painted result and the
 * decal texture onto the car material. Toolbar items get press, drag and release callbacks for
 * each prop type: brushes paint through the paint manager, stamps are drawn as GL quads into the
 * same result render texture, and stickers are baked by the decal helper while their data is
 * recorded in carDecalDataList. On leaving, the result is read back to a CPU texture, optionally
 * saved, and notices persist vehicle and decal data. Between operations, a spoken tip repeats on
 * the area's timer.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using App.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Rendering;
using static XPI.Aud;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// Mediator for the 装饰区 workshop area. Most setup happens asynchronously after the enter-area
    /// notice, so many fields stay null until EnterDecoration has finished its loads.
    /// </summary>
    public class DIYDecorationBlock : BlockMediator
    {
        /// <summary>
        /// Name passed to the base mediator constructor.
        /// </summary>
        public const string NAME = "DIYDecorationBlock";

        /// <summary>
        /// View component cast in OnRegistered; it supplies the camera, the car parent, the virtual
        /// cameras and the press, drag and release events.
        /// </summary>
        private DIYDecorationAreaWidget _widget;
        /// <summary>
        /// Vehicle being decorated, received as the third argument of the enter-area notice.
        /// </summary>
        private DIYVehicleEntityWidget _vehicleEntityWidget;
        /// <summary>
        /// Saved sticker data for the car. Entries are appended in the same order as _decalTrans,
        /// and UpArea removes from both lists at the same index.
        /// </summary>
        public List<GameProxy.DecalInfo> carDecalDataList;
        /// <summary>
        /// Brush painter. It is created in InitDecoration and re-initialised on a brush press after
        /// any stamp hit.
        /// </summary>
        private Babybus.Evo.Paint.WithAlphaBlendPaintManager _painter;
        /// <summary>
        /// Render texture holding the car's existing _PaintTex. InitDecoration uses it as the
        /// painter's starting content.
        /// </summary>
        private RenderTexture _oriRT;
        /// <summary>
        /// Render texture returned by the painter. It is bound as _PaintTex, stamps draw into it,
        /// and FinishDecoration reads it back.
        /// </summary>
        private RenderTexture _resultRT;
        private Camera _camera;
        private Material _stampMat;
        private Material _carMat;
        /// <summary>
        /// Set by InitDecoration and by each stamp hit. The next brush press then re-initialises
        /// the painter on the current _resultRT.
        /// </summary>
        private bool _isNeedResetPaint;
        private bool _isNeedResetSpray;
        /// <summary>
        /// Set to -1 by InitDecoration and to 0 by DownBrush.
        /// </summary>
        private int _brushOrSpray;
        /// <summary>
        /// Sticker picked by DownArea. UpArea removes it unless BeginDragArea has cleared it first.
        /// </summary>
        private GameObject _removeDecal;
        /// <summary>
        /// Shell model name. Raycast hits count as the car only when the hit transform's name
        /// contains this string.
        /// </summary>
        private string _carModelName;
        /// <summary>
        /// Vehicle unique id. FinishDecoration uses it to name the saved paint PNG and the decal
        /// output.
        /// </summary>
        private string _carId;
        private CarProxy _carProxy;
        /// <summary>
        /// Resource proxy whose diyResManager loads every prefab, material and texture used here.
        /// </summary>
        private ResManagerProxy _resProxy;
        /// <summary>
        /// Transforms of the placed stickers, index-aligned with carDecalDataList.
        /// </summary>
        private List<Transform> _decalTrans;
        private GetDecalTextrueWidget _getDecalWidget;
        /// <summary>
        /// Last raycast result shared by DragBrush and UpStamp. Callers overwrite it on every use.
        /// </summary>
        private RaycastHit[] _hits;
        /// <summary>
        /// Per-shell map sampled at the hit UV. Its red channel selects the rotation of a stamp or
        /// sticker.
        /// </summary>
        private Texture2D _carUVRotateTex;
        private bool _isBrushHit;
        /// <summary>
        /// Coroutine handle cleared by StopCheckSparkle, which is called on removal, on brush
        /// release and when leaving.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _checkSparkleCor;
        private SArea _area;
        private GameObject _sparcleEffectObj;
        private ITimeHandler _waitSparkleFadeOff;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Material applied to the tool for the fade-tool notice.
        /// </summary>
        private Material _toolAlphaMat;
        /// <summary>
        /// Material restored by the revert-fade notice and by OnRemoved.
        /// </summary>
        private Material _toolShadowMat;
        private EventStatisticsProxy _eventStatisticsProxy;
        /// <summary>
        /// Makes the brush usage event fire at most once per press. DownPaintTool resets it, and
        /// the first hit in DragBrush sets it.
        /// </summary>
        private bool _isPaintToolHitCountCounted;
        private bool _isChangeShell;
        /// <summary>
        /// Full render-texture edge length read from the global config. The painter's source
        /// texture is half this size, and it also normalises stamp size into UV units.
        /// </summary>
        private int _paintTexSize;
        /// <summary>
        /// Stamp edge size read from the config, in texel units. OnDrawEachCoord scales it by
        /// stampSize.
        /// </summary>
        private int _stampSize;
        /// <summary>
        /// Set by FinishDecoration. Every pending async continuation checks it and stops, so loads
        /// that finish after leaving change nothing.
        /// </summary>
        private bool _isFinishDecoration;
        private DIYDecorationToolsWidget _toolsWidget;
        /// <summary>
        /// False only until the first InitItems call. The first item set therefore does not start
        /// the tip timer; the tip is started after the entry voice completes instead.
        /// </summary>
        private bool _hasSwitched;
        /// <summary>
        /// Sentinel -1 until the tip voice has played once. After that it holds the clip length
        /// used to space the repeats.
        /// </summary>
        private float _tipVoiceLength = -1.0f;
        /// <summary>
        /// Timer handle for the pending tip timeout or interval. StopTip clears it.
        /// </summary>
        private ITimeHandler _tipVoiceHandler;
        
        /// <summary>
        /// Scale factor applied to _stampSize when building the stamp quad.
        /// </summary>
        public float stampSize = 0.2f;

        public DIYDecorationBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Registers the toolbar proxy and the tool lock-state proxy together with this mediator.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            var list = new List<IProxy>();
            list.Add(new DIYDecorationToolBarProxy());
            list.Add(new DecorationToolLockStateInfoProxy());
            return list;
        }

        /// <summary>
        /// Registers no command types.
        /// </summary>
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Notices this mediator handles. The two item-info listener notices are accepted but do
        /// nothing in HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("diyworkshopcmds_enter_area");
            list.Add("diydecorationcmds_init_items");
            list.Add("diydecorationcmds_begin_operate");
            list.Add("diydecorationcmds_end_operate");
            list.Add("diyworkshopcmds_add_update_item_info_listener");
            list.Add("diyworkshopcmds_remove_update_item_info_listener");
            list.Add("diydecorationcmds_leave_decoration");
            list.Add("diydecorationcmds_fade_tool");
            list.Add("diydecorationcmds_revert_fade_tool");
            return list;
        }

        /// <summary>
        /// Dispatches notices by name. The argument layout of each notice is fixed by its sender.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "diyworkshopcmds_enter_area":
                    // Expects args[0] to be the area, args[1] the VehicleData and args[2] the
                    // entity widget. Other areas are ignored.
                    if ((DIYWorkshopProxy.WorkshopArea)args[0] == DIYWorkshopProxy.WorkshopArea.装饰区)
                    {
                        var vd = args[1] as GameProxy.VehicleData;
                        _carId = vd.uniId;
                        var diyWorkshopProxy =
                            AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");

                        // For a newly added car, carDecalDataList is left as it is; InitDecals
                        // then replaces a null or empty list with a new one. For a shell change,
                        // the list starts empty and the saved stickers are dropped.
                        if (diyWorkshopProxy.isAddNewCar)
                        {
                            _isChangeShell = false;
                        }
                        else
                        {
                            _isChangeShell = diyWorkshopProxy.isChangeShell;
                            carDecalDataList = new List<GameProxy.DecalInfo>();
                            if (!_isChangeShell)
                                if (vd.decals != null && vd.decals.Count > 0)
                                {
                                    carDecalDataList.AddRange(vd.decals);
                                }
                        }

                        EnterDecoration(args[2] as DIYVehicleEntityWidget);

                        _eventStatisticsProxy.SendCollectEnterDIYArea("DIYDecoration", "装饰");
                    }

                    break;
                case "diydecorationcmds_init_items":
                    // Expects args[0] to be the prop type and args[1] the item widgets to wire up.
                    InitItems((MapItemProxy.AllPropType)args[0], (List<DIYDecorationItemWidget>)args[1]);
                    break;
                case "diydecorationcmds_begin_operate":
                    // A tool operation is starting, so the repeating tip is silenced.
                    StopTip();
                    break;
                case "diydecorationcmds_end_operate":
                    // The operation has ended, so the tip countdown restarts from 5 seconds.
                    StartTip();
                    break;
                case "diyworkshopcmds_add_update_item_info_listener":
                    break;
                case "diyworkshopcmds_remove_update_item_info_listener":
                    break;
                case "diydecorationcmds_leave_decoration":
                    // args[0] is true to save the result, false to leave without saving.
                    FinishDecoration((bool)args[0]);
                    break;
                case "diydecorationcmds_fade_tool":
                    // Only a vehicle with a real tool mounted has tool materials loaded, so the
                    // tool's material is swapped only in that case.
                    if (_vehicleEntityWidget.tool != null && _vehicleEntityWidget.tool.toolType != LoadAssetsDataProxy.ToolType.None)
                    {
                        _vehicleEntityWidget.SetToolMat(_toolAlphaMat);
                        AppCore.Facade.SendNotification("diyvehiclecmds_fade_tool");
                    }
                    break;
                case "diydecorationcmds_revert_fade_tool":
                    if (_vehicleEntityWidget.tool != null && _vehicleEntityWidget.tool.toolType != LoadAssetsDataProxy.ToolType.None)
                    {
                        // The order is the reverse of the fade case: notify first, then restore
                        // the shadow material.
                        AppCore.Facade.SendNotification("diyvehiclecmds_revert_fade_tool");
                        _vehicleEntityWidget.SetToolMat(_toolShadowMat);
                    }

                    break;
            }
        }

        /// <summary>
        /// Caches the view, the camera and the proxies, and reads texture sizes from the global
        /// config. carDecalDataList is reset to null so a previous session's list is not reused.
        /// </summary>
        protected override void OnRegistered()
        {
            _widget = ViewComponent as DIYDecorationAreaWidget;
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            _camera = _widget.MainCamera;
            _cancellationTokenSource = new CancellationTokenSource();
            _eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>("EventStatisticsProxy");
            var globalConfigProxy =
                AppCore.Facade.GetProxy<GlobalConfigProxy>("GlobalConfigProxy");
            _paintTexSize = globalConfigProxy.CarDecorationTexSize;
            _stampSize = globalConfigProxy.CarStampSize;
            carDecalDataList = null;
        }

        /// <summary>
        /// Creates the painter on top of _oriRT using a half-size source texture. For example, a
        /// _paintTexSize of 1024 gives a 512x512 texture. The painter uses UV index 2, matching the
        /// textureCoord2 hits in DragBrush. It also clones the stamp material and marks painter and
        /// spray for a reset on the first brush press.
        /// </summary>
        private void InitDecoration()
        {
            var paintTex = new Texture2D((int)(_paintTexSize * 0.5f), (int)(_paintTexSize * 0.5f));
            _painter = new Babybus.Evo.Paint.WithAlphaBlendPaintManager();
            _painter.Init(_carModelName, paintTex, null, _oriRT,
                Babybus.Evo.Paint.WithAlphaBlendPaintManager.PaintType.Alpha,
                0f, _camera, _paintTexSize);
            _painter.SetPaintTextureScale(Vector2.one * 4);
            _painter.SetUVIndex(2);

            _resultRT = _painter.GetResultRenderTexture();
            var stampMat =
                AppCore.Res.Load<Material>("vehicleworld/material/stampmat.mat");
            // The loaded material is copied, so setting _MainTex in StampOn does not alter the
            // shared asset.
            _stampMat = new Material(stampMat.Result);

            _isNeedResetPaint = true;
            _isNeedResetSpray = true;
            _brushOrSpray = -1;
        }

        /// <summary>
        /// Copies an existing paint texture into _oriRT after clearing it to black. A null texture
        /// leaves _oriRT as created.
        /// </summary>
        private void InitOriTex(Texture2D tex)
        {
            if (null != tex)
            {
                Graphics.SetRenderTarget(_oriRT);
                GL.PushMatrix();
                GL.Clear(true, true, Color.black);
                Graphics.Blit(tex, _oriRT);
                GL.PopMatrix();
            }
        }

        /// <summary>
        /// Allocates the square render target that InitOriTex fills and InitDecoration passes to
        /// the painter. It must run before both.
        /// </summary>
        private void InitRTs()
        {
            _oriRT = new RenderTexture(_paintTexSize, _paintTexSize, 24);
            _oriRT.autoGenerateMips = false;
        }

        /// <summary>
        /// Rebuilds the saved stickers on the decal helper in list order, which keeps _decalTrans
        /// aligned with carDecalDataList. With no saved data, it creates an empty list for new
        /// stickers.
        /// </summary>
        private async void InitDecals()
        {
            _decalTrans = new List<Transform>();
            if (carDecalDataList != null && carDecalDataList.Count > 0)
            {
                var g = await LoadDecal();
                // Leaving during the await abandons the rebuild.
                if (Destroyed || _isFinishDecoration) return;
                for (var i = 0; i < carDecalDataList.Count; i++)
                {
                    _decalTrans.Add(_getDecalWidget.GenerateStampOnUV(g, carDecalDataList[i]));
                }
            }
            else
            {
                carDecalDataList = new List<GameProxy.DecalInfo>();
            }
        }

        /// <summary>
        /// Loads the sticker prefab. It returns null if the mediator was destroyed, the load failed
        /// or decoration has already finished.
        /// </summary>
        private async Task<GameObject> LoadDecal()
        {
            var decalRes =
                await _resProxy.diyResManager.LoadAsync<GameObject>(
                    "vehicleworld/prefab/diyworkshop/decoration/diydecorationdecal.prefab",
                    releasePolicy: ReleasePolicy.LimitStorageSpace);
            if (Destroyed) return null;
            return null != decalRes && null != decalRes.Result && !_isFinishDecoration
                ? decalRes.Result
                : null;
        }

        /// <summary>
        /// Cancels the token source, stops the sparkle timers, puts the shadow material back on the
        /// tool and closes the toolbar window.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }

            StopCheckSparkle();
            StopWaitSparkleFadeOff();

            if (null != _toolShadowMat)
            {
                _vehicleEntityWidget.SetToolMat(_toolShadowMat);
            }

            AppCore.UI.Close(UIs.WndDIYDecorationToolBar);
        }

        /// <summary>
        /// Entry sequence after the enter-area notice. Each await is followed by a Destroyed or
        /// _isFinishDecoration check, because the player can leave while a load is pending. Render
        /// targets are created before the original paint is copied. The painter is built only after
        /// that copy, and the material textures are bound last, once the painter and the decal
        /// helper exist.
        /// </summary>
        private async void EnterDecoration(DIYVehicleEntityWidget vehicleEntityWidget)
        {
            _isFinishDecoration = false;
            _vehicleEntityWidget = vehicleEntityWidget;
            _vehicleEntityWidget.transform.SetParent(_widget.CarParentTrans.transform);
            _carModelName = _vehicleEntityWidget.GetShellModelName();

            _widget.InitInteraction(_vehicleEntityWidget.transform, true);
            // Area gestures drive sticker removal and auto-rotation through DownArea,
            // BeginDragArea and UpArea.
            _widget.down += DownArea;
            _widget.beginDrag += BeginDragArea;
            _widget.up += UpArea;
            if (Destroyed || _isFinishDecoration) return;
            _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");

            InstantiateDecorationUI();

            // Sets a 0.3 second camera blend before switching to the area's virtual camera.
            SendNotification("camerascmds_set_cam_blend_time", 0.3f);
            _widget.vCam.SetActive(true);
            _widget.ReferenceCamera.SetActive(false);
            _widget.SetVirtualCam(_widget.vCam);

            await AppCore.UI.ShowAsync(UIs.WndToolItemInfo);
            if (Destroyed || _isFinishDecoration) return;
            SendNotification("diyworkshopcmds_reset_tool_item_info");

            InitRTs();

            _carProxy =
                AppCore.Facade.GetProxy<CarProxy>("CarProxy");

            // Gets the car's decoration material. Its current _PaintTex is the starting content
            // for painting.
            _carMat = _vehicleEntityWidget.GetReadyToDecoration();
            var oriTex = _carMat.GetTexture("_PaintTex") as Texture2D;
            if (null != oriTex)
            {
                InitOriTex(oriTex);
            }

            var getDecalRes =
                await _resProxy.diyResManager.LoadAsync<GameObject>(
                    "vehicleworld/prefab/getdecaltextrue.prefab",
                    releasePolicy: ReleasePolicy.LimitStorageSpace);
            if (Destroyed || getDecalRes == null || null == getDecalRes.Result || _isFinishDecoration) return;
            var getDecal = Object.Instantiate(getDecalRes.Result,
                _widget.transform);
            _getDecalWidget = AddWidget<GetDecalTextrueWidget>(getDecal.transform);
            _getDecalWidget.Init();

            // Builds the rotation-map path from the shell and vehicle types, both 1-based and
            // zero-padded. For example, shellType 2 and vehicleType 0 give
            // caruvrotatetex/01/03.png.
            var carUVRotateTexPath = $"vehicleworld/textures/diy/caruvrotatetex/01/01.png";
            var temStrs = carUVRotateTexPath.Split('/');
            temStrs[temStrs.Length - 1] =
                temStrs[temStrs.Length - 1].Replace("01", (_vehicleEntityWidget.shell.shellType + 1).ToString("00"));
            temStrs[temStrs.Length - 2] =
                temStrs[temStrs.Length - 2].Replace("01", ((int)_vehicleEntityWidget.vehicleType + 1).ToString("00"));
            carUVRotateTexPath = "";
            for (var i = 0; i < temStrs.Length; i++)
            {
                carUVRotateTexPath += temStrs[i];
                if (i != temStrs.Length - 1)
                {
                    carUVRotateTexPath += "/";
                }
            }

            var carUVRotateTexRes =
                await _resProxy.diyResManager.LoadAsync<Texture2D>(carUVRotateTexPath,
                    releasePolicy: ReleasePolicy.LimitStorageSpace);
            if (Destroyed || carUVRotateTexRes == null || null == carUVRotateTexRes.Result ||
                _isFinishDecoration) return;
            _carUVRotateTex = carUVRotateTexRes.Result;
            if (_vehicleEntityWidget.tool != null && _vehicleEntityWidget.tool.toolType != LoadAssetsDataProxy.ToolType.None)
            {
                await InitToolMat();
                if (Destroyed || _isFinishDecoration) return;
            }

            // Placed after the optional tool-material load so that the painter and decals are set
            // up only once the tool path has completed.
            InitDecoration();
            InitDecals();

            // From here the car shows the painter's live result and the decal helper's render
            // texture instead of its saved textures.
            _carMat.SetTexture("_PaintTex", _resultRT);
            _carMat.SetTexture("_Decals", _getDecalWidget.GetRenderTex());
            // The repeating tip starts only when this voice finishes, and only if decoration is
            // still active.
            Audio.Voice.Play("$voice/vs6902038.ogg").PlaybackComplete.AddListener(info =>
            {
                if (Destroyed || _isFinishDecoration) return;
                StartTip();
            });
        }

        /// <summary>
        /// Loads and binds the toolbar window, then instantiates the tools prefab under the view.
        /// _toolsWidget, which every drag handler uses, is set only after both loads complete.
        /// </summary>
        private async void InstantiateDecorationUI()
        {
            var uiRes = await _resProxy.diyResManager.LoadAsync<GameObject>(
                "vehicleworld/prefab/diyworkshop/decoration/ui_wnd_diydecorationtoolbar.prefab",
                releasePolicy: ReleasePolicy.LimitStorageSpace);
            var ui = Object.Instantiate(uiRes.Result,
                AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));
            UIManager.BindUI(ui.transform, typeof(UI_Wnd_DIYDecorationToolBarView),
                UIs.WndDIYDecorationToolBar);

            var decorationToolsRes = await _resProxy.diyResManager.LoadAsync<GameObject>(
                "vehicleworld/prefab/diyworkshop/decoration/diydecorationtools.prefab",
                releasePolicy: ReleasePolicy.LimitStorageSpace);
            var toolsUI = ui = Object.Instantiate(decorationToolsRes?.Result,
                _widget.transform);
            _toolsWidget = AddWidget<DIYDecorationToolsWidget>(toolsUI.transform);
        }

        /// <summary>
        /// Chooses the fade and shadow materials for the mounted tool type, then loads them in
        /// sequence. Each load stops if decoration was left meanwhile.
        /// </summary>
        private async Task InitToolMat()
        {
            string toolMatPath = "";
            string shadowMatPath = "";
            switch (_vehicleEntityWidget.tool.toolType)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    toolMatPath = "vehicleworld/material/diy/tool/tool01.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool01.mat";
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    toolMatPath = "vehicleworld/material/diy/tool/tool02.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool02.mat";
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    toolMatPath = "vehicleworld/material/diy/tool/tool03.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool03.mat";
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    toolMatPath = "vehicleworld/material/diy/tool/tool04.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool04.mat";
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    toolMatPath = "vehicleworld/material/diy/tool/tool05.mat";
                    shadowMatPath = "vehicleworld/material/toolshadowmats/tool05.mat";
                    break;
            }

            var beaconMatRes =
                await _resProxy.diyResManager.LoadAsync<Material>(toolMatPath,
                    releasePolicy: ReleasePolicy.LimitStorageSpace);
            if (Destroyed || _isFinishDecoration) return;
            _toolAlphaMat = beaconMatRes.Result;
            beaconMatRes =
                await _resProxy.diyResManager.LoadAsync<Material>(
                    shadowMatPath, releasePolicy: ReleasePolicy.LimitStorageSpace);
            if (Destroyed || _isFinishDecoration) return;
            _toolShadowMat = beaconMatRes.Result;
        }

        /// <summary>
        /// Wires press, drag and release callbacks for the selected prop type onto every item
        /// widget, then plays that type's voice. From the second call onward, it also restarts the
        /// tip countdown.
        /// </summary>
        private void InitItems(MapItemProxy.AllPropType propType, List<DIYDecorationItemWidget> items)
        {
            switch (propType)
            {
                case MapItemProxy.AllPropType.刷子:
                    for (var i = 0; i < items.Count; i++)
                    {
                        items[i].SetDragCallBack(DownBrush, DragBrush, UpPaintTool);
                    }

                    ShowBrushes();
                    break;
                case MapItemProxy.AllPropType.印章:
                    for (var i = 0; i < items.Count; i++)
                    {
                        items[i].SetDragCallBack(DownStamp, DragStamp, UpStamp);
                    }

                    ShowStamps();
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    for (var i = 0; i < items.Count; i++)
                    {
                        items[i].SetDragCallBack(DownDecal, DragDecal, UpDecal);
                    }

                    ShowDecals();
                    break;
            }
            if (_hasSwitched)
            {
                StartTip();
            }
            else
            {
                _hasSwitched = true;
            }
        }

        /// <summary>
        /// Plays the brush voice only when the entry voice is not playing, so the two do not
        /// overlap on entry.
        /// </summary>
        private void ShowBrushes()
        {
            var welcomeVoiceInfo = Audio.Voice.GetInfo("$voice/vs6902038.ogg");
            if (welcomeVoiceInfo == null || !welcomeVoiceInfo.IsPlaying)
            {
                Audio.Voice.Play("$voice/vs6902015.ogg");
            }
        }

        private void ShowStamps()
        {
            Audio.Voice.Play("$voice/vs6902016.ogg");
        }

        private void ShowDecals()
        {
            Audio.Voice.Play("$voice/vs6902017.ogg");
        }

        /// <summary>
        /// Switches the mode to brush. The paint setup runs only when the tools widget invokes the
        /// callback passed to OnBeginDrag.
        /// </summary>
        private void DownBrush(DIYDecorationItemWidget itemWidget)
        {
            if (_brushOrSpray != 0)
            {
                _brushOrSpray = 0;
                _isNeedResetSpray = true;
            }

            _toolsWidget.OnBeginDrag(MapItemProxy.AllPropType.刷子, itemWidget.typeNum, itemWidget.GetScreenPos(),
                () =>
                {
                    var brushTex = _toolsWidget.Brush_Widget.brushTex;
                    var baseTex = _toolsWidget.Brush_Widget.baseTex;
                    DownPaintTool(brushTex, baseTex, false);
                });
        }

        /// <summary>
        /// Prepares the painter for a brush press. After InitDecoration or a stamp hit, it
        /// re-initialises the painter on the current _resultRT, which InitDecoration did with
        /// _oriRT. It then rebinds _PaintTex to the texture the painter now returns, so content
        /// stamped into _resultRT is carried forward.
        /// </summary>
        private void DownPaintTool(Texture brushTex, Texture baseTex, bool isSpray)
        {
            if (_isNeedResetPaint)
            {
                _painter.Init(_carModelName, brushTex, null, _resultRT,
                    Babybus.Evo.Paint.WithAlphaBlendPaintManager.PaintType.Alpha, 0.3f, _camera, _paintTexSize);
                _painter.SetPaintTextureScale(Vector2.one * 4);
                _resultRT = _painter.GetResultRenderTexture();
                _carMat.SetTexture("_PaintTex", _resultRT);
                _isNeedResetPaint = false;
            }

            if (_isNeedResetSpray)
            {
                _isNeedResetSpray = false;
            }

            _painter.SetBrushTexture(brushTex, baseTex, true);
            _isPaintToolHitCountCounted = false;
        }

        /// <summary>
        /// Casts from the brush's screen position, up to 50 units, and paints at the second UV set
        /// of the first hit on the car.
        /// </summary>
        private void DragBrush(DIYDecorationItemWidget itemWidget)
        {
            var brushScreenPos2D = _toolsWidget.Brush_Widget.GetScreenPos();

            _isBrushHit = false;
            _hits = Physics.RaycastAll(_camera.ScreenPointToRay(brushScreenPos2D), 50.0f);
            for (var i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains(_carModelName))
                {
                    var col = _hits[i].collider as MeshCollider;
                    // Texture coordinates are only meaningful for a MeshCollider with a mesh.
                    // Without one the whole handler returns early, so the hit effect and OnDrag
                    // are skipped for that frame.
                    if (col == null || col.sharedMesh == null)
                    {
                        return;
                    }

                    _painter.PaintingByUV(_hits[i].textureCoord2, false);
                    _isBrushHit = true;
                    break;
                }
            }

            // The hit effect follows whether this frame touched the car. The usage event is sent
            // once per press.
            if (_isBrushHit)
            {
                _toolsWidget.Brush_Widget.StartHitEffect();
                if (!_isPaintToolHitCountCounted)
                {
                    _eventStatisticsProxy.SendCollectChangeItem(DIYDecorationToolBarProxy.DecorationType.Brush);
                    _isPaintToolHitCountCounted = true;
                }
            }
            else
            {
                _toolsWidget.Brush_Widget.StopHitEffect(true);
            }

            _toolsWidget.OnDrag();
        }

        private void UpPaintTool(DIYDecorationItemWidget itemWidget)
        {
            StopCheckSparkle();

            // Setting the flag on release keeps any stray later drag call from sending the event
            // again.
            _isPaintToolHitCountCounted = true;
            _toolsWidget.OnEndDrag();
        }

        private void DownStamp(DIYDecorationItemWidget itemWidget)
        {
            _toolsWidget.OnBeginDrag(MapItemProxy.AllPropType.印章, itemWidget.typeNum, itemWidget.GetScreenPos(),
                null);
        }

        private void DragStamp(DIYDecorationItemWidget itemWidget)
        {
            _toolsWidget.OnDrag();
        }

        /// <summary>
        /// Ends the drag and tests the drop. StampOn is assigned after PlayStamp, so it is reached
        /// only if the stamp widget calls the delegate after PlayStamp returns.
        /// </summary>
        private void UpStamp(DIYDecorationItemWidget itemWidget)
        {
            _toolsWidget.OnEndDrag();
            UpStamp();
            _toolsWidget.Stamp_Widget.stamp = StampOn;
        }

        /// <summary>
        /// Raycasts from the stamp's ray point. On a car hit, it reads the rotation map at the hit
        /// UV and plays the stamp there; otherwise it sends the stamp back.
        /// </summary>
        private void UpStamp()
        {
            var stamp = _toolsWidget.Stamp_Widget;

            _hits = Physics.RaycastAll(_camera.ScreenPointToRay(stamp.GetRayPointScreenPos()), 50.0f);

            var isStampHit = false;
            for (var i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains(_carModelName))
                {
                    var col = _hits[i].collider as MeshCollider;
                    if (col == null || col.sharedMesh == null)
                    {
                        return;
                    }

                    var uv = _hits[i].textureCoord2;
                    // Converts the UV to pixel coordinates. For example, uv (0.5, 0.25) on a
                    // 256x256 map reads pixel (128, 64).
                    var rotColor = _carUVRotateTex.GetPixel((int)(uv.x * _carUVRotateTex.width),
                        (int)(uv.y * _carUVRotateTex.height));
                    int rot;
                    // Red is bucketed in steps of 50/255. For example, r = 0.3 (about 76/255)
                    // falls under 100/255 and gives 90. Values of 200/255 and above give 0, the
                    // same as the lowest bucket.
                    if (rotColor.r < 50f / 255f)
                    {
                        rot = 0;
                    }
                    else if (rotColor.r < 100f / 255f)
                    {
                        rot = 90;
                    }
                    else if (rotColor.r < 150f / 255f)
                    {
                        rot = 180;
                    }
                    else if (rotColor.r < 200f / 255f)
                    {
                        rot = 270;
                    }
                    else
                    {
                        rot = 0;
                    }

                    // The stamp will write into _resultRT, so the next brush press must
                    // re-initialise the painter on it.
                    _isNeedResetPaint = true;
                    _isNeedResetSpray = true;
                    isStampHit = true;
                    stamp.PlayStamp(_hits[i].textureCoord2, rot);
                    _eventStatisticsProxy.SendCollectChangeItem(DIYDecorationToolBarProxy.DecorationType.Stamp);
                    break;
                }
            }

            if (!isStampHit)
            {
                stamp.Back();
            }
        }

        /// <summary>
        /// Draws the stamp texture as one quad into _resultRT. GL.LoadOrtho makes coordinates run
        /// from 0 to 1 across the target, so the hit UV is used directly as the quad centre.
        /// </summary>
        private void StampOn(Texture tex, Vector2 uv, int rot)
        {
            _stampMat.SetTexture("_MainTex", tex);
            Graphics.SetRenderTarget(_resultRT);
            GL.PushMatrix();
            GL.LoadOrtho();
            _stampMat.SetPass(0);

            GL.Begin(GL.QUADS);
            OnDrawEachCoord(uv.x, uv.y, _stampSize, rot);
            GL.End();

            GL.PopMatrix();
        }

        /// <summary>
        /// Builds a square around (x, y) with half-size width * stampSize * 0.5 / _paintTexSize.
        /// For example, width 512, stampSize 0.2 and size 1024 give 0.05, so centre (0.5, 0.5)
        /// spans 0.45 to 0.55 on both axes. Each rotation case moves the texture corners one vertex
        /// around the quad. Any rotation value other than the four handled cases emits no vertices.
        /// </summary>
        protected void OnDrawEachCoord(float x, float y, int width, int rot = 0)
        {
            float x1 = x - ((width * stampSize * 0.5f) / _paintTexSize);
            float x2 = x + ((width * stampSize * 0.5f) / _paintTexSize);
            float y1 = y + ((width * stampSize * 0.5f) / _paintTexSize);
            float y2 = y - ((width * stampSize * 0.5f) / _paintTexSize);

            switch (rot)
            {
                case 0:
                    GL.TexCoord2(0, 0);
                    GL.Vertex3(x1, y2, 0);
                    GL.TexCoord2(0, 1);
                    GL.Vertex3(x1, y1, 0);
                    GL.TexCoord2(1, 1);
                    GL.Vertex3(x2, y1, 0);
                    GL.TexCoord2(1, 0);
                    GL.Vertex3(x2, y2, 0);
                    break;
                case 90:
                    GL.TexCoord2(0, 0);
                    GL.Vertex3(x1, y1, 0);
                    GL.TexCoord2(0, 1);
                    GL.Vertex3(x2, y1, 0);
                    GL.TexCoord2(1, 1);
                    GL.Vertex3(x2, y2, 0);
                    GL.TexCoord2(1, 0);
                    GL.Vertex3(x1, y2, 0);
                    break;
                case 180:
                    GL.TexCoord2(0, 0);
                    GL.Vertex3(x2, y1, 0);
                    GL.TexCoord2(0, 1);
                    GL.Vertex3(x2, y2, 0);
                    GL.TexCoord2(1, 1);
                    GL.Vertex3(x1, y2, 0);
                    GL.TexCoord2(1, 0);
                    GL.Vertex3(x1, y1, 0);
                    break;
                case 270:
                    GL.TexCoord2(0, 0);
                    GL.Vertex3(x2, y2, 0);
                    GL.TexCoord2(0, 1);
                    GL.Vertex3(x1, y2, 0);
                    GL.TexCoord2(1, 1);
                    GL.Vertex3(x1, y1, 0);
                    GL.TexCoord2(1, 0);
                    GL.Vertex3(x2, y1, 0);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sticker press and drag only move the tools widget. Placement is decided on release.
        /// </summary>
        private void DownDecal(DIYDecorationItemWidget itemWidget)
        {
            _toolsWidget.OnBeginDrag(MapItemProxy.AllPropType.贴纸, itemWidget.typeNum, itemWidget.GetScreenPos(),
                null);
        }

        private void DragDecal(DIYDecorationItemWidget itemWidget)
        {
            _toolsWidget.OnDrag();
        }

        /// <summary>
        /// Tests the sticker drop. On a car hit, it copies the dragged sticker, orients it from the
        /// rotation map and bakes it through the decal helper. The sticker is recorded in both
        /// carDecalDataList and _decalTrans, keeping them aligned.
        /// </summary>
        private void UpDecal(DIYDecorationItemWidget itemWidget)
        {
            _toolsWidget.OnEndDrag();

            var decal = _toolsWidget.Decal_Widget;

            var hits = Physics.RaycastAll(
                _camera.ScreenPointToRay(decal.GetRayPointScreenPos()), 50.0f);

            var isDecalHit = false;
            for (var i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.name.Contains(_carModelName))
                {
                    var col = hits[i].collider as MeshCollider;
                    if (col == null || col.sharedMesh == null)
                    {
                        return;
                    }

                    var uv = hits[i].textureCoord2;
                    var trans = Object.Instantiate(_toolsWidget.Decal).transform;
                    var rotColor = _carUVRotateTex.GetPixel((int)(uv.x * _carUVRotateTex.width),
                        (int)(uv.y * _carUVRotateTex.height));

                    // Uses the same red buckets as UpStamp. Each orientation adds a Z roll to a
                    // base 180-degree Y turn, and values of 200/255 and above fall back to the
                    // unrolled orientation.
                    if (rotColor.r < 50f / 255f)
                    {
                        trans.localEulerAngles = Vector3.up * 180;
                    }
                    else if (rotColor.r < 100f / 255f)
                    {
                        trans.localEulerAngles = new Vector3(0, 180, 90);
                    }
                    else if (rotColor.r < 150 / 255f)
                    {
                        trans.localEulerAngles = new Vector3(0, 180, 180);
                    }
                    else if (rotColor.r < 200 / 255f)
                    {
                        trans.localEulerAngles = new Vector3(0, 180, -90);
                    }
                    else
                    {
                        trans.localEulerAngles = Vector3.up * 180;
                    }

                    _getDecalWidget.GenerateStampOnUV(trans, uv);
                    AddDecalData(decal.type, uv, trans.localEulerAngles);
                    _decalTrans.Add(trans);
                    isDecalHit = true;
                    Audio.Sound.Play(
                        "vehicleworld/audio/sound/diy/sfxs6903033.ogg");
                    _eventStatisticsProxy.SendCollectChangeItem(DIYDecorationToolBarProxy.DecorationType.Decal);
                    break;
                }
            }

            // After a hit the dragged preview is hidden, because the placed copy replaces it. A
            // miss sends it back.
            if (isDecalHit)
            {
                _toolsWidget.Decal.SetActive(false);
            }
            else
            {
                decal.Back();
            }
        }

        /// <summary>
        /// Removes the sparkle coroutine from the area scheduler, if one is set, and clears the
        /// handle so a repeat call is harmless.
        /// </summary>
        private void StopCheckSparkle()
        {
            if (_checkSparkleCor != null)
            {
                _area.Coroutine.Remove(_checkSparkleCor);
                _checkSparkleCor = null;
            }
        }

        /// <summary>
        /// Same pattern as StopCheckSparkle, for the sparkle fade-off timer.
        /// </summary>
        private void StopWaitSparkleFadeOff()
        {
            if (_waitSparkleFadeOff != null)
            {
                _area.Time.Remove(_waitSparkleFadeOff);
                _waitSparkleFadeOff = null;
            }
        }

        private void HideSparkle()
        {
            StopCheckSparkle();
            if (null != _sparcleEffectObj)
            {
                _sparcleEffectObj.SetActive(false);
            }
        }

        /// <summary>
        /// On press, finds the car hit under the pointer. It then casts a second ray from the decal
        /// helper's matching position along its camera's forward axis, up to 10 units on layer 20,
        /// to pick a placed sticker for removal.
        /// </summary>
        private void DownArea(Vector2 p)
        {
            _removeDecal = null;
            var ray = _camera.ScreenPointToRay(p);
            var hits = Physics.RaycastAll(ray, 50f);

            for (var i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.name.Contains(_carModelName))
                {
                    var col = hits[i].collider as MeshCollider;
                    // The early return leaves _removeDecal null, so nothing is removed on release.
                    if (col == null || col.sharedMesh == null)
                    {
                        return;
                    }

                    var uv = hits[i].textureCoord2;
                    if (_getDecalWidget != null && null != _getDecalWidget.camTrans)
                    {
                        ray.origin = _getDecalWidget.GetHitPos(uv);
                        ray.direction = _getDecalWidget.camTrans.forward;
                        if (Physics.Raycast(ray, out var rayhit, 10f, 1 << 20))
                        {
                            _removeDecal = rayhit.transform.gameObject;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any drag cancels a pending sticker removal, so dragging turns the car instead of
        /// deleting.
        /// </summary>
        private void BeginDragArea(Vector2 pos)
        {
            _vehicleEntityWidget?.StopAutoRotate();
            _removeDecal = null;
        }

        /// <summary>
        /// Removes the sticker picked on press. It triggers its animation, which destroys the
        /// object when the named animation starts, and drops it from the decal helper. The matching
        /// index is removed from both lists, which relies on them staying aligned. Auto-rotation
        /// resumes in every case.
        /// </summary>
        private void UpArea(Vector2 pos)
        {
            if (null != _removeDecal)
            {
                var trans = _removeDecal;
                var animation = _removeDecal.transform.GetChild(0).GetComponent<Animator>();
                animation.AddAnimationStartEvent("贴纸_通用_贴上_贴纸_通用_贴上_快", () => { Object.Destroy(trans); });
                animation.SetTrigger("Play");
                _getDecalWidget.RemoveDecal(trans.transform);
                for (var i = 0; i < _decalTrans.Count; i++)
                {
                    if (_decalTrans[i] == trans.transform)
                    {
                        _decalTrans.RemoveAt(i);
                        carDecalDataList.RemoveAt(i);
                        break;
                    }
                }

                _removeDecal = null;
                Audio.Sound.Play(
                    "vehicleworld/audio/sound/diy/sfxs6903034.ogg");
            }

            _vehicleEntityWidget?.AutoRotate();
        }

        /// <summary>
        /// Leaves decoration. It first marks the session finished so pending async steps stop. It
        /// copies the paint render texture to a CPU texture and binds that as _PaintTex, saving it
        /// as &lt;carId&gt;.png when saving. The decal texture is rebound the same way, and both
        /// paths send the decal list.
        /// </summary>
        private void FinishDecoration(bool isSave)
        {
            _isFinishDecoration = true;
            HideOptionBar(isSave);
            HideSparkle();
            StopTip();
            // Without the car material, EnterDecoration did not get far enough to bind anything,
            // so there is nothing to bake.
            if (null == _carMat) return;
            if (null != _resultRT)
            {
                // ReadPixels reads from the active render texture, so _resultRT is made active
                // temporarily and the previous target is restored afterwards.
                var oldRT = RenderTexture.active;
                RenderTexture.active = _resultRT;
                var tex = new Texture2D(_resultRT.width, _resultRT.height, TextureFormat.ARGB32, false);
                tex.ReadPixels(new Rect(0, 0, _resultRT.width, _resultRT.height), 0, 0);
                tex.Apply();
                if (isSave)
                {
                    var diyWorkshopProxy =
                        AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
                    diyWorkshopProxy.isBackToLastScene = false;
                    diyWorkshopProxy.isUpdateVehicleData = true;
                    TextureSaveTool.SaveTex(tex,
                        _carProxy.CarDecorationTexSavePath,
                        _carId + ".png");
                }

                RenderTexture.active = oldRT;
                _carMat.SetTexture("_PaintTex", tex);
            }

            if (isSave)
            {
                if (_getDecalWidget != null)
                    _carMat.SetTexture("_Decals",
                        _getDecalWidget.GetDecalPng(true, _carProxy.CarDecalTexSavePath, _carId));
                SaveVehicleData();
            }
            else
            {
                if (_getDecalWidget != null) _carMat.SetTexture("_Decals", _getDecalWidget.GetDecalPng(false, null, null));
                if (carDecalDataList != null)
                    SendNotification("diydecorationcmds_save_decal_data", carDecalDataList);
            }
        }

        /// <summary>
        /// Sends the save notices for vehicle data, sticker data and the car texture. The last
        /// argument is true when the game proxy has no selected vehicle id.
        /// </summary>
        private void SaveVehicleData()
        {
            SendNotification("diyworkshopcmds_save_diy_vehicle_data");
            if (carDecalDataList != null)
                SendNotification("diydecorationcmds_save_decal_data", carDecalDataList);
            var gameProxy =
                AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            SendNotification("diyworkshopcmds_save_car_texture",
                _vehicleEntityWidget, _carId, gameProxy.SelectVehicleID == null);
        }

        /// <summary>
        /// Resets the item info panel, then closes it when isClose is true and only hides it
        /// otherwise.
        /// </summary>
        private void HideOptionBar(bool isClose)
        {
            SendNotification("diyworkshopcmds_reset_tool_item_info");
            if (isClose)
            {
                AppCore.UI.Close(UIs.WndToolItemInfo);
                return;
            }

            AppCore.UI.Hide(UIs.WndToolItemInfo);
        }

        /// <summary>
        /// Appends one sticker record. The caller must also add the matching transform to
        /// _decalTrans to keep the indices aligned.
        /// </summary>
        public void AddDecalData(int t, Vector2 uv, Vector3 r)
        {
            carDecalDataList.Add(new GameProxy.DecalInfo
            {
                type = t,
                uvX = uv.x,
                uvY = uv.y,
                rot = r
            });
        }
        
        /// <summary>
        /// Cancels the pending tip timer and stops the tip voice if it is playing.
        /// </summary>
        public void StopTip()
        {
            if (_tipVoiceHandler != null)
            {
                _area.Time.Remove(_tipVoiceHandler);
                _tipVoiceHandler = null;
            }

            var info = Audio.Voice.GetInfo("$voice/vs6902034.ogg");
            if (info != null && info.IsPlaying)
            {
                info.Stop(false, true);
            }
        }

        /// <summary>
        /// Restarts the cycle: the tip plays once after 5 seconds, then ResumeLoopTip replaces the
        /// handle with a repeating interval.
        /// </summary>
        public void StartTip()
        {
            StopTip();
            _tipVoiceHandler = _area.Time.AddTimeout(_area, () =>
            {
                PlayTipVoice();
                ResumeLoopTip();
            }, 5f, true);
        }

        /// <summary>
        /// The repeat period is the clip length plus 5 seconds. For example, a 3 second clip
        /// repeats every 8 seconds. The length is known here because PlayTipVoice has just run.
        /// </summary>
        public void ResumeLoopTip()
        {
            _tipVoiceHandler = _area.Time.AddInterval(_area, PlayTipVoice, _tipVoiceLength + 5f, true, false);
        }

        /// <summary>
        /// Stores the clip length on the first play. Later plays only start the clip.
        /// </summary>
        private void PlayTipVoice()
        {
            if (_tipVoiceLength == -1)
            {
                _tipVoiceLength = Audio.Voice.Play("$voice/vs6902034.ogg").Length;
            }
            else
            {
                Audio.Voice.Play("$voice/vs6902034.ogg");
            }
        }
    }
}
