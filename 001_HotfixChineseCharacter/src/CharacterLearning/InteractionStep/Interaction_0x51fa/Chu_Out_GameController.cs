/*
 * Drives a staged mini game through milk box, machine, option bar and candy box widgets, and fires
 * a finish callback at the end. Init finds the scene objects and starts asynchronous loads of the
 * option bar and jam textures. It also builds three ball widgets from the glass's first children
 * and gives each prop widget callbacks into this controller. StartGame plays an intro voice and
 * moves the camera. After that, each step's callback (MilkNext, MachineNext, CandyNext, TheEnd)
 * moves the camera or reveals the next prop. StartHint and StopTips share _tipsCor and the drag
 * guide, so a new hint replaces the previous one.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using static Hotfix.ChineseCharacter.ChineseCharacterUtility;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{
    public class Chu_Out_GameController : BaseWidgetWithSObject
    {
        protected override void Initialize()
        {
            base.Initialize();
        }
        
        /// <summary>
        /// Unbinds TV buttons from every option widget and closes the shared option bar window that
        /// LoadOptionBar opened.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            for (var i = 0; i < _optionBaseWidgets.Length; i++)
            {
                _optionBaseWidgets[i].UnbindTVButton();
            }
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }

        private Chu_MilkBox _milkBox;
        private Chu_Machine _machine;
        private Chu_CandyBox _candybox;
        private Camera _mainCamera;
        /// <summary>
        /// Indexed 0 to 2 and filled by LoadTexture, then read by ChangeThreeBallsTexture; an entry
        /// stays null until its load completes.
        /// </summary>
        private Texture2D[] _jamTexture;
        private OptionItem_Widget[] _optionBaseWidgets;
        /// <summary>
        /// Three ball widgets built from the glass's first three children; ChangeBall and
        /// ChangeThreeBallsTexture act on the first child of each one.
        /// </summary>
        private Chu_Ball[] _balls;
        /// <summary>
        /// Handle of the looping voice hint started by StartHint; StopTips removes it before any
        /// new loop starts.
        /// </summary>
        private ILRSCoroutine.CoroutineID _tipsCor;
        private Action
            _finishCallBack;
        /// <summary>
        /// Character effect instance created under Word, hidden after setup, and passed to the milk
        /// box, candy box, machine and every option widget.
        /// </summary>
        private GameObject _characterEffect;


        public Transform CameraPoint { get; private set; }
        public Transform FallMilk { get; private set; }
        public Transform FallJam { get; private set; }
        public Transform FallCandyBox { get; private set; }
        public GameObject Word { get; private set; }
        public Transform JamParentTf { get; private set; }
        public Transform GlassTf { get; private set; }
        public Transform CandyBoxTf { get; private set; }
        public Transform MilkBoxTf { get; private set; }
        public Transform MachineTf { get; private set; }

        protected Chu_Out_GameController(Transform transform) : base(transform){}

        /// <summary>
        /// Finds the props inside this widget, then finds the rest under the parent through
        /// FindOutside, because those objects are not under this transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CandyBoxTf = BaseView.FindObject("糖果罐", transform).transform;
            MilkBoxTf = BaseView.FindObject("冰淇淋-道具-牛奶盒", transform).transform;
            Word = BaseView.FindObject("字", transform);
            FindOutside(transform.parent);
        }

        public void FindOutside(Transform outParent)
        {
            MachineTf = BaseView.FindObject("PageItems/汉字新字教学@冰激凌球制造机_NOani_0", outParent).transform;
            GlassTf = BaseView.FindObject("PageItems/新汉字-新字教学-第29课道具-玻璃杯", outParent).transform;
            JamParentTf = BaseView.FindObject("3D果酱", outParent).transform;
            FallMilk = BaseView.FindObject("Guide/倒牛奶", outParent).transform;
            FallJam = BaseView.FindObject("Guide/倒果酱", outParent).transform;
            CameraPoint = BaseView.FindObject("相机点", outParent).transform;
            FallCandyBox = BaseView.FindObject("Guide/糖果盒", outParent).transform;
        }

        /// <summary>
        /// Order matters: the effect must exist before the widgets receive _characterEffect, and
        /// GlassTf needs at least three children. LoadOptionBar and LoadTexture are async void and
        /// are not awaited, so their arrays fill in later frames while Init carries on.
        /// </summary>
        public void Init(string character,Camera camera, Action finishCallBack)
        {
            
            LoadCharacterEffect(character);
            LoadOptionBar();
            LoadTexture();
            _finishCallBack = finishCallBack;
            _mainCamera = camera;
            _balls = new Chu_Ball[3];
            for (var i = 0; i < _balls.Length; i++)
            {
                _balls[i] = AddWidget<Chu_Ball>(GlassTf.GetChild(i));
            }

            _milkBox = AddWidget<Chu_MilkBox>(MilkBoxTf);

            _candybox = AddWidget<Chu_CandyBox>(CandyBoxTf);
            // The candy box reports completion through TheEnd and controls the hint through
            // StartHint and StopTips.
            _candybox.Init(_characterEffect,TheEnd, StartHint, StopTips);

            _machine = AddWidget<Chu_Machine>(MachineTf);
            // The machine calls back MachineNext and gets the three balls.
            _machine.Init(_characterEffect,MachineNext, _balls);
        }

        public void StartGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, StartCor());
        }

        /// <summary>
        /// Waits for the full length of the intro voice clip, moves to the first camera point, and
        /// opens the cap. Only 0.5 s later does it initialize the milk box with MilkNext, so the
        /// milk step starts after the camera move and the cap opening have begun.
        /// </summary>
        IEnumerator StartCor()
        {
            yield return Coro.Wait(Audio.Voice.Play("z_0x51fa.seg/audio/voice/vxzchu005.ogg").Length);
            CameraMoveToTarget(CameraPoint.GetChild(0));
            yield return Coro.Wait(0.5f);
            _machine.OpenCap();
            yield return Coro.Wait(0.5f);
            _milkBox.Init(_mainCamera, _characterEffect, MilkNext,StartHint,StopTips);
        }

        /// <summary>
        /// Sends the target point and 0.5 to the scene camera command; the 0.5 s delays around its
        /// callers match this value.
        /// </summary>
        void CameraMoveToTarget(Transform tf)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", tf, 0.5f);
        }

        /// <summary>
        /// The three loads run one after another, so index 1 waits for index 0 and index 2 waits
        /// for index 1.
        /// </summary>
        async void LoadTexture()
        {
            _jamTexture = new Texture2D[3];
            _jamTexture[0] = await JamTexture("z_0x51fa.seg/texture/奶油酱.jpg");
            _jamTexture[1] = await JamTexture("z_0x51fa.seg/texture/芒果酱.jpg");
            _jamTexture[2] = await JamTexture("z_0x51fa.seg/texture/巧克力酱.jpg");
        }

        async UniTask<Texture2D> JamTexture(string path)
        {
            return (await AppCore.Res.LoadAsync<Texture2D>(path,Token)).Result;
        }

        /// <summary>
        /// Instantiates each option prefab under this transform, wraps it as a widget and hides it
        /// before loading the next one. The shared option bar window opens with the three widgets,
        /// passing 1.2, only after all three exist.
        /// </summary>
        async void LoadOptionBar()
        {
            _optionBaseWidgets = new OptionItem_Widget[3];
            var widget0 = await GetOption("z_0x51fa.seg/prefab/optionitem_one.prefab");
            _optionBaseWidgets[0] = AddWidget<OptionItem_Widget>(widget0.transform);
            widget0.SetActive(false);
            var widget1 =  await GetOption("z_0x51fa.seg/prefab/optionitem_two.prefab");
            
            _optionBaseWidgets[1] = AddWidget<OptionItem_Widget>(widget1.transform); 
            widget1.SetActive(false);
            var widget2 = await GetOption("z_0x51fa.seg/prefab/optionitem_three.prefab");
            
            _optionBaseWidgets[2] = AddWidget<OptionItem_Widget>(widget2.transform);
            widget2.SetActive(false);
            
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar,_optionBaseWidgets,1.2f);

        }

        async UniTask<GameObject> GetOption(string path)
        {
            var go = (await AppCore.Res.LoadAsync<GameObject>(path, Token)).Result;
            return GameObject.Instantiate(go, transform);
        }

        /// <summary>
        /// Runs 0.5 s after MachineNext. It gives every option its index plus the callbacks for
        /// ball growth, the candy step, the jam texture and hints, and it expects LoadOptionBar to
        /// have filled all three slots by then.
        /// </summary>
        void UIBarShow()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            for (int i = 0; i < _optionBaseWidgets.Length; i++)
            {
                _optionBaseWidgets[i].Init(_mainCamera, _characterEffect,ChangeBall,CandyNext,ChangeThreeBallsTexture,StartHint, StopTips,i);
            }
        }
        
        /// <summary>
        /// Loads the effect prefab synchronously, so it exists before Init hands it on. It sets the
        /// character, the outline and face colors, and leaves the effect inactive for the widgets
        /// to show.
        /// </summary>
        private void LoadCharacterEffect(string character)
        {
            Word.SetActive(true);
            var effect = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", default(XPI.Res.ReleasePolicy)).Result;
            _characterEffect = GameObject.Instantiate(effect, Word.transform);
            var write = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            write.GetCharacterEffect(character, CharacterEffectType.少位移字);
            write.SetOutLineColor(ColorType.粉色);
            write.SetFaceColor(Color.white);
            _characterEffect.SetActive(false);
        }

        /// <summary>
        /// Moves the camera to the third camera point, then closes the cap 0.5 s later.
        /// </summary>
        void MilkNext()
        {
            CameraMoveToTarget(CameraPoint.GetChild(2));
            ChineseCharacterUtility.Invoke(RefSObject,() =>
            {
                _machine.CloseCap();
            },0.5f);
        }
        
        void CandyNext()
        {
            _candybox.Show(_mainCamera);
        }
        
        /// <summary>
        /// Reveals the jam and moves to the second camera point. It then shows the option bar at
        /// 0.5 s and starts the jam hint at 0.7 s, after the bar is up.
        /// </summary>
        void MachineNext()
        {
            JamParentTf.gameObject.SetActive(true);
            CameraMoveToTarget(CameraPoint.GetChild(1));
            ChineseCharacterUtility.Invoke(RefSObject,UIBarShow,0.5f);
            ChineseCharacterUtility.Invoke(RefSObject,() =>
            {
                StartHint(LinkType.倒果酱);
            },0.7f);
        }
        
        /// <summary>
        /// Delays the finish callback by the length of the closing voice; for example, a 3 s clip
        /// fires it 3 s after TheEnd runs.
        /// </summary>
        void TheEnd()
        {
            ChineseCharacterUtility.Invoke(RefSObject,() =>
            {
                _finishCallBack?.Invoke();
            },Audio.Voice.Play("z_0x51fa.seg/audio/voice/vxzchu002.ogg").Length);
            
        }

        /// <summary>
        /// Picks the guide holder for the step; its first two children are the drag start and end.
        /// For the jam step, the start point's local y is set to 0 when width/height minus 0.05 is
        /// at most 4/3. For example, 1024x768 gives 1.283, so y is zeroed, while 1920x1080 gives
        /// 1.728, so y stays. Any other LinkType leaves fallTf null, and nothing happens.
        /// </summary>
        void StartHint(LinkType type)
        {
            Transform[] fallTf = null;
            switch (type)
            {
                case LinkType.倒牛奶:
                    fallTf = FallMilk.GetComponentsInFirstHierarchyChildren<Transform>(true);
                    break;
                case LinkType.倒果酱:
                    Audio.Voice.Play("z_0x51fa.seg/audio/voice/vxzchu003.ogg");
                    fallTf = FallJam.GetComponentsInFirstHierarchyChildren<Transform>(true);
                    float u_aspect = (float)Screen.width / Screen.height;
                    float aspect = u_aspect - 0.05f;
                    if (aspect <= 1.3333334f)
                    {
                        fallTf[0].localPosition = new Vector3(fallTf[0].localPosition.x, 0, fallTf[0].localPosition.z);
                    }
                    break;
                case LinkType.倒糖果:
                    Audio.Voice.Play("z_0x51fa.seg/audio/voice/vxzchu004.ogg");
                    fallTf = FallCandyBox.GetComponentsInFirstHierarchyChildren<Transform>(true);
                    break;
            }
            
            // 启动引导
            if (null != fallTf) 
            { 
                // Clears the previous guide and hint loop first so that two loops never overlap;
                // for the jam step this also unbinds the option TV buttons.
                StopTips(type);
                
                ShowGuide(fallTf[0], fallTf[1]);
                
                _tipsCor = ChineseCharacterUtility.StartCor(RefSObject, LoopTips(type));
            }
        }

        /// <summary>
        /// Only the jam step also unbinds TV buttons, which needs _optionBaseWidgets to be filled
        /// already.
        /// </summary>
        void StopTips(LinkType type)
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            ChineseCharacterUtility.RemoveCor(_tipsCor);
            if (type == LinkType.倒果酱)
            {
                for (int i = 0; i < _optionBaseWidgets.Length; i++)
                {
                    _optionBaseWidgets[i].UnbindTVButton();
                }
            }
        }
        
        /// <summary>
        /// Never ends by itself; every 7 s it replays the step's voice until StopTips removes it.
        /// </summary>
        IEnumerator LoopTips(LinkType type)
        {
            while (true)
            {
                yield return Coro.Wait(7f);
                switch (type)
                {
                    case LinkType.倒牛奶:
                        Audio.Voice.Play("z_0x51fa.seg/audio/voice/vxzchu001.ogg");
                        break;
                    case LinkType.倒果酱:
                        Audio.Voice.Play("z_0x51fa.seg/audio/voice/vxzchu003.ogg");
                        break;
                    case LinkType.倒糖果:
                        Audio.Voice.Play("z_0x51fa.seg/audio/voice/vxzchu004.ogg");
                        break;
                }
                
            }
        }

        /// <summary>
        /// 直接显示引导
        /// </summary>
        /// <param name="tf1"></param>
        /// <param name="tf2"></param>
        void ShowGuide(Transform tf1, Transform tf2)
        {
            // On TV no drag guide is shown, although StartHint still starts the voice loop.
            if (!Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", tf1.position, tf2.position);
            }
        }

        /// <summary>
        /// Maps the option name to a texture: 奶油 gives index 0, 芒果 gives index 1, and any other
        /// name gives index 2. In Unity, reading .material gives each renderer its own material
        /// instance, so each ball is set separately.
        /// </summary>
        void ChangeThreeBallsTexture(string name)
        {
            Texture2D texture;

            switch (name)
            {
                case "奶油":
                    texture = _jamTexture[0];
                    break;
                case "芒果":
                    texture = _jamTexture[1];
                    break;
                default:
                    texture = _jamTexture[2];
                    break;
            }

            // The fixed 3 matches the length of _balls.
            for (int i = 0; i < 3; i++)
            {
                _balls[i].transform.GetChild(0).GetComponentInChildren<MeshRenderer>().material.mainTexture = texture;

            }
        }
        
        /// <summary>
        /// Each ball's first child starts at zero scale and grows through four 0.5 s OutSine steps:
        /// (0.5,0.1,0.5), (0.7,0.3,0.7), (1,0.5,1), (1,1,1), for 2 s in total. SetLink ties the
        /// tweens to the child so they are killed if it is destroyed.
        /// </summary>
        void ChangeBall()
        {
            for (int i = 0; i < _balls.Length; i++)
            {

                var child = _balls[i].transform.GetChild(0);
                child.localScale = Vector3.zero;
                child.gameObject.SetActive(true);
                DOTween.Sequence().SetLink(child.gameObject).Append(child.DOScale(new Vector3(0.5f, 0.1f, 0.5f), 0.5f).SetEase(Ease.OutSine)
                    .SetLink(child.gameObject)).Append(
                    child.DOScale(new Vector3(0.7f, 0.3f, 0.7f), 0.5f).SetEase(Ease.OutSine)
                        .SetLink(child.gameObject)).Append(child.DOScale(new Vector3(1f, 0.5f, 1f), 0.5f)
                    .SetEase(Ease.OutSine).SetLink(child.gameObject))
                    .Append(child.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutSine)
                        .SetLink(child.gameObject));
            }
        }

    }
}
