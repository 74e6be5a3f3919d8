/*
 * Runs a find-the-fire tap game over a shuffled set of bushes. One bush hides a rabbit and up to
 * three hide pooled fires. Tapping a fire bush raises progress and flies the fire to the progress
 * bar, and tapping a rabbit bush sends the rabbit running. After the first find, a coroutine moves
 * a hidden fire to an empty bush every five seconds of unpaused time, and a repeating hint loop
 * points at a fire bush. The expected call order is OnInitWidget, Init, then StartInteraction, and
 * the game ends only when OnProgressUpEnd is called after the target count is reached. On TV the
 * bushes are registered as remote-control buttons and unregistered at the end or on dispose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public class FindFireControl : BaseWidgetWithSObject
    {
        #region Automatic Generation
        /// <summary>
        /// One entry per direct child of the bushes container, in hierarchy order; OnInitWidget
        /// wraps them into bushesList in this same order.
        /// </summary>
        public GameObject[] BushesObjArr { get; private set; }
        public GameObject FirePoolObj { get; private set; }
        public GameObject RabbitPoolObj { get; private set; }
        public GameObject FireItemPrefab { get; private set; }
        public GameObject RabbitItemPrefab { get; private set; }
        #endregion

        #region 属性

        /// <summary>
        /// Pools whose prefab is the first child of their container object, set up in OnInitWidget.
        /// </summary>
        public ItemPoolWidget firePool;
        public ItemPoolWidget rabbitPool;

        /// <summary>
        /// While true, the five-second timer in ChangeFirePos stops counting. It is set while the
        /// guide hand shows or a found fire is flying, and cleared on a tap (unless a fire is in
        /// flight) and in OnGetFire.
        /// </summary>
        public bool isFireStopJump;
        /// <summary>
        /// True while a found fire is flying to the bar; it stops OnClickBush from clearing
        /// isFireStopJump mid-flight.
        /// </summary>
        public bool isGettingFire;
        public List<BushControl> bushesList = new List<BushControl>();
        /// <summary>
        /// Fires needed to finish; each find adds 1/targetFireCount to the progress, e.g. 4 gives
        /// 0.25, 0.5, 0.75, 1.
        /// </summary>
        public int targetFireCount = 4;
        /// <summary>
        /// True until the first fire is found; it gates the opening hint and makes FindFire start
        /// ChangeFirePos only once.
        /// </summary>
        public bool isNeedGuide = true;
        public Vector3 firePos = new Vector3(4.04f, 1.77f, 0f);

        /// <summary>
        /// Index into bushesList of the bush the hint points at. Every tap resets it to -1, so
        /// ShowGuide searches again for a bush holding fire.
        /// </summary>
        private int _hintIndex = -1;
        private int _currentFindCount; //找火计数
        /// <summary>
        /// Fraction sent with the progress-up notification, recomputed on each find.
        /// </summary>
        private float _percent; //进度条需要的进度百分比
        private System.Action _finish;
        private bool _isFinished;
        private FireItem _showFire; 
        private bool _isShowGuide;
        private Camera _mainCam;

        private ILRSCoroutine.CoroutineID _changeFirePosCtr;
        private ILRSCoroutine.CoroutineID _hintCtr;

        /// <summary>
        /// Set when a fire reaches the bar, so OnProgressUpEnd acts once per arrival and ignores
        /// other calls.
        /// </summary>
        private bool _isProgressUpEnd;

        public Transform barTopPoint;
        public ItemPoolWidget fireEffectPool;
        private AudioHintManagerWidget _audioHintManage;
        private string _character;

        // TV 适配规则
        private bool _isTV;
        /// <summary>
        /// Stops BindTVButton from registering the bushes twice and makes UnbindTVButton a no-op
        /// when nothing is bound.
        /// </summary>
        private bool _isBindTVButton;
        #endregion

        protected FindFireControl(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each pool's item prefab is taken as child 0 of its container.
            FirePoolObj = BaseView.FindObject("火苗池", transform);
            FireItemPrefab = FirePoolObj.transform.GetChild(0).gameObject;
            RabbitPoolObj = BaseView.FindObject("兔子池", transform);
            RabbitItemPrefab = RabbitPoolObj.transform.GetChild(0).gameObject;
            var bushesPool = BaseView.FindObject("灌木丛们", transform);
            int bushCount = bushesPool.transform.childCount;
            BushesObjArr = new GameObject[bushCount];
            for (int i = 0; i < bushCount; i++)
            {
                BushesObjArr[i] = bushesPool.transform.GetChild(i).gameObject;
            }
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Must run before Init, because Init shuffles the bushesList filled here.
        /// </summary>
        public void OnInitWidget()
        {
            //兔子和火苗预制
            firePool = AddWidget<ItemPoolWidget>(FirePoolObj.transform);
            firePool.InitPool(FireItemPrefab);
            rabbitPool = AddWidget<ItemPoolWidget>(RabbitPoolObj.transform);
            rabbitPool.InitPool(RabbitItemPrefab);
            for (var i = 0; i < BushesObjArr.Length; i++)
            {
                bushesList.Add(AddWidget<BushControl>(BushesObjArr[i].transform));
                bushesList[i].Init();
            }
            _isTV = ChineseCharacterUtility.IsTV();
            _isProgressUpEnd = false;
        }

        /// <summary>
        /// Stores the collaborators used later. Shuffling bushesList changes which bush gets the
        /// rabbit and which get fires on each run, since GetReady assigns by list index.
        /// </summary>
        public void Init(Camera mainCam, string character, AudioHintManagerWidget audioHintManage, System.Action finish)
        {
            _mainCam = mainCam;
            _character = character;
            _finish = finish;
            _audioHintManage = audioHintManage;
            // 打乱灌木丛的顺序
            ChineseCharacterUtility.OutOfOrder(bushesList);
        }

        /// <summary>
        /// showFire is the item that flies into a bush as the intro; StartInteraction shows the
        /// progress window, then GetReady runs as a coroutine.
        /// </summary>
        public void StartInteraction(FireItem showFire)
        {
            _showFire = showFire;
            AppCore.UI.Show(UIs.Wnd0x706bProgress);
            ChineseCharacterUtility.StartCor(RefSObject, GetReady());
        }

        /// <summary>
        /// After the reveal delay, the first shuffled bush gets a rabbit, indices 1 to 3 get fires
        /// and any later bushes stay empty. _hintIndex ends on the last fire bush, e.g. 3 when
        /// there are six bushes. Taps are enabled only at the end, after the intro flight.
        /// </summary>
        IEnumerator GetReady()
        {
            for (var i = 0; i < bushesList.Count; i++)
            {
                bushesList[i].Show();
            }
            yield return Coro.Wait(0.3f);
            AppCore.Facade.SendNotification("z_0x706bcmds_show_progress");
            for (var i = 0; i < bushesList.Count; i++)
            {
                bushesList[i].InitBush(_mainCam, OnClickBush);
                bushesList[i].SetHintCallback(ShowGuide);
                _audioHintManage.StartHint("z_0x706b.seg/audio/voice/vxzhuo002.ogg", Audio.Voice.Play("z_0x706b.seg/audio/voice/vxzhuo002.ogg", false).Length);
                if (i == 0)
                {
                    var hide = rabbitPool.GetItemByType<RabbitItem>();
                    hide.SetPos(bushesList[i].hidePos, bushesList[i].rabbitDiractionFlag);
                    bushesList[i].hideItem = hide;
                }
                else if (i < 4)
                {
                    var hide = firePool.GetItemByType<FireItem>();
                    hide.SetPos(bushesList[i].hidePos, false);
                    bushesList[i].hideItem = hide;
                    _hintIndex = i;
                }
            }
            // 火飞到一个灌木中去
            App.Main.EffectManager.HideHolders(_showFire.FireEffect.name, _showFire.FireEffect);
            _showFire.FireEffect.SetActive(false);
            // The flying fire is only an effect and is recycled on arrival; the fire that counts
            // is the pooled item already placed in that bush.
            _showFire.MoveTo(bushesList[_hintIndex].hidePos, 1f, 0.7f, 0, a =>
            {
                _showFire.Hide();
                _showFire.Recycle();
            }, 0.85f, 1.7f);
            // Matches the 0.7 s flight so input starts after the fire lands.
            yield return Coro.Wait(0.7f);

            BindTVButton();
            
            if (isNeedGuide && _hintIndex >= 0 && bushesList.Count > _hintIndex)
            {
                bushesList[_hintIndex].Hint();
                // Removing any earlier loop keeps only one Hint coroutine running.
                if (_hintCtr != null)
                {
                    ChineseCharacterUtility.RemoveCor(_hintCtr);
                }
                _hintCtr = ChineseCharacterUtility.StartCor(RefSObject, Hint());
                
                SetDefaultButton(bushesList[_hintIndex].gameObject);
            }

            for (int i = 0; i < bushesList.Count; i++)
            {
                bushesList[i].isWork = true;
                bushesList[i].SetClickable(true);
            }
        }

        /// <summary>
        /// Shows the guide hand and voice once until the next tap clears _isShowGuide. It pauses
        /// fire relocation so the hand keeps pointing at the right bush; when _hintIndex was reset,
        /// it picks the first bush currently holding a fire.
        /// </summary>
        void ShowGuide()
        {
            // 提示手
            if (!_isShowGuide)
            {
                if (_hintIndex >= bushesList.Count)
                {
                    return;
                }

                if (_hintIndex < 0)
                {
                    // 重新生成提示
                    for (int i = 0; i < bushesList.Count; i++)
                    {
                        if (bushesList[i].hideItem is FireItem)
                        {
                            _hintIndex = i;
                            break;
                        }
                    }
                }

                AppCore.Facade.SendNotification("guidecmds_show_click_guide", bushesList[_hintIndex].hidePos + Vector3.up * 0.35f);
                isFireStopJump = true;
                
                _isShowGuide = true;
                
                _audioHintManage.StartHint("z_0x706b.seg/audio/voice/vxzhuo002.ogg", Audio.Voice.Play("z_0x706b.seg/audio/voice/vxzhuo002.ogg", false).Length);
            }
        }

        /// <summary>
        /// Every 5 s repeats the guide and the bush hint. OnClickBush restarts this coroutine, so
        /// the 5 s count from the last tap.
        /// </summary>
        IEnumerator Hint()
        {
            while (true)
            {
                yield return Coro.Wait(5f);
                ShowGuide();
                bushesList[_hintIndex].Hint();
            }
        }

        // 点击灌木处理
        void OnClickBush(BushControl bush)
        {
            _hintIndex = -1;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManage.StopHint(false);
            _isShowGuide = false;
            if (!isGettingFire)
            {
                isFireStopJump = false;
            }

            if (_hintCtr != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCtr);
                _hintCtr = null;
            }
            
            bush.Shake();
            // 只有灌木丛有东西的时候
            if (bush.hideItem != null)
            {
                // A non-null hideItem that is not a FireItem is treated as a rabbit.
                var fire = bush.hideItem as FireItem;
                if (fire == null)
                {
                    // 动物
                    var rabbit = bush.hideItem as RabbitItem;
                    bush.hideItem = null;
                    FindRabbit(rabbit, bush);
                }
                else
                {
                    //找到了火
                    _currentFindCount++;
                    // Cast to float so integer division does not give 0; e.g. the third find with
                    // target 4 gives 0.75.
                    _percent = (float)_currentFindCount / targetFireCount;
                    // 关闭所有灌木丛
                    if (_currentFindCount >= targetFireCount)
                    {
                        for (int i = 0; i < bushesList.Count; i++)
                        {
                            bushesList[i].SetClickable(false);
                            bushesList[i].isWork = false;
                        }

                        // 停止换火的位置
                        if (_changeFirePosCtr != null)
                        {
                            ChineseCharacterUtility.RemoveCor(_changeFirePosCtr);
                            _changeFirePosCtr = null;
                        }
                    }
                    //灌木丛无效化
                    bush.hideItem = null;
                    FindFire(fire, bush);

                    // TV buttons and cursor are dropped right after the last find, not when Finish
                    // runs.
                    if (_isTV && _currentFindCount >= targetFireCount)
                    {
                        // 取消绑定TV按钮
                        UnbindTVButton();
                        // 删除配置
                        RemoveButtonConfig();
                        RemoteControlManager.IsShowCursor = false;
                    }
                }
            }
            else if (_currentFindCount < targetFireCount)
            {
                // 取消屏蔽点击
                bush.SetClickable(true);
            }

            _hintCtr = ChineseCharacterUtility.StartCor(RefSObject, Hint());
        }

        /// <summary>
        /// After the hop, the bush is tappable again and the rabbit runs off and is recycled. A new
        /// rabbit goes into the first shuffled bush that is empty, ready to hide and not marked as
        /// a moving fire's target; if none qualifies, no rabbit is placed.
        /// </summary>
        void FindRabbit(RabbitItem r, BushControl bush)
        {
            r.JumpOut(a =>
            {
                // 取消屏蔽点击
                if (_currentFindCount < targetFireCount)
                {
                    bush.SetClickable(true);
                }

                r.Run(OnRabbitOut);

                ChineseCharacterUtility.OutOfOrder(bushesList);
                for (int i = 0; i < bushesList.Count; i++)
                {
                    if (bushesList[i].hideItem == null && bushesList[i].isReadyToHide && !bushesList[i].isMarked)
                    {
                        var hide = rabbitPool.GetItemByType<RabbitItem>();
                        hide.SetPos(bushesList[i].hidePos, bushesList[i].rabbitDiractionFlag);
                        bushesList[i].hideItem = hide;
                        break;
                    }
                }
            });
        }

        void OnRabbitOut(RabbitItem r)
        {
            r.Recycle();
        }

        /// <summary>
        /// Shows the character effect 1.22 above the bush for 1.5 s on layer 13, raises the found
        /// fire to the same layer, then hops it out and flies it to the bar. It refills one free
        /// bush with a new fire so the number of hidden fires stays the same until the target is
        /// reached.
        /// </summary>
        void FindFire(FireItem f, BushControl bush)
        {
            var fireEffect = fireEffectPool.GetItemByType<FireCharact>();
            fireEffect.Init(_character);
            ChineseCharacterUtility.ChangeLayer(fireEffect.transform, 13);
            fireEffect.gameObject.SetActive(false);
            fireEffect.transform.position = bush.Bush.position + Vector3.up * 1.22f;
            fireEffect.gameObject.SetActive(true);
            ChineseCharacterUtility.Invoke(RefSObject, 1.5f, () => { fireEffect.Recycle(); });
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");

            ChineseCharacterUtility.ChangeLayer(f.transform, 13);
            f.JumpOut(a =>
            {
                // 取消屏蔽点击
                if (_currentFindCount < targetFireCount)
                {
                    bush.SetClickable(true);
                }

                // The depth of the fire along the camera's forward axis becomes the screen z, so
                // ScreenToWorldPoint returns a point under the bar's top at the fire's current
                // depth.
                var distance = Vector3.Project((f.Fire.position - _mainCam.transform.position), _mainCam.transform.forward);
                var pos = AppCore.UI.uiCamera.WorldToScreenPoint(barTopPoint.transform.position);
                pos = new Vector3(pos.x, pos.y, distance.magnitude);
                isFireStopJump = true;
                isGettingFire = true;
                f.MoveTo(_mainCam.ScreenToWorldPoint(pos), 1f, 0.8f, 0.1f, OnGetFire, 0.7f);


                // Refills use the same free-bush rule as FindRabbit, after a fresh shuffle so the
                // spot varies.
                if (_currentFindCount < targetFireCount)
                {
                    ChineseCharacterUtility.OutOfOrder(bushesList);
                    for (int i = 0; i < bushesList.Count; i++)
                    {
                        if (bushesList[i].hideItem == null && bushesList[i].isReadyToHide && !bushesList[i].isMarked)
                        {
                            var hide = firePool.GetItemByType<FireItem>();
                            hide.SetPos(bushesList[i].hidePos, false);
                            bushesList[i].hideItem = hide;
                            break;
                        }
                    }
                }
            });

            if (isNeedGuide)
            {
                // Only the first find starts relocation, because isNeedGuide is cleared here.
                _changeFirePosCtr = ChineseCharacterUtility.StartCor(RefSObject, ChangeFirePos());
                isNeedGuide = false;
            }
        }

        // 火到进度条的上面
        void OnGetFire(FireItem fire)
        {
            AppCore.Facade.SendNotification("z_0x706bcmds_progress_up", _percent, 0.4f);
            fire.Recycle();
            isGettingFire = false;
            isFireStopJump = false;
            _isProgressUpEnd = true;
        }

        /// <summary>
        /// Meant to be called when the bar animation ends. The finish check runs only after a fire
        /// has arrived, and _isFinished makes Finish start once.
        /// </summary>
        public void OnProgressUpEnd()
        {
            if (_isFinished)
                return;
            if (!_isProgressUpEnd)
                return;
            _isProgressUpEnd = false;
            if (_currentFindCount >= targetFireCount && !_isFinished)
            {
                if (_hintCtr != null)
                {
                    ChineseCharacterUtility.RemoveCor(_hintCtr);
                    _hintCtr = null;
                }
                ChineseCharacterUtility.StartCor(RefSObject, Finish());
                _isFinished = true;
            }
        }

        // 换火的位置
        IEnumerator ChangeFirePos()
        {
            while (true)
            {
                if (IsDisposed)
                {
                    yield break;
                }

                if (gameObject == null) { yield break; }
                float time = 0;
                while (time <= 5)
                {
                    if (!isFireStopJump) { time += Time.deltaTime; }
                    yield return null;
                }
                if (gameObject == null) { yield break; }
                if (bushesList == null) { yield break; }

                FireItem f = null;
                BushControl last = null;
                for (int i = 0; i < bushesList.Count; i++)
                {
                    if (bushesList[i].hideItem == null && last == null)
                    {
                        last = bushesList[i];
                        if (last != null)
                        {
                            last.isMarked = true;
                        }
                    }
                    else if (bushesList[i] != null && bushesList[i].hideItem != null)
                    {
                        f = bushesList[i].hideItem as FireItem;
                        if (f != null)
                        {
                            bushesList[i].hideItem = null;
                            // isReadyToHide lets the vacated bush accept refills in FindRabbit and
                            // FindFire.
                            bushesList[i].isReadyToHide = true;
                            if (last == null)
                            {
                                for (int j = i + 1; j < bushesList.Count; j++)
                                {
                                    if (bushesList[j] != null && bushesList[j].hideItem == null)
                                    {
                                        last = bushesList[j];
                                        if (last == null)
                                        {
                                            break;
                                        }
                                        last.isMarked = true;
                                        break;
                                    }
                                }
                            }
                            
                            if (last != null)
                            {
                                // While the fire is in flight, the target's hideItem is still
                                // null, so a tap there finds nothing; the mark keeps refills out
                                // of it.
                                f.MoveTo(last.hidePos, 1f, 0.85f, 0, OnFireFinishTranslate, 0.7f);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the arriving fire to the marked bush and clears the mark, ending the reservation
        /// made in ChangeFirePos.
        /// </summary>
        void OnFireFinishTranslate(FireItem fire)
        {
            for (int i = 0; i < bushesList.Count; i++)
            {
                if (bushesList[i].isMarked)
                {
                    bushesList[i].isMarked = false;
                    bushesList[i].hideItem = fire;
                }
            }
        }

        // 结束
        IEnumerator Finish()
        {
            // 等进度条走完
            yield return Coro.Wait(0.5f);
            for (int i = 0; i < bushesList.Count; i++)
            {
                bushesList[i].hideItem?.Recycle();
                bushesList[i].Hide(false);
            }
            _finish.Invoke();
        }

        /// <summary>
        /// Adds one config entry per bush anchored at its CenterPoint, then registers the bushes as
        /// buttons under the default manifest.
        /// </summary>
        void BindTVButton()
        {
            if (_isTV && !_isBindTVButton)
            {
                _isBindTVButton = true;
                var config = gameObject.AddComponent<RemoteControlItemConfig>();
                var items = new List<GameObject>(bushesList.Count + 2);
                for (int i = 0; i < bushesList.Count; i++)
                {
                    items.Add(bushesList[i].gameObject);
                    var configInfo = new RemoteControlItemConfigInfo();
                    configInfo.item = bushesList[i].gameObject;
                    configInfo.anchor = bushesList[i].CenterPoint;
                    config.configs.Add(configInfo);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, config);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, items.ToArray());
            }
        }

        void RemoveButtonConfig()
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
            }
        }

        void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }

        /// <summary>
        /// Removes the same bush objects that BindTVButton registered and clears the flag, so a
        /// later call does nothing.
        /// </summary>
        void UnbindTVButton()
        {
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                var items = new List<GameObject>(bushesList.Count + 2);
                for (int i = 0; i < bushesList.Count; i++)
                {
                    items.Add(bushesList[i].gameObject);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, items.ToArray());
            }
        }

        /// <summary>
        /// Also runs the TV cleanup, which covers an exit before all fires are found.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            UnbindTVButton();
            RemoveButtonConfig();
        }
    }
}
