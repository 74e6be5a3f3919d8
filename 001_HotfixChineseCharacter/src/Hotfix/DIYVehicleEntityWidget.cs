/*
 * Assembles a DIY vehicle from separately loaded parts: a shell, one wheel per mount under
 * DIYWheelFrame, an optional tool, and paint and decal textures. Each part prefab is loaded
 * asynchronously through diyResManager, instantiated under this entity and wrapped in a child
 * widget, after the previous part's GameObject and widget have been removed. The shell, wheels,
 * tool, wheelRadius and bodyOffset fields are shared by every method, so a wheel load changes the
 * height that FixVehicleBodyOffset also applies to the shell. LoadVehicle loads the shell before
 * anything else, because the decal step reads the shell's material and BindAndShow binds the tool
 * anchors to the shell. After each await, the loaders check IsDisposed and return if the widget
 * has been disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Animations;
using static XPI.Res;
using static Hotfix.VehicleWorld.GameProxy;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// Parts are replaced rather than stacked. Before a new shell, set of wheels or attached tool
    /// is added, the loaders destroy the old GameObject and remove its widget.
    /// </summary>
    public class DIYVehicleEntityWidget : VehicleEntityWidget
    {
        /// <summary>
        /// These are the tool anchors, found by name in InitFinder. BindPositionConstraint points
        /// their PositionConstraints at the current shell's matching anchors, so an attached tool
        /// follows the shell.
        /// </summary>
        public GameObject ToolParent_Top { get; private set; }
        public PositionConstraint ToolParent_Top_PositionConstraint { get; private set; }
        public GameObject ToolParent_Front { get; private set; }
        public PositionConstraint ToolParent_Front_PositionConstraint { get; private set; }

        /// <summary>
        /// Each child of DIYWheelFrame is a wheel mount. The wheel loaders instantiate one wheel
        /// under each child, so the child count sets how many wheel widgets exist. Wheel1 to Wheel4
        /// are looked up by path under it.
        /// </summary>
        public GameObject DIYWheelFrame { get; private set; }
        public GameObject Wheel1 { get; private set; }
        public GameObject Wheel2 { get; private set; }
        public GameObject Wheel3 { get; private set; }
        public GameObject Wheel4 { get; private set; }

        /// <summary>
        /// Both proxies are fetched in Initialize. Every asset load in this class goes through
        /// _resProxy.diyResManager with ReleasePolicy.Persist.
        /// </summary>
        private LoadAssetsDataProxy _loadAssetsDataProxy = null;
        private ResManagerProxy _resProxy = null;

        /// <summary>
        /// shell is null until a shell loads. BindAndShow, ChangeShellNormalMat,
        /// LoadCarDecorationTask and the copy helpers dereference it without a null check, so a
        /// shell is a precondition for them.
        /// </summary>
        public DIYShellBaseWidget shell = null;
        public DIYToolBaseWidget tool = null;
        /// <summary>
        /// The order of wheels matches the DIYWheelFrame children they were built under.
        /// SetWheelRotate and ChangeWheelParent both rely on this index order.
        /// </summary>
        public List<WheelBaseWidget> wheels = new List<WheelBaseWidget>();

        public LoadAssetsDataProxy.VehicleType vehicleType; //组装的车子类型
        /// <summary>
        /// The wheel loaders set this. SetWheelRotate uses it to turn a travelled distance into a
        /// rotation angle.
        /// </summary>
        public float wheelRadius; //轮子半径
        /// <summary>
        /// In every wheel case bodyOffset equals wheelRadius minus 0.22, the smallest radius. For
        /// example, 0.38 − 0.22 = 0.16, so larger wheels lift the body by exactly how much bigger
        /// they are.
        /// </summary>
        public float bodyOffset = 0f; //车体偏移量(和轮子大小相关)
        /// <summary>
        /// The value is forwarded to shell.SetShowEye, so the eyes show only after LoadVehicle has
        /// set this to true.
        /// </summary>
        public bool isLoaded = false; //是否在预览状态中，在预览状态中为false
        /// <summary>
        /// Only read here. LoadTruckShell compares it with the requested truck shell type when
        /// loading in translucent mode.
        /// </summary>
        public int holdingShellIndex = -1; //预加载车时，当前正在加载的车子的Index

        public const string AB = "vehicleworld/prefab/diyworkshop/diyvehicleentity.prefab";

        /// <summary>
        /// 初始化。
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The proxies are resolved by name from the app facade. They must be registered before
            // this widget initializes.
            _loadAssetsDataProxy = AppCore.Facade.GetProxy<LoadAssetsDataProxy>("LoadAssetsDataProxy");
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            isLoaded = false;
        }

        /// <summary>
        /// 加载车子。
        /// </summary>
        /// <param name="data">车子数据。</param>
		public async Task LoadVehicle(VehicleData data, bool isLoadDecal, bool isEnterDiy = false)
        {
            // This is set before the shell loads so that SetShell, running inside LoadShell,
            // already shows the eyes.
            isLoaded = true;

            //加载车壳
            await LoadShell(data);
            // The shell is awaited alone first. The decal task reads the shell's material, and
            // BindAndShow binds the tool anchors to it. If the widget was disposed during the
            // load, no other part starts.
            if (IsDisposed) { return; }
            //加载车轮
            Task wheelTask = LoadWheel(data.wheel);
            //加载工具
            Task toolTask = LoadTool(data.tool);
            //加载贴花图片和贴图
            Task decalTask = LoadCarDecorationTask(data, isLoadDecal);

            // Wheels, tool and decals load concurrently. When the wheels finish,
            // FixVehicleBodyOffset also moves the shell that has already loaded to the new
            // bodyOffset.
            await Task.WhenAll(wheelTask, toolTask, decalTask);
        }

        /// <summary>
        /// 读取车壳。
        /// </summary>
        /// <param name="data">车子数据。</param>
        public async Task LoadShell(VehicleData data)
        {
            // Only 小汽车 and 卡车 load a shell; the other types leave shell unchanged. data.shell is
            // cast to the matching shell enum.
            switch (data.type)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    await LoadCarShell((LoadAssetsDataProxy.CarShellType)data.shell);
                    break;
                case LoadAssetsDataProxy.VehicleType.卡车:
                    await LoadTruckShell((LoadAssetsDataProxy.TruckShellType)data.shell);
                    break;
                case LoadAssetsDataProxy.VehicleType.面包车:
                    break;
                case LoadAssetsDataProxy.VehicleType.赛车:
                    break;
                case LoadAssetsDataProxy.VehicleType.武装车:
                    break;
                case LoadAssetsDataProxy.VehicleType.火车头:
                    break;
                case LoadAssetsDataProxy.VehicleType.工程车:
                    break;
            }
        }

        /// <summary>
        /// 加载小汽车车壳。
        /// </summary>
        /// <param name="type">小汽车车壳类型。</param>
        /// <param name="isAlphamat">是否变为半透明状态；默认为否。</param>
        public async Task LoadCarShell(LoadAssetsDataProxy.CarShellType type, bool isAlphamat = false, bool isFeedBack = false)
        {
            // vehicleType is set before any await, so it reflects the latest request even if this
            // load is later dropped.
            vehicleType = LoadAssetsDataProxy.VehicleType.小汽车;
            // This is not awaited. It assigns _aShellMatTask synchronously before its own first
            // await, which lets the check below wait on that task.
            if (isAlphamat) { LoadAphlaShellMatiral(); }
            string path = _loadAssetsDataProxy.GetCarShellAssetsName(type);
            // This is the prefab asset, not an instance. It is null when the load fails or the
            // widget was disposed.
            GameObject shellOri = await LoadShellObj(path);
            // Waits for the translucent materials so that SetShell can pass them to the shell.
            if (isAlphamat && _aShellMatTask != null) { await _aShellMatTask; }
            if (IsDisposed) { return; }
            if (shellOri != null)
            {
                // The new shell is created under this entity's root and moved to the entity's
                // layer, as every instantiated part is.
                Transform st = UnityEngine.Object.Instantiate(shellOri, transform).transform;
                Utility.ChangeLayer(st, gameObject.layer);

                // The old shell is removed inside AddCarShellWidget, only after the new instance
                // exists, so a failed load keeps the current shell.
                AddCarShellWidget(type, st);
                SetShell(isAlphamat, isFeedBack);
            }
        }

        /// <summary>
        /// 加载卡车车壳
        /// </summary>
        /// <param name="type">卡车车壳类型。</param>
        /// <param name="isAlphamat">是否变为半透明状态；默认为否。</param>
        /// <returns></returns>
        public async Task LoadTruckShell(LoadAssetsDataProxy.TruckShellType type, bool isAlphamat = false, bool isFeedBack = false)
        {
            vehicleType = LoadAssetsDataProxy.VehicleType.卡车; //设置车子类型
            if (isAlphamat) { LoadAphlaShellMatiral(); }

            string path = _loadAssetsDataProxy.GetTruckShellAssetsName(type);
            GameObject shellOri = await LoadShellObj(path);
            if (isAlphamat && _aShellMatTask != null) { await _aShellMatTask; }
            // In translucent mode, a result whose type no longer equals holdingShellIndex is
            // discarded, so only the still-held preview is built. Example: 车壳02 is requested, then
            // 车壳05, with holdingShellIndex = (int)车壳05. The 车壳02 load returns here without
            // instantiating anything.
            if (IsDisposed || (isAlphamat && holdingShellIndex != (int)type)) { return; }
            if (shellOri != null)
            {
                Transform st = UnityEngine.Object.Instantiate(shellOri, transform).transform;
                Utility.ChangeLayer(st, gameObject.layer);

                AddTruckShellWidget(type, st);
                SetShell(isAlphamat, isFeedBack);
            }
        }

        /// <summary>
        /// The steps run in order: translucent materials first (when requested), then eye
        /// visibility, then BindAndShow, which positions the shell and rebinds the tool anchors to
        /// it.
        /// </summary>
        private void SetShell(bool isAlphamat, bool isFeedBack)
        {
            if (isAlphamat) { shell.InitAndSetAlphaMat(_aShellMat, _aGlassMat, _aLampMat, _aMetalMat, _aPropDecalMat); }
            shell.SetShowEye(isLoaded);
            BindAndShow(isFeedBack);
        }

        /// <summary>
        /// 加载未选择状态的车壳。
        /// </summary>
        /// <param name="type">车子类型。</param>
        public async Task LoadUnselectedShell(LoadAssetsDataProxy.VehicleType type)
        {
            // This loads the placeholder shell for a vehicle type. The current shell is destroyed
            // only after the load completes, and a new widget is created only for 小汽车 and 卡车.
            string path = _loadAssetsDataProxy.GetUnselectVehicleShell(type);
            IRes<GameObject> go = await _resProxy.diyResManager.LoadAsync<GameObject>(path, releasePolicy: ReleasePolicy.Persist);
            if (IsDisposed) { return; }
            if (shell != null)//（1）如果当前有壳子，那删除当前壳子。
            {
                UnityEngine.Object.Destroy(shell.gameObject);
                RemoveWidget(shell);
            }

            if (go != null && !IsDisposed)//（2）加载对应车子的未选择状态的车壳。
            {
                // The instance is parented to this entity. Unlike the selectable shells, its layer
                // is not changed.
                GameObject widget = UnityEngine.Object.Instantiate(go.Result, transform);

                switch (type)
                {
                    case LoadAssetsDataProxy.VehicleType.小汽车:
                        shell = AddWidget<DIYCarShellUnselectedWidget>(widget.transform);
                        break;
                    case LoadAssetsDataProxy.VehicleType.卡车:
                        shell = AddWidget<DIYTruckShellUnselectedWidget>(widget.transform);
                        break;
                    case LoadAssetsDataProxy.VehicleType.面包车:
                        break;
                    case LoadAssetsDataProxy.VehicleType.赛车:
                        break;
                    case LoadAssetsDataProxy.VehicleType.武装车:
                        break;
                    case LoadAssetsDataProxy.VehicleType.火车头:
                        break;
                    case LoadAssetsDataProxy.VehicleType.工程车:
                        break;
                }
                // The placeholder gets the same offset, constraint binding and anchor reparenting
                // as a real shell, with no feedback effect.
                BindAndShow();
            }

        }

        /// <summary>
        /// 加载壳子gameobject。
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public async Task<GameObject> LoadShellObj(string path)
        {
            // Used both to fetch a shell for instantiation and, in LoadAllShellPath, to request
            // shells ahead of time. Callers instantiate the returned prefab themselves.
            IRes<GameObject> shellOri = await _resProxy.diyResManager.LoadAsync<GameObject>(path, releasePolicy: ReleasePolicy.Persist);
            if (IsDisposed) { return null; }
            if (shellOri != null && !IsDisposed) { return shellOri.Result; }
            return null;
        }

        /// <summary>
        /// Each CarShellType maps to its own widget class. The previous shell is removed before the
        /// switch, and a value with no case adds no widget.
        /// </summary>
        private void AddCarShellWidget(LoadAssetsDataProxy.CarShellType type, Transform st)
        {
            RemoveOldShellAndSetParamer();
            switch (type)
            {
                case LoadAssetsDataProxy.CarShellType.车壳01:
                    shell = AddWidget<DIYCarShell01Widget>(st);
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳02:
                    shell = AddWidget<DIYCarShell02Widget>(st);
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳03:
                    shell = AddWidget<DIYCarShell03Widget>(st);
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳04:
                    shell = AddWidget<DIYCarShell04Widget>(st);
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳05:
                    shell = AddWidget<DIYCarShell05Widget>(st);
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳06:
                    shell = AddWidget<DIYCarShell06Widget>(st);
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳07:
                    shell = AddWidget<DIYCarShell07Widget>(st);
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳08:
                    shell = AddWidget<DIYCarShell08Widget>(st);
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳09:
                    shell = AddWidget<DIYCarShell09Widget>(st);
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳10:
                    shell = AddWidget<DIYCarShell10Widget>(st);
                    break;
            }
        }

        /// <summary>
        /// This mirrors AddCarShellWidget for TruckShellType, with one widget class per truck
        /// shell.
        /// </summary>
        private void AddTruckShellWidget(LoadAssetsDataProxy.TruckShellType type, Transform st)
        {
            RemoveOldShellAndSetParamer();
            switch (type)
            {
                case LoadAssetsDataProxy.TruckShellType.车壳01:
                    shell = AddWidget<DIYTruckShell01Widget>(st);
                    break;
                case LoadAssetsDataProxy.TruckShellType.车壳02:
                    shell = AddWidget<DIYTruckShell02Widget>(st);
                    break;
                case LoadAssetsDataProxy.TruckShellType.车壳03:
                    shell = AddWidget<DIYTruckShell03Widget>(st);
                    break;
                case LoadAssetsDataProxy.TruckShellType.车壳04:
                    shell = AddWidget<DIYTruckShell04Widget>(st);
                    break;
                case LoadAssetsDataProxy.TruckShellType.车壳05:
                    shell = AddWidget<DIYTruckShell05Widget>(st);
                    break;
                case LoadAssetsDataProxy.TruckShellType.车壳06:
                    shell = AddWidget<DIYTruckShell06Widget>(st);
                    break;
                case LoadAssetsDataProxy.TruckShellType.车壳07:
                    shell = AddWidget<DIYTruckShell07Widget>(st);
                    break;
                case LoadAssetsDataProxy.TruckShellType.车壳08:
                    shell = AddWidget<DIYTruckShell08Widget>(st);
                    break;
                case LoadAssetsDataProxy.TruckShellType.车壳09:
                    shell = AddWidget<DIYTruckShell09Widget>(st);
                    break;
                case LoadAssetsDataProxy.TruckShellType.车壳10:
                    shell = AddWidget<DIYTruckShell10Widget>(st);
                    break;
            }
        }

        /// <summary>
        /// Tweens on the old shell are killed before it is destroyed, so a running punch effect
        /// stops driving its transform. The shell field is not cleared here; the caller's AddWidget
        /// overwrites it.
        /// </summary>
        private void RemoveOldShellAndSetParamer()
        {
            if (shell != null)
            {
                shell.transform.DOKill();
                UnityEngine.Object.Destroy(shell.gameObject);
                RemoveWidget(shell);
            }
        }

        /// <summary>
        /// These translucent materials are shared by every shell this entity loads. They are loaded
        /// once and handed to the shell in SetShell.
        /// </summary>
        private Material _aShellMat = null;
        private Material _aGlassMat = null;
        private Material _aLampMat = null;
        private Material _aMetalMat = null;
        private Material _aPropDecalMat = null;
        /// <summary>
        /// As an async void method, callers cannot await it. The shell loaders wait on
        /// _aShellMatTask instead.
        /// </summary>
        public async void LoadAphlaShellMatiral()
        {
            // A loaded shell material is taken to mean all five are loaded.
            if (_aShellMat) { return; } //如果已经加载过，则不加载
            _aShellMatTask = LoadAphlaShellMatiralTask();
            await _aShellMatTask;
        }

        /// <summary>
        /// This holds the most recently started material load. Once the materials are loaded it
        /// stays as a completed task, so awaiting it returns immediately.
        /// </summary>
        private Task _aShellMatTask = null;
        private async Task LoadAphlaShellMatiralTask()
        {
            // The shell loaders await this task; the fields stay null until every load has finished.
            LoadAssetsDataProxy.VehicleMaterialPaths paths = _loadAssetsDataProxy.GetShellMaterialAssetsName();
            // All five loads run concurrently. Their order in taskList matches the field
            // assignments below: shell, glass, lamp, metal, prop decal.
            List<Task<Material>> taskList = new List<Task<Material>>();
            taskList.Add(LoadMaterial(paths.shellMatPath));
            taskList.Add(LoadMaterial(paths.glassMatPath));
            taskList.Add(LoadMaterial(paths.lampMatPath));
            taskList.Add(LoadMaterial(paths.metalMatPath));
            taskList.Add(LoadMaterial(paths.propDecalMatPath));

            await Task.WhenAll(taskList);
            if (IsDisposed) { return; }
            // Unity's bool conversion is false for a missing or destroyed object, so a failed load
            // stores a plain null in the field.
            _aShellMat = taskList[0].Result ? taskList[0].Result : null;
            _aGlassMat = taskList[1].Result ? taskList[1].Result : null;
            _aLampMat = taskList[2].Result ? taskList[2].Result : null;
            _aMetalMat = taskList[3].Result ? taskList[3].Result : null;
            _aPropDecalMat = taskList[4].Result ? taskList[4].Result : null;
        }

        /// <summary>
        /// Shared by the shell, wheel and unselected material loaders. It returns null when the
        /// handle is null or the widget was disposed.
        /// </summary>
        private async Task<Material> LoadMaterial(string path)
        {
            IRes<Material> shellOri = await _resProxy.diyResManager.LoadAsync<Material>(path, releasePolicy: ReleasePolicy.Persist);
            if (IsDisposed) { return null; }
            if (shellOri != null && !IsDisposed) { return shellOri.Result; }
            return null;
        }

        /// <summary>
        /// 绑定位置约束组件，使工具与车壳会一起动。并将车子正常显示。
        /// </summary>
        /// <param name="widget"></param>
        public void BindAndShow(bool isFeedBack = false)
        {
            // The offset is applied first so the shell is at its final height before the anchors
            // bind to it. The anchors are reparented last, after the constraints already reference
            // them.
            FixVehicleBodyOffset();
            BindPositionConstraint(shell);
            if (isFeedBack) { PlayShellChangedEffect(); }
            ChangeToolParent(shell);
        }

        /// <summary>
        /// Both the wheel frame and the shell are raised by bodyOffset. For example, after 车轮05
        /// both sit at local y 0.16, and after 车轮02 both return to 0. This runs after every shell
        /// or wheel change because either part may arrive first.
        /// </summary>
        private void FixVehicleBodyOffset()
        {
            Vector3 offset = new Vector3(0, bodyOffset, 0);
            DIYWheelFrame.transform.localPosition = offset;
            if (shell != null)
                shell.transform.localPosition = offset;
        }

        /// <summary>
        /// Each constraint keeps exactly one source, at index 0. The first bind adds it and later
        /// binds overwrite it, so switching shells never adds extra sources to the weighted average
        /// a PositionConstraint computes.
        /// </summary>
        private void BindPositionConstraint(DIYShellBaseWidget widget)
        {
            // 绑定positionconstraint
            if (ToolParent_Top_PositionConstraint.sourceCount == 0)
            {
                ConstraintSource tmp_Top = new ConstraintSource();
                tmp_Top.sourceTransform = widget.ToolParent_Top.transform;
                tmp_Top.weight = 1;
                ToolParent_Top_PositionConstraint.AddSource(tmp_Top);
            }
            else
            {
                ConstraintSource tmp_Top = new ConstraintSource();
                tmp_Top.sourceTransform = widget.ToolParent_Top.transform;
                tmp_Top.weight = 1;
                ToolParent_Top_PositionConstraint.SetSource(0, tmp_Top);
            }
            // Activating the constraint makes ToolParent_Top follow the shell's top anchor from
            // now on.
            ToolParent_Top_PositionConstraint.constraintActive = true;


            if (ToolParent_Front_PositionConstraint.sourceCount == 0)
            {
                ConstraintSource tmp_Front = new ConstraintSource();
                tmp_Front.sourceTransform = widget.ToolParent_Front.transform;
                tmp_Front.weight = 1;
                ToolParent_Front_PositionConstraint.AddSource(tmp_Front);
            }
            else
            {
                ConstraintSource tmp_Front = new ConstraintSource();
                tmp_Front.sourceTransform = widget.ToolParent_Front.transform;
                tmp_Front.weight = 1;
                ToolParent_Front_PositionConstraint.SetSource(0, tmp_Front);
            }
            // The front anchor is bound the same way, so 吸尘器, the only tool mounted at the front,
            // also follows the shell.
            ToolParent_Front_PositionConstraint.constraintActive = true;
        }

        /// <summary>
        /// 切换材质模式。根据传入参数判断当前材质模式，如果传入参数为true则为正常模式，否则为半透明模式。
        /// </summary>
        /// <param name="isNormal">正常模式还是半透明模式。</param>
        public void ChangeShellNormalMat(bool isNormal = true)
        {
            // This passes false to SetNormalMat, while SetShellNormalMat passes true. The shell
            // widget decides what the flag changes.
            if (isNormal)
            {
                shell.SetNormalMat(false);
            }
            else
            {
                shell.SetAlphaMat();
            }
            // Eye visibility is reapplied from isLoaded after either material switch, the same way
            // SetShell does it.
            shell.SetShowEye(isLoaded);
        }

        public void PlayShellChangedEffect()
        {
            // The shell.transform test also excludes a shell whose Transform Unity has already
            // destroyed.
            if (shell != null && shell.transform)
            {
                // The running tween is killed and the scale reset to one, so repeated changes
                // never start from a mid-punch scale. The punch is −0.2 on y for 0.5 s with
                // vibrato 8 and elasticity 1.2. SetLink ties the tween to the shell's GameObject.
                shell.transform.DOKill();
                shell.transform.localScale = Vector3.one;
                shell.transform.DOPunchScale(new Vector3(0, -0.2f, 0), 0.5f, 8, 1.2f).SetLink(shell.gameObject);
            }
        }

        /// <summary>
        /// The blink helpers do nothing when no shell or tool is present.
        /// </summary>
        public void BlinkShell()
        {
            shell?.BlinkShell();
        }
        public void StopBlinkShell()
        {
            shell?.StopBlink();
        }

        /// <summary>
        /// The shell's two tool anchors are moved under the first child four levels below
        /// carRootModel, so they travel with that part of the model. The constraints bound just
        /// before still reference these same transforms. GetChild throws if the model is shallower.
        /// </summary>
        private void ChangeToolParent(DIYShellBaseWidget widget)
        {
            Transform frontPoint = widget.ToolParent_Front.transform;
            Transform topPoint = widget.ToolParent_Top.transform;
            Transform fixedPoint = widget.carRootModel.GetChild(0).GetChild(0).GetChild(0).GetChild(0);

            topPoint.SetParent(fixedPoint);
            frontPoint.SetParent(fixedPoint);
        }

        /// <summary>
        /// 预加载车壳
        /// </summary>
        /// <param name="vehicleType"></param>
        public async void LoadAllShellPath(LoadAssetsDataProxy.VehicleType vehicleType)
        {
            // Requests every shell prefab of one vehicle type plus its unselected shell at once
            // and discards the results. Because it is async void, callers cannot await it. The
            // parameter hides the vehicleType field, which is not changed. Types other than 小汽车
            // and 卡车 add no tasks and finish at once.
            List<Task> shellTasks = new List<Task>();
            switch (vehicleType)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    List<LoadAssetsDataProxy.CarShellType> carType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.CarShellType>();
                    for (int i = 0; i < carType.Count; i++)
                    {
                        shellTasks.Add(LoadShellObj(_loadAssetsDataProxy.GetCarShellAssetsName(carType[i])));
                    }
                    shellTasks.Add(LoadShellObj(_loadAssetsDataProxy.GetUnselectVehicleShell(LoadAssetsDataProxy.VehicleType.小汽车)));
                    break;
                case LoadAssetsDataProxy.VehicleType.卡车:
                    List<LoadAssetsDataProxy.TruckShellType> truckType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.TruckShellType>();
                    for (int i = 0; i < truckType.Count; i++)
                    {
                        shellTasks.Add(LoadShellObj(_loadAssetsDataProxy.GetTruckShellAssetsName(truckType[i])));
                    }
                    shellTasks.Add(LoadShellObj(_loadAssetsDataProxy.GetUnselectVehicleShell(LoadAssetsDataProxy.VehicleType.卡车)));
                    break;
            }
            await Task.WhenAll(shellTasks);
        }

        /// <summary>
        /// Requests the prefab of every WheelType value concurrently and discards the handles. Like
        /// LoadAllShellPath, callers cannot await it.
        /// </summary>
        public async void LoadAllWhellPath()
        {
            List<Task> shellTasks = new List<Task>();
            List<LoadAssetsDataProxy.WheelType> wheelType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.WheelType>();
            for (int i = 0; i < wheelType.Count; i++)
            {
                shellTasks.Add(_resProxy.diyResManager.LoadAsync<GameObject>(_loadAssetsDataProxy.GetWheelAssetsName(wheelType[i]), releasePolicy: ReleasePolicy.Persist));
            }

            await Task.WhenAll(shellTasks);
        }

        /// <summary>
        /// 加载车轮。需要build prefab。
        /// </summary>
        /// <param name="type">车轮类型。</param>
        /// <param name="isAlphamat">是否变为半透明状态；默认为否。</param>
        /// <param name="isFeedback">是否需要进行音效和震动反馈；默认为否。</param>
        public async Task LoadWheel(LoadAssetsDataProxy.WheelType type, bool isAlphamat = false, bool isFeedback = false)
        {
            // The wheel material load is not awaited. If it has not finished when the wheels are
            // built below, this load skips the translucent step.
            if (isAlphamat) { LoadAphlaWheelMatiral(); }

            string path = _loadAssetsDataProxy.GetWheelAssetsName(type);
            IRes<GameObject> go = await _resProxy.diyResManager.LoadAsync<GameObject>(path, releasePolicy: ReleasePolicy.Persist);
            if (IsDisposed) { return; }
            if (go != null && !IsDisposed)
            {
                // Old wheels are removed only after the new prefab has loaded, so a failed load
                // keeps them. Each pass destroys the first wheel, removes its widget and shortens
                // the list until it is empty.
                if (wheels != null && wheels.Count > 0)
                {
                    while (wheels.Count > 0)
                    {
                        UnityEngine.Object.Destroy(wheels[0].gameObject);
                        RemoveWidget(wheels[0]);
                        wheels.RemoveAt(0);
                    }
                }

                // One wheel is created under each DIYWheelFrame child, so a frame with four mounts
                // yields four widgets in mount order.
                for (int i = 0; i < DIYWheelFrame.transform.childCount; i++)
                {
                    Transform wheelWidget = UnityEngine.Object.Instantiate(go.Result, DIYWheelFrame.transform.GetChild(i)).transform;
                    Utility.ChangeLayer(wheelWidget, gameObject.layer);

                    // Each child writes the same radius and offset for the chosen type, so after
                    // the loop the values belong to that type. Example: 车轮01 gives radius 0.32 and
                    // offset 0.32 − 0.22 = 0.1.
                    switch (type)
                    {
                        case LoadAssetsDataProxy.WheelType.车轮01:
                            wheels.Add(AddWidget<Wheel01Widget>(wheelWidget));
                            wheelRadius = 0.32f;
                            bodyOffset = 0.1f;
                            break;
                        case LoadAssetsDataProxy.WheelType.车轮02:
                            wheels.Add(AddWidget<Wheel02Widget>(wheelWidget));
                            wheelRadius = 0.22f;
                            bodyOffset = 0;
                            break;
                        case LoadAssetsDataProxy.WheelType.车轮03:
                            wheels.Add(AddWidget<Wheel03Widget>(wheelWidget));
                            wheelRadius = 0.22f;
                            bodyOffset = 0;
                            break;
                        case LoadAssetsDataProxy.WheelType.车轮04:
                            wheels.Add(AddWidget<Wheel04Widget>(wheelWidget));
                            wheelRadius = 0.32f;
                            bodyOffset = 0.1f;
                            break;
                        case LoadAssetsDataProxy.WheelType.车轮05:
                            wheels.Add(AddWidget<Wheel05Widget>(wheelWidget));
                            wheelRadius = 0.38f;
                            bodyOffset = 0.16f;
                            break;
                        case LoadAssetsDataProxy.WheelType.车轮06:
                            wheels.Add(AddWidget<Wheel06Widget>(wheelWidget));
                            wheelRadius = 0.38f;
                            bodyOffset = 0.16f;
                            break;
                    }

                    // The list was emptied above, and each matched case adds one widget per child,
                    // so wheels[i] is the widget created in this pass.
                    if (isAlphamat && _aWheelMat) { wheels[i].InitAndSetAlphaMat(_aWheelMat); }
                }
                // Offset and feedback are applied once, after every wheel exists.
                BindWheelAndShow(isFeedback);
            }
        }

        public void BindWheelAndShow(bool isFeedback)
        {
            // Marks the install-wheel guide as complete in saved data the first time wheels are
            // bound. Later calls skip the write.
            if (!SaveDataProxy.GetCompleteInstallWheelGuide())
            {
                SaveDataProxy.SetCompleteInstallWheelGuide(true);
            }
            FixVehicleBodyOffset();
            if (isFeedback) { PlayWheelChangeEffect(); }
        }

        /// <summary>
        /// 加载未选择状态的轮子。仍然使用轮子工厂来设置轮子的边角。
        /// </summary>
        /// <param name="type">车子类型。</param>
        public async Task LoadUnselectedWheel(LoadAssetsDataProxy.VehicleType type)
        {
            // Every placeholder wheel is a WheelUnselectWidget, with its size chosen through
            // SetShowTypeWheel. For 小汽车 and 卡车, radius and offset match the 车轮02 and 车轮01 values
            // (0.22 and 0, 0.32 and 0.1). Other types keep the previous radius and offset.
            string path = _loadAssetsDataProxy.GetUnselectVehicleWheel(type);
            IRes<GameObject> go = await _resProxy.diyResManager.LoadAsync<GameObject>(path, releasePolicy: ReleasePolicy.Persist);

            if (IsDisposed) { return; }
            if (go != null && !IsDisposed)
            {

                if (wheels != null && wheels.Count > 0)
                {
                    while (wheels.Count > 0)
                    {
                        UnityEngine.Object.Destroy(wheels[0].gameObject);
                        RemoveWidget(wheels[0]);
                        wheels.RemoveAt(0);
                    }
                }

                // As in LoadWheel, one placeholder is created per frame child, so the list order
                // follows the mount order.
                for (int i = 0; i < DIYWheelFrame.transform.childCount; i++)
                {
                    GameObject widget = UnityEngine.Object.Instantiate(go.Result, DIYWheelFrame.transform.GetChild(i));
                    WheelUnselectWidget unselectWidget = AddWidget<WheelUnselectWidget>(widget.transform);
                    switch (type)
                    {
                        case LoadAssetsDataProxy.VehicleType.小汽车:
                            unselectWidget.SetShowTypeWheel(LoadAssetsDataProxy.WheelSizeType.小);
                            wheelRadius = 0.22f;
                            bodyOffset = 0;
                            break;
                        case LoadAssetsDataProxy.VehicleType.卡车:
                            unselectWidget.SetShowTypeWheel(LoadAssetsDataProxy.WheelSizeType.中);
                            wheelRadius = 0.32f;
                            bodyOffset = 0.1f;
                            break;
                        case LoadAssetsDataProxy.VehicleType.面包车:
                            break;
                        case LoadAssetsDataProxy.VehicleType.赛车:
                            break;
                        case LoadAssetsDataProxy.VehicleType.武装车:
                            break;
                        case LoadAssetsDataProxy.VehicleType.火车头:
                            break;
                        case LoadAssetsDataProxy.VehicleType.工程车:
                            break;
                    }
                    // The placeholder joins wheels whatever the type, so the blink, material and
                    // rotate helpers treat it like a real wheel.
                    wheels.Add(unselectWidget);
                }

                // Unlike LoadWheel, this plays no feedback and does not touch the saved wheel
                // guide flag.
                FixVehicleBodyOffset();
            }
        }

        public void PlayWheelChangeEffect()
        {
            // Both transforms are killed and reset so each effect starts from rest: the frame goes
            // to (0, bodyOffset, 0) as FixVehicleBodyOffset sets it, its scale to one, and the
            // entity root to its parent's local origin.
            transform.DOKill();
            DIYWheelFrame.transform.DOKill();
            DIYWheelFrame.transform.localPosition = Vector3.up * bodyOffset;
            DIYWheelFrame.transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;

            // The frame squeezes on x (−0.1, 0.3 s, vibrato 8) while the whole vehicle hops 0.1
            // up. Each tween is linked to its GameObject.
            DIYWheelFrame.transform.DOPunchScale(new Vector3(-0.1f, 0, 0), 0.3f, 8).SetLink(DIYWheelFrame);
            transform.DOPunchPosition(new Vector3(0, 0.1f, 0), 0.3f).SetLink(gameObject);
        }

        /// <summary>
        /// Null entries are skipped; every other wheel starts or stops its own blink.
        /// </summary>
        public void BlinkWheel()
        {
            for (int i = 0; i < wheels.Count; i++)
            {
                wheels[i]?.BlinkWheel();
            }
        }
        public void StopBlinkWheel()
        {
            for (int i = 0; i < wheels.Count; i++)
            {
                wheels[i]?.StopBlinkWheel();
            }
        }

        /// <summary>
        /// With isIn true, wheelRoot is three first-child levels below the shell. Its children 1 to
        /// 4 each supply their first child as a mount; child 0 is skipped. Otherwise the mounts
        /// come from DIYWheelFrame. wheels[j] goes to mount j, so the list must not be longer than
        /// the mount list.
        /// </summary>
        public void ChangeWheelParent(bool isIn)
        {
            List<Transform> wheelParents = new List<Transform>();
            if (isIn)
            {
                Transform wheelRoot = shell.transform.GetChild(0).GetChild(0).GetChild(0);
                for (int i = 0; i < 4; i++)
                {
                    wheelParents.Add(wheelRoot.GetChild(i + 1).GetChild(0));
                }
            }
            else
            {
                wheelParents = Utility.GetChildrenTransforms(DIYWheelFrame.transform, true);
            }

            for (int j = 0; j < wheels.Count; j++)
            {
                wheels[j].transform.SetParent(wheelParents[j]);
            }
        }

        /// <summary>
        /// Set once by LoadAphlaWheelMatiral and checked by LoadWheel before the translucent
        /// material is applied.
        /// </summary>
        private Material _aWheelMat = null;
        /// <summary>
        /// 切换材质模式。根据传入参数判断当前材质模式，如果传入参数为true则为正常模式，否则为半透明模式。
        /// </summary>
        /// <param name="isNormal">正常模式还是半透明模式。</param>
        public void ChangeWheelNormalMat(bool isNormal = true)
        {
            // Every wheel, placeholders included, is switched to the same mode.
            if (isNormal)
            {
                for (int i = 0; i < wheels.Count; i++)
                {
                    wheels[i].SetNormalMat();
                }
            }
            else
            {
                for (int i = 0; i < wheels.Count; i++)
                {
                    wheels[i].SetAlphaMat();
                }
            }
        }

        /// <summary>
        /// Uses the same load-once pattern as the shell materials, for one material. No task is
        /// kept, so callers cannot wait for it to finish.
        /// </summary>
        public async void LoadAphlaWheelMatiral()
        {
            if (_aWheelMat) { return; } //如果已经加载过，则不加载
            string path = "vehicleworld/material/diy/wheel/wheel.mat";
            List<Task<Material>> taskList = new List<Task<Material>>();
            taskList.Add(LoadMaterial(path));

            await Task.WhenAll(taskList);
            if (IsDisposed) { return; }
            _aWheelMat = taskList[0].Result;
        }

        /// <summary>
        /// This is the same punch as the shell effect, but it neither kills a running tween nor
        /// links to a GameObject, and it requires a tool.
        /// </summary>
        public void PlayToolChangedEffect()
        {
            tool.transform.DOPunchScale(new Vector3(0, -0.2f, 0), 0.5f, 8, 1.2f);
        }

        public void BlinkTool()
        {
            tool?.BlinkTool();
        }
        public void StopBlinkTool()
        {
            tool?.StopBlinkTool();
        }
        /// <summary>
        /// FadeTool passes true and RevertFadeTool passes false to the same tool method. Both are
        /// no-ops without a tool.
        /// </summary>
        public void FadeTool()
        {
            tool?.FadeTool(true);
        }
        public void RevertFadeTool()
        {
            tool?.FadeTool(false);
        }

        /// <summary>
        /// Attaches a tool from a prefab that is already loaded, such as the handle passed to
        /// LoadTool's callback. 吸尘器 mounts on ToolParent_Front and every other tool on
        /// ToolParent_Top, the same mapping LoadTool uses. None only removes the current tool.
        /// </summary>
        public void ChangeTool(LoadAssetsDataProxy.ToolType type, GameObject goOri)
        {
            bool isShow = false;

            Transform page = null;

            switch (type)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    page = ToolParent_Top.transform;
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    page = ToolParent_Top.transform;
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    page = ToolParent_Top.transform;
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    page = ToolParent_Front.transform;
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    page = ToolParent_Top.transform;
                    break;
                case LoadAssetsDataProxy.ToolType.None:
                    isShow = true;
                    break;
            }

            //（1）如果当前已经有了工具，那么删除该工具
            if (tool != null)
            {
                // Unity's null test also covers a tool GameObject that has already been destroyed.
                if (tool.gameObject != null) { UnityEngine.Object.Destroy(tool.gameObject); }
                RemoveWidget(tool);
                // Clearing the field means choosing None leaves no reference to the removed tool.
                tool = null;
            }

            //（2）如果选择了无则直接返回
            if (isShow) { return; }

            //（3）在对应的父物体下加载对应的工具
            GameObject go = UnityEngine.Object.Instantiate(goOri, page);
            Utility.ChangeLayer(go.transform, gameObject.layer);
            // Only the five named tools get a widget. The mounting switch above chooses the parent
            // for the same types.
            switch (type)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    tool = AddWidget<DIYTool01Widget>(go.transform);
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    tool = AddWidget<DIYTool02Widget>(go.transform);
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    tool = AddWidget<DIYTool03Widget>(go.transform);
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    tool = AddWidget<DIYTool04Widget>(go.transform);
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    tool = AddWidget<DIYTool05Widget>(go.transform);
                    break;

            }
        }

        /// <summary>
        /// 加载工具。
        /// </summary>
        /// <param name="type">工具类型。</param>
        /// <param name="callback">加载工具成功的回调，如果有传入回调则不会主动把工具挂上去，需要程序另外用返回的工具再次调用ChangeTool方法才会挂载。</param>
		public async Task LoadTool(LoadAssetsDataProxy.ToolType type, Action<LoadAssetsDataProxy.ToolType, IRes<GameObject>> callback = null)
        {
            // None returns immediately and, unlike ChangeTool, keeps any current tool.
            if (type == LoadAssetsDataProxy.ToolType.None) { return; }
            string path = string.Empty;

            // The default parent is this entity, but every non-None case overrides it with an
            // anchor.
            Transform page = transform;
            switch (type)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool01.prefab";
                    page = ToolParent_Top.transform;
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool02.prefab";
                    page = ToolParent_Top.transform;
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool03.prefab";
                    page = ToolParent_Top.transform;
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool04.prefab";
                    page = ToolParent_Front.transform;
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool05.prefab";
                    page = ToolParent_Top.transform;
                    break;
            }

            IRes<GameObject> go = await _resProxy.diyResManager.LoadAsync<GameObject>(path, releasePolicy: ReleasePolicy.Persist);
            if (IsDisposed) { return; }
            if (go != null && !IsDisposed)
            {
                // With a callback, the loaded handle is only passed on. The current tool stays and
                // nothing is instantiated until the caller uses ChangeTool.
                if (callback != null) { callback(type, go); }
                else
                {
                    // Without a callback, the old tool is destroyed after the new prefab has
                    // loaded and is replaced by a fresh instance under the chosen anchor.
                    if (tool != null)
                    {
                        if (tool.gameObject != null) { UnityEngine.Object.Destroy(tool.gameObject); }
                        RemoveWidget(tool);
                    }

                    GameObject widget = UnityEngine.Object.Instantiate(go.Result, page);
                    Utility.ChangeLayer(widget.transform, gameObject.layer);
                    switch (type)
                    {
                        case LoadAssetsDataProxy.ToolType.警笛:
                            tool = AddWidget<DIYTool01Widget>(widget.transform);
                            break;
                        case LoadAssetsDataProxy.ToolType.挖掘臂:
                            tool = AddWidget<DIYTool02Widget>(widget.transform);
                            break;
                        case LoadAssetsDataProxy.ToolType.水枪:
                            tool = AddWidget<DIYTool03Widget>(widget.transform);
                            break;
                        case LoadAssetsDataProxy.ToolType.吸尘器:
                            tool = AddWidget<DIYTool04Widget>(widget.transform);
                            break;
                        case LoadAssetsDataProxy.ToolType.大炮:
                            tool = AddWidget<DIYTool05Widget>(widget.transform);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the same reference as the public tool field; null when no tool is attached.
        /// </summary>
        public DIYToolBaseWidget GetTool()
        {
            return tool;
        }


        #region 车贴花
        /// <summary>
        /// 生成车身贴花
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task LoadCarDecorationTask(VehicleData data, bool isLoadDecal)
        {
            // The material comes from the current shell, so the shell must already be loaded,
            // which LoadVehicle guarantees. With isLoadDecal true, the saved decal image is read
            // by uniId, falling back to building decals from data.decals. With false, the decals
            // are built directly. The paint texture is read by uniId in both cases.
            Material _carMat = shell.GetShellMat();
            if (isLoadDecal)
            { await Task.WhenAll(AddTex(_carMat, data.uniId), AddDecals(_carMat, data.uniId, data.decals)); }
            else { await Task.WhenAll(AddTex(_carMat, data.uniId), AddDecals(_carMat, data.decals)); }
        }

        /// <summary>
        /// Reads uniId + ".png" from CarDecorationTexSavePath synchronously. A missing file leaves
        /// _PaintTex unchanged. The one-millisecond delay makes the method yield at least once.
        /// </summary>
        private async Task AddTex(Material carMat, string id)
        {
            CarProxy carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            if (!IsDisposed)
            {
                Texture paintTex = TextureSaveTool.LoadTexture(carProxy.CarDecorationTexSavePath, id + ".png");
                if (null != paintTex) carMat.SetTexture("_PaintTex", paintTex);//换上贴图
            }
            await Task.Delay(1);
        }

        private async Task AddDecals(Material carMat, List<DecalInfo> list)
        {
            // A null list skips decal building entirely. An empty list stamps nothing but still
            // goes through the texture steps below.
            if (list == null) { return; }
            IRes<GameObject> getDecalPre = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/getdecaltextrue.prefab", releasePolicy: ReleasePolicy.Persist);
            if (IsDisposed) { return; }
            IRes<GameObject> decalPre = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/decoration/diydecorationdecal.prefab", releasePolicy: ReleasePolicy.Persist);
            if (IsDisposed) { return; }
            if (getDecalPre != null && null != getDecalPre.Result && decalPre != null && null != decalPre.Result)
            {
                // The helper is created at the scene root, with a null parent, and registered as a
                // child widget. It is initialized before any stamping.
                GameObject getDecalWidget = UnityEngine.Object.Instantiate(getDecalPre.Result, null);
                GetDecalTextrueWidget getDecal = AddWidget<GetDecalTextrueWidget>(getDecalWidget.transform);
                getDecal.Init();
                // One stamping task is started per DecalInfo, and all of them run concurrently.
                Task[] tasks = new Task[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    tasks[i] = getDecal.GenerateStampOnUVTask(decalPre.Result, list[i]);
                }

                await Task.WhenAll(tasks);
                if (IsDisposed) { return; }

                // The render texture is applied first. After 100 ms it is replaced by the texture
                // from GetDecalPng, and after another 100 ms the helper is disposed. Each wait is
                // followed by a disposal check.
                carMat.SetTexture("_Decals", getDecal.GetRenderTex());
                await Task.Delay(100);
                if (IsDisposed) { return; }
                carMat.SetTexture("_Decals", getDecal.GetDecalPng(false, null, null));
                await Task.Delay(100);
                if (IsDisposed) { return; }
                getDecal.Dispose(false);
            }
        }

        /// <summary>
        /// Reads uniId + ".png" from CarDecalTexSavePath. If the file is missing, it waits 100 ms
        /// and then builds the decals from list instead of reading the file again.
        /// </summary>
        private async Task AddDecals(Material carMat, string id, List<DecalInfo> list)
        {
            CarProxy carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            if (!IsDisposed)
            {
                Texture decalTex = TextureSaveTool.LoadTexture(carProxy.CarDecalTexSavePath, id + ".png");
                if (null != decalTex) { carMat.SetTexture("_Decals", decalTex); }
                else
                {
                    // 图片读取失败原因之一:图片未存储完毕   重新读取
                    await Task.Delay(100);
                    if (!IsDisposed)
                        await AddDecals(carMat, list);
                }
            }
        }
        #endregion

        #region 车拷贝相关
        /// <summary>
        /// These copy helpers forward to the shell and require one to be loaded.
        /// </summary>
        public string GetShellModelName()
        {
            return shell.GetShellModleName();
        }

        public Material GetReadyToDecoration()
        {
            return shell.GetReadyToDecoration();
        }

        /// <summary>
        /// Instantiate copies the whole hierarchy while the eyes are shown, so the copy carries
        /// visible eyes. The original is left with its eyes hidden afterwards, whatever it showed
        /// before.
        /// </summary>
        public Transform GetCarPoseCopy(bool isNeedShowEyes)
        {
            if (isNeedShowEyes) { shell.SetShowEye(true); }
            GameObject copyModel = UnityEngine.Object.Instantiate(gameObject);
            if (isNeedShowEyes) { shell.SetShowEye(false); }
            return copyModel.transform;
        }

        //车子转圈管理
        Tween _rotateTween;
        /// <summary>
        /// The tween rotates 360° over 15 s at a linear rate, 24° per second, and loops forever.
        /// Example: a start angle of 90 tweens from 90 to 450. A call made while the tween is
        /// playing does nothing.
        /// </summary>
        public void AutoRotate()
        {
            if (_rotateTween != null && _rotateTween.IsPlaying()) { return; }
            float oriAngle = transform.localEulerAngles.y;
            _rotateTween = DOTween.To(() => { return transform.localEulerAngles.y; },
                    (v) =>
                    {
                        transform.SetLocalAngleY(v);
                    }, oriAngle + 360, 15).SetEase(Ease.Linear).SetLoops(-1);
        }
        /// <summary>
        /// Killing the tween leaves the vehicle at its current angle, and the next AutoRotate
        /// starts from there.
        /// </summary>
        public void StopAutoRotate()
        {
            _rotateTween?.Kill();
        }

        /// <summary>
        /// This reads the workshop proxy's current vehicle, not this widget's parts. Assembly
        /// counts as complete once shell is not −1 and wheel is not None; a tool is not required.
        /// </summary>
        public bool IsAssemblyVehicleOver()
        {
            DIYWorkshopProxy diyWorkshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
            bool hasShell = diyWorkshopProxy.CurrentDiyVehicle.shell != -1;
            bool hasWheel = diyWorkshopProxy.CurrentDiyVehicle.wheel != LoadAssetsDataProxy.WheelType.None;
            return hasShell && hasWheel;
        }

        /// <summary>
        /// Transform.Rotate defaults to local space, so dis = 10 yaws the vehicle by −10° about its
        /// own up axis.
        /// </summary>
        public void RotateVehicle(float dis)
        {
            transform.Rotate(-Vector3.up * dis);
        }

        /// <summary>
        /// Animation calls are forwarded to the tool and do nothing without one.
        /// </summary>
        public void PlayAnim(string triggerName, Action callBack, float dis = 0f)
        {
            if(tool != null)
            {
                tool.PlayAnim(triggerName, callBack, dis);
            }
        }

        public void StopAnim()
        {
            if (tool != null)
            {
                tool.StopAnim();
            }
        }

        #endregion



        /// <summary>
        /// The angle is distance divided by circumference, times 360. Example: radius 0.22 and
        /// distance 1 give a circumference of about 1.382, so the angle is about 260.4°. Wheels at
        /// list indices 1 and 2 receive the negated angle. With no wheel loaded the radius is 0,
        /// and float division yields infinity, or NaN when the distance is also 0.
        /// </summary>
        public void SetWheelRotate(float distance, float time)
        {
            float angle = distance / (2 * Mathf.PI * wheelRadius) * 360;

            for (int i = 0; i < wheels.Count; i++)
            {
                if (i == 1 || i == 2)
                {
                    wheels[i].WheelRotate(-angle, time);
                }
                else
                {
                    wheels[i].WheelRotate(angle, time);
                }
            }
        }


        /// <summary>
        /// LoadUnselectMats fills this once, in the order glass, metal, shell, wheel. The
        /// Set…UnselectedMat methods index into it, so it must be loaded first.
        /// </summary>
        Material[] _unselectedMats = null;
        public async Task LoadUnselectMats()
        {
            // This guard only skips the load after a previous call has finished.
            if (_unselectedMats != null) { return; }
            List<Task<Material>> taskList = new List<Task<Material>>();
            taskList.Add(LoadMaterial("vehicleworld/material/diy/unselectmat/glass.mat"));
            taskList.Add(LoadMaterial("vehicleworld/material/diy/unselectmat/metal.mat"));
            taskList.Add(LoadMaterial("vehicleworld/material/diy/unselectmat/shell.mat"));
            taskList.Add(LoadMaterial("vehicleworld/material/diy/unselectmat/wheel.mat"));

            await Task.WhenAll(taskList);
            if (IsDisposed) { return; }
            // The array is assigned only after all four loads finish, so a non-null array means
            // every entry has been set.
            _unselectedMats = new Material[4];
            for (int i = 0; i < 4; i++) { _unselectedMats[i] = taskList[i].Result; }
        }

        /// <summary>
        /// The shell gets glass, metal and shell; the wheels and the tool both get the wheel
        /// material at index 3.
        /// </summary>
        public void SetShellUnselectedMat()
        {
            shell.SetUnselectMat(_unselectedMats[0], _unselectedMats[1], _unselectedMats[2]);
        }
        public void SetWheelUnselectedMat()
        {
            for (int i = 0; i < wheels.Count; i++)
            {
                wheels[i].SetUnselectMat(_unselectedMats[3]);
            }
        }
        /// <summary>
        /// Unlike the blink helpers, the tool material setters require a tool to be attached.
        /// </summary>
        public void SetToolUnselectedMat()
        {
            tool.SetUnselectMat(_unselectedMats[3]);
        }
        /// <summary>
        /// Passes true to SetNormalMat, where ChangeShellNormalMat passes false.
        /// </summary>
        public void SetShellNormalMat()
        {
            shell.SetNormalMat(true);
        }
        public void SetWheelNormalMat()
        {
            for (int i = 0; i < wheels.Count; i++)
            {
                wheels[i].SetNormalMat();
            }
        }
        public void SetToolNormalMat()
        {
            tool.SetNormalMat();
        }
        public void SetToolMat(Material m)
        {
            tool.SetMat(m);
        }

        /// <summary>
        /// Chooses a material from wheels[0].type, which every wheel shares after LoadWheel, and
        /// applies it to all wheels through SetUnselectMat. Callers cannot await this async void
        /// method. An empty wheel list returns before any load.
        /// </summary>
        public async void SetWheelShadowMat()
        {
            if (wheels == null || wheels.Count == 0) { return; }
            string path = "";
            switch (wheels[0].type)
            {
                case LoadAssetsDataProxy.WheelType.车轮01:
                    path = "_com/material/wheelmatonmap/wheel1.mat";
                    break;
                case LoadAssetsDataProxy.WheelType.车轮02:
                    path = "_com/material/wheelmatonmap/wheel2.mat";
                    break;
                case LoadAssetsDataProxy.WheelType.车轮03:
                    path = "_com/material/wheelmatonmap/wheel3.mat";
                    break;
                case LoadAssetsDataProxy.WheelType.车轮04:
                    path = "_com/material/wheelmatonmap/wheel4.mat";
                    break;
                case LoadAssetsDataProxy.WheelType.车轮05:
                    path = "_com/material/wheelmatonmap/wheel5.mat";
                    break;
                case LoadAssetsDataProxy.WheelType.车轮06:
                    path = "_com/material/wheelmatonmap/wheel6.mat";
                    break;
            }
            IRes<Material> m = await _resProxy.diyResManager.LoadAsync<Material>(path, releasePolicy: ReleasePolicy.Persist);

            if (IsDisposed) { return; }
            if (m != null && null != m.Result)
            {
                for (int i = 0; i < wheels.Count; i++)
                {
                    wheels[i].SetUnselectMat(m.Result);
                }
            }
        }

        /// <summary>
        /// All setup happens in the base constructor and in the overridden Initialize and
        /// InitFinder.
        /// </summary>
        protected DIYVehicleEntityWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the anchors and the wheel frame by name under this transform. Each anchor is given
        /// a PositionConstraint when it has none, so BindPositionConstraint can always use one.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            ToolParent_Top = BaseView.FindObject("ToolParent_Top", transform);
            ToolParent_Top_PositionConstraint = ToolParent_Top.GetComponent<PositionConstraint>();
            if (null == ToolParent_Top_PositionConstraint)
            {
                ToolParent_Top_PositionConstraint = ToolParent_Top.AddComponent<PositionConstraint>();
            }
            ToolParent_Front = BaseView.FindObject("ToolParent_Front", transform);
            ToolParent_Front_PositionConstraint = ToolParent_Front.GetComponent<PositionConstraint>();
            if (ToolParent_Front_PositionConstraint == null)
            {
                ToolParent_Front_PositionConstraint = ToolParent_Front.AddComponent<PositionConstraint>();
            }
            DIYWheelFrame = BaseView.FindObject("DIYWheelFrame", transform);
            Wheel1 = BaseView.FindObject("DIYWheelFrame/轮胎1", transform);
            Wheel2 = BaseView.FindObject("DIYWheelFrame/轮胎2", transform);
            Wheel3 = BaseView.FindObject("DIYWheelFrame/轮胎3", transform);
            Wheel4 = BaseView.FindObject("DIYWheelFrame/轮胎4", transform);
        }
    }
}
