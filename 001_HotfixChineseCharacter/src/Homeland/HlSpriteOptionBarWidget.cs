/*
 * Runs a horizontal bar of sprite items that are placed into a homeland scene. InitBar builds one
 * item per owned sprite and sorts the items into two lists: shown items, and hidden items whose
 * sprites are already placed. Each item reports back through PutSuccessCallback, OnDownCallback
 * and OnUpCallback. A placement hides the item and slides the rest left to close the gap, while
 * the ResetSpriteToUiBar methods bring a hidden item back into a slot. ShowSpriteBar and
 * HideSpriteBar slide and fade the bar, and for three SpriteOptionType values a looping coroutine
 * points a click guide at the leftmost visible item while replaying a voice clip.
 */
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpriteOptionBarWidget : BaseWidget
    {
        /// <summary>
        /// Each GameObject and component property below is filled by InitFinder from the bar
        /// prefab's hierarchy, and each stays unset until InitFinder has run.
        /// </summary>
        public GameObject Bg { get; private set; }

        public Image Bg_Image { get; private set; }

        public GameObject MoveConatiner { get; private set; }
        public RectTransform MoveConatiner_RectTransform { get; private set; }

        public GameObject ScrollRect { get; private set; }
        public UnityEngine.UI.ScrollRect ScrollRect_ScrollRect { get; private set; }
        public GameObject StartShowSprite { get; private set; }
        public GameObject EndShowSprite { get; private set; }
        public RectTransform ScrollRect_RectTransform { get; private set; }

        public GameObject Container { get; private set; }
        public Image Container_Image { get; private set; }
        public RectTransform Container_RectTransform { get; private set; }

        public GameObject SpriteMoveEndPoint { get; private set; }
        public Image SpriteMoveEndPoint_Image { get; private set; }

        public GameObject SpriteLeftEdge { get; private set; }
        public Image SpriteLeftEdge_Image { get; private set; }

        public GameObject SpriteRightEdge { get; private set; }

        public Image SpriteRightEdge_Image { get; private set; }

        public GameObject ClickMask { get; private set; }
        public Image ClickMask_Image { get; private set; }


        /// <summary>
        /// X of the first item slot, which InitBar moves right by leftOffset; each later slot sits
        /// _itemSizeX further right. With leftOffset 50, the slots are at 200, 500, 800 and so on.
        /// </summary>
        private int _oriItemPosX = 150;
        private int _itemSizeX = 300;
        private int _itemSizeY = 320;
        private SpriteOptionType _optionType;

        private HomelandProxy _homelandProxy;

        /// <summary>
        /// Items visible in the bar, kept in insertion order rather than position order. Code that
        /// needs the rightmost item scans ItemAnsPosX instead of taking the last entry.
        /// </summary>
        private List<HlSpriteOptionItemWidget> _currentOptionItems;

        /// <summary>
        /// Items hidden because their sprite is in the scene; they stay alive so the
        /// ResetSpriteToUiBar methods can show them again.
        /// </summary>
        private List<HlSpriteOptionItemWidget> _hideOptionItems;

        /// <summary>
        /// World x of MoveConatiner captured in InitBar before any slide; HideSpriteBar tweens back
        /// to it.
        /// </summary>
        private float _oriMoveContainerX;

        private Transform _moveContainerParent;

        private Vector3 _oriMovetcontainerAnPos;

        /// <summary>
        /// World positions of StartShowSprite and EndShowSprite. Their x values bound the range in
        /// which a guide coroutine looks for a visible item.
        /// </summary>
        private Vector3 _startShowPos;

        private Vector3 _endShowPos;

        /// <summary>
        /// False only for SpriteOptionType.挑战塔 when the game proxy reports the tower placement
        /// guide as not done; the first PutSuccessCallback then completes it.
        /// </summary>
        private bool _hasGuide = true;

        public const string AB = "homeland.seg/prefab/hlspriteoptionbar.prefab";

        /// <summary>
        /// Handle of the single running guide coroutine; StartGuide and StopGuide remove it before
        /// anything replaces it.
        /// </summary>
        private CoroutineID _loopShowGuideCor;

        /// <summary>
        /// Cleared for good by SetUnNeedGuide, after which StartGuide starts nothing.
        /// </summary>
        private bool _isNeedGuide = true;

        /// <summary>
        /// Counts icon requests started without awaiting. It is a field, so the count carries over
        /// between GenerateSpriteIcon calls.
        /// </summary>
        private int _currentCount = 0;
        private int _intPerRound = 10;

        /// <summary>
        /// When set, a dragon boat or swimming guide skips its first pointer and shows it after the
        /// next 5-second wait instead.
        /// </summary>
        private bool _isNeedIgnoreFinger = false;

        protected HlSpriteOptionBarWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Paths are relative to the widget root. ScrollRect, the show markers and Container sit
        /// under MoveConatiner, so reparenting MoveConatiner in SetContainerParent carries them
        /// along. InitBar and the show and hide methods use these objects, so this must run first.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Bg = BaseView.FindObject("Bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
            MoveConatiner = BaseView.FindObject("MoveConatiner", transform);
            MoveConatiner_RectTransform = MoveConatiner.GetComponent<RectTransform>();
            ScrollRect = BaseView.FindObject("MoveConatiner/ScrollRect", transform);
            ScrollRect_ScrollRect = ScrollRect.GetComponent<UnityEngine.UI.ScrollRect>();
            ScrollRect_RectTransform = ScrollRect.GetComponent<RectTransform>();
            StartShowSprite = BaseView.FindObject("MoveConatiner/StartShowSprite", transform);
            EndShowSprite = BaseView.FindObject("MoveConatiner/EndShowSprite", transform);
            Container = BaseView.FindObject("MoveConatiner/ScrollRect/遮罩/Container", transform);
            Container_Image = Container.GetComponent<Image>();
            Container_RectTransform = Container.GetComponent<RectTransform>();
            SpriteMoveEndPoint = BaseView.FindObject("SpriteMoveEndPoint", transform);
            SpriteMoveEndPoint_Image = SpriteMoveEndPoint.GetComponent<Image>();
            SpriteLeftEdge = BaseView.FindObject("SpriteLeftEdge", transform);
            SpriteLeftEdge_Image = SpriteLeftEdge.GetComponent<Image>();
            SpriteRightEdge = BaseView.FindObject("SpriteRightEdge", transform);
            SpriteRightEdge_Image = SpriteRightEdge.GetComponent<Image>();
            ClickMask = BaseView.FindObject("SpriteBarClickMask", transform);
            ClickMask_Image = ClickMask.GetComponent<Image>();
        }
        
        /// <summary>
        /// Builds one item per sprite the child has got. Sprites listed in placedSpriteIds are
        /// already in the scene, so their items start in _hideOptionItems; the others are laid out
        /// left to right from the first slot, which leftOffset moves right. The callback runs once
        /// every item exists; the icons keep loading after it.
        /// </summary>
        public async UniTask InitBar(SpriteOptionType optionType, float leftOffset = 0f, object[] placedSpriteIds = null,
            System.Action initEndCallback = null)
        {
            _optionType = optionType;
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // Only the tower reports its first placement, through PutSuccessCallback.
            _hasGuide = _optionType != SpriteOptionType.挑战塔 || gameProxy.HlHasTowerPutSpriteGuide();
            // Items are positioned from this field, so the offset has to be applied before the
            // loop below.
            _oriItemPosX += (int)leftOffset;
            _oriMoveContainerX = MoveConatiner.transform.position.x;
            _currentOptionItems = new List<HlSpriteOptionItemWidget>();
            _hideOptionItems = new List<HlSpriteOptionItemWidget>();

            var itemRes = await AppCore.Res.LoadAsync<GameObject>(HlSpriteOptionItemWidget.AB, Token);
            // The widget can be disposed while the prefab loads; in that case, or if loading
            // failed, no items are built and initEndCallback never runs.
            if (IsDisposed || !itemRes.IsLoaded)
                return;

            var spriteIds = gameProxy.HlGetGotSprite();
            for (int i = 0; i < spriteIds.Count; i++)
            {
                // The scroll rect's drag handlers are passed on to each item, so a drag that
                // starts on an item can still scroll the bar.
                var item = AddWidget<HlSpriteOptionItemWidget>(UnityEngine.Object.Instantiate(itemRes.Result, Container.transform).transform);
                // ResetSpriteToUiBar finds its target item by this name.
                item.transform.name = spriteIds[i];
                bool isPlaced = placedSpriteIds != null && System.Array.IndexOf(placedSpriteIds, spriteIds[i]) >= 0;
                // Only shown items count toward the slot index, so the shown items stay
                // contiguous. With three sprites where the second is placed, the first gets 150
                // and the third gets 450.
                item.InitItem(spriteIds[i], _oriItemPosX + _currentOptionItems.Count * _itemSizeX, _homelandProxy, _optionType,
                    PutSuccessCallback, OnDownCallback, OnUpCallback,
                    ScrollRect_ScrollRect.OnBeginDrag, ScrollRect_ScrollRect.OnDrag, ScrollRect_ScrollRect.OnEndDrag);
                if (isPlaced)
                {
                    item.HideItem(null, false);
                    _hideOptionItems.Add(item);
                }
                else
                {
                    _currentOptionItems.Add(item);
                }
            }

            // Not awaited, so initEndCallback runs before the icons are ready.
            GenerateSpriteIcon();
            initEndCallback?.Invoke();
        }

        public void SetMaskParent(Transform parent)
        {
            this.ClickMask.transform.SetParent(parent);
        }

        /// <summary>
        /// Shown items come first in the list, so their icons are requested first. Ten requests
        /// start without waiting, then one is awaited and the count resets. With 25 items, items 0
        /// to 9 start at once, item 10 is awaited, items 11 to 20 start, and item 21 is awaited.
        /// The loop stops once the widget is disposed.
        /// </summary>
        private async void GenerateSpriteIcon()
        {
            var optionItemWidget = new List<HlSpriteOptionItemWidget>();
            for (int i = 0; i < _currentOptionItems.Count; i++)
            {
                optionItemWidget.Add(_currentOptionItems[i]);
            }
            for (int i = 0; i < _hideOptionItems.Count; i++)
            {
                optionItemWidget.Add(_hideOptionItems[i]);
            }
            for (int i = 0; i < optionItemWidget.Count; i++)
            {
                if (_currentCount >= _intPerRound)
                {
                    await optionItemWidget[i].GenerateIcon();
                    _currentCount = 0;
                }
                else
                {
                    optionItemWidget[i].GenerateIcon();
                    _currentCount++;
                }
                if (IsDisposed) break;
            }
        }

        /// <summary>
        /// The mask covers the bar while it slides in over 0.25 s and the background fades in over
        /// 0.5 s. The show markers are read only after the slide ends, because their world
        /// positions move with MoveConatiner. For SpriteOptionType.挑战塔 only, multi-touch is turned
        /// off and the guide starts at once if any item is shown.
        /// </summary>
        public void ShowSpriteBar()
        {
            Log.Info($"当前多指开启：【{Input.multiTouchEnabled}");
            AppCore.Facade.SendNotification("homelandcmds_hide_flower_title");
            ClickMskSwitch(true);
            MoveConatiner.SetActive(true);
            // SetLink ties the tween to Bg, so DOTween kills it when that object is destroyed.
            Bg_Image.DOColor(new Color(1, 1, 1, 1), 0.5f).SetEase(Ease.Linear).SetLink(Bg);
            MoveConatiner.transform.DOMoveX(SpriteMoveEndPoint.transform.position.x, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _startShowPos = StartShowSprite.transform.position;
                _endShowPos = EndShowSprite.transform.position;

                ClickMskSwitch(false);

                if(_optionType==SpriteOptionType.挑战塔)
                {
                    Input.multiTouchEnabled = false;

                    Log.Info($"挑战塔关闭多指");

                    if (_currentOptionItems.Count == 0) return;

                    Log.Info($"=====挑战塔 开始监听_loopShowGuideCor 0delay======");

                    StartGuide();
                }
            }).SetLink(MoveConatiner);
        }

        /// <summary>
        /// OnDownCallback runs first so the guide coroutine and the click pointer stop before the
        /// bar leaves. MoveConatiner is deactivated only after the slide back to _oriMoveContainerX
        /// ends.
        /// </summary>
        public void HideSpriteBar()
        {
            OnDownCallback();
            Log.Info("===== SHOW_FLOWER_TITLE======",Color.magenta);
            AppCore.Facade.SendNotification("homelandcmds_show_flower_title");
            ClickMskSwitch(true);
            Bg_Image.DOColor(new Color(1, 1, 1, 0), 0.5f).SetEase(Ease.Linear).SetLink(Bg);
            MoveConatiner.transform.DOMoveX(_oriMoveContainerX, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ClickMskSwitch(false);
                MoveConatiner.SetActive(false);
            }).SetLink(MoveConatiner);
        }

        /// <summary>
        /// Runs when an item is pressed and before a sprite returns to the bar. The guide stops for
        /// every type, but only the tower masks the bar here; OnUpCallback lifts that mask.
        /// </summary>
        private void OnDownCallback()
        {
            if (_optionType == SpriteOptionType.挑战塔)
                ClickMskSwitch(true);
            Log.Info($"停止监听_loopShowGuideCor");
            StopGuide();
        }

        /// <summary>
        /// Guide loop for SpriteOptionType.挑战塔. After the delay, it picks the shown item with the
        /// smallest world x inside the marker range. The initial 10000 acts as a ceiling, and index
        /// 0 is used if no item is in range. It points the click guide there, plays the voice, and
        /// then replays it every 5 s plus the clip length until StopGuide removes the coroutine.
        /// </summary>
        IEnumerator LoopShowGuideCor(float delayTime)
        {
            yield return Coro.Wait(delayTime);

            int chooseIndex = 0;
            float targetDis = 10000;

            // With no shown items the coroutine ends after the delay and sends nothing.
            if (_currentOptionItems.Count > 0)
            {
                for (int i = 0; i < _currentOptionItems.Count; i++)
                {
                    var itemPos = _currentOptionItems[i].transform.position;

                    if (itemPos.x >= _startShowPos.x && itemPos.x <= _endShowPos.x)
                    {
                        if(itemPos.x < targetDis)
                        {
                            chooseIndex = i;
                            targetDis = itemPos.x;
                        }
                    }
                }

                AppCore.Facade.SendNotification("appcmd_show_click_guide", _currentOptionItems[chooseIndex].transform.position);
                yield return Coro.Wait(Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00014.ogg").Length);
                while (true)
                {
                    yield return Coro.Wait(5f);
                    yield return Coro.Wait(Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00014.ogg").Length);
                }
            }
        }

        /// <summary>
        /// Same item choice and endless voice loop as LoopShowGuideCor, with its own clip. The
        /// pointer can be held back by _isNeedIgnoreFinger and then shown on the first 5-second
        /// round.
        /// </summary>
        IEnumerator LoopShowDragonBoatGuideCor(float delayTime)
        {
            yield return Coro.Wait(delayTime);

            int tipIndex = 0;
            float targetDis = 10000;

            if (_currentOptionItems.Count > 0)
            {
                for (int i = 0; i < _currentOptionItems.Count; i++)
                {
                    var itemPos = _currentOptionItems[i].transform.position;

                    if (itemPos.x >= _startShowPos.x && itemPos.x <= _endShowPos.x)
                    {
                        if (itemPos.x < targetDis)
                        {
                            tipIndex = i;
                            targetDis = itemPos.x;
                        }
                    }
                }
                if(!_isNeedIgnoreFinger)
                    AppCore.Facade.SendNotification("appcmd_show_click_guide", _currentOptionItems[tipIndex].transform.position);

                yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09027.ogg").Length);
                while (true)
                {
                    yield return Coro.Wait(5f);
                    if(_isNeedIgnoreFinger)
                    {
                        _isNeedIgnoreFinger = false;
                        // tipIndex was fixed before the loop, so the pointer uses whichever item
                        // is at that index in _currentOptionItems now.
                        AppCore.Facade.SendNotification("appcmd_show_click_guide", _currentOptionItems[tipIndex].transform.position);
                    }
                    yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09027.ogg").Length);
                }
            }
        }

        /// <summary>
        /// Same as LoopShowDragonBoatGuideCor, with the swimming game's clip.
        /// </summary>
        IEnumerator LoopShowSwimmingGameGuideCor(float delayTime)
        {
            yield return Coro.Wait(delayTime);

            int tipIndex = 0;
            float targetDis = 10000;

            if (_currentOptionItems.Count > 0)
            {
                for (int i = 0; i < _currentOptionItems.Count; i++)
                {
                    var itemPos = _currentOptionItems[i].transform.position;

                    if (itemPos.x >= _startShowPos.x && itemPos.x <= _endShowPos.x)
                    {
                        if (itemPos.x < targetDis)
                        {
                            tipIndex = i;
                            targetDis = itemPos.x;
                        }
                    }
                }
                if (!_isNeedIgnoreFinger)
                    AppCore.Facade.SendNotification("appcmd_show_click_guide", _currentOptionItems[tipIndex].transform.position);

                yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10033.ogg").Length);
                while (true)
                {
                    yield return Coro.Wait(5f);
                    if (_isNeedIgnoreFinger)
                    {
                        _isNeedIgnoreFinger = false;
                        AppCore.Facade.SendNotification("appcmd_show_click_guide", _currentOptionItems[tipIndex].transform.position);
                    }
                    yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10033.ogg").Length);
                }
            }
        }

        /// <summary>
        /// Runs when an item is released and at the end of ResetSpriteToUiBarCor. For the three
        /// guided types it restarts the guide with a 5-second delay, but only while some item is
        /// shown. The dragon boat and swimming types also clear _isNeedIgnoreFinger so their
        /// pointer shows at once. Other types get nothing here.
        /// </summary>
        private void OnUpCallback()
        {
            if (_optionType == SpriteOptionType.挑战塔)
                ClickMskSwitch(false);
            if (_optionType == SpriteOptionType.挑战塔)
            {
                if (_currentOptionItems.Count == 0) return;

                Log.Info($"=====挑战塔 开始监听_loopShowGuideCor 5delay OnUpCallback ======");

                StartGuide(5f);
                return;
            }
            else if (_optionType == SpriteOptionType.端午节)//龙舟
            {
                if (_currentOptionItems.Count == 0) return;

                _isNeedIgnoreFinger = false;

                Log.Info($"=====端午节 开始监听_loopShowGuideCor 5delay OnUpCallback ======");
                StartGuide(5f);
                return;
            }
            else if (_optionType == SpriteOptionType.游泳比赛)
            {
                if (_currentOptionItems.Count == 0) return;

                _isNeedIgnoreFinger = false;

                Log.Info($"=====游泳比赛 开始监听_loopShowGuideCor 5delay OnUpCallback ======");
                StartGuide(5f);
                return;
            }

        }

        public void SetUnNeedGuide()
        {
            _isNeedGuide = false;
            StopGuide();
        }

        public void StopGuide()
        {
            // The null-conditional calls let this run even when there is no current scene or
            // coroutine manager. The click guide is hidden either way.
            SGlobal.CurrentScene?.Coroutine?.Remove(_loopShowGuideCor);
            AppCore.Facade.SendNotification("appcmd_hide_click_guide");
        }

        /// <summary>
        /// Calling StopGuide first keeps at most one guide coroutine tracked. For the dragon boat
        /// and swimming types the marker positions are refreshed here. The tower relies on the
        /// values ShowSpriteBar captured.
        /// </summary>
        public void StartGuide(float delay = 0f)
        {
            StopGuide();

            if (_isNeedGuide)
            {
                if (_optionType == SpriteOptionType.挑战塔)
                {
                    _loopShowGuideCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopShowGuideCor(delay));
                }
                else if (_optionType == SpriteOptionType.端午节)
                {
                    _startShowPos = StartShowSprite.transform.position;
                    _endShowPos = EndShowSprite.transform.position;
                    _loopShowGuideCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopShowDragonBoatGuideCor(delay));
                }
                else if (_optionType == SpriteOptionType.游泳比赛)
                {
                    _startShowPos = StartShowSprite.transform.position;
                    _endShowPos = EndShowSprite.transform.position;
                    _loopShowGuideCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopShowSwimmingGameGuideCor(delay));
                }
            }


        }

        /// <summary>
        /// Moves the sliding container under another parent and restores its anchored position; the
        /// Vector2 is stored with z set to 0. The container starts inactive, so it appears only
        /// through ShowSpriteBar or SetShowSpriteBarState.
        /// </summary>
        public void SetContainerParent(Transform parent, Vector2 anPos)
        {
            _moveContainerParent = parent;
            _oriMovetcontainerAnPos = anPos;
            MoveConatiner_RectTransform.SetParent(_moveContainerParent);
            MoveConatiner_RectTransform.SetAsFirstSibling();//保证容器在层级最下面
            
            MoveConatiner_RectTransform.anchoredPosition = _oriMovetcontainerAnPos;
            MoveConatiner.SetActive(false);
        }

        /// <summary>
        /// Fades the background in over the given time without sliding the container. DOKill first
        /// stops any background fade still running so two colour tweens don't fight. The mask stays
        /// on until the fade ends.
        /// </summary>
        public void SetShowSpriteBarState(float time)
        {
            Bg_Image.DOKill();
            ClickMskSwitch(true);
            MoveConatiner.SetActive(true);
            Bg_Image.DOColor(new Color(1, 1, 1, 1), time).SetEase(Ease.Linear).OnComplete(() =>
            {
                ClickMskSwitch(false);
            }).SetLink(Bg);
        }

        /// <summary>
        /// Reverse of SetShowSpriteBarState: the background fades out, and the container is
        /// deactivated only when the fade ends.
        /// </summary>
        public void SetHideSpriteBarState(float time)
        {
            Bg_Image.DOKill();
            ClickMskSwitch(true);
            Bg_Image.DOColor(new Color(1, 1, 1, 0), time).SetEase(Ease.Linear).OnComplete(() =>
            {
                ClickMskSwitch(false);
                MoveConatiner.SetActive(false);
            }).SetLink(Bg);
        }

        /// <summary>
        /// Every animation here switches ClickMask on at its start and off in its completion
        /// callback.
        /// </summary>
        public void ClickMskSwitch(bool enable)
        {
            ClickMask.SetActive(enable);
        }

        /// <summary>
        /// Called by an item after its sprite is placed. The mask and the show-click-mask
        /// notification stay on until PlayPutSuccessCor finishes, or until ResetSpriteToUiBarCor
        /// does when obj is passed.
        /// </summary>
        public void PutSuccessCallback(HlSpriteOptionItemWidget optionItemWidget,object[] obj = null)
        {
            if (!_hasGuide)
            {
                switch (_optionType)
                {
                    // Records that the tower placement guide is done so HlHasTowerPutSpriteGuide
                    // reports it next time; _hasGuide then stops this running again.
                    case SpriteOptionType.挑战塔:
                        AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlCompleteTowerPutSpriteGuide();
                        break;
                    case SpriteOptionType.精灵之家:

                        break;
                    case SpriteOptionType.公园:

                        break;
                }
                _hasGuide = true;
            }
            ClickMskSwitch(true);
            AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayPutSuccessCor(optionItemWidget,obj));
        }

        /// <summary>
        /// Moves the placed item from the shown list to the hidden list, then asks every remaining
        /// item to move left from the placed item's slot by one item width. Only the last item's
        /// completion clears isMoving, so the coroutine waits on that one animation.
        /// </summary>
        IEnumerator PlayPutSuccessCor(HlSpriteOptionItemWidget optionItemWidget, object[] obj)
        {
            var isMoving = true;
            optionItemWidget.HideItem(null, true);
            _currentOptionItems.Remove(optionItemWidget);
            _hideOptionItems.Add(optionItemWidget);

            // With no items left, there is nothing to move and the wait below ends at once.
            if (_currentOptionItems.Count > 0)
            {
                for (int i = 0; i < _currentOptionItems.Count; i++)
                {
                    if (i == _currentOptionItems.Count-1)
                    {
                        _currentOptionItems[i].SetItemAutoMoveLeft(optionItemWidget.ItemAnsPosX, _itemSizeX, () =>
                        {
                            isMoving = false;
                        });
                    }
                    else
                    {
                        _currentOptionItems[i].SetItemAutoMoveLeft(optionItemWidget.ItemAnsPosX, _itemSizeX, null);
                    }
                }
            }
            else
            {
                isMoving = false;
            }

            while (isMoving)
            {
                yield return null;
            }
            // A null obj ends the placement here. Otherwise obj is read as an item name, a sprite
            // id and a drag flag, and another sprite is brought back at once; that coroutine then
            // lifts the mask.
            if (obj == null)
            {
                ClickMskSwitch(false);
                AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
            }
            else
            {
                ResetSpriteToUiBar((string)obj[0], (string)obj[1], (bool)obj[2]);
            }
        }

        /// <summary>
        /// Brings a hidden sprite back with no animation, mask or guide change. It goes to the
        /// first slot when the bar is empty, or one width right of the rightmost item. With items
        /// at 150, 450 and 750, it lands at 1050. An unknown id only logs an error.
        /// </summary>
        public void ResetSpriteToUiBarWithForce(string resetSpriteId)
        {
            HlSpriteOptionItemWidget rebornItem = null;
            for (int i = 0; i < _hideOptionItems.Count; i++)
            {
                if (_hideOptionItems[i].SpriteId == resetSpriteId)
                {
                    rebornItem = _hideOptionItems[i];
                    _hideOptionItems.RemoveAt(i);
                    break;
                }
            }

            if (rebornItem == null)
            {
                Log.Error($" 报错报错 需要检查 找不到{resetSpriteId}");
                return;
            }

            if (_currentOptionItems.Count == 0)
            {
                rebornItem.SetItemPos(_oriItemPosX);
            }
            else
            {
                var largestPosX = _currentOptionItems[0].ItemAnsPosX;
                for (int i = 0; i < _currentOptionItems.Count; i++)
                {
                    if (_currentOptionItems[i].ItemAnsPosX > largestPosX)
                    {
                        largestPosX = _currentOptionItems[i].ItemAnsPosX;
                    }
                }
                rebornItem.SetItemPos(largestPosX + _itemSizeX);
            }

            rebornItem.ShowItem();
            _currentOptionItems.Add(rebornItem);
        }

        /// <summary>
        /// Shows the click-mask notification and stops the guide before the animated return starts;
        /// the coroutine undoes both when it ends.
        /// </summary>
        public void ResetSpriteToUiBar(string optionItemName,string resetSpriteId,bool isDragToUiBar)
        {
            AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
            OnDownCallback();
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ResetSpriteToUiBarCor(optionItemName, resetSpriteId, isDragToUiBar));
        }

        /// <summary>
        /// Takes the sprite out of the hidden list and chooses its slot, as the branches below
        /// explain. It waits only for the returning item's ShowItem callback, not for the other
        /// items' moves. An unknown id logs an error and still reaches the cleanup at the end.
        /// </summary>
        IEnumerator ResetSpriteToUiBarCor(string optionItemName,string resetSpriteId, bool isDragToUiBar)
        {
            Audio.Sound.Play("homeland.seg/audio/sound/sfxcgjld02009.ogg");
            HlSpriteOptionItemWidget rebornItem = null;
            var isMoving = true;
            for (int i = 0; i < _hideOptionItems.Count; i++)
            {
                if (_hideOptionItems[i].SpriteId == resetSpriteId)
                {
                    rebornItem = _hideOptionItems[i];
                    _hideOptionItems.RemoveAt(i);
                    break;
                }
            }
            if (rebornItem == null)
            {
                Log.Error("rebornItem报空 检查_hideOptionItems为何不存在");
                isMoving = false;
            }
            else
            {
                // An empty bar puts the item in the first slot.
                if (_currentOptionItems.Count == 0)
                {
                    Log.Info($"没有精灵了 直接放进去{resetSpriteId}", Color.green);
                    _currentOptionItems.Add(rebornItem);
                    _currentOptionItems[0].SetItemPos(_oriItemPosX);
                    _currentOptionItems[0].ShowItem(() =>
                    {
                        isMoving = false;
                    });
                }
                else
                {
                    // With no item name given, a dragged sprite takes the slot of the shown item
                    // nearest the world origin, and the items are shifted right by one width from
                    // that slot. Otherwise the sprite is appended one width after the rightmost
                    // item.
                    if (optionItemName == string.Empty)
                    {
                        Log.Info("传入optionItemName为空",Color.green);
                        if (isDragToUiBar)
                        {
                            Log.Info("拖拽入 找到最中间的位置填补", Color.green);
                            var nearest = 0;
                            var nearestItemDis = Vector3.Distance(_currentOptionItems[nearest].transform.position, Vector3.zero);
                            var itemDis = nearestItemDis;
                            for (int i = 0; i < _currentOptionItems.Count; i++)
                            {
                                itemDis = Vector3.Distance(_currentOptionItems[i].transform.position, Vector3.zero);
                                if (itemDis < nearestItemDis)
                                {
                                    nearestItemDis = itemDis;
                                    nearest = i;
                                }
                            }
                            rebornItem.SetItemPos(_currentOptionItems[nearest].ItemAnsPosX);
                            for (int i = 0; i < _currentOptionItems.Count; i++)
                            {
                                _currentOptionItems[i].SetItemAutoMoveRight(rebornItem.ItemAnsPosX, _itemSizeX, null);
                            }
                            _currentOptionItems.Add(rebornItem);
                            rebornItem.ShowItem(() =>
                            {
                                isMoving = false;
                            });
                        }
                        else
                        {
                            Log.Info("非拖拽入 直接末位填补", Color.green);
                            var largestItem = 0;
                            var largestKey = _currentOptionItems[largestItem].ItemAnsPosX;
                            for (int i = 0; i < _currentOptionItems.Count; i++)
                            {
                                if (_currentOptionItems[i].ItemAnsPosX > largestKey)
                                {
                                    largestKey = _currentOptionItems[i].ItemAnsPosX;
                                    largestItem = i;
                                }
                            }
                            rebornItem.SetItemPos(largestKey + _itemSizeX);
                            _currentOptionItems.Add(rebornItem);
                            rebornItem.ShowItem(() =>
                            {
                                isMoving = false;
                            });
                        }
                    }
                    else
                    {
                        // A named item gives up its slot to the returning sprite, and the items
                        // are shifted right from there. Names are the sprite ids set in InitBar.
                        // If no shown item has that name, index 0 is used.
                        Log.Info($"传入optionItemName为{optionItemName} 自此往后移动",Color.green);
                        var nearest = 0;
                        for (int i = 0; i < _currentOptionItems.Count; i++)
                        {
                            if (_currentOptionItems[i].transform.name == optionItemName)
                            {
                                nearest = i;
                                break;
                            }
                        }
                        rebornItem.SetItemPos(_currentOptionItems[nearest].ItemAnsPosX);
                        for (int i = 0; i < _currentOptionItems.Count; i++)
                        {
                            _currentOptionItems[i].SetItemAutoMoveRight(rebornItem.ItemAnsPosX, _itemSizeX, null);
                        }
                        _currentOptionItems.Add(rebornItem);
                        rebornItem.ShowItem(() =>
                        {
                            isMoving = false;
                        });
                    }
                }
            }


            while (isMoving)
            {
                yield return null;
            }

            // The widget may be disposed while waiting; if it is not, the mask is lifted and
            // OnUpCallback restarts the guide after its usual delay.
            if (!IsDisposed)
            {
                ClickMskSwitch(false);
                AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
                OnUpCallback();
            }

        }

        /// <summary>
        /// Stops the guide so the endless voice loop and the click pointer do not outlive the
        /// widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            StopGuide();
        }
    }
}
