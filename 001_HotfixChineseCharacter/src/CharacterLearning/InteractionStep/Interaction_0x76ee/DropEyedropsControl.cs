/*
 * Runs the eyedrop step. It moves the camera in, shows the fluoroscope screen that EyeCam renders
 * through a render texture, brings in the EyedropsTool and waits until both of the boy's
 * RedEyeControl instances report isDropEnough. The tool reports back through the six callbacks
 * registered in Init. Drops that land on an eye's EyeObj pass through OnDropInEye to CheckFinish,
 * which on TV also moves the tool from the first eye to the second. InitFinder must run before
 * Initialize, and both FindOutside and InitEyedropsTool must run before Init, which comes before
 * StartInteraction. Touch devices drag the tool, while TV uses remote buttons or a click to
 * trigger AutoDrop.
 */
using System;
using System.Collections;
using App.Main;
using ILRuntime.Redstone;
using Babybus.CodingTools;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee
{
    public class DropEyedropsControl: BaseWidgetWithSObject
    {
        public FluoroscopyControlWidget fluoroscopy;
        public EyedropsTool eyedropsTool;
        /// <summary>
        /// This is the boy's own array, taken in InitEyedropsTool, so drop counts recorded here are
        /// the boy's.
        /// </summary>
        public RedEyeControl[] redEyes;
        public Transform[] redEyeRoots;
        /// <summary>
        /// Per-eye windows of the tool's local x, as (min, max), inside which a squeeze counts as
        /// aimed at that eye.
        /// </summary>
        public Vector2[] eyeXRange;
        /// <summary>
        /// Entry i pairs with redEyes[i] in OnDropInEye.
        /// </summary>
        public GameObject[] finishEffects;
        public Camera EyeCam { get; private set; }
        public Renderer ScreenRenderer { get; private set; }
        public Transform NearCameraPoint  { get; private set; }
        public GameObject EyesBlinnEffect { get; private set; }
        private RenderTexture _screenRT;
        private AudioHintManagerWidget _audioHintManagerWidget;
        private Camera _mainCam;
        private Material _screenMat;
        private LittleBoyControl _boy;
        private string _character;
        private Action _finishCallback;
        private bool _isFinish;
        private bool _isDownTool;
        private bool _isReactFinish;
        /// <summary>
        /// While true, OnDropInEye skips the prompt voice. It is set after each prompt so quick
        /// repeat drops stay silent.
        /// </summary>
        public bool isForbidGuideVoice;
        /// <summary>
        /// TV gate that is true only while the tool is parked over an eye and ready. Each AutoDrop
        /// and each eye switch clears it, and ShowAllStuff and SwitchPos set it again.
        /// </summary>
        private bool _isCanAutoDrop;
        private bool _isTv;
        /// <summary>
        /// Index of the eye the TV flow is working on. CheckFinish moves it from 0 to 1 to 2, and 2
        /// means both eyes are done.
        /// </summary>
        private int _currentDropIndex = 0;

        #region InitAndReady

        protected override void Initialize()
        {
            base.Initialize();
            // Reads ScreenRenderer, which InitFinder sets, so InitFinder must have run first. In
            // Unity, .material gives this renderer its own material instance, which GenerateScreen
            // textures later.
            _screenMat = ScreenRenderer.material;
            fluoroscopy = AddWidget<FluoroscopyControlWidget>(transform.GetChild(0));
            _audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
            finishEffects = new GameObject[2];
            // The two finish effects are children 2 and 3 under child 1 of the first child.
            Transform par = transform.GetChild(0).GetChild(1);
            for (int i = 0; i < 2; i++)
            {
                finishEffects[i] = par.GetChild(2 + i).gameObject;
            }
            
        }

        /// <summary>
        /// Must run after the boy's Initialize, which builds redEyes, and before Init, which
        /// configures the tool created here.
        /// </summary>
        public void InitEyedropsTool(LittleBoyControl boy)
        {
            _boy = boy;
            eyedropsTool = AddWidget<EyedropsTool>(transform.GetChild(1));
            _isTv = ChineseCharacterUtility.IsTV();
            redEyeRoots = new Transform[2];
            
            redEyes = _boy.redEyes;
            for (int i = 0; i < 2; i++)
            {
                // Eye i gets child 1-i as its drop target but child i as its root. So eye 0 pairs
                // with EyeObj child 1 and root child 0.
                redEyes[i].EyeObj = transform.GetChild(2).GetChild(1-i).gameObject;
                redEyeRoots[i] = transform.GetChild(2).GetChild(i);
            }

            // Eye 0 accepts local x from -0.0445 to 0.3, and eye 1 accepts 0.929 to 1.374.
            eyeXRange = new Vector2[2];
            eyeXRange[0] = new Vector2(-0.0445f, 0.3f);
            eyeXRange[1] = new Vector2(0.929f, 1.374f);
            
            gameObject.HandleStartEvent(Start);
        }

        void Start()
        {
            fluoroscopy.GetReady();
            eyedropsTool.Out(true);
        }

        #endregion
        

        #region Other

        /// <summary>
        /// The tool stays non-interactable here, and ShowAllStuff enables touch or TV input once
        /// the intro ends.
        /// </summary>
        public void Init(Camera cam , LittleBoyControl boy ,string ic, Action finishCallback)
        {
            _boy = boy;
            _character = ic;
            _finishCallback = finishCallback;
            
            eyedropsTool.InitTool(cam, "范围", false);
            // SetCallbacks takes its handlers by position: down, drag, up, start-drop,
            // drop-in-eye, then back-rotation.
            eyedropsTool.SetCallbacks(OnDownTool, OnDragTool, OnUpTool, OnStartDrop, OnDropInEye,OnBackRot);
            _mainCam = cam;
            eyedropsTool.SetInteractable(false);
            GenerateScreen();
        }
        
        
        
        #endregion
        
        #region TipGuide

        void ShowGuide()
        {
            // Projects world points through the main camera to screen space and back out through
            // the UI camera. The drag hint therefore starts 0.3 above the tool and ends just off
            // eye root 1.
            Vector3 syringeUIPos =
                AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(eyedropsTool.DragTrans.position + Vector3.up *.3f));
            Vector3 towerPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(redEyeRoots[1].position + new Vector3(0.08f, -0.1f, 0)));

            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", syringeUIPos, towerPos,true
            );
        }
        
        void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }




        #endregion
        
        /// <summary>
        /// Only an object equal to some eye's EyeObj counts. For such a hit, the notification and
        /// CheckFinish run every time, while the sound, effect and prompt voice wait for DropOnce
        /// to return true.
        /// </summary>
        void OnDropInEye(GameObject obj)
        {
            for (int i = 0; i < redEyes.Length; i++)
            {
                if (redEyes[i].EyeObj == obj)
                {
                    
                    if (redEyes[i].DropOnce())
                    {
                        Audio.Sound.Play($"{AB}/audio/sound/sfxcgxzmu04004.ogg");
                        EffectManager.ShowHolders("完成特效", finishEffects[i]);
                        if (!isForbidGuideVoice)
                        {
                            // The prompt plays only while the other eye still needs drops.
                            if (i == 0)
                            {
                                if (!redEyes[1].isDropEnough)
                                {
                                    Audio.Voice.Play($"{AB}/audio/voice/vxzmu003.ogg");
                                    isForbidGuideVoice = true;
                                    // Mutes further prompts until the delayed call clears the
                                    // flag.
                                    ChineseCharacterUtility.Invoke(RefSObject, 5, () => { isForbidGuideVoice = false; });
                                }
                            }
                            else
                            {
                                if (!redEyes[0].isDropEnough)
                                {
                                    Audio.Voice.Play($"{AB}/audio/voice/vxzmu003.ogg");
                                    isForbidGuideVoice = true;
                                    ChineseCharacterUtility.Invoke(RefSObject, 5, () => { isForbidGuideVoice = false; });
                                }
                            }

                        }

                    }
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                    CheckFinish();
                    return;
                }
            }
        }

        /// <summary>
        /// Called with the tool's local position at each squeeze. For example, x = 0.1 lies in eye
        /// 0's window, so SetDropWork(true) is called, while x = 0.6 lies in neither window, so
        /// SetDropWork(false) is called.
        /// </summary>
        void OnStartDrop(Vector3 pos)
        {
            for (int i = 0; i < eyeXRange.Length; i++)
            {
                if (pos.x >= eyeXRange[i].x && pos.x <= eyeXRange[i].y )
                {
                    eyedropsTool.SetDropWork(true);
                    return;
                }
            }
            eyedropsTool.SetDropWork(false);

        }

        void GenerateScreen()
        {
            // A 700x512 colour target with a 24-bit depth buffer and mipmaps off, destroyed in
            // OnDispose.
            _screenRT = new RenderTexture(700, 512, 24) { autoGenerateMips = false, name = "目互动rt" };
            EyeCam.targetTexture = _screenRT;
            _screenMat.SetTexture("_MainTex", _screenRT);
            EyeCam.enabled = true;
        }

        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, ShowAllStuff());
        }

        /// <summary>
        /// TV only: slides the tool from where it is to a fixed point for the second eye over 0.3
        /// s. After 0.5 s the next press can drop again.
        /// </summary>
        IEnumerator SwitchPos()
        {
            Vector3 pos = new Vector3(0.9965685f,1.82182f,-8.254353f);
            Vector3 pos2 = eyedropsTool.dragTrans.localPosition;
            eyedropsTool.In(pos2, pos ,0.3f);
            yield return Coro.Wait(0.5f);
            _isCanAutoDrop = true;
        }
        
        /// <summary>
        /// Runs after each eye hit. On TV it first advances _currentDropIndex when the current eye
        /// is done: with an eye left, the tool eases its rotation back and moves over, and with
        /// none left, its rotation snaps back. The rest returns early until every eye isDropEnough.
        /// </summary>
        public void CheckFinish()
        {
            if (_isTv)
            {
                if (_currentDropIndex < redEyes.Length && redEyes[_currentDropIndex].isDropEnough)
                {
                    _currentDropIndex++;
                    _isCanAutoDrop = false;
                    if (_currentDropIndex < redEyes.Length)
                    {
                        eyedropsTool.StopAutoDrop(false);
                        ChineseCharacterUtility.StartCor(RefSObject, SwitchPos());
                    }
                    else
                    {
                        eyedropsTool.StopAutoDrop(true);
                    }
                }
            }
            
            
            for (int i = 0; i < redEyes.Length; i++)
            {
                if(!redEyes[i].isDropEnough)
                    return;
            }

            if (!_isFinish)
            {
                _isFinish = true;
            }
            
            // These steps repeat on every later call once both eyes are done. Only the outro and
            // the remote unhooking are guarded by _isReactFinish so they run once.
            _boy.SetEyeballFollow(false);
            _boy.ResetEyeballs();
            eyedropsTool.StopPlay();
            eyedropsTool.SetInteractable(false);
            if (!_isReactFinish)
            {
                _isReactFinish = true;
                ChineseCharacterUtility.StartCor(RefSObject, HideAllStuff());
                RemoveRemoteControlButtonListen();
            }

            eyedropsTool.SetWorkState(false);
            eyedropsTool.Out();
            Audio.Voice.Play($"{AB}/audio/voice/vxzmu004.ogg");
            _audioHintManagerWidget.StopHint();
        }

        /// <summary>
        /// Intro timeline: the camera moves in over 0.7 s, then the idle pose plays, then the
        /// fluoroscope comes in, then the tool. On TV the tool drops from 7 units above its fixed
        /// first-eye point and takes remote input. Elsewhere it enters on its own, becomes
        /// draggable and the drag guide shows.
        /// </summary>
        IEnumerator ShowAllStuff()
        {
            //移动镜头
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", NearCameraPoint, 0.7f);
            yield return Coro.Wait(0.7f);
            _boy.PlayEyeCureIdle();
            yield return Coro.Wait(0.6f);
            fluoroscopy.StartShow();
            Audio.Sound.Play($"{AB}/audio/sound/sfxcgxzkou00204.ogg");
            yield return Coro.Wait(fluoroscopy.inOutDuration);
            _boy.SetEye(false);
            yield return Coro.Wait(1f);
            if (_isTv)
            {
                Vector3 pos =new Vector3(0.0324357f,1.82182f,-8.254353f);
                Vector3 pos2 = pos;
                pos2.y += 7;
                eyedropsTool.In(pos2, pos ,0.5f);
            }
            else
            {
                eyedropsTool.In();    
            }
            
            yield return Coro.Wait(eyedropsTool.inOutDuration);
            eyedropsTool.HintOnce();
            eyedropsTool.SetWorkState(true);
            if (_isTv)
            {
                AddRemoteControlButtonListen();
                _isCanAutoDrop = true;
            }
            else
            {
                eyedropsTool.SetInteractable(true);
            }
            
            // Eyeball follow is initialised here but only switched on by OnDownTool while the tool
            // is held.
            _boy.InitEyeballsFollow();
            if (!_isTv)
            {
                ShowGuide();
            }
        }
        
        void OnDownTool()
        {
            _isDownTool = true;
            _boy.SetEyeballFollow(true);
            HideGuide();
        }

        void OnDragTool(Vector3 pos)
        {
            
        }
        
        void OnUpTool()
        {
            _isDownTool = false;
            _boy.SetEyeballFollow(false);
            _boy.ResetEyeballs();
        }

        /// <summary>
        /// The tool calls this after it returns from a release. The guide reappears only while
        /// every eye's currentCount is still 0, and never on TV.
        /// </summary>
        void OnBackRot()
        {
            foreach (RedEyeControl redEye in redEyes)
            {
                if (redEye.currentCount > 0)
                {
                    return;
                }
            }

            if (!_isTv)
            {
                ShowGuide();    
            }
            
        }
        
        /// <summary>
        /// Outro of about 3.7 s: wink, eye highlight for 1.2 s, healthy idle, then fluoroscope and
        /// tool hidden before the finish callback runs.
        /// </summary>
        IEnumerator HideAllStuff()
        {
            yield return Coro.Wait(1f);
            _boy.PlayEyeWink();
            yield return Coro.Wait(1f);
            Audio.Sound.Play( $"{AB}/audio/sound/sfxcgxzya01508.ogg");
            EffectManager.PlayHolders("眼睛高光", EyesBlinnEffect);
            yield return Coro.Wait(1.2f);
            EffectManager.StopHolders("眼睛高光", EyesBlinnEffect);
            _boy.PlayHealthyIdle();
            fluoroscopy.Hide();

            yield return Coro.Wait(0.5f);
            eyedropsTool.Hide();
            FinishCure();
        }
        
        private void FinishCure()
        {
            _finishCallback?.Invoke();
        }

        protected override void OnDispose()
        {
            // Detaches the texture from the camera before the render texture is destroyed below.
            if (EyeCam != null && EyeCam.targetTexture != null)
            {
                EyeCam.targetTexture = null;
            }

            base.OnDispose();
            // Removes the coroutines started on RefSObject, such as ShowAllStuff, HideAllStuff and
            // SwitchPos.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            if (null != _screenRT)
            {
                UnityEngine.Object.Destroy(_screenRT);
            }
            RemoveRemoteControlButtonListen();
        }

        private void AddRemoteControlButtonListen()
        {
            // TV only: listens for remote presses and hooks Update so that a click acts like a
            // button.
            if (_isTv)
            {
                RemoteControlManager.Caster.Add("HandlePress", (Action<object>)this.OnPressTVButton);
                gameObject.HandleUpdateEvent(Update);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", (Action<object>)this.OnPressTVButton);
                
                // Guarded because this also runs from OnDispose.
                if (null != gameObject)
                {
                    gameObject.UnHandleUpdateEvent(Update);
                }
                
            }

            
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Ignores presses while any other remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            RemoteControlButton button = (RemoteControlButton)buttonObject;
            // A and B both trigger one AutoDrop. Clearing _isCanAutoDrop makes repeated presses do
            // nothing until SwitchPos or ShowAllStuff re-arms it.
            if (button == RemoteControlButton.buttonA || button == RemoteControlButton.buttonB)
            {
                RemoteControlManager.IsShowCursor = false;
                if (_isCanAutoDrop)
                {
                    eyedropsTool.AutoDrop();
                    _isCanAutoDrop = false;
                }
            }
        }
        
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                RemoteControlManager.IsShowCursor = false;
                
                if (_isCanAutoDrop)
                {
                    eyedropsTool.AutoDrop();
                    _isCanAutoDrop = false;
                }
                
            }
        }

        protected DropEyedropsControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ScreenRenderer = BaseView.FindObject("透视仪 (1)/Contain/Quad", transform).GetComponent<Renderer>();
        }

        /// <summary>
        /// Finds objects outside this widget's own hierarchy. EyeCam is needed by Init, and
        /// NearCameraPoint by StartInteraction.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            EyeCam = BaseView.FindObject("人眼相机", outParent).GetComponent<Camera>();
            NearCameraPoint = BaseView.FindObject("近景镜头", outParent).transform;
            EyesBlinnEffect = BaseView.FindObject("[滴眼药水]/透视仪 (1)/Contain/眼睛高光", outParent);
        }
    }
}
