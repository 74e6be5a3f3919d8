/*
 * Runs a two-stage drag-and-drop mini-game over three cake items and ends with a dog eating them.
 * Init builds the cake widgets, and GameStart loads three biscuit options into the shared option
 * bar. DownEvent shows dot-line hints, and UpEvent resolves each drop, either by raycast or, on
 * TV, by filling the cakes in order. _putBiscuitsList carries state between the stages: it fills
 * as biscuits go on in step 0 and empties as cream cakes go on in step 1, and reaching full or
 * empty moves the game forward. The guide-tip methods pick a random option and point it at the
 * next cake that still needs an item.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2d
{
    public class Interaction_0x4e2d_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Anchors the cakes fly to at the end. Initialize rebuilds them from the first child of
        /// each of CakeAnim's first three children, so index i here pairs with cake i in ShowDog.
        /// </summary>
        public Transform[] cakeParents;
        /// <summary>
        /// Built in Init from the first three children of CakeItems; this order decides the TV fill
        /// order and which cake GetItem points the guide at.
        /// </summary>
        public ZhongCakeItem_Widget[] zhongCakeItems;
        /// <summary>
        /// Option widgets for the current stage, replaced when the stage changes; the id passed to
        /// DownEvent and UpEvent indexes this array.
        /// </summary>
        private OptionItem_zhongWidget[] _optionWidgets;
        private Camera _mainCam;
        private int _step;     // 0放蛋糕上面的饼干 1放奶油蛋糕
        private GameObject _eatEffect;
        /// <summary>
        /// Cached in Initialize; when true, drops skip raycasting and go to the next cake in order,
        /// and guides show a click hint instead of a drag hint.
        /// </summary>
        private bool _isTV;

        /// <summary>
        /// Next cake to fill in TV mode; reset to 0 whenever a stage's options are built, and
        /// advanced only after a drop is accepted.
        /// </summary>
        private int _putIndex;
        public GameObject CameraPoint { get; private set; }

        public GameObject CameraPos { get; private set; }

        public GameObject CameraPos1 { get; private set; }

        public GameObject Dog { get; private set; }

        public GameObject CakeAnim { get; private set; }

        public GameObject CakeItems { get; private set; }
        /// <summary>
        /// Cakes holding a biscuit but no cream cake yet. Step 0 only adds, skipping duplicates,
        /// and step 1 only removes, so a count of 3 ends the first stage and 0 ends the second.
        /// </summary>
        private List<ZhongCakeItem_Widget> _putBiscuitsList = new List<ZhongCakeItem_Widget>();

        /// <summary>
        /// Pending guide tip from InvokeGuideTip; cancelled before each reschedule and on every
        /// press.
        /// </summary>
        private ITimeHandler _tipHandler;

        private AudioHintManagerWidget _audioHintManager;

        public const string AB = "z_0x4e2d.seg/prefab/interaction_0x4e2d.prefab";


        /// <summary>
        /// Needs Dog and CakeAnim already found by InitFinder, and CakeAnim must have at least
        /// three children, each with a child of its own. The dog stays hidden through Start until
        /// ShowDog turns it on.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            cakeParents = new Transform[3];
            for (int i = 0; i < cakeParents.Length; i++)
            {
                cakeParents[i] = CakeAnim.transform.GetChild(i).GetChild(0);
            }
            _eatEffect = Dog.transform.Find("汉字新字教学@狗_NOani_0/小狗吃饼干特效").gameObject;
            Start();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            AddWidget<CameraShadowWidget>(BaseView.FindObject("[中-实时相机投影]", transform).transform);
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public void Start()
        {
            Dog.SetActive(false);
        }
        
        /// <summary>
        /// Stores the camera used for raycasts and guide positions, wraps each of the first three
        /// CakeItems children in a cake widget bound to the character, then opens the game window.
        /// Must run before GameInit, which walks zhongCakeItems.
        /// </summary>
        public void Init(string character, Camera cam, Action finishCallBack)
        {
            _mainCam = cam;
            base.Init(finishCallBack);
            zhongCakeItems = new ZhongCakeItem_Widget[3];
            for (int i = 0; i < zhongCakeItems.Length; i++)
            {
                zhongCakeItems[i] = AddWidget<ZhongCakeItem_Widget>(CakeItems.transform.GetChild(i));
                zhongCakeItems[i].InitCakeItem(character);
            }
            AppCore.UI.Show(UIs.Wnd0x4e2d);
        }

        /// <summary>
        /// Loads the three biscuit prefabs and the shared option frame prefab together, with the
        /// frame in the last slot (index 3 for three items). Each option is a frame instance under
        /// this transform with one biscuit nested inside, created inactive, and the set goes to the
        /// option bar without automatic control, so this class decides when options return.
        /// </summary>
        async void SetBiscuitOptions()
        {
            _putIndex = 0;
            string panelAB = OptionItem_zhongWidget.AB;
            string[] itemABS = new[]
            {
                "z_0x4e2d.seg/prefab/biscuititem01.prefab",
                "z_0x4e2d.seg/prefab/biscuititem02.prefab",
                "z_0x4e2d.seg/prefab/biscuititem03.prefab",
            };
            int count = itemABS.Length;
            UniTask<IRes<GameObject>>[] tasks = new UniTask<IRes<GameObject>>[count + 1];
            for (int i = 0; i < count; i++)
            {
                tasks[i] = AppCore.Res
                    .LoadAsync<GameObject>(itemABS[i], Token)
                    .AsUniTask();
            }
            tasks[count] = AppCore.Res
                .LoadAsync<GameObject>(panelAB, Token)
                .AsUniTask();
            // SuppressCancellationThrow turns cancellation through Token into a flag instead of an
            // exception; the disposal check stops the work if the widget was torn down during the
            // await.
            var results = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            if (IsDisposed) return;
            // Item2 holds the loaded resources in task order, so buttons[count] is the frame and
            // buttons[i] the matching biscuit.
            var buttons = results.Item2;
            _optionWidgets = new OptionItem_zhongWidget[count];
            for (int i = 0; i < count; i++)
            {
                var go = UnityEngine.Object.Instantiate(
                    buttons[count].Result,
                    transform
                );
                UnityEngine.Object.Instantiate(buttons[i].Result, go.transform);
                var widget = AddWidget<OptionItem_zhongWidget>(go.transform);
                // Held biscuits tilt 30 degrees on z and grow to 1.8; the widget stores these and
                // applies them in its Init.
                widget.ResetDragParamer(new Vector3(0,0,30),1.8f);
                go.SetActive(false);
                _optionWidgets[i] = widget;
            }

            OptionItemObjBaseWidget[] itemWidgets = new OptionItemObjBaseWidget[count];
            for (int j = 0; j < count; j++)
            {
                itemWidgets[j] = _optionWidgets[j];
            }
            
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, itemWidgets, 1.6f, OptionUsedType.不自动控制);
        }

        /// <summary>
        /// Same build as SetBiscuitOptions but with the cream-cake prefabs, no drag tilt and a held
        /// size of 2. It runs once the biscuit stage ends, and after the bar is shown it starts the
        /// repeating voice hint.
        /// </summary>
        async void SetCakeOptions()
        {
            _putIndex = 0;
            string panelAB = OptionItem_zhongWidget.AB;
            string[] itemABS = new[]
            {
                "z_0x4e2d.seg/prefab/cakeitem01.prefab",
                "z_0x4e2d.seg/prefab/cakeitem02.prefab",
                "z_0x4e2d.seg/prefab/cakeitem03.prefab",
            };
            int count = itemABS.Length;
            UniTask<IRes<GameObject>>[] tasks = new UniTask<IRes<GameObject>>[count + 1];
            for (int i = 0; i < count; i++)
            {
                tasks[i] = AppCore.Res
                    .LoadAsync<GameObject>(itemABS[i], Token)
                    .AsUniTask();
            }
            tasks[count] = AppCore.Res
                .LoadAsync<GameObject>(panelAB, Token)
                .AsUniTask();
            var results = await UniTask.WhenAll(tasks).SuppressCancellationThrow();
            if (IsDisposed) return;
            var buttons = results.Item2;
            _optionWidgets = new OptionItem_zhongWidget[count];
            for (int i = 0; i < count; i++)
            {
                var go = UnityEngine.Object.Instantiate(
                    buttons[count].Result,
                    transform
                );
                UnityEngine.Object.Instantiate(buttons[i].Result, go.transform);
                var widget = AddWidget<OptionItem_zhongWidget>(go.transform);
                widget.ResetDragParamer(new Vector3(0,0,0),2);
                go.SetActive(false);
                _optionWidgets[i] = widget;
            }

            OptionItemObjBaseWidget[] itemWidgets = new OptionItemObjBaseWidget[count];
            for (int j = 0; j < count; j++)
            {
                itemWidgets[j] = _optionWidgets[j];
            }
            
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, itemWidgets, 1.6f, OptionUsedType.不自动控制);
            if (IsDisposed) return;
            // Plays the stage-two voice line now and passes its clip length to the hint manager
            // along with the same clip path.
            _audioHintManager.StartHint("z_0x4e2d.seg/audio/voice/vxzzhong002.ogg", Audio.Voice.Play("z_0x4e2d.seg/audio/voice/vxzzhong002.ogg").Length);
        }
        
        /// <summary>
        /// Resets every cake to its starting look; relies on Init having filled zhongCakeItems.
        /// </summary>
        public void GameInit()
        {
            for (int i = 0; i < zhongCakeItems.Length; i++)
            {
                zhongCakeItems[i].ShowCakeInitState();
            }
        }

        public void GameStart()
        {
            SetBiscuitOptions();
        }
        
        
        /// <summary>
        /// Called when an option is pressed: stops hints and any pending guide, then, if the stage
        /// still has work, draws dot lines to the cakes that can take the held item. The count
        /// checks also cover the gap after the last placement, because _step changes only when the
        /// placing animation finishes.
        /// </summary>
        public void DownEvent(int id)
        {
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            CancelGuideTip();
            if (_step == 0)
            {//放饼干
                if (_putBiscuitsList.Count >= 3)
                {
                    return;
                }
                IsShowBiscuitLine();
            }
            else
            {//放奶油
                if (_putBiscuitsList.Count <= 0)
                {
                    return;
                }
                IsShowCakeLine();
            }
        }

        /// <summary>
        /// Called when an option is released at screenPos. On TV the drop always lands on
        /// zhongCakeItems[_putIndex], so three accepted drops fill cakes 0, 1 and 2. Otherwise the
        /// first hit whose name contains the cake marker text is matched back to a cake widget, and
        /// a miss or an unmatched hit sends the option back with a shake.
        /// </summary>
        public void UpEvent(int id,Vector2 screenPos)
        {
            if (_isTV)
            {
                //预览模式 直接放
                if (_putIndex < zhongCakeItems.Length)
                {
                    ZhongCakeItem_Widget item = zhongCakeItems[_putIndex];
                    if (_step == 0)
                    {//放饼干
                        if (_putBiscuitsList.Count >= 3)
                        {
                            return;
                        }
                        OnPutBiscuit(id,item);
                    }
                    else
                    {//放奶油
                        if (_putBiscuitsList.Count <= 0)
                        {
                            return;
                        }
                        OnPutCake(id,item);
                    }
                    _putIndex ++;
                }
            }
            else
            {
                //射线检测
                var hits = Physics.RaycastAll(_mainCam.ScreenPointToRay(screenPos));
                ZhongCakeItem_Widget hitCakeItem = null;
                foreach (var hit in hits)
                {
                    //检测小蛋糕tag 
                    if (hit.transform.name.Contains("中字蛋糕"))
                    {
                        hitCakeItem = GetCakeItemW(hit.transform);
                        break;
                    }
                }
                if (hitCakeItem != null)
                {
                    if (_step == 0)
                    {//放饼干
                        if (_putBiscuitsList.Count >= 3)
                        {
                            return;
                        }
                        OnPutBiscuit(id,hitCakeItem);
                    }
                    else
                    {//放奶油
                        if (_putBiscuitsList.Count <= 0)
                        {
                            return;
                        }
                        OnPutCake(id,hitCakeItem);
                    }
                }
                else
                {
                    if (_step == 0)
                    {
                        //没点中 直接回初始位置
                        OnHitNothingBiscuit(id);
                    }
                    else
                    {
                        OnHitNothingCake(id);
                    }
                }
            }
        }

        /// <summary>
        /// Matches by reference against the transforms the cake widgets were built on, so the hit
        /// collider must be on that object itself, not on a child; returns null when nothing
        /// matches.
        /// </summary>
        private ZhongCakeItem_Widget GetCakeItemW(Transform tf)
        {
            for (int i = 0; i < zhongCakeItems.Length; i++)
            {
                if (zhongCakeItems[i].transform == tf)
                {
                    return zhongCakeItems[i];
                }
            }

            return null;
        }
        
        /// <summary>
        /// Records the cake, disables the bar once all three cakes hold a biscuit, and returns the
        /// dragged option to the bar with a scale-in.
        /// </summary>
        void OnPutBiscuit(int index, ZhongCakeItem_Widget cakeItem)
        {
            if (!_putBiscuitsList.Contains(cakeItem))
            {
                _putBiscuitsList.Add(cakeItem);
            }
            if (_putBiscuitsList.Count >= zhongCakeItems.Length)
            {
                //全部都放完了就不可点击选项了
                AppCore.Facade.SendNotification("interactionstepcmds_disable_common_options");
            }
            AppCore.Facade.SendNotification("interaction_0x4e2dcmds_hide_biscuit_dot_line");

            _optionWidgets[index].OptionObjBackShow(OptionObjShowType.缩放出现);
            AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back",index,OptionUsedType.直接回选项栏);
            //蛋糕移动 小狗往后倒
            cakeItem.PutStickBiscuit(index, () =>
            {
                if (_putBiscuitsList.Count >= zhongCakeItems.Length)
                {//都放完了
                    AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
                    // _step changes here, after the last biscuit animation, not at the drop; until
                    // then the list count holds DownEvent and UpEvent back.
                    _step++;
                    CancelGuideTip();
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                    // Both delays are tied to RefSObject, and the inner one is chained off the
                    // outer, so the cream-cake options are built 0.1 s after the biscuit bar
                    // closes, 0.6 s after the last animation.
                    ChineseCharacterUtility.Invoke(RefSObject, () => {
                        AppCore.UI.Close(UIs.WndCommonOptionBar);
                        ChineseCharacterUtility.Invoke(RefSObject, SetCakeOptions, 0.1f);
                    }, 0.5f);
                }
            });
        }

        /// <summary>
        /// Hides the biscuit dot lines and tweens the option back to the bar with a shake, changing
        /// no game state.
        /// </summary>
        void OnHitNothingBiscuit(int index)
        { 
            AppCore.Facade.SendNotification("interaction_0x4e2dcmds_hide_biscuit_dot_line");
            _optionWidgets[index].OptionObjBackShow(OptionObjShowType.Tween归位);
            AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back",index,OptionUsedType.摇晃并移回选项栏);
        }

        /// <summary>
        /// Cream-cake counterpart of OnHitNothingBiscuit; hides the cake dot lines instead.
        /// </summary>
        void OnHitNothingCake(int index)
        {
            AppCore.Facade.SendNotification("interaction_0x4e2dcmds_hide_cake_dot_line");
            _optionWidgets[index].OptionObjBackShow(OptionObjShowType.Tween归位);
            AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back",index,OptionUsedType.摇晃并移回选项栏);
        }
        
        /// <summary>
        /// Takes the cake out of the list, so each cream cake placed on a biscuit cake brings the
        /// count toward 0. At 0 the options are disabled, and after the cream animation the bar
        /// hides, then closes 0.5 s later and ShowDog runs.
        /// </summary>
        void OnPutCake(int index, ZhongCakeItem_Widget cakeItem)
        {
            if (_putBiscuitsList.Contains(cakeItem))
            {
                _putBiscuitsList.Remove(cakeItem);
            }
            if (_putBiscuitsList.Count == 0)
            {
                //不禁止 后续选项会无法Down
                AppCore.Facade.SendNotification("interactionstepcmds_disable_common_options");
            }
            AppCore.Facade.SendNotification("interaction_0x4e2dcmds_hide_cake_dot_line");
            _optionWidgets[index].OptionObjBackShow(OptionObjShowType.缩放出现);
            AppCore.Facade.SendNotification("interactionstepcmds_common_option_move_back",index,OptionUsedType.直接回选项栏);
            cakeItem.PutCreamCake(index, () =>
            {
                if (_putBiscuitsList.Count == 0)
                {//放完了
                    AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");

                    CancelGuideTip();
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        AppCore.UI.Close(UIs.WndCommonOptionBar);
                        ShowDog();
                    }, 0.5f);
                
                }
            });
        }

        /// <summary>
        /// Moves the scene camera to CameraPos1 over 0.5 s. After another 0.5 s it places the dog
        /// model at local z 0.5 turned 180 degrees on y, repositions the eating effect in front of
        /// it, flies each cake to its anchor, shows the dog and reports completion through the
        /// callback given to Init.
        /// </summary>
        public void ShowDog()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPos1.transform, 0.5f);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                Transform tf = Dog.transform.GetChild(0);
                tf.localPosition = new Vector3(0,0,0.5f);
                tf.localEulerAngles = new Vector3(0,180,0);
                //调整小狗吃饼干特效位置
                Transform eTf = BaseView.FindObject("小狗吃饼干特效", tf).transform;
                eTf.localPosition = new Vector3(0,0,1.37f);
                eTf.localEulerAngles = new Vector3(0,180,0);
                for (int i = 0; i < cakeParents.Length; i++)
                {
                    zhongCakeItems[i].MoveCakeToPlayFly(cakeParents[i]);
                    // Sits inside the loop, so the eating effect is triggered once per cake on the
                    // same holder.
                    App.Main.EffectManager.PlayHolders("小狗吃饼干特效", _eatEffect);
                }
                Audio.Sound.Play("z_0x4e2d.seg/audio/sound/sfxcgxzzhong08203.ogg");
                Dog.SetActive(true);
                _finishCallBack?.Invoke();
            }, 0.5f);
        }

        public void ShowHappy()
        {
        }

        /// <summary>
        /// Hides only the dog's first child, leaving Dog itself active, and plays a shared sound.
        /// </summary>
        public void ShowDisappear()
        {
            Dog.transform.GetChild(0).gameObject.SetActive(false);
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");
        }

        /// <summary>
        /// Sends one show-dot-line notice for each cake index whose own isPutBiscuit flag is still
        /// false; this reads the cake widget's flag, not _putBiscuitsList.
        /// </summary>
        void IsShowBiscuitLine()
        {
            for (int i = 0; i < zhongCakeItems.Length; i++)
            {
                if (!zhongCakeItems[i].isPutBiscuit)
                {
                    AppCore.Facade.SendNotification("interaction_0x4e2dcmds_show_biscuit_dot_line",i);
                }
            }
        }
        
        /// <summary>
        /// Same as IsShowBiscuitLine, using each cake's isPutCake flag.
        /// </summary>
        void IsShowCakeLine()
        {
            for (int i = 0; i < zhongCakeItems.Length; i++)
            {
                if (!zhongCakeItems[i].isPutCake)
                {
                    AppCore.Facade.SendNotification("interaction_0x4e2dcmds_show_cake_dot_line",i);
                }
            }
        }

        /// <summary>
        /// Schedules StartHint after time seconds, first cancelling any pending tip so at most one
        /// is queued.
        /// </summary>
        public void InvokeGuideTip(float time = 0)
        {
            CancelGuideTip();
            _tipHandler = ChineseCharacterUtility.Invoke(RefSObject, StartHint, time);
        }

        /// <summary>
        /// Picks a random option index (integer Random.Range excludes the upper bound, so 0 to 2
        /// for three options), has the bar nudge it once and keep hinting it, then shows the guide
        /// from it. In step 1 it also replays the stage voice line with its hint.
        /// </summary>
        private void StartHint()
        {
            int index = Random.Range(0, _optionWidgets.Length);
            AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once",index);
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option",index);
            ShowGuide(index);
            if (_step == 1)
            {
                _audioHintManager.StartHint("z_0x4e2d.seg/audio/voice/vxzzhong002.ogg"
                    , Audio.Voice.Play("z_0x4e2d.seg/audio/voice/vxzzhong002.ogg").Length);
            }
        }

        /// <summary>
        /// Cancels the pending tip, stops option hints, hides any guide and stops the audio hint;
        /// the null check allows calls before Initialize has created the hint manager.
        /// </summary>
        public void CancelGuideTip()
        {
            ChineseCharacterUtility.CancelInvoke(_tipHandler);
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (_audioHintManager != null)
            {
                _audioHintManager.StopHint(false);
            }
        }

        /// <summary>
        /// On TV, shows a click guide on the chosen option. Otherwise it draws a drag guide from
        /// the option to the cake GetItem picks: the cake's world position goes to screen space
        /// through the main camera, then back to world space through the UI camera, so both ends
        /// share one space and can share one depth.
        /// </summary>
        void ShowGuide(int index)
        {
            if (_isTV)
            {
                //预览模式显示点选引导
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", _optionWidgets[index].transform.position);
                return;
            }
            var item = GetItem();
            if (item == null)
            {
                return;
            }
            Vector3 star = _optionWidgets[index].transform.position;
            Vector3 end = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(item.position));
            //Z轴
            star.z = end.z;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", star, end,true);
        }

        /// <summary>
        /// Returns the first cake, in array order, that still needs the current stage's item (in
        /// step 0 one not in _putBiscuitsList, in step 1 one still in it), or null when every cake
        /// is done.
        /// </summary>
        Transform GetItem()
        {
            Transform ctf = null;
            if (_step == 0)
            {//放蛋糕上面的饼干
                for (int i = 0; i < zhongCakeItems.Length; i++)
                {
                    if (!_putBiscuitsList.Contains(zhongCakeItems[i]))
                    {
                        ctf = zhongCakeItems[i].transform;
                        break;
                    }
                }
            }
            else
            {//放奶油
                for (int i = 0; i < zhongCakeItems.Length; i++)
                {
                    if (_putBiscuitsList.Contains(zhongCakeItems[i]))
                    {
                        ctf = zhongCakeItems[i].transform;
                        break;
                    }
                }
            }
            return ctf;
        }

        protected Interaction_0x4e2d_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the scene objects by path under this transform. CakeAnim sits inside the Dog
        /// hierarchy, so hiding Dog also hides the anchors ShowDog uses.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            CameraPos = BaseView.FindObject("中_小游戏/CameraPos", transform);
            CameraPos1 = BaseView.FindObject("中_小游戏/CameraPos1", transform);
            Dog = BaseView.FindObject("中_小游戏/Dog", transform);
            CakeAnim = BaseView.FindObject("中_小游戏/Dog/汉字新字教学@狗_NOani_0/汉字新字教学@小狗-汉字-中-吃蛋糕_dj", transform);
            CakeItems = BaseView.FindObject("中_小游戏/蛋糕们", transform);
        }
    }
}
