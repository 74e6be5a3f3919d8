/*
 * A mediator block for a learn step in which three copies of a character are dragged onto matching
 * cards. The interaction-start notice shows the cards and loads the drag prefab and a toy prefab
 * in the background. It also starts a coroutine that waits, plays the toy animation and flies
 * three word items out from the text cards to picked points. On release, a raycast chooses a
 * usable card, or the first usable one if nothing is hit, and a per-drop coroutine animates the
 * word onto it and counts the drop. After the third drop the block sends interaction-over and
 * stops its coroutines. On TV the word items become remote-control buttons, and a press listener
 * switches the navigation mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using XPI;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class DragCardBlock : BlockMediator
    {
        public const string NAME = "DragCardBlock";

        /// <summary>
        /// Guide flag kept in StorageGuideDataProxy; the first drag-down sets it, after which
        /// neither the click guide is shown nor the hide notice is sent again.
        /// </summary>
        public bool IsLearnStepFirstDragCardEd 
        {
            get => AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsLearnStepFirstDragCardEd;
            set => AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsLearnStepFirstDragCardEd = value; 
        }
        
        /// <summary>
        /// Set to 3 in Init; DragRight compares _count, reset to 0 there, against it to detect the
        /// last drop.
        /// </summary>
        private int _targetCount;
        private int _count;

        private Transform _toyParentTf;  
        private Transform _parent;
        private Transform _outPointParent;
        private CoroutineID _startAnimationCor;

        /// <summary>
        /// IDs of the per-drop DragRight coroutines, kept so RemoveCor can stop drops still
        /// animating.
        /// </summary>
        private List<CoroutineID> _dragFinishCorList;

        private WordItem[] _dragWordItems;
        private CardItemBase[] _cardItems;
        private Animator _toyAnimator;
        private Camera _camera;
        private CardAnimationType _cardAnimationType;
        
        private GameObject _dragCardObj;
        private BoxCollider _boxCollider;
        private Ray _ray;
        
        /// <summary>
        /// Owner passed to every Coroutine.Add call; created in OnRegister and disposed in
        /// OnRemoved.
        /// </summary>
        private ISObject _refObj;
        
        public DragCardBlock() : base(NAME)
        {
        }

        /// <summary>
        /// The block registers no proxies or commands of its own; it reaches StorageGuideDataProxy
        /// and LearnStepProxy through the facade.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var noticeArray = new List<string>();

            noticeArray.Add("learnstepcmds_learn_interaction_start");
            noticeArray.Add("learnstepcmds_learn_step_over");
            noticeArray.Add("learnstepcmds_skip_learn_step");

            return noticeArray;
        }

        /// <summary>
        /// Step-over and skip both stop the animation and drop coroutines, but leave loaded objects
        /// and TV bindings to OnRemoved.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "learnstepcmds_learn_interaction_start":
                    Init(args);
                    break;
                case "learnstepcmds_learn_step_over":
                case "learnstepcmds_skip_learn_step":
                    RemoveCor();
                    break;
            }
        }

        public override void OnRegister()
        {
            _refObj = new SObjectInternal();
        }
        
        protected override void OnRemoved()
        {
            TVListenSwitch(false);
            UnbindTVButton();
            RemoveCor();
            _refObj?.Dispose();
        }

        /// <summary>
        /// Expects args as [0] card items, [1] CardAnimationType, [2] parent transform, [3] camera;
        /// an empty card array or a null first card makes the call do nothing.
        /// </summary>
        private async void Init(object[] args)
        {
            _targetCount = 3;
            _count = 0;
            _cardItems = (CardItemBase[])args[0];
            if (_cardItems.Length > 0 && _cardItems[0] != null)
            {
                for (int i = 0; i < _cardItems.Length; i++)
                {
                    _cardItems[i].ShowCard();
                }
                _cardAnimationType = (CardAnimationType)args[1];

                _parent = (Transform)args[2];
                _camera = (Camera)args[3];
                // LoadInfo is async void and not awaited, so the animation coroutine starts before
                // loading finishes and relies on its own 2.5 s wait.
                LoadInfo();

                // A fresh list per interaction, so only drops from the current round are tracked.
                _dragFinishCorList = new List<CoroutineID>();
                _startAnimationCor = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, DragCardAnimation());
                await AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy").LoadAllAudioClip(learnstepdragcard_seg.audio.sound.all).SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// Called on step over, skip, removal and after the last drop; with no current scene the
        /// removals are skipped by the null-conditional.
        /// </summary>
        public void RemoveCor()
        {
            if (_dragFinishCorList != null)
            {
                for (int i = 0; i < _dragFinishCorList.Count; i++)
                {
                    ILRSTunnel.CurrentScene?.Coroutine.Remove(_dragFinishCorList[i]);
                }
            }
            
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_startAnimationCor);
        }

        private void OnDragDown(DragEvent3D dragEvent3D)
        {
            // Drag handlers are attached only to the three word items, so the index lookup
            // resolves the dragged transform to its WordItem.
            WordItem item = _dragWordItems[GetDragIndex(dragEvent3D.transform)];
            if (item.IsUsed)
            {
                return;
            }
            // Makes every still-usable card shine while a word is held.
            BreathSwitch(true);
            
            // Kills DOTween tweens on the dragged transform without completing them, so the item
            // stays where it is instead of jumping to a tween's end.
            dragEvent3D.transform.DOKill(false);
            
            item.OnMouseDown(true);
            
            if (!IsLearnStepFirstDragCardEd)    
            {
                IsLearnStepFirstDragCardEd = true;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
        }

        private void OnDragUp(DragEvent3D dragEvent3D)
        {
            WordItem item = _dragWordItems[GetDragIndex(dragEvent3D.transform)];
            if (item.IsUsed)
            {
                return;
            }
            // Marked used first, so any later down or up on this item returns early and it can be
            // dropped only once.
            item.IsUsed = true;
            UnbindTVButton(item.gameObject);
            BreathSwitch(false);
            _ray = _camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] raycastHits = new RaycastHit[1];
            // Casts from the current mouse position up to 100 units and keeps one hit; with no hit
            // the array slot stays default and its collider is null.
            Physics.RaycastNonAlloc(_ray, raycastHits, 100f);
            // A null result is not a miss: DragRight then falls back to the first usable card, so
            // every release completes a drop.
            CardItemBase ray = GetRayCardItem(raycastHits[0].collider);
            item.OnMouseDown(false);
            _dragFinishCorList.Add(ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj, DragRight(item, ray)));
        }
        
        /// <summary>
        /// The 2.5 s wait gives LoadInfo time; if _outPointParent is still unset, loading failed or
        /// is unfinished and the sequence ends with no word items shown.
        /// </summary>
        private IEnumerator DragCardAnimation()
        {
            yield return Coro.Wait(2.5f);
            if (_outPointParent == null)
            {
                yield break;
            }

            CardItemBase[] cardItems = GetWordCardItems();
            _toyAnimator.gameObject.SetActive(true);
            float[] waitTimes;
            switch (_cardAnimationType)
            {
                // Any unlisted animation type falls through to the ladybird timings and animation.
                default:
                case CardAnimationType.瓢虫:
                    waitTimes = new[] { 0.7f, 0.4f, 0.58f };
                    PlayLadybirdAnimation();
                    break;
                case CardAnimationType.皮球:
                    waitTimes = new[] { 0.28f, 0.24f, 0.32f };
                    PlayBallAnimation();
                    break;
                case CardAnimationType.飞机:
                    waitTimes = new[] { 0.27f, 0.15f, 0.24f };
                    (cardItems[0], cardItems[2]) = (cardItems[2], cardItems[0]);
                    PlayPlaneAnimation();
                    break;
            }
            _dragWordItems[0].SetSize(cardItems[0].CharacterTMP.fontSize);
            
            // Three landing points, one per word item.
            Vector3[] points = GetDragItemOutPoint(_outPointParent);

            // Each word waits its own delay before launching; for the ladybird, words leave at 0.7
            // s, 1.1 s and 1.68 s after the toy animation starts.
            for (int i = 0; i < cardItems.Length; i++)
            {
                yield return Coro.Wait(waitTimes[i]);
                DoMoveToPoint(i, cardItems[i], points[i]);
            }
            
            // TV buttons and the press listener are enabled only after the words have had time to
            // land.
            yield return Coro.Wait(1.2f);
            BindTVButton();
            TVListenSwitch(true);
            
            // The first-time guide runs only off TV: a mask of size 400 at the first word's UI
            // position plus a click guide tied to the scene camera.
            if (!IsLearnStepFirstDragCardEd && !ChineseCharacterUtility.IsTV())
            {
                Vector3 wordPos = _dragWordItems[0].transform.position;
                AppCore.Facade.SendNotification("guidecmds_show_mask_guide", WordToUIPosition(wordPos), 400f);
                AppCore.Facade.SendNotification("guidecmds_show_click_guide_with_camera", wordPos, _camera);
            }
            
            // The toy is destroyed 1.5 s after the guide, ending the fly-out sequence.
            yield return Coro.Wait(1.5f);
            _toyParentTf.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(_toyParentTf.gameObject);
        }

        private void PlayBallAnimation()
        {
            _toyAnimator.Play("飞机-新字通用学-皮球动作");
            Audio.Sound.Play("learnstepdragcard.seg/audio/sound/sfxcgxzty030.ogg");
        }

        private void PlayPlaneAnimation()
        {
            _toyAnimator.Play("飞机-新字通用学-飞行动作");
            Audio.Sound.Play("learnstepdragcard.seg/audio/sound/sfxcgxzty032.ogg");
        }

        /// <summary>
        /// The path comes from the children of the toy's child 1; the bug starts at a fixed local
        /// position and follows a CatmullRom path over 5 s, looking ahead along it, with the tween
        /// linked to its GameObject so destroying the toy kills it.
        /// </summary>
        private void PlayLadybirdAnimation()
        {
            Transform animatorTf = _toyAnimator.transform;
            Transform pathTf = _toyParentTf.GetChild(1);
            int numPoints = pathTf.childCount;
            Vector3[] waypoints = new Vector3[numPoints];
            for (int i = 0; i < numPoints; i++)
            {
                waypoints[i] = pathTf.GetChild(i).position;
            }
            animatorTf.localPosition = new Vector3(5.45f, 5.63f, 0);
            animatorTf.DOPath(waypoints, 5, PathType.CatmullRom, PathMode.Full3D, 10)
                      .SetDelay(0.01f)
                      .SetLookAt(.01f)
                      .SetLink(animatorTf.gameObject);
            _toyAnimator.Play("七星瓢虫_汉字二_移动");
            Audio.Sound.Play("learnstepdragcard.seg/audio/sound/sfxcgxzty031.ogg");
        }

        /// <summary>
        /// Launches word item index from the card's position, attaches drag handlers (no handler
        /// for drag-move), then grows and moves it to targetPos over 0.5 s while the card's
        /// character switches to its out color.
        /// </summary>
        private void DoMoveToPoint(int index, CardItemBase cardItem, Vector3 targetPos)
        {
            Audio.Sound.Play("learnstepdragcard.seg/audio/sound/sfxcgxzty153.ogg");
            WordItem item = _dragWordItems[index];
            item.SetPos(cardItem.transform.position);
            AddWidget<DragEvent3DWidget>(item.transform).SetDrag(_camera, OnDragDown, null, OnDragUp);
            item.SetActive(true);
            item.GetBigAndMoveToPoint(targetPos, 0.5f);
            cardItem.SetCharacterOutColor();
        }

        /// <summary>
        /// Timeline per drop: move onto the card, then after 0.5 s hit size, character audio and a
        /// sound; after 0.2 s hit effect, word hidden, card color restored; after 0.5 s flip; after
        /// 0.5 s more, the last drop notifies, about 1.7 s in all.
        /// </summary>
        private IEnumerator DragRight(WordItem wordItem, CardItemBase cardItem)
        {
            if (cardItem == null)
            {
                cardItem = GetCardItem();
            }
            
            wordItem.MoveToCard(cardItem.transform.position);
            
            // Counted at once rather than at the end, so the last drop removes TV controls before
            // its animation plays.
            _count++;
            bool isLast = _count >= _targetCount;
            if (isLast)
            {
                UnbindTVButton();
                TVListenSwitch(false);
            }
            else
            {
                // Not the last drop: the remote focus is reset so the remaining words stay
                // reachable.
                SetDefaultButton();
            }
            
            yield return Coro.Wait(0.5f);
            wordItem.ShowHitSize();
            AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy").PlayCharacterAudioClip();
            
            Audio.Sound.Play("learnstepdragcard.seg/audio/sound/sfxcgxzty155.ogg");
            
            yield return Coro.Wait(0.2f);
            cardItem.ShowHitEffect();
            wordItem.SetActive(false);
            cardItem.SetCharacterOriginal();
            
            yield return Coro.Wait(0.5f);
            cardItem.FlipOver();
            yield return Coro.Wait(0.5f);

            if (isLast)
            {
                SendNotification("learnstepcmds_learn_interaction_over");
                RemoveCor();
            }
        }

        /// <summary>
        /// Starting shines only cards whose CheckUse is true; stopping clears every card.
        /// </summary>
        private void BreathSwitch(bool play)
        {
            if (play)
            {
                for (int i = 0; i < _cardItems.Length; i++)
                {
                    CardItemBase card = _cardItems[i];
                    if (card.CheckUse())
                    {
                        card.Shine();
                    }
                }
            }
            else
            {
                for (int i = 0; i < _cardItems.Length; i++)
                {
                    _cardItems[i].StopShine();
                }
            }
        }

        /// <summary>
        /// Collects non-picture cards in their original order into an array sized by the word item
        /// count (3), so exactly three such cards fill it.
        /// </summary>
        private CardItemBase[] GetWordCardItems()
        {
            var result = new CardItemBase[_dragWordItems.Length];
            var index = 0;
            foreach (var card in _cardItems)
            {
                if (card.GetCardType() != CardType.图片卡)
                {
                    result[index] = card;
                    index++;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Projects a scene point to the screen with the scene camera, then back through the UI
        /// camera at depth 1, and flattens z to 0 for the UI layer.
        /// </summary>
        protected Vector3 WordToUIPosition(Vector3 wordPos)
        {
            Camera cameraEntity = _camera;
            wordPos = cameraEntity.WorldToScreenPoint(wordPos);
            wordPos.z = 1f;
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            wordPos.z = 0f;
            return wordPos;
        }

        /// <summary>
        /// Accepts only a hit on a card's own GameObject that is still usable, and disables its
        /// collider so later raycasts cannot pick it again.
        /// </summary>
        private CardItemBase GetRayCardItem(Collider collider)
        {
            if (collider != null)
            {
                GameObject obj = collider.gameObject;
                for (int i = 0; i < _cardItems.Length; i++)
                {
                    CardItemBase card = _cardItems[i];
                    if (card.gameObject == obj && card.CheckUse())
                    {
                        card.ColliderEnable(false);
                        return card;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Returns -1 when the transform is not one of the word items.
        /// </summary>
        private int GetDragIndex(Transform tf)
        {
            for (int i = 0; i < _dragWordItems.Length; i++)
            {
                if (tf == _dragWordItems[i].transform)
                {
                    return i;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// Fallback target: the first usable card in array order, with its collider disabled;
        /// default (null) when none is usable.
        /// </summary>
        private CardItemBase GetCardItem()
        {
            for (int i = 0; i < _cardItems.Length; i++)
            {
                CardItemBase card = _cardItems[i];
                if (card.CheckUse())
                {
                    card.ColliderEnable(false);
                    return card;
                }
            }

            return default;
        }

        /// <summary>
        /// Candidate points are children 2 to 5 of parent; OutOfOrder is applied to the index
        /// array, and its first three entries pick the landing children.
        /// </summary>
        private Vector3[] GetDragItemOutPoint(Transform parent)
        {
            var dragWordItemsCount = 3;
            Vector3[] result = new Vector3[dragWordItemsCount];
            int[] index = new []{ 2, 3, 4, 5 };
            index.OutOfOrder();
            for (int i = 0; i < dragWordItemsCount; i++)
            {
                result[i] = parent.GetChild(index[i]).position;
            }
            
            return result;
        }

        #region Load

        /// <summary>
        /// Word items are children 0 to 2 of the drag-card prefab and child 3 holds the landing
        /// points; all three words show the first card's character text.
        /// </summary>
        private async void LoadInfo()
        {
            // SuppressCancellationThrow yields a (canceled, result) tuple; Item2 is null on
            // cancellation or when LoadPrefab fails, which skips the rest of the setup.
            _dragCardObj = (await LoadPrefab("learnstepdragcard.seg/prefab/dragcard.prefab", _parent).SuppressCancellationThrow()).Item2;
            if (_dragCardObj != null)
            {
                Transform transform = _dragCardObj.transform;
                _dragWordItems = new WordItem[3];
                string word = _cardItems[0].CharacterTMP.text;
                for (int i = 0; i < _dragWordItems.Length; i++)
                {
                    WordItem item = AddWidget<WordItem>(transform.GetChild(i));
                    item.Init(word);
                    _dragWordItems[i] = item;
                }
                
                GameObject toyObj = null;
                switch (_cardAnimationType)
                {
                    case CardAnimationType.瓢虫:
                        toyObj = (await LoadPrefab("learnstepdragcard.seg/prefab/ladybird.prefab", _parent).SuppressCancellationThrow()).Item2;
                        break;
                    case CardAnimationType.皮球:
                        toyObj = (await LoadPrefab("learnstepdragcard.seg/prefab/ball.prefab", _parent).SuppressCancellationThrow()).Item2;
                        break;
                    case CardAnimationType.飞机:
                        toyObj = (await LoadPrefab("learnstepdragcard.seg/prefab/plane.prefab", _parent).SuppressCancellationThrow()).Item2;
                        break;
                }

                if (toyObj != null)
                {
                    _toyParentTf = toyObj.transform;
                    // The toy's child 0 carries the Animator; it stays hidden until
                    // DragCardAnimation activates it.
                    _toyAnimator = _toyParentTf.GetChild(0).GetComponent<Animator>();
                    _toyAnimator.gameObject.SetActive(false);
                    // Read by DragCardAnimation as the signal that loading finished, so it is set
                    // only once the toy is in place.
                    _outPointParent = transform.GetChild(3);
                }
            }
        }
        
        /// <summary>
        /// Loads with the block's Token and instantiates under parent; returns null when the
        /// resource did not load.
        /// </summary>
        private async UniTask<GameObject> LoadPrefab(string path, Transform parent)
        {
            XPI.Res.IRes<GameObject> result = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            return result.IsLoaded ? UnityEngine.Object.Instantiate(result.Result, parent) : null;
        }

        #endregion Load

        #region TV

        /// <summary>
        /// TV only: adds one config entry per word item and registers each as a button, then sends
        /// the config, makes the first word the default item and sends set_warp_around with 0 and
        /// true.
        /// </summary>
        private void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlItemConfig config = _parent.gameObject.AddComponent<RemoteControlItemConfig>();
                for (int i = 0; i < _dragWordItems.Length; i++)
                {
                    RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();

                    GameObject itemObj = _dragWordItems[i].gameObject;
                    info.item = itemObj;
                    info.camera = _camera;
                    
                    config.configs.Add(info);
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, itemObj);
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, config);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, _dragWordItems[0].gameObject);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around", TVRemoteProxy.DefaultManifestName, 0, true);
            }
        }

        /// <summary>
        /// Sent after a non-last drop, and only outside mouse mode; the set-default notice carries
        /// no object here.
        /// </summary>
        private void SetDefaultButton()
        {
            if (!ChineseCharacterUtility.IsTV()) return;
            
            bool isMouseMode = RemoteControlManager.MouseMode;
            if (!isMouseMode)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName);
            }
        }

        /// <summary>
        /// Removes all word buttons and the item config once the items exist and the first one's
        /// GameObject has not been destroyed; the cursor is hidden even when nothing was bound.
        /// </summary>
        private void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                if (_dragWordItems != null && null != _dragWordItems[0].gameObject)
                {
                    List<GameObject> objects = new List<GameObject>();
                    for (int i = 0; i < _dragWordItems.Length; i++)
                    {
                        objects.Add(_dragWordItems[i].gameObject);
                    }
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, objects.ToArray());
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
                }

                RemoteControlManager.IsShowCursor = false;
            }
        }
        
        /// <summary>
        /// Removes just the dropped word from remote navigation, leaving the others selectable.
        /// </summary>
        private void UnbindTVButton(GameObject buttonObj)
        {
            if (!ChineseCharacterUtility.IsTV()) return; 
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, buttonObj);
        }

        /// <summary>
        /// Ignores presses while another manifest is active; up or down sets wrap-around navigation
        /// and left or right sets auto mode.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) return;

            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.上 || button == RemoteControlButton.下)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.WarpAround);
            }
            else if (button == RemoteControlButton.左 || button == RemoteControlButton.右)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Auto);
            }
        }
        
        /// <summary>
        /// Enabled after the fly-out, disabled on the last drop and on removal; add and remove must
        /// use the same OnPressTVButton delegate.
        /// </summary>
        private void TVListenSwitch(bool enable)
        {
            if (!ChineseCharacterUtility.IsTV()) return;
                
            if (enable)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
            else
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }
        #endregion
    }
}
