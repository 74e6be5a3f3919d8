/*
 * Runs one interaction step in which the child drags options from a scroll option bar onto a scene
 * widget: first five sticks, then five candies. InitWidget creates the scene widget and hands it
 * CompleteGame as its finish callback. StartInteraction moves the camera and plays an intro voice,
 * then StartGame builds the stick options and opens the bar. HandleNotices turns scroll-bar
 * notices into DownMethod/UpMethod calls on the widget, using the item id as the index into
 * _optionWidgets. The "enter_to_put_candy" notice rebuilds that array with candy options, and
 * CompleteGame leads through EndTalk to Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Gestures;
using Cysharp.Threading;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x652f;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x652f
{
    public class Interaction_0x652f_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x652f_Block";
        
        /// <summary>
        /// Supplies the main scene camera, which is passed to the widget and used for
        /// world-to-screen conversions.
        /// </summary>
        private SceneCameraProxy _sceneCameraProxy;

        private Interaction_0x652fWidget _interaction_0x652fWidget;
        /// <summary>
        /// Options currently shown in the bar. The array is indexed by ScrollOptionItemWidget.id,
        /// so ids must match the creation order 0 to 4. ShowCandyScrollUI replaces the whole array.
        /// </summary>
        private CandyStick_OptionItemWidget[] _optionWidgets;
        
        /// <summary>
        /// TV only: counts drops. It starts at -1 so the first increment gives 0, which targets
        /// child 0 of CandysPos.
        /// </summary>
        private int _putIndex = -1;

        /// <summary>
        /// Horizontal bounds of the visible bar region, set by the show_scroll_option_limit_x
        /// notice. GetTipOptionIndex treats a value of 0 as unset.
        /// </summary>
        private float _showMinX;
        private float _showMaxX;

        private bool _isTv;

        public Interaction_0x652f_Block(string mediatorName) : base(mediatorName)
        {
        }
        
        public Interaction_0x652f_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        /// <summary>
        /// The base fills _listenNotices first, and this override appends the scroll-bar and
        /// step-specific notices to the same list before returning it.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("interactionstepcmds_begin_drag_scroll_bar");
            _listenNotices.Add("interactionstepcmds_end_drag_scroll_bar");
            _listenNotices.Add("interactionstepcmds_down_scroll_option_item");
            _listenNotices.Add("interactionstepcmds_begin_drag_scroll_option_item");
            _listenNotices.Add("interactionstepcmds_up_scroll_option_item");
            _listenNotices.Add("interactionstepcmds_show_scroll_bar_action");
            _listenNotices.Add("interactionstepcmds_show_scroll_option_limit_x");

            _listenNotices.Add("interaction_0x652fcmds_enter_to_put_candy");
            _listenNotices.Add("interaction_0x652fcmds_guide_gesture");
            return _listenNotices;
        }
        
        public override void HandleNotices(string name, params object[] args)
        {
            // The base handles every notice first, then the switch adds this step's reactions.
            base.HandleNotices(name, args);
            switch (name)
            {
                case "interactionstepcmds_begin_drag_scroll_bar":
                    // Dragging the bar cancels the pending guide tip. Ending the drag re-arms it
                    // with 5.
                    _interaction_0x652fWidget.CancelGuideTip();
                    break;
                case "interactionstepcmds_end_drag_scroll_bar":
                    _interaction_0x652fWidget.InvokeGuideTip(5);
                    break;
                case "interactionstepcmds_down_scroll_option_item":
                {
                    // args[1] carries the pressed option item. Its id selects the matching option
                    // widget.
                    var clickId = (args[1] as ScrollOptionItemWidget).id;
                    _interaction_0x652fWidget.DownMethod(_optionWidgets[clickId]);
                    break;
                }
                case "interactionstepcmds_begin_drag_scroll_option_item":
                {
                    var item = args[1] as ScrollOptionItemWidget;
                    // Only items flagged isDragItem start a press here. Returning instead of
                    // breaking has the same effect, because nothing follows the switch.
                    if (!item.isDragItem)
                    {
                        return;
                    }
                    
                    var clickId = item.id;
                    _interaction_0x652fWidget.DownMethod(_optionWidgets[clickId]);
                    break;
                }
                case "interactionstepcmds_up_scroll_option_item":
                {
                    var eventData = args[0] as DragEvent2D;
                    var item = args[1] as ScrollOptionItemWidget;
                    var id = item.id;
                    // On TV there is no pointer drop position, so the drop is redirected to the
                    // screen position of the next CandysPos slot. For example, the first drop
                    // moves _putIndex from -1 to 0 and uses child 0. Once _putIndex reaches
                    // childCount, the original position is kept.
                    if (_isTv)
                    {
                        _putIndex++;
                        if (_putIndex < _interaction_0x652fWidget.CandysPos.transform.childCount)
                        {
                            Vector3 pos = _interaction_0x652fWidget.CandysPos.transform.GetChild(_putIndex).position;
                            Vector3 screenPos = _sceneCameraProxy.mainCameraWidget.Self_Camera.WorldToScreenPoint(pos);
                            eventData.PointerEventData.position = screenPos;
                        }
                    }

                    // The widget decides the drop result from the option widget, the bar item, its
                    // id and the screen position.
                    _interaction_0x652fWidget.UpMethod(_optionWidgets[id], item, id, eventData.PointerEventData.position);
                    break;
                }
                case "interactionstepcmds_show_scroll_bar_action":
                    _interaction_0x652fWidget.InvokeGuideTip(0);
                    break;
                case "interaction_0x652fcmds_enter_to_put_candy":
                    ShowCandyScrollUI();
                    break;
                case "interaction_0x652fcmds_guide_gesture":
                    ShowGuide();
                    break;
                case "interactionstepcmds_show_scroll_option_limit_x":
                    // Both args are unboxed as float, so the cast throws if the sender boxed
                    // another numeric type.
                    _showMinX = (float)args[0];
                    _showMaxX = (float)args[1];
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x652f.seg/prefab/interaction_0x652f.prefab";
        }

        protected override void InitWidget()
        {
            base.InitWidget();


            _sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            _interaction_0x652fWidget = this.AddWidget<Interaction_0x652fWidget>(_interactionTrans);

            // Also stored in the base field so base-class logic works on the same widget.
            _interactionWidget = _interaction_0x652fWidget;
            // CompleteGame is passed as the callback the widget invokes when the game is done.
            _interaction_0x652fWidget.Init(_character, _sceneCameraProxy.mainCameraWidget.Self_Camera, CompleteGame);
        }
        
        protected override void InitPageItem()
        {
            base.InitPageItem();

            // Sends this step's page item configuration together with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x652f().pageItemInfoDic, _interaction_0x652fWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before calling the base, so that base.GetAudioReady sees this step's audio type.
            _audioType = typeof(z_0x652f_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after base.InitInteraction so this value overrides whatever the base sets.
            _isNeedInteractionCharacter = false;

            _isTv = ChineseCharacterUtility.IsTV();
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            
            // Moves the camera to the intro viewpoint before the voice starts.
            SendNotification("scenecameracmds_move_to_point", _interaction_0x652fWidget.CameraPoint.transform, 0.5f);

            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            // Waits 0.6, then for the voice's length plus 0.3, then another 0.3. It then moves the
            // camera to the play position and starts the game.
            yield return Coro.Wait(0.6f);
            
            yield return Coro.Wait(Audio.Voice.Play("z_0x652f.seg/audio/voice/vxzzhi001.ogg", false).Length + 0.3f);
            
            yield return Coro.Wait(0.3f);
            SendNotification("scenecameracmds_move_to_point", _interaction_0x652fWidget.CameraPos.transform, 0.8f);
            
            StartGame();
        }

        /// <summary>
        /// Each await is followed by a Destroyed check, so no later step runs after the block has
        /// been torn down during a delay.
        /// </summary>
        private async void StartGame()
        {
            // SuppressCancellationThrow makes a cancelled load return normally instead of
            // throwing, which leaves the Destroyed check to stop the flow.
            await ShowStickScrollUI().SuppressCancellationThrow();

            if (Destroyed)
            {
                return;
            }

            await UniTask.Delay(TimeSpan.FromSeconds(0.8f));

            if (Destroyed)
            {
                return;
            }
            
            // The prop camera is enabled and put positions are computed only after the camera move
            // and bar setup, then the bar is shown 0.1 later.
            SendNotification("scenecameracmds_enable_prop_camera");

            _interaction_0x652fWidget.GetPutScreenPos();
            
            await UniTask.Delay(TimeSpan.FromSeconds(0.1f));
            
            if (Destroyed)
            {
                return;
            }
            
            SendNotification("interactionstepcmds_show_scroll_option_bar", true);

        }
        
        /// <summary>
        /// Loads the shared option frame prefab, then loads the five stick prefabs in parallel.
        /// Each option is built as an inactive frame instance with its stick as a child, and the
        /// set is opened in WndScrollOptionBar.
        /// </summary>
        public async UniTask ShowStickScrollUI()
        {
            //预先加载出来各个选项
            string tipFacePath = "z_0x652f.seg/prefab/candystick_optionitem.prefab";
            var tipFaceRes = await AppCore.Res.LoadAsync<GameObject>(tipFacePath, Token).AsUniTask();
            if (Destroyed)
            {
                return;
            }
            // The count of 5 matches the cases 0 to 4 handled by GetSticksPath.
            int count = 5;
            UniTask<IRes<GameObject>>[] loadTasks = new UniTask<IRes<GameObject>>[count];
            for (int i = 0; i < count; i++)
            {
                loadTasks[i] = AppCore.Res.LoadAsync<GameObject>(GetSticksPath(i), Token).AsUniTask();
            }
            // WhenAll returns its results in the same order as loadTasks, so loadRes[i]
            // corresponds to GetSticksPath(i).
            var result = await UniTask.WhenAll(loadTasks).SuppressCancellationThrow();

            if (Destroyed)
            {
                return;
            }
            var loadRes = result.Item2;
            //我有这么多棒棒糖
            _optionWidgets = new CandyStick_OptionItemWidget[count];
            for (int i = 0; i < count; i++)
            {
                var itemObj = UnityEngine.Object.Instantiate(tipFaceRes.Result, _interaction_0x652fWidget.transform);
                var itemObjWdiget = this.AddWidget<CandyStick_OptionItemWidget>(itemObj.transform);
                // Each option object is deactivated right after its widget is attached.
                itemObj.SetActive(false);
                UnityEngine.Object.Instantiate(loadRes[i].Result, itemObj.transform);

                _optionWidgets[i] = itemObjWdiget;
            }
            
            // The widgets are copied into a base-typed array because ShowAsync takes
            // OptionItemObjBaseWidget items.
            var items = new OptionItemObjBaseWidget[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = _optionWidgets[i];
            }
            
            await AppCore.UI.ShowAsync(UIs.WndScrollOptionBar, items, OptionItemType.AlwaysInScreen, 1.2f);
        }

        /// <summary>
        /// Maps option index 0 to 4 to a stick prefab. Any other index falls back to the rabbit
        /// path, the same as case 0.
        /// </summary>
        private string GetSticksPath(int i)
        {
            string strPath = "z_0x652f.seg/prefab/rabbitstick.prefab";
            switch (i)
            {
                case 0:
                    strPath = "z_0x652f.seg/prefab/rabbitstick.prefab";
                    break;
                case 1:
                    strPath = "z_0x652f.seg/prefab/circlestick.prefab";
                    break;
                case 2:
                    strPath = "z_0x652f.seg/prefab/starstick.prefab";
                    break;
                case 3:
                    strPath = "z_0x652f.seg/prefab/lovestick.prefab";
                    break;
                case 4:
                    strPath = "z_0x652f.seg/prefab/chocolatestick.prefab";
                    break;
            }

            return strPath;
        }

        /// <summary>
        /// Builds the candy options the same way as ShowStickScrollUI, then closes the open bar and
        /// reopens it with the candies.
        /// </summary>
        public async void ShowCandyScrollUI()
        {
            if (_isTv)
            {
                // Restarts the TV drop sequence so the first candy goes to slot 0.
                _putIndex = -1;
            }

            //预先加载出来各个选项
            string tipFacePath = "z_0x652f.seg/prefab/candystick_optionitem.prefab";
            var tipFaceRes = await AppCore.Res.LoadAsync<GameObject>(tipFacePath, Token).AsUniTask();
            if (Destroyed)
            {
                return;
            }
            int count = 5;
            UniTask<IRes<GameObject>>[] loadTasks = new UniTask<IRes<GameObject>>[count];
            for (int j = 0; j < count; j++)
            {
                loadTasks[j] = AppCore.Res.LoadAsync<GameObject>(GetCandysPath(j), Token).AsUniTask();
            }
            var result = await UniTask.WhenAll(loadTasks).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            var loadRes = result.Item2;
            
            //我有这么多糖果
            _optionWidgets = new CandyStick_OptionItemWidget[count];
            for (int i = 0; i < count; i++)
            {
                var itemObj = UnityEngine.Object.Instantiate(tipFaceRes.Result, _interaction_0x652fWidget.transform);
                var itemObjWdiget = this.AddWidget<CandyStick_OptionItemWidget>(itemObj.transform);
                itemObj.SetActive(false);
                UnityEngine.Object.Instantiate(loadRes[i].Result, itemObj.transform);

                _optionWidgets[i] = itemObjWdiget;
            }
            
            var items = new OptionItemObjBaseWidget[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = _optionWidgets[i];
            }
            
            // The delays use Token with cancellation suppressed, and the Destroyed check after
            // each one stops the flow.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            // The stick bar is closed first, then after 0.1 the bar is reopened with the candy
            // items.
            AppCore.UI.Close(UIs.WndScrollOptionBar);
            XPI.Log.Info($"=========={_optionWidgets.Length}===={items.Length}====");
            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            await AppCore.UI.ShowAsync(UIs.WndScrollOptionBar, items, OptionItemType.AlwaysInScreen, 1.2f);

            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();

            if (Destroyed)
            {
                return;
            }

            SendNotification("interactionstepcmds_show_scroll_option_bar", true);
        }

        /// <summary>
        /// Maps option index 0 to 4 to a candy prefab. Indices outside that range fall back to the
        /// rabbit candy.
        /// </summary>
        private string GetCandysPath(int i)
        {
            string strPath = "z_0x652f.seg/prefab/rabbitcandy.prefab";
            switch (i)
            {
                case 0:
                    strPath = "z_0x652f.seg/prefab/rabbitcandy.prefab";
                    break;
                case 1:
                    strPath = "z_0x652f.seg/prefab/circlecandy.prefab";
                    break;
                case 2:
                    strPath = "z_0x652f.seg/prefab/starcandy.prefab";
                    break;
                case 3:
                    strPath = "z_0x652f.seg/prefab/lovecandy.prefab";
                    break;
                case 4:
                    strPath = "z_0x652f.seg/prefab/chocolatecandy.prefab";
                    break;
            }

            return strPath;
        }

        /// <summary>
        /// Picks which option the guide points at. If either bound is 0 it returns the middle
        /// index, which is 5/2 = 2. Otherwise it picks a random option whose world x lies within
        /// the bounds. For example, with options at x -3, -1, 1, 3, 5 and bounds -2 to 2, the
        /// candidates are 1 and 2. The integer Random.Range excludes its upper bound, so every
        /// candidate can be chosen.
        /// </summary>
        private int GetTipOptionIndex()
        {
            if (_showMinX == 0 || _showMaxX == 0)
            {
                return _optionWidgets.Length / 2;
            }
            
            var limitIndex = new List<int>();
            for (int i = 0; i < _optionWidgets.Length; i++)
            {
                float itemX = _optionWidgets[i].transform.position.x;
                if (itemX >= _showMinX && itemX <= _showMaxX)
                {
                    limitIndex.Add(i);
                }
            }

            if (limitIndex.Count == 0)
            {
                return _optionWidgets.Length / 2;
            }
            
            return limitIndex[UnityEngine.Random.Range(0, limitIndex.Count)];
        }

        /// <summary>
        /// 显示手指拖拽引导
        /// </summary>
        private void ShowGuide()
        {
            int tipIndex = GetTipOptionIndex();
            // Tells the bar to highlight the chosen option once.
            AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", tipIndex);
            if (_isTv)
            {
                // On TV, the remote's default focus is set to the option's parent object and a
                // click guide is shown instead of a drag guide.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, _optionWidgets[tipIndex].transform.parent.gameObject);
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", _optionWidgets[tipIndex].transform.position);
                return;
            }

            Vector3 fromPos = _optionWidgets[tipIndex].transform.position;
            // The drag target is child 1 of Candys, converted from world space through the main
            // camera to screen space and then through the UI camera back to world space. Candys
            // must therefore have at least two children.
            Vector3 screenPosToWorldPos = AppCore.UI.UICamera.ScreenToWorldPoint(_sceneCameraProxy.mainCameraWidget.Self_Camera.WorldToScreenPoint(_interaction_0x652fWidget.Candys.transform.GetChild(1).position));
            // Copying z puts the start and end points at the same UI camera depth.
            fromPos.z = screenPosToWorldPos.z;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", fromPos, screenPosToWorldPos, true);
        }

        /// <summary>
        /// Called by the widget through the callback passed in InitWidget.
        /// </summary>
        public void CompleteGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // Returns the camera to the intro point, then waits 0.5 and the length of the closing
            // voice. It shows the finish effect, then calls Finish after 2 more.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction_0x652fWidget.CameraPoint.transform, 0.5f);
            
            yield return Coro.Wait(0.5f);
            
            yield return Coro.Wait(Audio.Voice.Play("z_0x652f.seg/audio/voice/vxzzhi004.ogg", false).Length);

            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");

            yield return Coro.Wait(2f);
            Finish();
        }
        
        /// <summary>
        /// Undoes StartGame's setup: disables the prop camera, closes the option bar and cancels
        /// any pending guide tip.
        /// </summary>
        protected override void CommonFinish()
        {
            base.CommonFinish();
            SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.WndScrollOptionBar);
            _interaction_0x652fWidget.CancelGuideTip();
        }
    }
}
