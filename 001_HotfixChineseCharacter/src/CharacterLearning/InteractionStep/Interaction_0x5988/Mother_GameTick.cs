/*
 * Runs a three-part make-up interaction on a mother character. For each part, the player drags one
 * of three option items over a target box. The item's screen position drives a paint manager that
 * builds a mask, and a second camera renders the painted quad into a render texture shown on the
 * character's mesh. FindOutside and InitLists wire scene objects and load assets, LoadTextures
 * then InitOptions build the option items, and Init plays the intro and starts part 0. NextPart
 * moves _partNum from -1 through 0, 1 and 2 to 3, and 3 ends the game; Update calls OnDrag while
 * an option is selected, OnDrop bakes the stroke and may confirm, and OnClickConfirm plays
 * feedback and advances.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Babybus.Evo.Paint;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    public class Mother_GameTick : GameTickBase
    {
        /// <summary>
        /// Camera that SetRt and PrePare point at the current part's render texture; SaveRT and
        /// PrePare call Render on it by hand instead of waiting for a frame.
        /// </summary>
        public Camera RenderCam { get; private set; }
        /// <summary>
        /// Quad whose first material takes the paint mask, the base texture (_MainTex2) and the
        /// chosen colour (_MainTex); RenderCam renders it into the part's render texture.
        /// </summary>
        public MeshRenderer Renderpart { get; private set; }
        
        /// <summary>
        /// Targets for the move-to-point notification: PlayCameraPoint after the intro voice, then
        /// ShowCameraPoint and OutCameraPoint once part 3 is reached.
        /// </summary>
        public Transform PlayCameraPoint { get; private set; }
        public Transform ShowCameraPoint { get; private set; }
        public Transform OutCameraPoint{ get; private set; }
        public MeshRenderer[] mesh;

        /// <summary>
        /// Root found by FindOutside; InitEffects searches below it, so FindOutside has to run
        /// before InitEffects.
        /// </summary>
        public Transform Mother { get; private set; }
        
        public Material eyeShadowMat;
        public Texture alphaTex;

        /// <summary>
        /// Prompt voice of the current part, kept so HintVoice can replay it.
        /// </summary>
        private string _audioKey;
        /// <summary>
        /// Handle of the looping stroke sound; it is disposed before a new loop starts, on every
        /// drop and on dispose.
        /// </summary>
        private IAudioPlaybackInfo _loopInfo;

        public MotherController_035 motherController;
        
        public Texture brushTexture;
        public SkinnedMeshRenderer[] meshRenders;
        /// <summary>
        /// waitAnimTime, boxNames, shaderName and meshName are parallel arrays indexed by _partNum
        /// and filled in InitLists.
        /// </summary>
        public float[] waitAnimTime;
        public string[] boxNames;
        public string[] shaderName;
        public string[] meshName;

        /// <summary>
        /// Set once the current drag has added to _count; only OnDrop clears it, so a single drag
        /// adds at most one.
        /// </summary>
        private bool _isCouted;
        public GameObject[] lipEffects;
        public GameObject[] happyEffects;
        public GameObject[] winkEffects;
        public GameObject blingEffects;
        /// <summary>
        /// Base textures that SetRt puts on the quad: index 0 for part 0 and index 1 for part 2.
        /// </summary>
        public Texture[] oriTexes;
        public GameObject[] boxGameObject;
        
        Camera _cam;
        /// <summary>
        /// True once the confirm button has been shown for the current part; OnClickConfirm clears
        /// it.
        /// </summary>
        bool _isShow;
        /// <summary>
        /// Option index of the last drop, used by OnClickConfirm to pick which lip or eye effect to
        /// show.
        /// </summary>
        int _dropNum;
        /// <summary>
        /// True once a drag has touched the current part's box; gates the confirm logic in OnDrop.
        /// </summary>
        bool _hasColor;

        /// <summary>
        /// One temporary 128x128 render texture per part, created in Init and released in
        /// OnDispose.
        /// </summary>
        public List<RenderTexture> rts;
        /// <summary>
        /// The three target textures of the current part, refilled from targetTex by ShowOptions
        /// and PrePare; OnSelect indexes it by option number.
        /// </summary>
        private List<Texture> _tempTargetTex;

        /// <summary>
        /// Nine target textures, three per part, laid out so that part p uses slots p*3 to p*3+2.
        /// </summary>
        public Texture[] targetTex;
        /// <summary>
        /// Number of counted drags in the current part; on non-TV devices a drop confirms
        /// automatically once it exceeds 5.
        /// </summary>
        private int _count;
        private bool _isClickConfirm;
        private Vector3[] _path;
        private Vector3[] _pathTwo;
        private Vector3[] _pathThree;

        /// <summary>
        /// Starts at -1 so the first NextPart call moves to part 0.
        /// </summary>
        int _partNum = -1;
        /// <summary>
        /// Option being dragged, or -1 when none; Update only paints while it is not -1.
        /// </summary>
        int _currentIndex = -1;

        /// <summary>
        /// True while the looping stroke sound of the current drag is playing, so OnDrag starts it
        /// only once per drag.
        /// </summary>
        bool _isLoopEffect;
        /// <summary>
        /// Looping tween created on the first box hit and reused afterwards; paused on drop and
        /// resumed on the next hit.
        /// </summary>
        Tween _waitBoxT;
        private string _loopEffectName;
        /// <summary>
        /// Gets the main scene camera used for painting and ray casts, registers the pause handler,
        /// and creates the paint manager that later methods configure per part.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            SceneCameraProxy iSceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _cam = iSceneCameraProxy.mainCameraWidget.Self_Camera;
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            _paintManager = new WithAlphaBlendPaintManager();
        }

        /// <summary>
        /// Collects three lip effects and three eye effects by child index, three happy effects at
        /// fixed bone paths, and the blush effect. Each path must exist under Mother or Find
        /// returns null and the following call throws.
        /// </summary>
        private void InitEffects()
        {
            //口红
            lipEffects = new GameObject[3];
            Transform lips = Mother.Find("35课-妈妈_NOani_0/涂口红反馈");
            for (int i = 0; i < 3; i++)
            {
                lipEffects[i] = lips.GetChild(i).gameObject;
            }
            //眼圈
            winkEffects = new GameObject[3];
            Transform eyes = Mother.Find("35课-妈妈_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/Neck2/head/head_pt/LEye1/LEye3/LEye4");
            for (int i = 0; i < 3; i++)
            {
                winkEffects[i] = eyes.GetChild(i).gameObject;
            }
            //开心三个地方
            happyEffects = new GameObject[3];
            happyEffects[0] = Mother.Find("35课-妈妈_NOani_0/角色开心特效").gameObject;
            happyEffects[1] = Mother.Find("35课-妈妈_NOani_0/pelvis/Spine1/Spine2/ribcage/RCollarbone1/RCollarbone/RUpperarm/RForearm/RPalm/RH_middle_st/RH_middle1/RH_middle2/RH_middle3/RH_middle_ed/角色开心特效").gameObject;
            happyEffects[2] = Mother.Find("35课-妈妈_NOani_0/pelvis/Spine1/Spine2/ribcage/RCollarbone1(mirrored)/RCollarbone(mirrored)/RUpperarm(mirrored)/RForearm(mirrored)/RPalm(mirrored)/RH_middle_st(mirrored)/RH_middle1(mirrored)/RH_middle2(mirrored)/RH_middle3(mirrored)/RH_middle_ed(mirrored)/角色开心特效").gameObject;
            //腮红特效
            blingEffects = Mother.Find("35课-妈妈_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/Neck2/head/腮红bling").gameObject;
        }

        /// <summary>
        /// Caller must pass the widget before Init runs: Init calls motherController.Init, and
        /// NextPart relies on the arrays filled here.
        /// </summary>
        public void InitLists(Interaction_0x5988_Widget widget)
        {
            // LoadTextures is async and not awaited, so the option items appear only after all
            // nine textures load, while the rest of this method continues at once.
            LoadTextures();
            mesh = new MeshRenderer[3];
            mesh[0] = widget.Motmesh0.GetComponent<MeshRenderer>();
            mesh[1] = widget.Motmesh1.GetComponent<MeshRenderer>();
            mesh[2] = widget.Motmesh2.GetComponent<MeshRenderer>();
            // Fully transparent base texture that PrePare puts into _MainTex2 for the eye part.
            alphaTex = AppCore.Res.Load<Texture>("z_0x5988.seg/texture/全透贴图.png").Result;
            //妈控制器
            motherController = AddWidget<MotherController_035>(widget.PageItems.transform.Find("妈"));
            //笔刷图片
            brushTexture = AppCore.Res.Load<Texture>("z_0x5988.seg/texture/particle.png").Result;
            
            // Index 1 is the mesh whose material PrePare writes for the eye part; indices 0 and 2
            // get their render textures in NextPart.
            meshRenders = new[] { widget.MotmeshRenders2.GetComponent<SkinnedMeshRenderer>(), widget.MotmeshRenders1.GetComponent<SkinnedMeshRenderer>(), widget.MotmeshRenders2.GetComponent<SkinnedMeshRenderer>() };
            // Read in OnClickConfirm as waitAnimTime[_partNum-1] after advancing, so it is the
            // delay before the next part's options return.
            waitAnimTime = new[] { 3.33f, 2.66f, 0 };
            boxNames = new[] { "口红", "眼影", "腮红" };
            shaderName = new[] { "_LipsTex", "_MainTex", "_EyeShadowTex" };
            meshName = new[] { "Mesh", "Mesh2", "Mesh" };
            boxGameObject = new GameObject[3];
            boxGameObject[0] = widget.MotboxGameObject0;
            boxGameObject[1] = widget.MotboxGameObject1;
            boxGameObject[2] = widget.MotboxGameObject2;
            oriTexes = new Texture[2];
            oriTexes[0] = AppCore.Res.Load<Texture>("z_0x5988.seg/texture/新汉字-新字教学-第25课角色-妈妈-口红.png").Result;
            oriTexes[1] = AppCore.Res.Load<Texture>("z_0x5988.seg/texture/新汉字-新字教学-第25课角色-妈妈-腮红原始.png").Result;
            
            AppCore.UI.Show(UIs.WndUIPart5988, widget.transform);
        }

        //加载贴图
        private async void LoadTextures()
        {
            // Each loop checks IsDisposed after its await, so a disposal during loading stops the
            // method before it writes into targetTex or builds options.
            targetTex = new Texture[9];
            var tempTexture = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5988.z_0x5988_seg.texture.targettextures.all;
            for (int i = 0; i < 3; i++)
            {
                var res = await AppCore.Res.LoadAsync<Texture>(tempTexture[i],Token);
                if (IsDisposed)
                {
                    return;
                }
                targetTex[i] = res.Result;
            }
            // Slots 3 to 5 take source entries 6 to 8 and slots 6 to 8 take entries 3 to 5. For
            // example, slot 4 loads tempTexture[7] and slot 7 loads tempTexture[4].
            for (int i = 3; i < 6; i++)
            {
                var res = await AppCore.Res.LoadAsync<Texture>(tempTexture[i + 3],Token);
                if (IsDisposed)
                {
                    return;
                }
                targetTex[i] = res.Result;
            }
            for (int i = 6; i < 9; i++)
            {
                var res = await AppCore.Res.LoadAsync<Texture>(tempTexture[i - 3],Token);
                if (IsDisposed)
                {
                    return;
                }
                targetTex[i] = res.Result;
            }
            // Options are built only after every target texture has loaded.
            InitOptions();
        }

        ITimeHandler _invoke;
        ITimeHandler _invoke1;
        ITimeHandler _invoke2;
        ITimeHandler _invoke3;

        /// <summary>
        /// Sets up per-part render textures and then plays the intro voice. After the voice, the
        /// camera moves to PlayCameraPoint, and 0.8 s later part 0 starts with its options and
        /// hint.
        /// </summary>
        public override void Init(Action finishCallBack)
        {
            _isTv = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            // Created before the delayed NextPart, which binds rts[0] to the mesh and fills
            // _tempTargetTex.
            rts = new List<RenderTexture>();
            for (int i = 0; i < 3; i++)
            {
                RenderTexture rt = RenderTexture.GetTemporary 
                    (128, 128, 24, RenderTextureFormat.ARGB32);
                rt.name = "妈互动rt" + i;
                rts.Add(rt);
            }
            _tempTargetTex = new List<Texture>();
            base.Init(finishCallBack);
            motherController.Init();

            // The voice's Length is the delay, so the camera moves only when the intro voice ends.
            _invoke = ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x5988.seg/audio/voice/vxzma001.ogg", false).Length, () =>
            {
                AppCore.Facade.SendNotification("scenecameracmds_move_to_point", PlayCameraPoint,
                    0.8f);
                // The 0.8 s wait matches the 0.8 s camera move sent just before it.
                _invoke = ChineseCharacterUtility.Invoke(RefSObject, 0.8f, () =>
                {
                    NextPart();

                    SetMotherFace();
                    AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_COMMON_OPTION_BAR);
                    // Prompt number is part plus 2: part 0 plays vxzma002 and part 2 plays
                    // vxzma004.
                    _audioKey = $"z_0x5988.seg/audio/voice/vxzma00{_partNum + 2}.ogg";
                    RandomHint(true, _audioKey);
                    AppCore.UI.Show(UIs.WndConfirmMark, 552f);
                });
            });
        }
        /// <summary>
        /// Three option items, reused across all parts; ChangeOptions reskins them for parts 1 and
        /// 2.
        /// </summary>
        private OptionItemObjBase_MakeUps5988Widget[] _optionItemObjBaseWidgets;
         //选项初始化
        private async void InitOptions()
        {
            //选项预设体加载
            var option = await AppCore.Res.LoadAsync<GameObject>(
                "z_0x5988.seg/prefab/optionitemobjbase_makeups5988.prefab",Token);
            // Each await is followed by an IsDisposed check so no item is created or shown after
            // disposal.
            if (IsDisposed)
            {
                return;
            }
            _optionItemObjBaseWidgets = new OptionItemObjBase_MakeUps5988Widget[3];
            var tempTextures = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5988.z_0x5988_seg.texture.mattextures.lips.all;
            for (int i = 0; i < 3; i++)
            {
                
                // Each item is instantiated hidden under this object; the option bar decides when
                // to show it.
                var optionTemp = GameObject.Instantiate(option.Result, this.transform);
                var temp =
                    AddWidget<OptionItemObjBase_MakeUps5988Widget>(optionTemp.transform);
                optionTemp.SetActive(false);
                
                var tempTex = await AppCore.Res.LoadAsync<Texture>
                    (tempTextures[i],Token);
                if (IsDisposed)
                {
                    return;
                }
                
                // A property block sets the lip texture on this renderer only, leaving the shared
                // material unchanged.
                MaterialPropertyBlock props = new MaterialPropertyBlock();
                props.SetTexture("_MainTex",tempTex.Result);
                optionTemp.transform.GetChild(0).GetChild(0).GetChild(0)
                    .GetComponent<Renderer>().SetPropertyBlock(props);
                
                // Part 0 items get the same lip texture on the renderer and in Init.
                temp.Init(i, 0, tempTex.Result);
                _optionItemObjBaseWidgets[i] = temp;
            }
            // The option bar takes the base widget type, so the items are copied into an array of
            // that type.
            var optionItemObjWidgets = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < 3; i++)
            {
                optionItemObjWidgets[i] = _optionItemObjBaseWidgets[i];
            }
            AppCore.UI.Show(UIs.WndCommonOptionBar, optionItemObjWidgets, 1.2f);
        }
        //初始化父物体
        public void SetOptionsParent()
        {
            // Calls InitParent then SetParent on every item, for use by code that calls this
            // method.
            for (int i = 0; i < 3; i++)
            {
                _optionItemObjBaseWidgets[i].InitParent();
                _optionItemObjBaseWidgets[i].SetParent();
            }
        }
        //选项随机提示
        void RandomHint(bool immediately, string audiokey)
        {
            // With immediately set, after 0.3 s it flashes option 0 once, plays the prompt and
            // starts hinting option 0. START_HINT_COMMON_OPTION is also sent at once without an
            // argument in both cases.
            if (immediately)
            {
                _invoke=ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
                {
                    AppCore.Facade.SendNotification(InteractionStepCmds.HINT_COMMON_OPTION_ONCE, 0);
                    Audio.Voice.Play(audiokey,false);
                    AppCore.Facade.SendNotification(InteractionStepCmds.START_HINT_COMMON_OPTION, 0);
                });
            }
            AppCore.Facade.SendNotification(InteractionStepCmds.START_HINT_COMMON_OPTION);
        }

        public void HintVoice()
        {
            // Replays the prompt last stored by Init or OnClickConfirm.
            Audio.Voice.Play(_audioKey,false);
        }

        //点击确定按钮
        public void OnClickConfirm()
        {
            // Ignored while a confirm is in progress or AutoMakeUp's tween is still running;
            // AutoMakeUp calls this itself when its tween ends.
            if (_isClickConfirm||_isAutoMove)
            {
                return;
            }
           Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgty01002.ogg", false);
            // Resets the per-part drag state so the next part starts with no colour, no count and
            // no confirm button.
            _isClickConfirm = true;
            _hasColor = false;
            _count = 0;
            AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_COMMON_OPTION);
            _isShow = false;
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_CONFIRM_BUTTON);
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
            //妈妈动画
            _invoke2 = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                // After 0.5 s the mother returns to Idle and the part's feedback plays. Part 0 and
                // part 1 show the effect matching the dropped option's index, and part 2 shows all
                // happy effects after 0.25 s.
                motherController.PlayAnimState("Idle");
                switch (_partNum)
                {
                    case 0:
                        lipEffects[_dropNum].SetActive(true);
                        _invoke1 = ChineseCharacterUtility.Invoke(RefSObject, 2, () =>
                        {
                            Audio.Sound.Play("z_0x5988.seg/audio/sound/sfxcgxzma12603.ogg", false);
                        });
                        break;
                    case 1:
                        winkEffects[_dropNum].SetActive(true);
                        Audio.Sound.Play("z_0x5988.seg/audio/sound/sfxcgxzma12604.ogg", false);
                        break;
                    case 2:
                        ChineseCharacterUtility.Invoke(RefSObject, 0.25f, () =>
                        {
                            for (int i = 0; i < happyEffects.Length; i++)
                            {
                                happyEffects[i].SetActive(true);
                            }
                        });
                        Audio.Sound.Play("z_0x5988.seg/audio/sound/sfxcgxzma12605.ogg", false);
                        break;
                }
                // After another 0.5 s NextPart advances, so _partNum below is already the new
                // part.
                _invoke2 = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    NextPart();
                    // Example: confirming part 0 advances to 1 and waits waitAnimTime[0] = 3.33 s;
                    // confirming part 2 advances to 3 and waits 0 s, and no option bar returns.
                    _invoke2 = ChineseCharacterUtility.Invoke(RefSObject, waitAnimTime[_partNum-1], () =>
                    {
                        if (_partNum != 3)
                        {
                            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_COMMON_OPTION_BAR);
                            _audioKey = $"z_0x5988.seg/audio/voice/vxzma00{_partNum + 2}.ogg";
                            RandomHint(true, _audioKey);
                        }
                    });
                }, 0.5F);
            }, 0.5F);
        }
        //转换选项
        void ChangeOptions()
        {
            // Part 0 keeps the lip textures that InitOptions already set.
            if (_partNum == 0)
            {
                return;
            }
            // Parts 1 and 2 each use their own product and brush texture lists; the brush texture
            // is also passed to the item's Init.
            string[] texTemp =new string[3];
            string[] texBirTemp =new string[3];
            switch (_partNum)
            {
                case 1:
                    texTemp = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5988.z_0x5988_seg.texture.mattextures.eyeshadows.all;
                    texBirTemp = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5988.z_0x5988_seg.texture.mattextures.eyebrushes.all;
                    break;
                case 2:
                    texTemp = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5988.z_0x5988_seg.texture.mattextures.rouges.all;
                    texBirTemp = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5988.z_0x5988_seg.texture.mattextures.rougebrushes.all;
                    break;
            }
            for (int i = 0; i < 3; i++)
            {
                //设置刷子外观
                _optionItemObjBaseWidgets[i].HideOption();
                
                // Each item has one child per part under its first child; the product renderer for
                // this part sits at child(0).child(_partNum).child(0), with the brush as its first
                // child.
                Transform temp = _optionItemObjBaseWidgets[i].transform.GetChild(0).GetChild(_partNum).GetChild(0);
                //products[i]设置外观
                MaterialPropertyBlock props = new MaterialPropertyBlock();
                // Textures are loaded synchronously through Result here, unlike the async loads in
                // InitOptions.
                props.SetTexture("_MainTex", 
                    AppCore.Res.Load<Texture>(texTemp[i]).Result);
                temp.GetComponent<MeshRenderer>().SetPropertyBlock(props);
                //设置brushes外观和贴图
                MaterialPropertyBlock props1 = new MaterialPropertyBlock();
                Texture tex =AppCore.Res.Load<Texture>(texBirTemp[i]).Result;
                props1.SetTexture("_MainTex",tex);
                    
                temp.GetChild(0).GetComponent<MeshRenderer>().SetPropertyBlock(props1);
              
                //显示物体
                for (int j = 0; j < 3; j++)
                {
                    // Hides the other parts' products; the current part's product is activated at
                    // the end of the loop.
                    if (j != _partNum)
                    {
                        _optionItemObjBaseWidgets[i].transform.GetChild(0).GetChild(j).gameObject.SetActive(false);
                    }
                }
                // Re-initialises the item with its index, the current part and the brush texture,
                // then resets its parent.
                _optionItemObjBaseWidgets[i].Init(i, _partNum, tex);
                _optionItemObjBaseWidgets[i].InitParent();
                
                
                temp.transform.parent.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 进入下一部分
        /// </summary>
        private void NextPart()
        {
            // Advances _partNum and sets up painting for the new part. Part 0 paints on mesh UV
            // set 2, part 1 goes through PrePare, and part 2 paints on UV set 1. Part 3 plays the
            // finish sequence and returns before any option setup.
            StopGuidance();
            _partNum++;
            // Only parts 1 and 2 swap boxes: part 1 hides box 0 and shows box 1, and part 2 hides
            // box 1 and shows box 2.
            if (_partNum is < 3 and > 0)
            {
                boxGameObject[_partNum-1].SetActive(false);
                boxGameObject[_partNum].SetActive(true);
            }

            // Cleared so OnClickConfirm works again in the new part.
            _isClickConfirm = false;
            switch (_partNum)
            {
                case 0://口红
                    // Binds the part's render texture to the mother mesh's shader slot, so what
                    // RenderCam renders appears on the character.
                    meshRenders[_partNum].materials[0].SetTexture(shaderName[_partNum], rts[_partNum]);
                    _paintManager.Init(meshName[_partNum], brushTexture, null, null, 
                        Color.black, 1, _cam, 256);
                    _paintManager.SetUVIndex(2);
                    motherController.PlayAnimState("WaitM");
                    break;
                case 1://眼影
                    PrePare();
                    motherController.PlayAnimState("WaitE");
                    break;
                case 2://腮红
                    _paintManager.Init(meshName[_partNum], brushTexture, null, null, 
                        Color.black, 1, _cam, 256);
                    _paintManager.SetUVIndex(1);
                    _paintManager.SetBrushScale(1f);
                    meshRenders[_partNum].materials[0].SetTexture(shaderName[_partNum], rts[_partNum]);
                    break;
                // Hides options and moves the camera, waits for the finish voice, moves out, and
                // 0.5 s later hides the mother, sends the finish effect and calls GameFinish.
                case 3:
                    AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
                    AppCore.Facade.SendNotification("scenecameracmds_move_to_point", ShowCameraPoint);
                    motherController.PlayAnimState("Finish");
                    _invoke3 = ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x5988.seg/audio/voice/vxzma005.ogg",false).Length, () =>
                    {
                        AppCore.Facade.SendNotification("scenecameracmds_move_to_point", OutCameraPoint);
                        _invoke3 = ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
                        {
                            motherController.Dis();
                            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
                            GameFinish();
                        });    
                    });
                    return;
            }
            // Part 1 skips SetRt because PrePare already swapped the quad material and set the
            // camera target.
            if (_partNum != 1)
            {
                SetRt();
            }
            ShowOptions();
        }
        //显示选项
        void ShowOptions()
        {
            // Picks the current part's three target textures. Example: part 2 gives index 6 and
            // copies targetTex[6], [7] and [8].
            _tempTargetTex.Clear();
            int index = _partNum * 3;
            for (int i = index; i < index+3; i++)
            {
                _tempTargetTex.Add(targetTex[i]);
            }
            ChangeOptions();
            // Registers Update so that Update calls OnDrag each frame while an option is selected.
            gameObject.HandleUpdateEvent(Update);
        }
        //选择产品进行作画
        public void OnSelect(int num)//num是下标，存储的是_tempTargetTex中的下标
        {
            // Gives the quad the paint manager's result as mask and the chosen target texture as
            // main texture, then sets _currentIndex so Update starts calling OnDrag.
            Material material = Renderpart.materials[0];
            material.SetTexture("_MaskTex", _paintManager.GetResultRenderTexture());
            material.SetTexture("_MainTex", _tempTargetTex[num]);
            AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_COMMON_OPTION);
            StopGuidance(); 
            // Activates the current part's UI parts for the duration of the drag; OnDrop sends the
            // same command with false.
            AppCore.Facade.SendNotification(Interaction_0x5988Cmds.ACTIVE_PARTS, _partNum, true);
            _currentIndex = num;
        }

        private void Update()
        {
            // -1 means no option is held, so nothing is painted.
            if (_currentIndex == -1)
            {
                return;
            }
            OnDrag(_currentIndex);
        }

        private void WaitToShowCharacter()
        {
            // Infinite sequence: send the character notification, wait 2 s, repeat. SetLink kills
            // it with this game object, and it is also added to _tweenList.
            _waitBoxT = DOTween.Sequence().SetLink(gameObject)
                .AppendCallback(()=>
                {
                    AppCore.Facade.SendNotification(InteractionStepCmds.PLAY_INTERACTION_CHARACTER);
                })
                .AppendInterval(2).SetLoops(-1);
            _tweenList.Add(_waitBoxT);
        }

        //拖拽从框中放到jiazi上
        void OnDrag(int num)
        {
            // Called every frame while an option is held and on each AutoMakeUp tween update. It
            // paints at the item's rayPoint, then ray casts from the main camera through the same
            // screen point.
            _isdrag = true;
            // The option item lives in UI space, so its position goes through the UI camera to
            // screen space; that screen point is then used with the main camera.
            Vector3 pos = 
                    AppCore.UI.UICamera.WorldToScreenPoint(_optionItemObjBaseWidgets[num].rayPoint.position);
            _paintManager.Painting(pos, false);
            RaycastHit[] rayHits = Physics.RaycastAll(_cam.ScreenPointToRay(pos));
            for (int i = 0; i < rayHits.Length; i++)
            {
                // A hit counts when the collider's object name contains the current part's box
                // name; every hit is handled, not only the first.
                if (rayHits[i].collider.gameObject.name.Contains(boxNames[_partNum]))
                {
                    //显示待机角色
                    if (_waitBoxT == null)
                    {
                        WaitToShowCharacter();
                    }
                    else
                    {
                        _waitBoxT.PlayForward();
                    }
                    
                    // The first contact of the first drag only sets _hasColor; later contacts add
                    // one to _count, at most once per drag.
                    if (_hasColor&&!_isCouted)
                    {
                        _count++;
                        _isCouted = true;
                    }

                    _hasColor = true;
                    AppCore.Facade.SendNotification(Interaction_0x5988Cmds.SHOW_U_I_PART, _partNum, true);
                    switch (_partNum)
                    {
                        case 0:
                            // Parts 0 and 1 start their own looping sound once per drag.
                            if (_isLoopEffect)
                            {
                                continue;
                            }
                            _isLoopEffect = true;
                            _loopEffectName = "z_0x5988.seg/audio/sound/sfxcgxzma12601.ogg";
                            _loopInfo?.Dispose();
                            _loopInfo = Audio.Sound.Play(_loopEffectName, true);
                            break;
                        case 1:
                            if (_isLoopEffect)
                            {
                                continue;
                            }
                            _isLoopEffect = true;
                            _loopEffectName = "z_0x5988.seg/audio/sound/sfxcgxzma12602.ogg";
                            _loopInfo?.Dispose();
                            _loopInfo = Audio.Sound.Play(_loopEffectName, true);

                            break;
                        case 2:
                            // Part 2 sets no name and replays whatever _loopEffectName the part 0
                            // or part 1 branch stored last.
                            if (!_isLoopEffect)
                            {
                                _isLoopEffect = true;
                                _loopInfo?.Dispose();
                                _loopInfo = Audio.Sound.Play(_loopEffectName, true);
                            }
                            // Turned off and on for every hit frame, so the blush effect is
                            // re-enabled while the stroke touches the box.
                            blingEffects.SetActive(false);
                            blingEffects.SetActive(true);
                            break;
                    }

                }
            }
        }
        //判断丢失位置
        public void OnDrop(int num)
        {
            
            // Bakes the stroke into the quad's base texture only if a real drag took place; a drag
            // ended by an application pause has already cleared _isdrag.
            if (_isdrag)
            {
                SaveRT();
            }
            // Clears the paint mask, the loop sound and the drag counter flag so the next drag
            // starts fresh.
            _isCouted = false;
            _paintManager.ResetPaint(null);
            _isLoopEffect = false;
            _loopInfo?.Dispose();
            _dropNum = num;
            _waitBoxT?.Pause();
            // Hinting restarts by default and is stopped again just below if the part has colour.
            AppCore.Facade.SendNotification(InteractionStepCmds.START_HINT_COMMON_OPTION);
            if (_hasColor)
            {
                AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_COMMON_OPTION);

                //TV端播放完先确定特效，再结束，不需要按确定
                if (_isTv)
                {
                    // TV devices have no confirm button, so a coloured drop confirms at once.
                    OnClickConfirm();
                }
                else
                {
                    // The first coloured drop shows and hints the confirm button. Later drops
                    // confirm automatically only once _count is 6 or more.
                    if (!_isShow)
                    {
                        _isShow = true;
                        AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_CONFIRM_BUTTON);
                        AppCore.Facade.SendNotification(InteractionStepCmds.HINT_CONFIRM_BUTTON);
                    }
                    else
                    {
                        if (_count > 5)
                        {
                            OnClickConfirm();
                        }
                    }
                }
             
            }
            AppCore.Facade.SendNotification(Interaction_0x5988Cmds.ACTIVE_PARTS, _partNum, false);
            _isdrag = false;
            _currentIndex = -1;
        }

        //是否在拖拽
        bool _isdrag;
        /// <summary>
        /// True while AutoMakeUp's path tween runs; it blocks OnClickConfirm until the tween
        /// completes.
        /// </summary>
        bool _isAutoMove;
        bool _isTv;

        //设置
        void SetRt()
        {
            //设置每部分图片
            Texture playTex = null;
            // Part 0 stores the quad's material before PrePare replaces it for part 1, and part 2
            // puts it back. Each part then starts from its oriTexes base in both _MainTex and
            // _MainTex2 with a cleared mask.
            switch (_partNum)
            {
                case 0:
                    _oriMat = Renderpart.material;
                    playTex = oriTexes[0];
                    break;
                case 2:
                    Renderpart.material = _oriMat;
                    playTex = oriTexes[1];
                    break;
                case 3:
                    return;
            }

            Material material = Renderpart.materials[0];
            _paintManager.ResetPaint(null);
            material.SetTexture("_MaskTex", 
                _paintManager.GetResultRenderTexture());
            material.SetTexture("_MainTex2", playTex);
            material.SetTexture("_MainTex", playTex);
            // RenderCam now renders into the render texture that NextPart bound to the mesh for
            // this part.
            RenderCam.targetTexture = rts[_partNum];
        }
        void SetMotherFace()
        {
            // Runs once after part 0 starts; sets a white brush at scale 0.8 for the paint
            // manager.
            Material material = Renderpart.materials[0];
            material.SetTexture("_MaskTex", 
                _paintManager.GetResultRenderTexture());
            _paintManager.SetPaintColor(brushTexture,Color.white,true);
            _paintManager.SetBrushScale(0.8F);
        }

        /// <summary>
        /// Quad material from part 0, restored in part 2 after the eye part's material swap.
        /// </summary>
        private Material _oriMat;

        void SaveRT()
        {
            // Renders the quad into the part's render texture and copies it into a new 128x128
            // Texture2D. That texture becomes _MainTex2, so finished strokes stay as the base
            // while the mask is cleared for the next drag.
            RenderCam.Render();
            // ReadPixels reads from the active render texture, so it is set just before the read
            // and reset to null afterwards.
            RenderTexture.active = rts[_partNum];
            Texture2D Obj = new Texture2D(rts[_partNum].width, rts[_partNum].height, TextureFormat.RGBA32, false);
            Obj.ReadPixels(new Rect(0, 0, rts[_partNum].width, rts[_partNum].height), 0, 0);
            Obj.Apply();
            RenderTexture.active = null;
            var texture2D = Obj;
            Renderpart.materials[0].SetTexture("_MainTex2",texture2D);
        }
        void OnApplicationPause(object obj)
        {
            // A pause during a drag ends the drag and marks the part as coloured, so the next
            // OnDrop skips SaveRT but still runs the confirm logic.
            if ((bool)obj&&_isdrag)
            {
                _isdrag = false;
                _hasColor = true;
            }
        }
        WithAlphaBlendPaintManager _paintManager;
        /// <summary>
        /// 对眼影来说，将眼影的范围设置为uv2的，颜料纹理
        /// </summary>
        void PrePare()
        {
            // Sets up the eye part. It paints mesh Mesh2 on UV set 1, binds rts[1] to the eye
            // mesh's shader slot and swaps the quad to the eye shadow material. It then renders
            // once with the transparent base and the first eye target, and stores the readback in
            // _MainTex2 as the starting base.
            _paintManager.Init(meshName[_partNum], brushTexture, null, null, 
                Color.black, 1, _cam, 256);
            _paintManager.SetUVIndex(1);
            _paintManager.SetBrushScale(1f);
            meshRenders[1].materials[0].SetTexture(shaderName[1], rts[1]);
            eyeShadowMat = AppCore.Res.Load<Material>("z_0x5988.seg/material/eyeshadowmat.mat").Result;
            Renderpart.material = eyeShadowMat;
            Material material = Renderpart.materials[0];
            // Extra temporary render texture for the eye material, released in OnDispose.
            _tempRt = RenderTexture.GetTemporary
                (128, 128, 24, RenderTextureFormat.ARGB32);
            _tempRt.name = "妈互动RT";
            material.SetTexture("_MainTex",_tempRt);
            _paintManager.ResetPaint(null);
            RenderCam.targetTexture = rts[1];
            _tempTargetTex.Clear();
            int index = _partNum * 3;
            for (int i = index; i < index+3; i++)
            {
                _tempTargetTex.Add(targetTex[i]);
            }
            material.SetTexture("_MainTex2", alphaTex);
            Material materialTemp = Renderpart.materials[0];
            materialTemp.SetTexture("_MaskTex", _paintManager.GetResultRenderTexture());
            materialTemp.SetTexture("_MainTex", _tempTargetTex[0]);
            // Same render and readback as SaveRT, fixed to rts[1].
            RenderCam.Render();
            RenderTexture.active = rts[1];
            Texture2D Obj = new Texture2D(rts[1].width, rts[1].height, TextureFormat.RGBA32, false);
            Obj.ReadPixels(new Rect(0, 0, rts[1].width, rts[1].height), 0, 0);
            Obj.Apply();
            RenderTexture.active = null;
            var texture2D = Obj;
            Renderpart.materials[0].SetTexture("_MainTex2",texture2D);
        }
        RenderTexture _tempRt;

        protected override void OnDispose()
        {
            // The camera's target is cleared before the render textures it points at are released.
            if (RenderCam != null)
            {
                RenderCam.targetTexture = null;
            }
            base.OnDispose();
            _loopInfo?.Dispose();
            if (_invoke!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }
            if (_invoke1!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke1);
            }
            if (_invoke2!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke2);
            }
            if (_invoke3!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke3);
            }
            // Besides cancelling the four stored handles, this cancels all invokes on RefSObject,
            // which covers the untracked 0.25 s invoke in OnClickConfirm.
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
            if (rts != null)
            {
                for (int i = 0; i < rts.Count; i++)
                {
                    if (null != rts[i])
                    {
                        RenderTexture.ReleaseTemporary(rts[i]);
                    }
                }
                rts.Clear();
            }
            _paintManager?.Destroy();
            if (null!=_tempRt)
            {
                RenderTexture.ReleaseTemporary(_tempRt);
                _tempRt = null;
            }

        }
        //自动计算路径，并开始进行计数
        public void AutoMakeUp(int num)
        {
           
            // Plays the drag for the player. It selects option num, builds a path in UI space over
            // the current part's box points, and tweens the item along it for 3 s, calling OnDrag
            // on every update. When the tween ends it drops, restores the start position and
            // confirms.
            Vector3 oriOnePos = 
                _optionItemObjBaseWidgets[num].transform.parent.transform.localPosition;

            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
            // Set before the tween so a manual confirm cannot interrupt it; cleared in each
            // OnComplete just before OnClickConfirm.
            _isAutoMove = true;
            switch (_partNum)
            {
                case 0:
                    OnSelect(num);
                    GameObject box1 = boxGameObject[_partNum];
                    _path = new Vector3[6];
                    for (int i = 0; i < _path.Length; i++)
                    {
                        // Each box point goes through the main camera to screen space and back
                        // through the UI camera, gets a fixed offset, and has z set to 0 for the
                        // UI plane.
                        _path[i] = AppCore.UI.UICamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(box1.transform.GetChild(i).position));
                        _path[i] +=new Vector3(60,-120,0);
                        _path[i].z = 0;
                    }
                    _optionItemObjBaseWidgets[num].dragObj.SetActive(true);
                    _optionItemObjBaseWidgets[num].transform.parent.transform.DOPath(_path,
                        3f,PathType.Linear).OnUpdate(()=>OnDrag(num)).SetLink(gameObject).OnComplete(()=>
                    {
                        _optionItemObjBaseWidgets[num].dragObj.SetActive(false);
                        OnDrop(num);
                        _optionItemObjBaseWidgets[num].transform.parent.transform.localPosition=oriOnePos;
                        _isAutoMove = false;
                        OnClickConfirm();
                    });
                    break;
                case 1:
                    OnSelect(num);
                    GameObject box2 = boxGameObject[_partNum];
                    _pathTwo = new Vector3[6];
                    // Fills from box child 0's children with a larger x offset; the next loop then
                    // writes slots 3 to 5 from child 1's first three children.
                    for (int i = 0; i < box2.transform.GetChild(0).childCount; i++)
                    {
                        _pathTwo[i] = AppCore.UI.UICamera.ScreenToWorldPoint(
                            _cam.WorldToScreenPoint(box2.transform.GetChild(0).GetChild(i).position));
                        _pathTwo[i] +=new Vector3(100,-120,0);
                        _pathTwo[i].z = 0;
                    }
                    for (int i = 3; i < _pathTwo.Length; i++)
                    {
                        _pathTwo[i] = AppCore.UI.UICamera.ScreenToWorldPoint
                            (_cam.WorldToScreenPoint(box2.transform.GetChild(1).GetChild(i-3).position));
                        _pathTwo[i] +=new Vector3(60,-120,0);
                        _pathTwo[i].z = 0;
                    }
                    _optionItemObjBaseWidgets[num].dragObj.SetActive(true);
                    _optionItemObjBaseWidgets[num].transform.parent.transform.DOPath(_pathTwo,3f,PathType.Linear).OnUpdate(()=>OnDrag(num)).SetLink(gameObject).OnComplete(()=>
                    {
                        _optionItemObjBaseWidgets[num].dragObj.SetActive(false);
                        OnDrop(num);
                        _optionItemObjBaseWidgets[num].transform.parent.transform.localPosition=oriOnePos;
                        _isAutoMove = false;
                        OnClickConfirm();
                    });
                    break;
                case 2:
                    OnSelect(num);
                    GameObject box3 = boxGameObject[_partNum];
                    // Four points: the first loop fills from child 0's children, and the second
                    // writes slots 2 and 3 from child 1's first two children.
                    _pathThree = new Vector3[4];
                    for (int i = 0; i < box3.transform.GetChild(0).childCount; i++)
                    {
                        _pathThree[i] = AppCore.UI.UICamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(box3.transform.GetChild(0).GetChild(i).position));
                        _pathThree[i] +=new Vector3(60,-120,0);
                        _pathThree[i].z = 0;
                    }
                    for (int i = 2; i < _pathThree.Length; i++)
                    {
                        _pathThree[i] = AppCore.UI.UICamera.ScreenToWorldPoint
                            (_cam.WorldToScreenPoint(box3.transform.GetChild(1).GetChild(i-2).position));
                        _pathThree[i] +=new Vector3(60,-120,0);
                        _pathThree[i].z = 0;
                    }
                    _optionItemObjBaseWidgets[num].dragObj.SetActive(true);
                    _optionItemObjBaseWidgets[num].transform.parent.transform.DOPath(_pathThree,3f,PathType.Linear).OnUpdate(()=>OnDrag(num)).SetLink(gameObject).OnComplete(()=>
                    {
                        
                        _optionItemObjBaseWidgets[num].dragObj.SetActive(false);
                        OnDrop(num);
                        _optionItemObjBaseWidgets[num].transform.parent.transform.localPosition=oriOnePos;
                        _isAutoMove = false;
                        OnClickConfirm();
                    });
                    break;
            }
        }
        /// <summary>
        /// 查找外部物体
        /// </summary>
        /// <param name="outParent"></param>
        public void FindOutside(Transform outParent) 
        {
            // Looks up the render camera, quad, camera points and mother under outParent, then
            // collects the effects. This must run before Init, NextPart and InitEffects use these
            // properties.
            RenderCam = BaseView.FindObject("相机部分/Camera", outParent).GetComponent<Camera>();
            Renderpart = BaseView.FindObject("相机部分/Quad", outParent).GetComponent<MeshRenderer>();
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", outParent).transform;
            ShowCameraPoint = BaseView.FindObject("ShowCameraPoint", outParent).transform;
            // OutCameraPoint is taken from the object named CameraPoint.
            OutCameraPoint = BaseView.FindObject("CameraPoint", outParent).transform;
            Mother = BaseView.FindObject("PageItems/妈", outParent).transform;
            InitEffects();
        }

        protected Mother_GameTick(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Adds nothing to the base lookup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
