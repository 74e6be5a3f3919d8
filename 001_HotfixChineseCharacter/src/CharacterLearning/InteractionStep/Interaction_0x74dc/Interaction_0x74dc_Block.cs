/*
 * Runs a watermelon-picking step for a Chinese character. The block builds the widgets, moves the
 * camera and plays an intro voice, then gives control to PickWatermelonControl. The control spawns
 * pooled WatermelonForPick items at free vine points and counts picks against targetCount. Each
 * pick flies the melon to the progress-bar icon and advances the bar. When the count is reached,
 * the control invokes the block's finish callback, which plays the closing show, voice and camera
 * reset before calling Finish.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using ILRuntime.Redstone;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x74dc.z_0x74dc_seg;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x74dc
{
    /// <summary>
    /// 交互0x74dc块
    /// </summary>
    public class Interaction_0x74dc_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x74dc_Block";
        public PickWatermelonControl interactionControl;
        /// <summary>
        /// Cached cast of _interactionWidget, set in InitWidget and used to reach the page items
        /// and the game root.
        /// </summary>
        Interaction_0x74dc_Widget _iw;
        Transform _watermelonPoints;
        /// <summary>
        /// The first five children of PageItems; they are wrapped as FlowCloudWidget by the control
        /// so they can be paused when the camera moves.
        /// </summary>
        System.Collections.Generic.List<Transform> _cloudsItemList = new List<Transform>();  
        /// <summary>
        /// Spawn anchors, one "西瓜点" per vine child from index 3 onward; handed to the control,
        /// which shuffles and reuses them.
        /// </summary>
        System.Collections.Generic.List<Transform> _watermelonPointsList = new List<Transform>();  

        protected override void SetInteractionInfo()
        { 
            _interactionPrefabPath = "z_0x74dc.seg/prefab/interaction_0x74dc.prefab";
            _bookPageTexturePath = "z_0x74dc.seg/texture/bookpage.png";
        }

        public Interaction_0x74dc_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x74dc_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget must exist before the loops below, because they read its PageItems and
            // PickWatermelon.
            _interactionWidget = this.AddWidget<Interaction_0x74dc_Widget>(_interactionTrans);
            _iw = _interactionWidget as Interaction_0x74dc_Widget;
            // Assumes PageItems has at least five children; GetChild throws on a missing index.
            for(int i=0;i< 5; i++)
            {
                _cloudsItemList.Add(_iw.PageItems.transform.GetChild(i));
            }
            _watermelonPoints = _iw.PageItems.transform.Find("藤蔓");     
            // Starts at 3, so the vine's first three children never get a watermelon. For a vine
            // with 10 children, points come from children 3 to 9, giving 7 anchors.
            for (int i = 3; i < _watermelonPoints.childCount; i++)
            {
                _watermelonPointsList.Add(_watermelonPoints.GetChild(i).Find("西瓜点"));
            }
            interactionControl = this.AddWidget<PickWatermelonControl>(_iw.PickWatermelon.transform);
            // Set before InitData and before any spawn, because each WatermelonForPick reads this
            // string when it is initialized.
            interactionControl.character = _character;
            interactionControl.InitData(_watermelonPointsList, _cloudsItemList);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Hands this step's item layout dictionary and page root to whoever handles the
            // configuration notification.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x74dc().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // Must be set before the base call, which prepares audio from this type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x74dc.z_0x74dc_seg.audio);
            base.GetAudioReady();
        }

        /// <summary>
        /// 初始化交互
        /// </summary>
        protected override void InitInteraction()
        {   
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
            
        }

        /// <summary>
        /// 开始交互
        /// </summary>
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            SendNotification(SceneCameraCmds.ENABLE_UP_UI_CAMERA);
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        /// <summary>
        /// Intro sequence: the camera tween takes 0.7 s, so the wait matches it, then the intro
        /// voice plays to its end before the game starts.
        /// </summary>
        IEnumerator StartTalk()
        {   
            interactionControl.MoveCamera();
            yield return Coro.Wait(0.7f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x74dc.seg/audio/voice/vxzgua001.ogg").Length);  
            StartInteractionGame();  
        }

        void StartInteractionGame()
        {
            // Init resets the count and list and reshuffles the points, so it must come before
            // StartInteraction starts spawning.
            interactionControl.Init(OnFinishGame);
            interactionControl.StartInteraction(); 
        }

        void OnFinishGame()
        { 
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk()); 
        }

        /// <summary>
        /// Closing sequence: the 0.5 s pause lets the last collect effects settle, and the 0.7 s
        /// wait matches the camera move back. The show then runs for 1.2 s before the finish
        /// effect, and stays up for the voice plus 0.5 s before being hidden and Finish is called.
        /// </summary>
        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.5f); 
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT, 0.7f);
            yield return Coro.Wait(0.7f);                                                       
            interactionControl.PlayWatermelonShow();
            yield return Coro.Wait(1.2f);
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            yield return Coro.Wait(Audio.Voice.Play("z_0x74dc.seg/audio/voice/vxzgua003.ogg").Length + 0.5f);
            interactionControl.HideWatermelonShow();
            SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            Finish();
            
        }

        /// <summary>
        /// 完成交互
        /// </summary>
        public override void Finish()
        {   
            base.Finish();
        }

        /// <summary>
        /// 强制完成交互
        /// </summary>
        public override void ForceFinish()
        {        
            base.ForceFinish();
        }

        /// <summary>
        /// 通用完成交互（正常完成、强制完成）
        /// </summary>
        protected override void CommonFinish()
        {   
            base.CommonFinish();
        }
    }

    /// <summary>
    /// Root widget of the interaction prefab; exposes the "Game" object that hosts the picking
    /// control.
    /// </summary>
    public class Interaction_0x74dc_Widget : InteractionBaseWidget
    {
        public GameObject PickWatermelon { get; private set; }
        public new const string AB = null;

        protected override void Initialize()
        {
            base.Initialize();
            // Attaches a CameraShadowWidget to the live camera projection node under Game.
            this.AddWidget<CameraShadowWidget>(BaseView.FindObject("Game/[实时相机投影]", transform).transform);
        }

        protected Interaction_0x74dc_Widget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PickWatermelon = BaseView.FindObject("Game", transform);
        }
    }

    /// <summary>
    /// Drives the picking game: the progress bar, the guide for the first melon, timed spawning,
    /// collection flights and the TV remote OK button.
    /// </summary>
    public class PickWatermelonControl : BaseWidgetWithSObject
    {
        public Transform CameraP { get; private set; }
        public Transform[] watermelonPoints;
        public ItemPoolWidget watemelonPool;
        /// <summary>
        /// Spawn-delay table: x is the highest pick count a row covers, y is the delay in seconds.
        /// With 0–3 picks the delay is 2 s, with 4–7 picks 1 s, and from 8 up to 100 picks 2 s.
        /// </summary>
        public Vector2[] rules = {
            new Vector2(3,2),
            new Vector2(7,1),
            new Vector2(100, 2),
        };
        public int targetCount = 9;
        public bool isNeedGuide = true;
        public GameObject BlackPanel { get; private set; }
        public GameObject WatermelonShow { get; private set; }
        public GameObject WatermelonPool { get; private set; }
        public FlowCloudWidget[] clouds;
        /// <summary>
        /// Picks made so far; compared to targetCount to end the game.
        /// </summary>
        int _currentCount;
        public string character;
        /// <summary>
        /// Cursor into the shuffled watermelonPoints used by GetPoint; it is never reset by Init.
        /// </summary>
        int _randomIndex;
        Action _finish;
        /// <summary>
        /// Melons currently on the vine and still pickable; the spawn loop keeps it under four.
        /// </summary>
        System.Collections.Generic.List<WatermelonForPick> _watermelonList;
        /// <summary>
        /// While true, the spawn loop waits, so no new melon appears while the click guide is on
        /// screen.
        /// </summary>
        bool _isShowingGuide;
        /// <summary>
        /// Handle of the running spawn coroutine, kept so it can be removed once the target is
        /// reached.
        /// </summary>
        ILRSCoroutine.CoroutineID _generateCor;
        AudioHintManagerWidget _audioHintManager;

        protected override void Initialize()
        {
            base.Initialize();
            _isTV = ChineseCharacterUtility.IsTV();
            watemelonPool = this.AddWidget<ItemPoolWidget>(WatermelonPool.transform);
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
            InitProgress();            
        }

        protected override void OnDispose()
        {   
            base.OnDispose();
            AppCore.UI.Close(UIs.WndNormalBar);
            AppCore.UI.Close(UIs.WndMask);
            RemoveRemoteControlButtonListen();
        }

        /// <summary>
        /// Async, so the await lets disposal happen in the meantime; the IsDisposed check stops it
        /// from touching the bar after the control is gone.
        /// </summary>
        public async void InitProgress()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            if (IsDisposed)
            {
                return;
            }
            // The bar is placed at a fixed position with the watermelon icon, and its length
            // equals targetCount.
            await AppCore.Facade.SendNotificationAsync(InteractionStepCmds.INIT_PROGRESS_BAR, new Vector3(-717, 54, 0),
                "z_0x74dc.seg/texture/汉字瓜.png", targetCount, false);
        }

        /// <summary>
        /// Copies the points into an array so Init and GetPoint can reshuffle them in place. Each
        /// cloud transform is wrapped in a FlowCloudWidget.
        /// </summary>
        public void InitData(List<Transform> poinTransforms,List<Transform> cloudsList)
        {
            watermelonPoints = new Transform[poinTransforms.Count];
            for(int i=0;i<poinTransforms.Count;i++)
            {
                watermelonPoints[i] = poinTransforms[i];
            }
            clouds = new FlowCloudWidget[cloudsList.Count];
            for(int i=0; i<cloudsList.Count; i++)
            {
                clouds[i] = this.AddWidget<FlowCloudWidget>(cloudsList[i]);
            } 
        }

        public void Init(Action finish)
        {
            _finish = finish;
            _currentCount = 0;
            _watermelonList = new List<WatermelonForPick>();
            watermelonPoints = ChineseCharacterUtility.OutOfOrder(watermelonPoints);
        }

        public void StartInteraction()
        {
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, GetReadyAndShowGuide());
        }

        public void MoveCamera()
        {
            PauseClouds();
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, CameraP, 0.7f);
        }

        /// <summary>
        /// In guide mode a single melon is spawned and no loop runs, so the player must pick it
        /// first; OnPickWatermelon then starts the spawn loop. Without the guide the loop starts at
        /// once.
        /// </summary>
        IEnumerator GetReadyAndShowGuide()
        {
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_PROGRESS_BAR);
            if (isNeedGuide)
            {
                // The 0.3 s wait below gives the melon time to start its grow tween before the
                // guide points at _watermelonList[0].
                GenerateAWatermelon();
                yield return Coro.Wait(0.3f);
                if (isNeedGuide)
                {
                    ShowGuide();
                    // The hint manager calls ShowGuide again each time it re-prompts; ShowGuide
                    // ignores calls while a guide is already visible.
                    _audioHintManager.SetHintCallback(ShowGuide, false);
                    _audioHintManager.StartHint("z_0x74dc.seg/audio/voice/vxzgua002.ogg", Audio.Voice.Play("z_0x74dc.seg/audio/voice/vxzgua002.ogg").Length);
                    AddRemoteControlButtonListen();
                }
            }
            else
            {
                _generateCor = ChineseCharacterUtility.StartCor(RefSObject, GenerateWaterMelon());
            }
        }

        /// <summary>
        /// Endless spawn loop, stopped only by RemoveCor in OnPickWatermelon or by the break below.
        /// delay keeps its value from the previous round, so it stays 0 only if no rule row matched
        /// on the first round (more than 100 picks).
        /// </summary>
        IEnumerator GenerateWaterMelon()
        {
            float delay = 0;
            while (true)
            {
                if (_watermelonList.Count < 4)
                {
                    for(int i = 0; i < rules.Length; i++)
                    {
                        // First matching row wins. With _currentCount = 5: row (3,2) fails because
                        // 5 > 3, row (7,1) matches, so the delay is 1 s.
                        if (_currentCount <= rules[i].x)
                        {
                            delay = rules[i].y;
                            break;
                        }
                    }
                    if (delay > 0)
                    {
                        yield return Coro.Wait(delay);
                        // A guide shown during the wait holds back the spawn until HideGuide
                        // clears it.
                        while (_isShowingGuide)
                        {
                            yield return null;
                        }
                        GenerateAWatermelon();

                    }
                    else
                    {
                        Log.Info("延迟有问题");
                        yield break;
                    }
                }
                else
                {
                    // With four melons on the vine it polls every 0.1 s until a pick frees a slot.
                    yield return Coro.Wait(0.1f);
                }
                while (_isShowingGuide)
                {
                    yield return null;
                }
            }
        }

        void GenerateAWatermelon()
        {
            // Reuses a pooled item, so InitWatermelon must reset its callback and flags from the
            // previous use.
            var pick = watemelonPool.GetItemByType<WatermelonForPick>();
            pick.InitWatermelon(OnPickWatermelon, character);
            pick.gameObject.SetLayer(8, true);
            pick.SetPoint(GetPoint());
            pick.Show();
            _watermelonList.Add(pick);
        }

        void ShowGuide()
        {
            if(!_isShowingGuide)
            {
                // Points at the oldest melon still in the list; this expects the list to be
                // non-empty when called.
                AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, _watermelonList[0].Watermelon.position);
                _isShowingGuide = true;
            }
        }

        void HideGuide()
        {
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            _isShowingGuide = false;
        }

        /// <summary>
        /// Walks the shuffled array one step per try. A point counts as free when it has at most
        /// one child: its marker child, which SetPoint reads as child 0, with no melon parented
        /// under it. After 100 tries with no free point it returns null.
        /// </summary>
        public Transform GetPoint()
        {
            Transform point = null;
            int count = 0;
            while (point == null && count<100)
            {
                count++;
                _randomIndex++;
                // Wrap-around: reshuffle, and if the new first entry is the point used last, swap
                // it into the last slot. Example with 5 points: index 5 triggers the wrap,
                // lastPoint is the old [4], and if the shuffle puts it at [0] it is swapped with
                // [4]. This way the same point is not checked twice in a row.
                if (_randomIndex >= watermelonPoints.Length)
                {
                    var lastPoint = watermelonPoints[_randomIndex - 1];
                    watermelonPoints = ChineseCharacterUtility.OutOfOrder(watermelonPoints);
                    if (watermelonPoints[0] == lastPoint)
                    {
                        watermelonPoints[0] = watermelonPoints[_randomIndex - 1];
                        watermelonPoints[_randomIndex - 1] = lastPoint;
                    }
                    _randomIndex = 0;
                }
                // Because the index is increased before this check, the entry at index 0 of the
                // very first shuffle is skipped on the first pass.
                if (watermelonPoints[_randomIndex].childCount <= 1)
                {
                    point = watermelonPoints[_randomIndex];
                }
            }
            return point;
        }

        /// <summary>
        /// Called by a melon when tapped or chosen by the TV OK button.
        /// </summary>
        void OnPickWatermelon(WatermelonForPick w)
        {
            // The first pick ends guide mode and starts the timed spawn loop.
            if (isNeedGuide)
            {
                isNeedGuide = false;
                _generateCor = ChineseCharacterUtility.StartCor(RefSObject, GenerateWaterMelon());
            }
            _audioHintManager.StopHint(false);
            HideGuide();
            // Removed before the count check, so the Hide loop below skips the melon already being
            // collected.
            _watermelonList.Remove(w);
            ChineseCharacterUtility.StartCor(RefSObject, CollectWatermelon(w));
            _currentCount++;
            if (_currentCount >= targetCount)
            {
                if (_generateCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_generateCor);
                }
                for (int i = 0; i < _watermelonList.Count; i++)
                {
                    _watermelonList[i].Hide();
                }
            }
            else
            {
                // Restarts the idle re-prompt timer with no voice, so ShowGuide is offered again
                // if the player stalls.
                _audioHintManager.StartHint(null, 0);
            }
        }

        /// <summary>
        /// The target is the screen position of the progress-bar icon. Its depth is set to the
        /// melon's distance along the camera's forward axis, so ScreenToWorldPoint gives a point in
        /// front of the icon at the melon's own depth.
        /// </summary>
        IEnumerator CollectWatermelon(WatermelonForPick w)
        {
            AppCore.Facade.SendNotification(InteractionStepCmds.INIT_PROGRESS_BAR_REACTION_EFFECT, ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            if(AppCore.Facade.GetProxy<InteractionStepProxy>(InteractionStepProxy.NAME).CheckIsReuseInteraction(character))
            {
                AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            }
            else
            {
                Audio.Voice.Play("z_0x74dc.seg/audio/voice/vxzgua004.ogg");
            }
            var camera = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME).SceneCamera;
            // Moves the melon and its children to layer 13 recursively for the flight.
            w.gameObject.SetLayer(13, true);
            Vector3 viewPos = AppCore.Facade.GetProxy<ProgressBarProxy>(ProgressBarProxy.NAME).GetBarIconScreenPos();
            Vector3 d = Vector3.Project(w.Watermelon.position - camera.transform.position, camera.transform.forward);
            viewPos = new Vector3(viewPos.x, viewPos.y, d.magnitude);
            Vector3 pos = camera.ScreenToWorldPoint(viewPos);
            w.MoveTo(pos, 0.5f);
            yield return Coro.Wait(0.5f);
            w.HideSnap();
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_PROGRESS_BAR_REACTION_EFFECT, ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            AppCore.Facade.SendNotification(InteractionStepCmds.UPPRECENT_PROGRESS_BAR);
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty021.ogg");
            yield return Coro.Wait(1);
            w.Recycle();
            // Every collect still running after the last pick passes this check. _finish is set to
            // null after the first call, so the callback fires only once.
            if (_currentCount >= targetCount)
            {
                RemoveRemoteControlButtonListen();
                yield return Coro.Wait(1);
                AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_PROGRESS_BAR);
                _finish?.Invoke();
                _finish = null;
            }
        }

        public void PlayWatermelonShow()
        {
            WatermelonShow.SetActive(true);
            Audio.Sound.Play("z_0x74dc.seg/audio/sound/sfxcgxzgua16201.ogg");            
        }

        public void HideWatermelonShow()
        {
            AppCore.UI.Close(UIs.WndMask);
            WatermelonShow.SetActive(false); 
        }

        /// <summary>
        /// Stops every cloud's flow; called before the camera moves to the game view.
        /// </summary>
        public void PauseClouds()
        {
            for (int i = 0; i < clouds.Length; i++)
            {
                clouds[i].StopFlow();
            }
        }

        protected PickWatermelonControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // CameraP is the point the scene camera moves to in MoveCamera.
            CameraP = BaseView.FindObject("相机点", transform).transform;
            WatermelonShow = BaseView.FindObject("汉字新字教学@西瓜_NOani_0", transform);
            WatermelonPool = BaseView.FindObject("西瓜池", transform);
        }

        public void FindOutside(Transform outParent)
        {
            BlackPanel = BaseView.FindObject("互动Canvas/Panel", outParent);
        }

        /// <summary>
        /// Set once in Initialize; every remote-control hook is skipped unless the device is a TV.
        /// </summary>
        bool _isTV = false;

        void AddRemoteControlButtonListen()
        {
            if(!_isTV)
            {
                return;
            }
            RemoteControlManager.Caster.Add(RemoteControlManager.HandlePress, OnPressTVButton);
        }

        void RemoveRemoteControlButtonListen()
        {
            if (!_isTV)
            {
                return;
            }
            RemoteControlManager.Caster.Remove(RemoteControlManager.HandlePress, OnPressTVButton);
        }

        /// <summary>
        /// Ignored unless the default remote manifest is active. OK taps a random melon still on
        /// the vine, which goes through the same _isShowing check as a touch.
        /// </summary>
        void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((RemoteControlButton)buttonObject == RemoteControlButton.Key_OK && _watermelonList.Count>0)
            {
                _watermelonList[UnityEngine.Random.Range(0,_watermelonList.Count)].OnPointerDown();
            }
        }
    }

    /// <summary>
    /// One pooled, pickable melon. It is parented under a vine point while shown, then flown back
    /// under its original parent when collected.
    /// </summary>
    public class WatermelonForPick : ItemInPoolBaseWidget
    {
        public Transform OriParent { get; private set; }
        public Transform Watermelon { get; private set; }
        public Transform GrowScalePoint { get; private set; }
        public GameObject FlyEffect { get; private set; }
        public Transform TmpEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        Action<WatermelonForPick> _onDown;
        /// <summary>
        /// Blocks picks until the grow tween has finished; cleared by every hide, move and recycle.
        /// </summary>
        bool _isShowing;

        protected WatermelonForPick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Watermelon = transform;
            FlyEffect = BaseView.FindObject("新汉字-新字教学-跟读玩法-西瓜完整/西瓜拖尾特效", transform);
            TmpEffect = BaseView.FindObject("新汉字-新字教学-跟读玩法-西瓜完整/复用显示字", transform).transform;
            CharacterEffect = BaseView.FindObject("字特效", transform);
            OriParent = transform.parent;
        }

        public void InitWatermelon(Action<WatermelonForPick> onDown, string character)
        {
            LoadCharacterEffect(character);
            TmpEffect.GetComponent<TMPro.TextMeshPro>().text = character;
            _onDown = onDown;
            _isShowing = false;
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.OnDown(OnPointerDown);
        }

        /// <summary>
        /// A pooled melon keeps its loaded effect. Once CharacterEffect has a child, later calls
        /// return at once, and the text set in InitWatermelon is all that changes.
        /// </summary>
        public async void LoadCharacterEffect(string character)
        {
            if (CharacterEffect.transform.childCount > 0)
            {
                return;
            }
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            CharacterEffect.SetActive(true);
            // Loaded with ReleasePolicy.Never. The effect is shown only while loading and
            // configuring, then hidden until a pick shows it.
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab",
                Token, ReleasePolicy.Never);
            if (res != null)
            {   
                GameObject e = GameObject.Instantiate(res.Result, CharacterEffect.transform);
                var cw = this.AddWidget<CharacterEffectWidget>(e.transform);
                cw.GetCharacterEffect(character, CharacterEffectType.叠字);
                cw.SetFaceColor(new Color(0.082f, 0.482f, 0.0667f));
                cw.SetOutLineColor(ColorType.白色);
                CharacterEffect.transform.localScale = Vector3.one;
                CharacterEffect.SetActive(false);
            }
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Parenting the melon under p is what makes GetPoint treat p as taken. The text and
        /// character effects copy the rotation of p's first child.
        /// </summary>
        public void SetPoint(Transform p)
        {
            FlyEffect.SetActive(false);
            Watermelon.SetParent(p);
            Watermelon.localPosition = Vector3.zero;
            Watermelon.localRotation = Quaternion.identity;
            Watermelon.localScale = Vector3.one;
            var tmpPoint = p.GetChild(0);
            TmpEffect.position = tmpPoint.position;
            TmpEffect.eulerAngles = tmpPoint.eulerAngles;
            CharacterEffect.transform.eulerAngles = tmpPoint.eulerAngles;
            // The point's parent is the node that grows; it starts at zero scale, and Show tweens
            // it to 1.
            GrowScalePoint = p.parent;
            GrowScalePoint.localScale = Vector3.zero;
            FlyEffect.transform.localEulerAngles = GrowScalePoint.GetChild(0).localEulerAngles;
        }

        public void Show()
        {
            GrowScalePoint.localScale = Vector3.zero;
            // _isShowing turns on only when the 0.4 s tween finishes and the object is still alive
            // and active, so taps during growth do nothing.
            GrowScalePoint.DOScale(1f, 0.4f).SetLink(GrowScalePoint.gameObject).OnComplete(() =>
            {
                if (!IsDisposed && null != gameObject && gameObject.activeSelf)
                {
                    _isShowing = true;
                }
            });
            Audio.Sound.Play("z_0x74dc.seg/audio/sound/sfxcgxzgua16202.ogg", PlayPolicy.Stop);
        }

        public void MoveTo(Vector3 p, float d)
        {
            // Going back under OriParent frees the vine point for GetPoint while the melon flies.
            _isShowing = false;
            Watermelon.SetParent(OriParent);
            Watermelon.DOMove(p, d).SetLink(Watermelon.gameObject);
            // Shrinks to 0.4 over the flight, then snaps to zero so the melon vanishes on arrival.
            Watermelon.DOScale(0.4f, d).SetLink(Watermelon.gameObject).OnComplete(() =>
            {
                if (!IsDisposed && null != gameObject && null != Watermelon)
                {
                    Watermelon.localScale = Vector3.zero;
                }
            });
            App.Main.EffectManager.ShowHolders("西瓜拖尾特效", FlyEffect);
            FlyEffect.transform.GetChild(0).Find("Eff_trails01").localScale = Vector3.one * 1.4f;
            FlyEffect.SetActive(true);
        }

        public void HideSnap()
        {
            _isShowing = false;
            Watermelon.localScale = Vector3.zero;
        }

        public void Hide()
        {
            _isShowing = false;
            Watermelon.DOScale(0f, 0.3f).SetLink(Watermelon.gameObject);
        }

        /// <summary>
        /// Undoes the changes from SetPoint, MoveTo and OnPointerDown, including putting the
        /// character effect, moved to the point in OnPointerDown, back under this item.
        /// </summary>
        public override void Recycle()
        {
            base.Recycle();
            _isShowing = false;
            _onDown = null;
            FlyEffect.SetActive(false);
            Watermelon.SetParent(OriParent);
            Watermelon.localPosition = Vector3.zero;
            CharacterEffect.transform.SetParent(transform);
            CharacterEffect.transform.localPosition = Vector3.zero;
            CharacterEffect.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// The character effect is moved to the vine point so it stays there while the melon flies
        /// away. Deactivating and then reactivating it runs its enable step again before the pick
        /// callback fires.
        /// </summary>
        public void OnPointerDown()
        {
            if (_isShowing)
            {
                CharacterEffect.SetLayer(12, true);
                CharacterEffect.transform.SetParent(transform.parent);
                CharacterEffect.SetActive(false);
                CharacterEffect.SetActive(true);
                _onDown(this);
            }
        }
    }
}
