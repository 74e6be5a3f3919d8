/*
 * Runs the freeze-card learning step. When LEARN_INTERACTION_START arrives, Init takes the cards,
 * camera and parent from the notice, shows every card and starts FreezeAnimation. FreezeAnimation
 * ices all cards but one random one, then arms a hint timer, a first-time click guide and TV
 * remote bindings. Each frozen card reports its click back to ClickFreezeCard, which counts clicks
 * and restarts the hint timer; at the third click it tears down remote input and runs
 * CardRotateAnimation, which ends by sending LEARN_INTERACTION_OVER. Coroutines are owned by
 * _refObj and tracked by id, so OnRemoved can stop them and release the remote-control listeners.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class FreezeCardBlock : BlockMediator
    {
        public new const string NAME = "FreezeCardBlock";
        /// <summary>
        /// Owner object passed to every coroutine Add call. It is created in OnRegister and
        /// disposed in OnRemoved, so Init must not run before registration.
        /// </summary>
        private ISObject _refObj;
        /// <summary>
        /// Frozen cards clicked so far. It is reset in Init and FreezeAnimation and compared
        /// against _targetCount in ClickFreezeCard.
        /// </summary>
        private int _count;
        /// <summary>
        /// Clicks needed to finish the step. Init sets it to 3, matching the three slots of
        /// _freezeCardArray.
        /// </summary>
        private int _targetCount;

        //卡片list
        private FreezeCardItem[] _freezeCardArray;
        /// <summary>
        /// Every card passed in by Init, frozen or not. CardRotateAnimation flips these, while
        /// _freezeCardArray holds only the iced ones.
        /// </summary>
        private FreezeCardItem[] _cardItems;

        //冻结卡片提示协程
        private ILRSCoroutine.CoroutineID _freezeHintCor;
        /// <summary>
        /// Coroutine ids are kept so OnRemoved and ClickFreezeCard can cancel coroutines by id.
        /// Each Add overwrites the previously stored id.
        /// </summary>
        private ILRSCoroutine.CoroutineID _rotateAnimationCor;
        private ILRSCoroutine.CoroutineID _startAnimationCor;
        /// <summary>
        /// Camera and parent come from Init's notice args. The camera is used by the click guide
        /// and the remote navigation config, and the parent receives the RemoteControlItemConfig
        /// component.
        /// </summary>
        private Camera _camera;
        private GameObject _parent;

        public FreezeCardBlock() : base(NAME)
        {
        }

        #region 生命周期方法

        public override System.Collections.Generic.List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            // The step has no proxies or commands of its own; it uses LearnStepProxy and
            // StorageGuideDataProxy fetched from AppCore.Facade.
            return null;
        }

        public override System.Collections.Generic.Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            // Only the interaction start notice is handled; everything after it is driven by card
            // callbacks and coroutines.
            System.Collections.Generic.List<string> notifyConst =
                new System.Collections.Generic.List<string>
                {
                    LearnStepCmds.LEARN_INTERACTION_START
                };
            return notifyConst;
        }

        /// <summary>
        /// 消息监听
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args">消息参数（替代obj），通过索引获取（args[0]、args[1]、args[2]、args[3]）</param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case LearnStepCmds.LEARN_INTERACTION_START: //学习交互开始
                    Init(args);
                    break;
            }
        }

        public override void OnRegister()
        {
            // Created at registration rather than in Init, so every coroutine started later has a
            // live owner.
            _refObj = new SObjectInternal();
        }

        protected override void OnRemoved()
        {
            // Remote listeners and buttons are released before the coroutines are removed and the
            // owner is disposed. On non-TV platforms the TV helpers return at once.
            TVListenSwitch(false);
            UnbindTVButton();
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_startAnimationCor);
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_freezeHintCor);
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_rotateAnimationCor);
            _refObj?.Dispose();
        }

        #endregion

        #region 26版本

        /// <summary>
        /// Persisted flag, read and written through StorageGuideDataProxy, for whether the first
        /// freeze-card guide was completed. While it is false, FreezeAnimation shows a click guide,
        /// and the first click sets the flag and hides the guide.
        /// </summary>
        public bool IsLearnStepFirstFreezeCardEd
        {
            get => AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).IsFirstFinishedFreezeCardGuide;
            set => AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).IsFirstFinishedFreezeCardGuide = value;
        }

        #endregion

        #region 兼容26特殊处理

        
        /// <summary>
        /// args must hold the cards array, the camera and the parent GameObject, in that order. The
        /// animation coroutine starts before the sound clip load is awaited, so play does not wait
        /// for loading. SuppressCancellationThrow keeps a cancelled load from throwing out of this
        /// async void method.
        /// </summary>
        public async void Init(object[] args)
        {
            var cards = (CardItemBase[])args[0];
            _camera = (Camera)args[1];
            _parent = (GameObject)args[2];
            var length = cards.Length;
            _cardItems = new FreezeCardItem[length];
            for (var i = 0; i < length; i++)
            {
                var cardItem = cards[i];
                _cardItems[i] = cardItem as FreezeCardItem;
                cardItem.ShowCard();
            }

            _targetCount = 3;
            _count = 0;
            // With no current scene the null-conditional starts nothing and the id keeps its
            // default.
            _startAnimationCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, FreezeAnimation());
            await AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME).LoadAllAudioClip(new[] { "learnstepfreezecard.seg/audio/sound/sfxcgxzty033.ogg" }).SuppressCancellationThrow();
        }

        private IEnumerator FreezeAnimation()
        {
            // Keeps one random card plain and ices the rest into _freezeCardArray in their
            // original order. Example with four cards and tRandomIndex 2: cards 0, 1 and 3 go to
            // slots 0, 1 and 2 and get ClickFreezeCard as their callback. Card 2 has its ice
            // hidden and its click disabled by Reset.
            _freezeCardArray = new FreezeCardItem[3];
            _count = 0;
            var tLength = _cardItems.Length;
            // Integer Random.Range excludes the upper bound, so the result is always a valid card
            // index.
            var tRandomIndex = UnityEngine.Random.Range(0, tLength);
            int index = 0;
            for (int i = 0; i < tLength; i++)
            {
                FreezeCardItem card = _cardItems[i];
                if (i != tRandomIndex)
                {
                    _freezeCardArray[index] = card;
                    index++;
                    card.SetFreezeCard(ClickFreezeCard);
                }
                else
                {
                    card.HideFreezeCard();
                    card.Reset();
                }
            }

            // The hint timer, guide and remote bindings start only after a 2 s pause.
            yield return Coro.Wait(2f);
            _freezeHintCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, FreezeHintCor());
            // The click guide appears only for players who have not finished it and only off TV.
            // It points at the first still-clickable frozen card, seen through the scene camera.
            if (!IsLearnStepFirstFreezeCardEd && !ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE_WITH_CAMERA, GetHintCard().transform.position, _camera);
            }

            // Buttons are bound before the press listener is enabled; both calls do nothing off
            // TV.
            BindTVButton();
            TVListenSwitch(true);
        }

        private IEnumerator FreezeHintCor()
        {
            // After 3 s, pulses the first frozen card not yet clicked. If every card has been
            // clicked, nothing happens.
            yield return Coro.Wait(3);
            if (GetHintCard() != null)
            {
                GetHintCard()?.DoHintAnimation();
            }
        }

        /// <summary>
        /// Runs once the target count is reached. After 2 s it flips each non-sentence card 0.25 s
        /// apart, waits 1 s more and ends the interaction. Example with three such cards: 2 + 3 ×
        /// 0.25 + 1 = 3.75 s.
        /// </summary>
        private IEnumerator CardRotateAnimation()
        {
            yield return Coro.Wait(2f);
            for (int i = 0; i < _cardItems.Length; i++)
            {
                var card = _cardItems[i];
                if (card.GetCardType() != CardType.句子卡)
                {
                    card.FlipOver();
                    yield return Coro.Wait(0.25f);
                }
            }

            yield return Coro.Wait(1);
            SendNotification(LearnStepCmds.LEARN_INTERACTION_OVER); //关卡交互结束
        }

        #endregion

        /// <summary>
        /// Scans in array order and returns the first card whose click is still enabled, or null
        /// once all have been clicked. The guide position and the hint pulse both use this card.
        /// </summary>
        private FreezeCardItem GetHintCard()
        {
            for (int i = 0; i < _freezeCardArray.Length; i++)
            {
                bool canClick = _freezeCardArray[i].CheckClick();
                if (canClick)
                {
                    return _freezeCardArray[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Called by FreezeCardItem after the card has disabled its own click, so each card is
        /// counted once.
        /// </summary>
        private void ClickFreezeCard(GameObject obj)
        {
            _count++;
            if (!IsLearnStepFirstFreezeCardEd)
            {
                IsLearnStepFirstFreezeCardEd = true;
                AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            }

            // Only the clicked card leaves remote navigation here. The pending hint is cancelled
            // so it cannot pulse during the click feedback.
            UnbindTVButton(obj);
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_freezeHintCor);
            AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME).PlayCharacterAudioClip();
            // On the third click (with _targetCount 3), all remaining remote state is torn down
            // and the flip sequence starts. Earlier clicks reselect the default remote item and
            // restart the 3 s hint timer.
            if (_count >= _targetCount)
            {
                UnbindTVButton();
                TVListenSwitch(false);
                _rotateAnimationCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, CardRotateAnimation());
            }
            else
            {
                SetDefaultButton();
                _freezeHintCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, FreezeHintCor());
            }
        }

        #region 绑定遥控器

        private void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Adds a new config component to the parent on each call and registers every
                // frozen card, with the camera, as a navigable button. The first frozen card
                // becomes the default item, and wrap-around is enabled for index 0.
                RemoteControlItemConfig config = _parent.gameObject.AddComponent<RemoteControlItemConfig>();
                for (int i = 0; i < _freezeCardArray.Length; i++)
                {
                    RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                    GameObject target = _freezeCardArray[i].gameObject;
                    info.item = target;
                    info.camera = _camera;
                    config.configs.Add(info);
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, target);
                }

                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName, config);
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, _freezeCardArray[0].gameObject);
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_WRAP_AROUND, TVRemoteProxy.DefaultManifestName, 0, true);
                RemoteControlManager.IsShowCursor = true;
            }
        }

        private void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Button and config removal is skipped when the freeze cards were never set up,
                // but the cursor is still hidden on TV.
                if (_freezeCardArray != null && null != _freezeCardArray[0].gameObject)
                {
                    var btn = new System.Collections.Generic.List<GameObject>();
                    for (int i = 0; i < _freezeCardArray.Length; i++)
                    {
                        btn.Add(_freezeCardArray[i].gameObject);
                    }

                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, TVRemoteProxy.DefaultManifestName, btn.ToArray());
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName);
                }

                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void SetDefaultButton()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            // The default item is reselected only when mouse mode is off.
            if (!RemoteControlManager.MouseMode)
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName);
            }
        }

        private void UnbindTVButton(GameObject buttonObj)
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, buttonObj);
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Presses are ignored while another remote manifest is active. Up and Down switch
            // navigation to vertical, Left and Right to horizontal, and other buttons change
            // nothing.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            RemoteControlButton button = (RemoteControlButton)buttonObject;

            switch (button)
            {
                case RemoteControlButton.Up:
                case RemoteControlButton.Down:
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0,
                        RemoteControlNavigation.Mode.Vertical);
                    break;

                case RemoteControlButton.Left:
                case RemoteControlButton.Right:
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0,
                        RemoteControlNavigation.Mode.Horizontal);
                    break;
            }
        }

        private void TVListenSwitch(bool enable)
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            if (enable)
            {
                // Add and Remove use the same key and the same method, OnPressTVButton. Both are
                // skipped off TV.
                RemoteControlManager.Caster.Add("HandlePress", new Action<object>(OnPressTVButton));
            }
            else
            {
                RemoteControlManager.Caster.Remove("HandlePress", new Action<object>(OnPressTVButton));
            }
        }

        #endregion
    }
}
