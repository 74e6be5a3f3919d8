/*
 * Drives a three-step beard interaction on a character model: lathering with a foam brush,
 * shaving, then colouring the beard with a spray. _stepNum moves forward through EnterFoamBrush,
 * EnterShaverBreads and EnterDyeStep, called in that order, and it decides which tool widget
 * receives TV button presses. Init must run before the dye step, because it supplies the main
 * camera, the finish callback and a 128×128 render texture. The orthographic RenderCam fills that
 * texture and the beard material then shows it. While dyeing, each drag paints into PaintManager's
 * mask, and each release adds the newly painted pixels to a running count. Once coverage passes
 * 30%, the step closes and the finish callback runs.
 */
#region

using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using UnityEngine;
using Babybus.Evo.Paint;
using ILRuntime.Redstone;
using UnityEngine.UI;

#endregion

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516b
{
    //泡   爷爷
    public class Interaction_0x516bWidget : InteractionBaseWidget
    {
        public const string AB = "z_0x516b.seg/prefab/interaction_0x516b.prefab";
        
        // 爷爷对象
        public GameObject OldManPoint { get; private set; }
        public GameObject OldMan { get; private set; }
        public Animator OldMan_Animator { get; private set; }

        public GameObject CameraPoint { get; private set; }

        public GameObject GameMrg { get; private set; }
        public GameObject CameraPos { get; private set; }


        //泡沫刷
        public GameObject FoamBrush { get; private set; }

        /// <summary>
        /// Created in InitFinder on the brush object; Init later gives it the camera and the foam
        /// colliders.
        /// </summary>
        public FoamBrush_0x516bWidget FoamBrush_Widget { get; private set; }


        //剃须刀
        public GameObject Shaver { get; private set; }
        /// <summary>
        /// Created in InitFinder; Init gives it the camera and EnterShaverBreads gives it the
        /// colliders to shave.
        /// </summary>
        public Shaver_0x516bWidget Shaver_Widget { get; private set; }

        //喷漆瓶
        public GameObject Spray { get; private set; }
        /// <summary>
        /// Created only on TV, in Initialize, so it stays null on touch devices; Init reaches it
        /// through ?.
        /// </summary>
        public Spray_0x516bWidget Spray_Widget { get; private set; }

        /// <summary>
        /// Beard node deep in the character's head bone chain; Initialize finds the beard mesh, the
        /// cut pieces and the foam bubbles beneath it.
        /// </summary>
        public GameObject BreadNode { get; private set; }



        #region 面包五个形态上色

        // 用于刷胡子的quad
        public GameObject RenderQuad { get; private set; }
        // 正交相机
        public GameObject RenderCam { get; private set; }
        /// <summary>
        /// Disabled in Initialize and enabled in ReadyForDyeStep; SavePanitingedTexture also
        /// renders it by hand into _complexRTex.
        /// </summary>
        public Camera RenderCam_Camera { get; private set; }

        /// <summary>
        /// Beard mesh; its position is the end point of the drag guide, and its first child is the
        /// outline shown only while shaving.
        /// </summary>
        private Transform _breadshape;

        private GameObject _breadshapeLine;


        //胡子部分
        private Transform _breadCutObjTfs;

        /// <summary>
        /// One collider per beard piece under the "胡子" node, in child order; all start disabled and
        /// EnterShaverBreads switches them on.
        /// </summary>
        private List<BoxCollider> _breadColliderTfs = new List<BoxCollider>();

        //泡泡部分
        private Transform _foamObjTfs;

        /// <summary>
        /// One collider per bubble under the "泡泡" node; the foam brush gets this whole list, while
        /// the shaver later gets only the bubbles still showing.
        /// </summary>
        private List<BoxCollider> _foamColliderTfs = new List<BoxCollider>();


        /// <summary>
        /// Same beard child as _breadshape; its name is passed to PaintManager as the paint target
        /// and its material is retextured for dyeing.
        /// </summary>
        private Transform _breadTf;


        /// <summary>
        /// Four spray options built only on the touch path of EnterDyeStep; it stays null on TV,
        /// where the guide tip methods return early.
        /// </summary>
        private OptionItem_SprayWidget[] _optionWidgets;
        /// <summary>
        /// Beard textures per colour, indexed like the spray options: 0 colourful, 1 orange, 2
        /// black, 3 brown.
        /// </summary>
        private Texture[] _breadTex;

        private Texture _brushTexture;

        private Material _breadMat;
        /// <summary>
        /// Quad material that receives the chosen colour texture as _MainTex, PaintManager's mask
        /// as _MaskTex and the latest snapshot as _MainTex2.
        /// </summary>
        private Material _quadMaterial;

        /// <summary>
        /// Temporary 128×128 target of RenderCam, taken in Init and handed back to the pool in
        /// OnDispose.
        /// </summary>
        private RenderTexture _complexRTex;

        private Texture2D _saveTex;

        private Camera _mainCam;

        /// <summary>
        /// Set once a drag has hit the beard since the last press, so a release or a pause only
        /// takes a snapshot when paint actually landed on it.
        /// </summary>
        private bool _isHitPainting;

        /// <summary>
        /// Coverage fraction that must be exceeded; if the mask is 128×128 (16384 pixels), 4915
        /// painted pixels give 0.29999 and fail, while 4916 pass.
        /// </summary>
        private float _finishPercent = 0.3f;

        private Action _finishCallBack;

        #endregion


        private bool _isTV;


        /// <summary>
        /// Stays true until the first CountPaintingPixels call allocates _lasColors.
        /// </summary>
        private bool _isFirst = true;

        /// <summary>
        /// Handles of the repeating character-effect timer; InvokeChinese replaces them and
        /// CancelInvokeChinese cancels them.
        /// </summary>
        private List<ITimeHandler> _chineseHandler = new List<ITimeHandler>();

        private ITimeHandler _tipHandler;

        private AudioHintManagerWidget _audioHintManager;

        private Color[] _colors;
        /// <summary>
        /// One flag per mask pixel, set to 1 once that pixel has been counted, so painting the same
        /// spot again on a later release adds nothing.
        /// </summary>
        private int[] _lasColors;
        private int _length;
        /// <summary>
        /// Running total of distinct painted pixels across every release in the dye step; it is
        /// never reset.
        /// </summary>
        private int _colorPixelIndexs = 0;

        /// <summary>
        /// Blocks a second character-effect notification for one second after one is sent.
        /// </summary>
        private bool _isPlayEF = false;
        /// <summary>
        /// True while the repeating timer runs, so a stream of hits during one drag does not
        /// restart it.
        /// </summary>
        private bool _isPlayWordEF = false;
        /// <summary>
        /// Starts at -1, and each Enter method adds one, so the three must run once each and in
        /// order for TV presses to reach the right tool.
        /// </summary>
        private int _stepNum = -1; // 0 泡沫刷 1 刨子刀 2 喷漆瓶

        #region 电视端上下左右操作

        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

        #endregion


        protected Interaction_0x516bWidget(Transform transform) : base(transform)
        {
        }


        /// <summary>
        /// Relies on BreadNode, RenderQuad and RenderCam_Camera having already been found by
        /// InitFinder.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The same handler is removed again in OnDispose.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);

            // 刷胡子相关
            _breadshape = BreadNode.transform.Find("新汉字-新字教学-汉字八-八字胡");
            _breadshapeLine = _breadshape.GetChild(0).gameObject;

            // 泡沫相关
            _breadCutObjTfs = BreadNode.transform.Find("胡子");

            _foamObjTfs = BreadNode.transform.Find("泡泡");
            _breadTf = BreadNode.transform.Find("新汉字-新字教学-汉字八-八字胡");
            // Renderer.material gives this renderer its own material instance, so retexturing it
            // does not change the shared asset.
            _breadMat = _breadTf.GetComponent<Renderer>().material;
            _quadMaterial = RenderQuad.GetComponent<Renderer>().material;
            RenderCam_Camera.enabled = false;
            _breadshapeLine.SetActive(false);


            for (int i = 0; i < _breadCutObjTfs.childCount; i++)
            {
                // Indexing with i right after Add works because the list starts empty and gains
                // exactly one entry per child.
                _breadColliderTfs.Add(_breadCutObjTfs.GetChild(i).GetComponent<BoxCollider>());
                _breadColliderTfs[i].enabled = false;
            }

            for (int i = 0; i < _foamObjTfs.childCount; i++)
            {
                _foamColliderTfs.Add(_foamObjTfs.GetChild(i).GetComponent<BoxCollider>());
                //开启泡泡碰撞体会误触发ondown  方法，  把其他泡泡shader 的值给改变了，
                _foamColliderTfs[i].enabled = true;
            }


            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);


            _isTV = ChineseCharacterUtility.IsTV();
            if (_isTV)
            {
                // The spray widget exists only on TV; on touch devices the spray options come from
                // the option bar instead.
                Spray_Widget = AddWidget<Spray_0x516bWidget>(Spray.transform);
                AddTVInput();
            }
        }

        protected override void OnDispose()
        {
            // Turns TV button listening off first; off TV this call does nothing.
            TVButtonListenSwitch(false);
            base.OnDispose();

            if (_complexRTex != null)
            {
                // A texture taken with GetTemporary has to go back through ReleaseTemporary.
                RenderTexture.ReleaseTemporary(_complexRTex);
                _complexRTex = null;
            }

            if (PaintManager.Instance != null)
            {
                // Destroys the PaintManager singleton that ReadyForDyeStep set up.
                PaintManager.Instance.Destroy();
            }

            // The pause handler is removed only while the GameObject still exists.
            if (gameObject == null) return;
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            OldManPoint = BaseView.FindObject("PageItems/爷爷", transform);
            OldMan = BaseView.FindObject("PageItems/爷爷/汉字新字教学@汉字-您-老爷爷1_NOani_0", transform);
            OldMan_Animator = OldMan.GetComponent<Animator>();


            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            GameMrg = BaseView.FindObject("GameMrg", transform);
            CameraPos = BaseView.FindObject("GameMrg/CameraPos", transform);

            FoamBrush = BaseView.FindObject("GameMrg/泡沫刷", transform);

            // The brush and shaver widgets are created here on every device, unlike the spray
            // widget.
            FoamBrush_Widget = AddWidget<FoamBrush_0x516bWidget>(FoamBrush.transform);

            Shaver = BaseView.FindObject("GameMrg/剃须刀", transform);

            Shaver_Widget = AddWidget<Shaver_0x516bWidget>(Shaver.transform);


            //泡沫刷
            BreadNode = BaseView.FindObject(
                "PageItems/爷爷/汉字新字教学@汉字-您-老爷爷1_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/oldman2_hz_01",
                transform);

            RenderQuad = BaseView.FindObject("GameMrg/RenderQuad", transform);
            RenderCam = BaseView.FindObject("GameMrg/RenderCam", transform);
            RenderCam_Camera = RenderCam.GetComponent<Camera>();

            Spray = BaseView.FindObject("GameMrg/喷漆瓶", transform);
        }


        /// <summary>
        /// async void, so callers are not told when the brush texture finishes loading; the camera,
        /// callback and render texture are all set before the first await.
        /// </summary>
        public async void Init(Camera camera, Action finishCallback)
        {
            _mainCam = camera;
            _finishCallBack = finishCallback;
            FoamBrush_Widget.Init(_mainCam, _foamColliderTfs);

            Shaver_Widget.Init(_mainCam);
            Spray_Widget?.Init(_mainCam);
            //                                                宽   高  depth  深度                                                128 ARGB32 颜色模式正合适
            _complexRTex = RenderTexture.GetTemporary(128, 128, 24, RenderTextureFormat.ARGB32);
            _complexRTex.autoGenerateMips = false;
            _complexRTex.name = "八互动RT";

            // RenderCam now draws into this texture, which ReadyForDyeStep puts on the beard.
            RenderCam_Camera.targetTexture = _complexRTex;

            // ReadyForDyeStep hands this brush texture to PaintManager, so the load must finish
            // before the dye step starts.
            _brushTexture = (await AppCore.Res.LoadAsync<Texture>("z_0x516b.seg/ui/brush.png", Token)).Result;
        }

        public void EnterFoamBrush()
        {
            // Moves from -1 to 0, so TV presses now drive the foam brush.
            _stepNum++;

            FoamBrush_Widget.ShowFoamBrush();
        }


        public void EnterShaverBreads()
        {
            // Step 1: TV presses now drive the shaver.
            _stepNum++;

            for (int i = 0; i < _breadColliderTfs.Count; i++)
            {
                _breadColliderTfs[i].enabled = true;
            }

            // Only bubbles whose first child is still active reach the shaver, and their colliders
            // are re-enabled.
            List<BoxCollider> step2FoamColliderTfs = new List<BoxCollider>();
            for (int i = 0; i < _foamColliderTfs.Count; i++)
            {
                if (_foamColliderTfs[i].transform.GetChild(0).gameObject.activeSelf)
                {
                    step2FoamColliderTfs.Add(_foamColliderTfs[i]);
                    _foamColliderTfs[i].enabled = true;
                }
            }

            // Shows the beard outline during shaving; EnterDyeStep hides it again.
            _breadshapeLine.SetActive(true);

            Shaver_Widget.InitStep(step2FoamColliderTfs, _breadColliderTfs);
        }

        /// <summary>
        /// async void; both paths move to step 2, prepare painting and load the four beard
        /// textures, checking IsDisposed after each await because the widget may be torn down while
        /// loading.
        /// </summary>
        public async void EnterDyeStep()
        {

            _stepNum++;
            
            if (_isTV)
            {
                _breadshapeLine.SetActive(false);
                ReadyForDyeStep();

                await GetAllBreadTexs().SuppressCancellationThrow();


                if (IsDisposed) return;
                // On TV the spray widget takes over dyeing and is given this widget so it can call
                // back into it.
                Spray_Widget.InitStep(this);
            }
            else
            {
                // 离开is_cut 的层级
                AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
                // 喷漆瓶相关
                _breadshapeLine.SetActive(false);
                ReadyForDyeStep();


                await GetAllBreadTexs().SuppressCancellationThrow();


                if (IsDisposed) return;
                string path = "z_0x516b.seg/prefab/optionitem_spray.prefab";

                IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
                if (IsDisposed) return;
                // Four colours; the same index links each option to its spray texture here and to
                // its beard texture in _breadTex.
                int count = 4;
                UniTask<IRes<Texture>>[] tasks = new UniTask<IRes<Texture>>[count];
                for (int i = 0; i < count; i++)
                {
                    tasks[i] = AppCore.Res.LoadAsync<Texture>(GetTexturePath(i), Token).AsUniTask();
                }


                // SuppressCancellationThrow returns a (cancelled, results) pair, and Item2 holds
                // the loaded textures.
                IRes<Texture>[] texs = (await UniTask.WhenAll(tasks).SuppressCancellationThrow()).Item2;

                if (IsDisposed) return;
                _optionWidgets = new OptionItem_SprayWidget[count];
                for (int i = 0; i < count; i++)
                {
                    // Each option is a separate prefab instance under this widget, hidden until
                    // the option bar shows it.
                    GameObject obj = GameObject.Instantiate(res.Result, this.transform);

                    OptionItem_SprayWidget option = AddWidget<OptionItem_SprayWidget>(obj.transform);
                    option.PreLoad(i);
                    obj.SetActive(false);
                    obj.transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_MainTex", texs[i].Result);
                    _optionWidgets[i] = option;
                }

                // Copies the options into the base-type array that the option bar window accepts.
                OptionItemObjBaseWidget[] options = new OptionItemObjBaseWidget[count];

                for (int i = 0; i < count; i++)
                {
                    options[i] = _optionWidgets[i];
                }

                await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, options,
                    1.6f);

                res = null;
            }
        }

        /// <summary>
        /// Maps an option index to its spray texture; any index outside 0–3 falls back to the
        /// colourful one, the same as case 0.
        /// </summary>
        public string GetTexturePath(int i)
        {
            string path = "z_0x516b.seg/texture/spraycolorful.png";
            switch (i)
            {
                case 0:
                    path = "z_0x516b.seg/texture/spraycolorful.png";
                    break;
                case 1:
                    path = "z_0x516b.seg/texture/sprayorange.jpg";
                    break;
                case 2:
                    path = "z_0x516b.seg/texture/sprayblack.jpg";
                    break;
                case 3:
                    path = "z_0x516b.seg/texture/spraybrown.jpg";
                    break;
            }

            return path;
        }

        public void ReadyForDyeStep()
        {
            RenderCam_Camera.enabled = true;
            // From here on the beard shows whatever RenderCam renders into _complexRTex.
            _breadMat.SetTexture("_MainTex", _complexRTex);
            //涂色的时候是只显示胡子的层级
            //                    画图的目标 ， 笔刷贴图  ， 隐藏笔刷的颜色
            PaintManager.Instance.Init(_breadTf.name, _brushTexture, Color.black,
                RenderTextureFormat.ARGB32, 128, _mainCam);

            // The quad reads PaintManager's texture as its mask; OnDown sets it again on every
            // press.
            _quadMaterial.SetTexture("_MaskTex", PaintManager.Instance.GetRenderTexture());
            
            // The brush paints white onto a mask cleared to black, and CountPaintingPixels detects
            // that through the red channel.
            PaintManager.Instance.SetBrushColor(Color.white);
            
            PaintManager.Instance.SetBrushScale(0.3f);
        }

        /// <summary>
        /// Starts a stroke with the chosen option index: picks the matching beard texture and
        /// clears the hit flag until a drag reaches the beard.
        /// </summary>
        public void OnDown(int index)
        {
            CancelGuideTip();
            // 展示slot
            _quadMaterial.SetTexture("_MaskTex", PaintManager.Instance.GetRenderTexture());
            _quadMaterial.SetTexture("_MainTex", _breadTex[index]);
            _isHitPainting = false;
        }


        /// <summary>
        /// Paints at the spray nozzle (Jet) rather than at the finger, turning its UI-camera world
        /// position into screen coordinates.
        /// </summary>
        public void OnDrag(int index, Vector2 screenPos)
        {
            //喷枪
            OptionItem_SprayWidget optionItemWidget = _optionWidgets[index];
            Vector2 jetScreenPos = AppCore.UI.UICamera.WorldToScreenPoint(optionItemWidget.Jet.transform.position);
            JetHitMethod(jetScreenPos);
        }

        /// <summary>
        /// Paints at the given screen point, then raycasts from the main camera through it; the
        /// character-effect timer runs only while some hit's name contains "八字胡".
        /// </summary>
        public void JetHitMethod(Vector2 penzuiScreenPos)
        {
            PaintManager.Instance.OldPainting(penzuiScreenPos);


            Ray ray = _mainCam.ScreenPointToRay(penzuiScreenPos);

            // RaycastAll returns hits in no set order, so the loop takes the first matching name,
            // not the nearest hit.
            RaycastHit[] hits = Physics.RaycastAll(ray);
            Transform target = null;

            foreach (var hit in hits)
            {
                if (hit.transform.name.Contains("八字胡"))
                {
                    target = hit.transform;
                    break;
                }
            }

            if (target)
            {
                _isHitPainting = true;
                InvokeChinese();
            }
            else
            {
                CancelInvokeChinese();
            }
        }

        public void OnDrop(int index)
        {
            // Coverage is counted before the mask is cleared below, because the clear erases this
            // stroke's pixels.
            CancelInvokeChinese();
            bool isFinish = CountPaintingPixels();
            if (_isHitPainting)
            {
                _isHitPainting = false;
                SaveTexture();
            }

            //clear
            PaintManager.Instance.InitRenderTexture(Color.black);

            // Above 30% the step ends; otherwise the guide tip comes back after 5 seconds.
            if (isFinish)
            {
                ClickSureBtn();
            }
            else
            {
                InvokeGuideTip(5);
            }
        }

        /// <summary>
        /// Loads the four beard colour textures in parallel; _breadTex stays unset if the widget is
        /// disposed during the load.
        /// </summary>
        public async UniTask GetAllBreadTexs()
        {
            int count = 4;
            UniTask<IRes<Texture>>[] tasks = new UniTask<IRes<Texture>>[count];
            for (int i = 0; i < count; i++)
            {
                tasks[i] = AppCore.Res.LoadAsync<Texture>(GetBreadTexturePath(i), Token).AsUniTask();
            }


            IRes<Texture>[] texs = (await UniTask.WhenAll(tasks).SuppressCancellationThrow()).Item2;
            if (IsDisposed) return;


            _breadTex = new Texture[count];
            for (int i = 0; i < count; i++)
            {
                _breadTex[i] = texs[i].Result;
            }
        }

        /// <summary>
        /// Same index mapping as GetTexturePath, but for beard textures; indices outside 0–3 get
        /// the colourful one.
        /// </summary>
        public string GetBreadTexturePath(int i)
        {
            string path = "z_0x516b.seg/texture/breadcolorful.png";
            switch (i)
            {
                case 0:
                    path = "z_0x516b.seg/texture/breadcolorful.png";
                    break;
                case 1:
                    path = "z_0x516b.seg/texture/breadorange.png";
                    break;
                case 2:
                    path = "z_0x516b.seg/texture/breadblack.png";
                    break;
                case 3:
                    path = "z_0x516b.seg/texture/breadbrown.png";
                    break;
            }

            return path;
        }

        /// <summary>
        /// 创作完成 点击对勾
        /// </summary>
        private void ClickSureBtn()
        {
            if (_isTV)
            {
                // On TV the finish callback runs once the spray has been hidden.
                Spray_Widget.HideSpray(() => { _finishCallBack?.Invoke(); });
            }
            else
            {
                CancelGuideTip();
                AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                // On touch devices the option bar is hidden at once and the window is closed 0.5
                // seconds later, just before the finish callback.
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    AppCore.UI.Close(UIs.WndCommonOptionBar);
                    
                    _finishCallBack?.Invoke();
                }, 0.5f);
            }
        }


        //引导动画
        public void InvokeGuideTip(float time = 0)
        {
            if(_isTV) return;
            
            CancelGuideTip();
            _tipHandler = ChineseCharacterUtility.Invoke(RefSObject, StartHint, time);
        }


        private void StartHint()
        {
            // Random.Range with ints excludes the upper bound, so with four options the index is 0
            // to 3.
            int index = UnityEngine.Random.Range(0, _optionWidgets.Length);
            AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", index);
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", index);
            ShowGuide(index);
            // Plays the hint voice and passes its clip length, together with the same path, to the
            // hint manager.
            _audioHintManager.StartHint("z_0x516b.seg/audio/voice/vxzba004.ogg",Audio.Voice.Play("z_0x516b.seg/audio/voice/vxzba004.ogg", false).Length);
        }

        public void CancelGuideTip()
        {
            if(_isTV) return;
            
            ChineseCharacterUtility.CancelInvoke(_tipHandler);
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            
            
            if (_audioHintManager != null)
            {
                _audioHintManager.StopHint(false);
            }
        }

        private void ShowGuide(int index)
        {
            //一个贴图一个坐标
            var start = _optionWidgets[index].transform.position;
            // Projects the beard through the main camera to screen space and then into the UI
            // camera's world, so the drag guide runs from the option to where the beard appears;
            // start takes the same z.
            Vector3 temp = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(_breadshape.position));
            start.z = temp.z;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", start, temp, true);
        }

        // 保存当前图像
        private void SaveTexture()
        {
            _saveTex = SavePanitingedTexture();
            _quadMaterial.SetTexture("_MainTex2", _saveTex);
        }

        public Texture2D SavePanitingedTexture()
        {
            // Renders RenderCam once by hand so _complexRTex is current before it is read back.
            RenderCam_Camera.Render();
            
            Texture2D saveTexture = GetRenderTexturePixels(_complexRTex);
            return saveTexture;
        }

        /// <summary>
        /// Each call allocates a new RGB24 Texture2D; ReadPixels copies from whichever
        /// RenderTexture is active, so this sets RenderTexture.active first and clears it
        /// afterwards.
        /// </summary>
        private Texture2D GetRenderTexturePixels(RenderTexture renderTexture)
        {
            RenderTexture.active = renderTexture;
            Texture2D tex = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);

            //开始读取RenderTexture中的像素数据
            //                                    renderTexture的宽高
            tex.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);

            tex.Apply();
            RenderTexture.active = null;

            return tex;
        }

        /// <summary>
        /// 根据创作的区域面积,检查是否需要弹出下一步按钮
        /// </summary>
        public bool CountPaintingPixels()
        {
            // Only the red channel is checked below: the mask is cleared to black and painted
            // white.
            RenderTexture mianTemp = PaintManager.Instance.GetRenderTexture();

            Texture2D tex2D = GetRenderTexturePixels(mianTemp);
            _colors = tex2D.GetPixels();
            _length = _colors.Length;

            if (_isFirst)
            {
                // Allocated only once; later calls assume the mask keeps the same pixel count.
                _lasColors = new int[_length];
            }


            //对比和兰卡的差值 pixel
            for (int i = 0; i < _length; i++)
            {
                // A pixel counts only the first time its red is nonzero, so the total can only
                // grow across releases.
                if (!_colors[i].r.Equals(0f) && _lasColors[i] == 0)
                {
                    _colorPixelIndexs++;
                    _lasColors[i] = 1;
                }
            }

            _isFirst = false;

            //占比30%则跳出弹窗下一步
            if ((float) _colorPixelIndexs / _length > _finishPercent)
            {
                return true;
            }

            return false;
        }


        public void InvokeChinese()
        {
            if (_isPlayWordEF)
            {
                return;
            }

            _isPlayWordEF = true;

            ChineseCharacterUtility.CancelInvokeRepeating(_chineseHandler);
            // 每隔3秒触发爷爷动作
            _chineseHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayChineseEF, 0, 3);
        }

        public void CancelInvokeChinese()
        {
            // Clearing the flag lets the next hit on the beard start a new timer.
            _isPlayWordEF = false;

            ChineseCharacterUtility.CancelInvokeRepeating(_chineseHandler);
        }

        //播放触发特效
        public void PlayChineseEF()
        {
            // The one-second lock drops notifications that come too close together.
            if (!_isPlayEF)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                _isPlayEF = true;
                ChineseCharacterUtility.Invoke(RefSObject, () => { _isPlayEF = false; }, 1);
            }
        }


        #region ApplicationPause
        /// <summary>
        /// On pause it does to the texture what OnDrop does, keeping a snapshot if paint landed and
        /// then clearing the mask, but it does not count coverage.
        /// </summary>
        private void OnApplicationPause(object pause)
        {
            if ((bool) pause)
            {
                if (_isHitPainting)
                {
                    _isHitPainting = false;
                    SaveTexture();
                }

                PaintManager.Instance.InitRenderTexture(Color.black);
            }
        }
        #endregion

        #region TvInput

        /// <summary>
        /// Registers press and release callbacks on the player input widget, then turns button
        /// listening off until TVButtonListenSwitch(true) is called.
        /// </summary>
        private void AddTVInput()
        {
            AppCore.UI.Show(UIs.WndPlayerInput);
            _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
            _playerInputWidget = _playerInputProxy.PlayerInputWidget;
            _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            TVButtonListenSwitch(false);
        }

        private void OnPressTVButton()
        {
            // Presses before EnterFoamBrush are ignored.
            if (_stepNum == -1)
            {
                return;
            }

            if (_stepNum == 0)
            {
                FoamBrush_Widget?.FoamBrushDownOnTV();
            }
            else if (_stepNum == 1)
            {
                Shaver_Widget?.ShaverDownOnTV();
            }
            else if (_stepNum == 2)
            {
                Spray_Widget?.SprayDownOnTV();
            }


            // The direction is read once at press time, and the hold callback keeps applying that
            // same offset.
            Vector2 direction = _playerInputProxy.GetMoveDirection2D(0.02f);
            _playerInputWidget.SetHoldMoveButtonCallBack(() => { OnTVMove(direction); });
        }

        /// <summary>
        /// 触屏版喷瓶的喷头位置不在中心
        /// </summary>
        /// <param name="pos"></param>
        private void OnTVMove(Vector3 pos)
        {
            if (_stepNum == -1)
            {
                return;
            }

            if (_stepNum == 0)
            {
                Vector3 p = FoamBrush_Widget.transform.position + pos;
                FoamBrush_Widget?.FoamBrushMoveOnTV(p);
            }
            else if (_stepNum == 1)
            {
                Shaver_Widget?.ShaverMoveOnTV(Shaver_Widget.transform.position + pos);
            }
            else if (_stepNum == 2)
            {
                Spray_Widget?.SprayMoveOnTV(Spray_Widget.transform.position + pos);
            }
        }

        private void OnReleaseTVButton()
        {
            StopMove();
        }

        private void StopMove()
        {
            if (this.gameObject != null && this.gameObject.activeSelf) // 是否是disable的
            {
                if (_stepNum == -1)
                {
                    return;
                }

                // The release goes only to the tool of the current step.
                if (_stepNum == 0)
                {
                    FoamBrush_Widget?.FoamBrushReleaseMoveOnTV();
                }
                else if (_stepNum == 1)
                {
                    Shaver_Widget?.ShaverReleaseMoveOnTV();
                }
                else if (_stepNum == 2)
                {
                    Spray_Widget?.SprayReleaseMoveOnTV();
                }
            }
        }

        #endregion

        /// <summary>
        /// 设置TV端按键监听
        /// </summary>
        public void TVButtonListenSwitch(bool enable)
        {
            // Off TV the call does nothing.
            if (_isTV)
            { 
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            }
        }





    }
}
