/*
 * Drives a read-step scene built around a capsule machine. InitFinder binds the scene objects by
 * path and sets up the page items and the tail-effect path, and Init sets base-class tail options
 * and starts loading a random egg texture. PlayStart fetches the read-step proxy and runs an intro
 * coroutine (scale-ins, sounds, a camera shake notification, scare and surprise effects, a voice
 * prompt), then invokes the caller's callback. AfterHidePanel runs the success sequence, which
 * opens the machine, pops the egg and reveals either a character model with cards or a feedback
 * prop. Coroutine IDs are kept so Skip can stop them, sounds gathered in _soundList are stopped on
 * dispose, and Skip, Stop and OnDispose all send the card stop-and-reset notification.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Every visual is a child of the transform given to the constructor, and the properties below
    /// stay unset until InitFinder resolves them.
    /// </summary>
    public class EggTwistingMachineWidget : ReadInteractionBase
    {
        public const string AB = "readstepeggtwistingmachine.seg/prefab/eggtwistingmachine.prefab";

        public GameObject Cha { get; private set; }
        public GameObject FaceAnim { get; private set; }
        public Animator FaceAnim_Animator { get; private set; }
        public GameObject BodyAnim { get; private set; }
        public Animator BodyAnim_Animator { get; private set; }
        public GameObject CharacterScareEffect { get; private set; }
        public GameObject CharacterSupriseEffect { get; private set; }
        public GameObject Sprite { get; private set; }
        public GameObject SpriteAnim { get; private set; }
        public Animator SpriteAnim_Animator { get; private set; }
        public GameObject SpriteScareEffect { get; private set; }
        public GameObject SpriteSurpriseEffect { get; private set; }
        public GameObject Machine { get; private set; }
        public GameObject MachineAnim { get; private set; }
        public Animator MachineAnim_Animator { get; private set; }
        public GameObject ShineEffect { get; private set; }
        public GameObject Egg { get; private set; }
        public GameObject OpenEggEffect { get; private set; }
        public GameObject ShowToolEffect { get; private set; }
        public GameObject Box { get; private set; }
        public GameObject BackStar { get; private set; }
        public GameObject BackStarAnim { get; private set; }
        public Animator BackStarAnim_Animator { get; private set; }
        public GameObject UIEffect { get; private set; }
        public GameObject BackGround { get; private set; }
        public GameObject BackGroundEffect { get; private set; }

        ILRSCoroutine.CoroutineID _cor; // 抽奖过程与抽完后选框的协程ID，用以随时结束
        ILRSCoroutine.CoroutineID _successCor; // 成功流程
        /// <summary>
        /// Assigned in PlayStart and read by StartCor, SuccessShowAction and the reveal helpers, so
        /// PlayStart must run before any of them.
        /// </summary>
        ReadStepProxy _readStepProxy;

        protected EggTwistingMachineWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to this widget's transform, and each GetComponent<Animator> call
            // below assumes the object before it was found.
            Cha = BaseView.FindObject("Character", transform);
            FaceAnim = BaseView.FindObject("Character/汉字@新多宝_NOani_0", transform);
            FaceAnim_Animator = FaceAnim.GetComponent<Animator>();
            BodyAnim = BaseView.FindObject("Character/汉字@新多宝_日常服_NOani_0", transform);
            BodyAnim_Animator = BodyAnim.GetComponent<Animator>();
            CharacterScareEffect = BaseView.FindObject("Character/汉字@新多宝_日常服_NOani_0/pelvis/CharacterScareEffect", transform);
            CharacterSupriseEffect = BaseView.FindObject("Character/汉字@新多宝_日常服_NOani_0/CharacterSupriseEffect", transform);
            Sprite = BaseView.FindObject("Sprite", transform);
            SpriteAnim = BaseView.FindObject("Sprite/太一_NOani_0", transform);
            SpriteAnim_Animator = SpriteAnim.GetComponent<Animator>();
            SpriteScareEffect = BaseView.FindObject("Sprite/太一_NOani_0/Rectangle001/SpriteScareEffect", transform);
            SpriteSurpriseEffect = BaseView.FindObject("Sprite/太一_NOani_0/Rectangle001/SpriteSurpriseEffect", transform);
            Machine = BaseView.FindObject("Machine", transform);
            MachineAnim = BaseView.FindObject("Machine/汉字@抽奖机_幸运抽奖机_NOani_0", transform);
            MachineAnim_Animator = MachineAnim.GetComponent<Animator>();
            ShineEffect = BaseView.FindObject("Machine/汉字@抽奖机_幸运抽奖机_NOani_0/ShineEffect", transform);
            Egg = BaseView.FindObject("Egg", transform);
            OpenEggEffect = BaseView.FindObject("Egg/OpenEggEffect", transform);
            ShowToolEffect = BaseView.FindObject("Egg/ShowToolEffect", transform);
            Box = BaseView.FindObject("Box", transform);
            BackStar = BaseView.FindObject("BackStar", transform);
            BackStarAnim = BaseView.FindObject("BackStar/汉字@星星弹簧牌_幸运抽奖机_NOani_0", transform);
            BackStarAnim_Animator = BackStarAnim.GetComponent<Animator>();
            // BackStar begins hidden and is only shown, then scaled in, during StartCor.
            BackStar.SetActive(false);
            UIEffect = BaseView.FindObject("UIEffect", transform);
            BackGround = BaseView.FindObject("BackGround", transform);
            BackGroundEffect = BaseView.FindObject("BackGround/汉字主版本-跟读-幸运抽奖机-背景/BackGroundEffect", transform);

            // Each child of the page object gets one entry keyed by its index, centered and shown
            // by scaling, with a 0.05 s stagger per index: child 0 at 0 s, child 3 at 0.15 s,
            // child 10 at 0.5 s.
            pageItem = BaseView.FindObject("书页内容", transform);
            infoDic = new System.Collections.Generic.Dictionary<int, PageItemInfo>();
            for (int i = 0; i < pageItem.transform.childCount; i++)
            {
                infoDic.Add(i, new PageItemInfo{side = PageItemSide.中间,showType = PageItemShowType.缩放,showDelay = i*0.05f});
            }
            
            farCameraPoint = BaseView.FindObject("远机位", transform).transform;
            // Exactly five path points are read, so the "path" object needs at least five
            // children, and FindObject is called again on each pass; the tail flight then ends at
            // the machine model.
            tailEffectMovePath  = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                tailEffectMovePath[i] = BaseView.FindObject("path", transform).transform.GetChild(i);
            }
            tailMoveLastPoint = new Transform[1];
            tailMoveLastPoint[0] = MachineAnim.transform;
        }
        

        public override void Init(GameObject[] gotoShowSpriteEffectObjs = null)
        {
            base.Init(gotoShowSpriteEffectObjs);
            // One shared tail effect, a single split point (defaults to 0), no tail feedback, and
            // a 1 s flight that ends 2.5 units above the last point.
            singleCommonTailEffect = true;
            splitPoint = new int[1];
            isNeedTailFeedBack = false;
            _tailMoveTime = 1f;
            _tailEffectLastPointOffset = new Vector3(0f, 2.5f, 0);
            // The shadow stays hidden until StartCor turns it on at 0.5 s.
            _shadow.gameObject.SetActive(false);
            

            // RandomTex is async void and not awaited, so Init returns before the texture is
            // applied.
            RandomTex();
        }

        async void RandomTex()
        {
            // Integer Random.Range excludes the upper bound, so per is 0 to 3 and the texture list
            // needs at least four entries.
            int per = UnityEngine.Random.Range(0, 4);
            var path = R.CharacterLearning.readstepeggtwistingmachine_seg.texture.all[per];
            var tex = await AppCore.Res.LoadAsync<Texture>(path, Token);
            // The texture is applied only if it loaded and the widget was not disposed during the
            // await, to the first material of Egg's child 1 and of the first grandchild under
            // child 0.
            if (null != tex.Result && !IsDisposed)
            {
                Egg.transform.GetChild(1).GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex", tex.Result);
                Egg.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex", tex.Result);
            }
        }

        public override void PlayStart(Action cb)
        {
            
            base.PlayStart(cb);
            
            _readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>("ReadStepProxy");
            // The ID is kept in _cor so Skip can cut the intro off partway through.
            _cor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
        }
        /// <summary>
        /// Timeline: background scales in Y at 0 s, figures and star scale in at 0.5 s, machine
        /// appears at 1.5 s, first sound and camera shake at 1.7 s, scare effects, begin triggers
        /// and the voice at 1.9 s, then the surprise effects.
        /// </summary>
        System.Collections.IEnumerator StartCor(Action callBack)
        {
            BackGround.transform.DOScaleY(1, 0.2f).SetLink(BackGround).SetEase(Ease.Linear);
            yield return Coro.Wait(0.5f);
            _shadow.gameObject.SetActive(true);
            Cha.transform.DOScale(1.3f, 0.3f).SetEase(Ease.OutBack).SetLink(Cha);
            Sprite.transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutBack).SetLink(Sprite);
            BackStar.SetActive(true);
            // Once BackStar finishes scaling in, its animator slows to 0.4, and SuccessShowAction
            // sets it back to 1.
            BackStar.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetLink(BackStar).OnComplete(()=>{BackStarAnim_Animator.speed = 0.4f;});
            Box.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetLink(Box);
            yield return Coro.Wait(1f);
            Machine.SetActive(true);


            MachineAnim_Animator.enabled = true;
            yield return Coro.Wait(0.2f);
            _soundList.Add(Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu001.ogg"));
            AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
            yield return Coro.Wait(0.2f);
            App.Main.EffectManager.ShowHolders("SpriteScareEffect",SpriteScareEffect);
            App.Main.EffectManager.ShowHolders("CharacterScareEffect",CharacterScareEffect);
            _soundList.Add(Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu002.ogg"));
            FaceAnim_Animator.SetTrigger("begin");
            BodyAnim_Animator.SetTrigger("begin");
            SpriteAnim_Animator.SetTrigger("begin");

            // Both branches overwrite this default with the length of the voice they play.
            var length = 2f;
            // 如果这个字是第一遍
            if (_readStepProxy.IsFirstAudioTip || !_readStepProxy.NativeProtocolProxy.HasRecordPermission())
            {
               // The first prompt plays when the proxy reports a first audio tip or record
               // permission is missing; otherwise the shorter readstep prompt is used.
               length = Audio.Voice.Play("readstepeggtwistingmachine.seg/audio/voice/vxzty1301.ogg").Length;
            }
            else
            {
               length = Audio.Voice.Play("readstep.seg/audio/voice/vxzty1504.ogg").Length;
            }
            // The waits of 0.73 s and 0.17 s add up to 0.9 s, and that amount is subtracted below.
            yield return Coro.Wait(0.73f);
            App.Main.EffectManager.ShowHolders("CharacterSupriseEffect",CharacterSupriseEffect);
            var play = Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu003.ogg");
            _soundList.Add(play);
            yield return Coro.Wait(0.7f - 0.53f);
            App.Main.EffectManager.ShowHolders("SpriteSurpriseEffect",SpriteSurpriseEffect);
            // The literal is 0.9f widened to double, so callBack fires as the voice ends: a 3.5 s
            // voice gives waits of 0.73, 0.17 and 2.6 s, which is 3.5 s in total.
            yield return Coro.Wait(length-0.8999999761581421f);
            callBack?.Invoke();
        }

        public override float AfterHidePanel()
        {
            // The caller gets 6 s when the character-model branch runs (isFillFeedbackProp true)
            // and 7 s for the feedback-prop branch.
            float needTime = 6f;
            // Any running success sequence is removed first, so two never overlap when this is
            // called again.
            if (_successCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_successCor);
            }

            if (!isFillFeedbackProp)
            {
                needTime = 7f;
            }
            _successCor = ChineseCharacterUtility.StartCor(RefSObject, SuccessShowAction());
            
            return needTime;
        }

        /// <summary>
        /// Timeline: open trigger and effects at 0 s, finish trigger at 1 s, egg pops out at 2 s,
        /// wobbles at 2.5 s, opens at 3.3 s, contents spawn at 3.35 s and the shell hides at 3.55
        /// s.
        /// </summary>
        System.Collections.IEnumerator SuccessShowAction()
        {
            App.Main.EffectManager.ShowHolders("ShineEffect",ShineEffect);
            BackStarAnim_Animator.speed = 1f;
            MachineAnim_Animator.SetTrigger("open");
            _soundList.Add(Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu007.ogg"));
            App.Main.EffectManager.ShowHolders("BackGroundEffect",BackGroundEffect);
            yield return Coro.Wait(1f);
            MachineAnim_Animator.SetTrigger("finish");
            yield return Coro.Wait(1f);
            Egg.transform.localScale = Vector3.one;
            _soundList.Add(Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu009.ogg"));
            // The egg moves to local z 1.2 while adding a full turn on every axis over the same
            // 0.5 s.
            Egg.transform.DOLocalMoveZ(1.2f, 0.5f).SetLink(Egg);
            Egg.transform.DORotate(new Vector3(360f, 360f, 360f), 0.5f, RotateMode.LocalAxisAdd).SetLink(Egg);
            yield return Coro.Wait(0.5f);
            _soundList.Add(Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu010.ogg"));
            // Five tweens chained by delays swing Z to +30, -30, +30 and -30 every 0.1 s, then
            // return to 0 over 0.2 s, finishing 0.6 s after the first one starts.
            Egg.transform.DOLocalRotate(new Vector3(0f, 0f, 30f), 0.1f, RotateMode.Fast).SetEase(Ease.Linear).SetLink(Egg);
            Egg.transform.DOLocalRotate(new Vector3(0f, 0f, -30f), 0.1f, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(0.1f).SetLink(Egg);
            Egg.transform.DOLocalRotate(new Vector3(0f, 0f, 30f), 0.1f, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(0.2f).SetLink(Egg);
            Egg.transform.DOLocalRotate(new Vector3(0f, 0f, -30f), 0.1f, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(0.3f).SetLink(Egg);
            Egg.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(0.4f).SetLink(Egg);
            // This jump has no delay, so it runs alongside the wobble: one hop of height 0.2
            // lasting 1 s, ending at (0.01, 0.675, 1.2).
            Egg.transform.DOLocalJump(new Vector3(0.01f, 0.675f, 1.2f), 0.2f, 1, 1).SetEase(Ease.Linear).SetLink(Egg);
            yield return Coro.Wait(0.8f);
            BodyAnim_Animator.SetTrigger("finish");
            FaceAnim_Animator.SetTrigger("finish");
            SpriteAnim_Animator.SetTrigger("finish");
            

            var audioPlaybackInfo = Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu011.ogg");
            _soundList.Add(audioPlaybackInfo);
            // The two extra sounds only play in the character-model branch.
            if (isFillFeedbackProp)
            {
                audioPlaybackInfo = Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu012.ogg");
                _soundList.Add(audioPlaybackInfo);
                audioPlaybackInfo = Audio.Sound.Play("readstepeggtwistingmachine.seg/audio/sound/sfxcgdu013.ogg");
                _soundList.Add(audioPlaybackInfo);
            }
            
            // Child 0 swings -70 degrees on local X over 0.25 s.
            Egg.transform.GetChild(0).DOLocalRotate(new Vector3(-70, 0, 0),0.25f,RotateMode.LocalAxisAdd).SetLink(Egg);
            App.Main.EffectManager.ShowHolders("OpenEggEffect",OpenEggEffect);
            
            yield return Coro.Wait(0.05f);
            var path = string.Empty;
            // True spawns the character model and drives the card flow; false spawns a feedback
            // prop.
            if (isFillFeedbackProp)
            {
                path = _readStepProxy.GetCharacterModel();
                // ShowEggOutSide is async void and ShowFeedbackProp is forgotten, so neither
                // branch holds up this coroutine.
                ShowEggOutSide(path);
            }
            else
            {
                path = _readStepProxy.GetFeedbackPathByType();
                ShowFeedbackProp(path).Forget();
            }
            
            yield return Coro.Wait(0.2f);
            // 0.05 s plus 0.2 s equals the 0.25 s swing of child 0, so the shell parts hide just
            // as the swing ends.
            Egg.transform.GetChild(0).gameObject.SetActive(false);
            Egg.transform.GetChild(1).gameObject.SetActive(false);
            
        }

        /// <summary>
        /// After each await it returns early if the widget was disposed or its gameObject is gone,
        /// so the card notifications go out only while the scene is alive, in this order: reinit,
        /// show at a mapped position, then read-and-scale with the voice length.
        /// </summary>
        private async void ShowEggOutSide(string path)
        {
            var assetRes = await AppCore.Res.LoadAsync<GameObject>(path, this.Token);
            if (IsDisposed || (null == gameObject))
            {
                return;
            }
            GameObject go = Object.Instantiate(assetRes.Result);
            go.transform.SetParent(Egg.transform);
            go.transform.localPosition = new Vector3(0f, 0f, 0.5f);
            go.transform.localEulerAngles = Vector3.zero;
            // The prefab's X scale is saved before zeroing so DOScale can grow back to it; a
            // non-uniform prefab scale comes back uniform.
            var scale = go.transform.localScale.x;
            go.transform.localScale = Vector3.zero;
            
            // SetParent keeps world scale by default, so localScale is reset to one for the effect
            // to match the new model's scale.
            ShowToolEffect.transform.SetParent(go.transform);
            ShowToolEffect.transform.localScale = Vector3.one;
            App.Main.EffectManager.ShowHolders("ShowToolEffect",ShowToolEffect);
            go.transform.DOScale(scale, 0.5f).SetLink(go);
            
            // UIEffect leaves this widget's hierarchy here, which is why OnDispose destroys it on
            // its own.
            UIEffect.transform.SetParent(AppCore.UI.UIRoot.transform);
            UIEffect.transform.localEulerAngles = Vector3.zero;
            App.Main.EffectManager.ShowHolders("UIEffect",UIEffect);
            await AppCore.UI.ShowAsync(CharacterLearning.UIs.WndCharacterCards);
            if (IsDisposed || (null == gameObject))
            {
                return;
            }
            // SuppressCancellationThrow makes a cancelled token return a flag instead of throwing,
            // and the dispose check after it is what ends the method.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f),false,Cysharp.Threading.Tasks.PlayerLoopTiming.Update,this.Token).SuppressCancellationThrow();
            if (IsDisposed || (null == gameObject))
            {
                return;
            }
            AppCore.Facade.SendNotification("writestepcmds_reinit_cards",_readStepProxy.Character,CharacterLearning.LearningState.读);
            Vector3 cardWorldPos;
            // Despite the name, this is a world-space Y offset above the model and not a time: 2
            // by default, 2.2 for one character, 2.3 for two, 2.4 for the listed group.
            float delay = 2f;
            switch (_readStepProxy.Character)
            {
                case "口":
                    delay = 2.2f;
                    break;
                    case "牛":
                    case "人":
                    delay = 2.3f;
                    break;
                    case "南":
                    case "东":
                    case "气":
                    case "风":
                    case "星":
                    case "本":
                    case "禾":
                    case "山":
                    case "石":
                    case "云":
                    case "田":
                    case "白":
                    case "上":
                    case "中":
                    case "下":
                    case "已":
                    case "己":
                    case "虎":
                    delay = 2.4f;
                    break;
            }
            // The point above the model is projected to screen space through the scene camera,
            // then mapped back through the UI camera; the screen z, which is the distance from the
            // scene camera, is reused as depth for the UI camera.
            Vector3 lastWorldPos = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera
                .WorldToScreenPoint(go.transform.position + new Vector3(0, delay, 0));
            cardWorldPos = AppCore.UI.UICamera.ScreenToWorldPoint(lastWorldPos);
            
            AppCore.Facade.SendNotification("writestepcmds_show_cards",cardWorldPos);
            
            
            // The term clip is loaded by the name the proxy gives, and its playback length is what
            // the read-and-scale notification receives.
            var audioClip = await AppCore.Res.LoadAsync<AudioClip>(_readStepProxy.GetTermAudioName(), Token);
            // 等卡片做效果
            if (IsDisposed || (null == gameObject))
            {
                return;
            }
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f),false,Cysharp.Threading.Tasks.PlayerLoopTiming.Update,this.Token).SuppressCancellationThrow();
            if (IsDisposed || (null == gameObject))
            {
                return;
            }
            AppCore.Facade.SendNotification("writestepcmds_read_and_scale_cards",Audio.Voice.Play(audioClip.Result.name,audioClip.Result).Length);
        }

        /// <summary>
        /// Spawns the prop the same way as ShowEggOutSide but grows it over 0.25 s and shows no
        /// cards; after 1 s it plays a closing voice unless the widget was disposed.
        /// </summary>
        private async UniTaskVoid ShowFeedbackProp(string path)
        {
            var assetRes = await AppCore.Res.LoadAsync<GameObject>(path, this.Token);
            if (IsDisposed || (null == gameObject))
            {
                return;
            }
            GameObject go = Object.Instantiate(assetRes.Result);
            go.transform.SetParent(Egg.transform);
            go.transform.localPosition = new Vector3(0f, 0f, 0.5f);
            go.transform.localEulerAngles = Vector3.zero;
            var scale = go.transform.localScale.x;
            go.transform.localScale = Vector3.zero;
            
            ShowToolEffect.transform.SetParent(go.transform);
            ShowToolEffect.transform.localScale = Vector3.one;
            App.Main.EffectManager.ShowHolders("ShowToolEffect",ShowToolEffect);
            go.transform.DOScale(scale, 0.25f).SetLink(go);
            
            UIEffect.transform.SetParent(AppCore.UI.UIRoot.transform);
            UIEffect.transform.localEulerAngles = Vector3.zero;
            App.Main.EffectManager.ShowHolders("UIEffect",UIEffect);
            
            // 等装饰品飞上去缩小
            await UniTask.DelaySeconds(1f,false,Cysharp.Threading.Tasks.PlayerLoopTiming.Update,this.Token).SuppressCancellationThrow();
            if (IsDisposed || (null == gameObject))
            {
                return;
            }
            Audio.Voice.Play("readstep.seg/audio/voice/vxzty1304.ogg");
        }
        

        /// <summary>
        /// 失败方法
        /// </summary>
        public override float PlayBadFeedback()
        {
            // The returned 2.5 s is fixed and does not depend on the voice length.
            FailActionShow();
            Audio.Voice.Play("readstepeggtwistingmachine.seg/audio/voice/vxzty1303.ogg");
            return 2.5f;
        }
        void FailActionShow()
        {
            // Both sounds go into _soundList so OnDispose can stop them.
            _soundList.Add(Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu014.ogg"));
            _soundList.Add(Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu015.ogg"));
            FaceAnim_Animator.SetTrigger("sad");
            BodyAnim_Animator.SetTrigger("sad");
            SpriteAnim_Animator.SetTrigger("sad");
        }

        public override float PlayEndVoice()
        {
            // Keeps the base timing and also hides the background effect that SuccessShowAction
            // showed.
            var time = base.PlayEndVoice();
            App.Main.EffectManager.HideHolders("BackGroundEffect",BackGroundEffect);
            return time;
        }

        public override void Skip()
        {
            base.Skip();
            // Stops the intro and, if one was started, the success sequence, then resets any cards
            // the reveal may have shown.
            ChineseCharacterUtility.RemoveCor(_cor);
            if (this._successCor != null)
            {
                ChineseCharacterUtility.RemoveCor(this._successCor);
            }
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
            
        }


        public override void Stop()
        {
            base.Stop();
            // Sends the same card reset as Skip and OnDispose, after the base stop.
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops every tracked sound from the intro, success and fail paths.
            if (_soundList != null && _soundList.Count > 0)
            {
                for (int i = 0; i < _soundList.Count; i++)
                {
                    _soundList[i].Stop(false, true);
                }
            }
            // The null-conditional sends the reset only when Facade is available at teardown.
            AppCore.Facade?.SendNotification("writestepcmds_stop_and_reset_cards");
            // UIEffect was moved under the UI root during the reveal, so it has to be destroyed on
            // its own.
            Object.Destroy(UIEffect);
            
        }
        
    }
}
