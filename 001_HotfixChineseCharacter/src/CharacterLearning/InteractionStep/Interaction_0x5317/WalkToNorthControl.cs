/*
 * Runs a four-layer walk-through: the player taps each rock until it vanishes, the boy walks
 * through its spot, and that layer moves away while the next layer and rock are prepared. After
 * the last rock the boy walks off to a hide point and the finish callback fires. Callers must run
 * Init, then InitRocks, then InitFlips (which appends rockList[i] to each layer) and then
 * StartInteraction. _currentIndex is the single cursor shared by flipList and rockList across
 * SetLayer, OnDownRock and BoyWalkPassThrough. On TV builds the active rock becomes a
 * remote-control button, removed on tap and on dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Cysharp.Threading.Tasks;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5317
{
    public class WalkToNorthControl:BaseWidgetWithSObject
    {
        /// <summary>
        /// Boy widget created in Init; null until then, and every walk, show and hide in this class
        /// goes through it.
        /// </summary>
        public BoyPassThroughControl boy;

        //当前执行次数
        private int _currentIndex;

        /// <summary>
        /// Set in InitFinder; the boy's last walk ends here, just before Finish runs.
        /// </summary>
        public Transform BoyHidePoint { get; private set; }

        /// <summary>
        /// Layers in tap order, filled by InitFlips; index i pairs with rockList[i] through
        /// _currentIndex.
        /// </summary>
        public List<FlipForwardItem> flipList = new List<FlipForwardItem>();

        /// <summary>
        /// Rocks in tap order, filled by InitRocks; it must hold at least four entries before
        /// InitFlips runs, since that method reads rockList[0] to rockList[3].
        /// </summary>
        public List<NorthRock> rockList = new List<NorthRock>();

        //结束interaction的回调
        private Action _finish;

        //是否需要进入指引
        public bool isNeedGuide = true;

        //tv版本
        private bool _isTV;
        /// <summary>
        /// Set when a rock is bound as a TV button and tested by both UnbindTVButton overloads;
        /// only the overload without arguments clears it.
        /// </summary>
        private bool _isBindTVButton;
        
        /// <summary>
        /// Stores the callback that Finish invokes and reads the TV flag once; it must run before
        /// any TV binding, because those methods test _isTV.
        /// </summary>
        public void Init(Action finish, string character, Transform boyTrans)
        {
            _finish = finish;
            boy = AddWidget<BoyPassThroughControl>(boyTrans);
            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Each rock widget is added and then told to find its outside parts under this control.
        /// The textures load afterwards without being awaited, so the rocks receive them later.
        /// </summary>
        public void InitRocks(Transform[] rockTranses)
        {
            for (var i = 0; i < rockTranses.Length; i++)
            {
                rockList.Add(AddWidget<NorthRock>(rockTranses[i]));
                rockList[i].FindOutside(transform);
            }
            LoadRockTexes();
        }

        /// <summary>
        /// Always builds exactly four layers from children 1 to 4 of this transform (child 0 is
        /// skipped) and reads flipInfoList[0] to [3]. Each layer keeps the caller's list as its
        /// item list, with the matching rock's transform appended to it.
        /// </summary>
        public void InitFlips(List<List<Transform>> flipInfoList)
        {
            for (var i = 0; i < 4; i++)
            {
                flipList.Add(AddWidget<FlipForwardItem>(transform.GetChild(i + 1)));
                flipList[i].layer = i;
                flipList[i].itemList = flipInfoList[i];
                flipList[i].itemList.Add(rockList[i].transform);
            }
            
            // Vector3 is a struct, so each assignment copies it and later changes to tempShowPos.z
            // leave earlier layers untouched: layers 0 and 1 show at z -1.4, layer 2 at -1.3 and
            // layer 3 at 0, and all hide at z -1.8.
            var tempShowPos = new Vector3(0, 0, -1.4f);
            var tempHidePos = new Vector3(0, 0, -1.8f);
            flipList[0].showPos = tempShowPos;
            flipList[0].hidePos = tempHidePos;
            flipList[1].showPos = tempShowPos;
            flipList[1].hidePos = tempHidePos;
            tempShowPos.z = -1.3f;
            flipList[2].showPos = tempShowPos;
            flipList[2].hidePos = tempHidePos;
            tempShowPos.z = 0;
            flipList[3].showPos = tempShowPos;
            flipList[3].hidePos = tempHidePos;
            
            LoadGrassMat();
        }

        private async void LoadRockTexes()
        {
            // Both loads run together. SuppressCancellationThrow turns cancellation into a
            // (cancelled, results) pair rather than an exception, and Item2 holds the two load
            // handles in request order.
            var result = await UniTask.WhenAll(new[] { AppCore.Res.LoadAsync<Texture>("z_0x5317.seg/texture/rock1.png",Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("z_0x5317.seg/texture/rock2.png",Token).AsUniTask() }).SuppressCancellationThrow();
            var textures = result.Item2;
            // The control may have been disposed while awaiting, and in that case nothing is
            // written to the rocks.
            if (IsDisposed) return;
            var textureArray = new Texture[2];
            for (var i = 0; i < textures.Length; i++)
            {
                textureArray[i] = textures[i].Result;
            }
            
            // All rocks share one two-element array; none gets its own copy.
            for (var i = 0; i < rockList.Count; i++)
            {
                rockList[i].rockTexes = textureArray;
            }
        }

        private async void LoadGrassMat()
        {
            // Fire-and-forget: InitFlips returns before this completes, and every layer then gets
            // the same material.
            var endGrassMat = await AppCore.Res.LoadAsync<Material>("z_0x5317.seg/material/endgrassmat.mat",Token);
            
            if (IsDisposed) return;
            for (var i = 0; i < flipList.Count; i++)
            {
                flipList[i].grassEndMat = endGrassMat.Result;
            }
        }
        
        /// <summary>
        /// Shows the boy and starts the layer at _currentIndex, which is 0 unless it was advanced
        /// earlier.
        /// </summary>
        public void StartInteraction()
        {
            boy.Show();
            ChineseCharacterUtility.StartCor(RefSObject, SetLayer());
        }

        /// <summary>
        /// Prepares the layer and rock at _currentIndex. Layer 0 waits 0.5 s. Later layers wait 0.2
        /// s, move to their start position and then wait 0.4 s, 0.6 s in all. When the index is 1,
        /// layer 2 is also initialised and given its middle colour ahead of time.
        /// </summary>
        public IEnumerator SetLayer()
        {
            flipList[_currentIndex].InitFlip();
            if (_currentIndex != 0)
            {
                yield return Coro.Wait(0.2f);
                flipList[_currentIndex].MoveToStartPos();

                if (_currentIndex == 1)
                {
                    flipList[_currentIndex + 1].InitFlip();
                    flipList[_currentIndex+1].ChangeToMiddleColor();
                }

                yield return Coro.Wait(0.4f);
            }
            else
            {
                yield return Coro.Wait(0.5f);
            }

            // Every rock reports taps to OnDownRock. Only rock 0 is made interactable here, with
            // the optional guide and the TV binding; later rocks just start hinting and become
            // tappable when the boy reaches them in BoyWalkPassThrough.
            rockList[_currentIndex].InitRock(OnDownRock);
            if (_currentIndex == 0)
            {
                rockList[_currentIndex].SetInteractable(true);
                if (isNeedGuide)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide",rockList[_currentIndex].Rock.position + Vector3.up*1.1f);
                    rockList[_currentIndex].HintOnce();
                    Audio.Voice.Play("z_0x5317.seg/audio/voice/vxzbei005.ogg");
                    
                }
                BindTVButton(rockList[_currentIndex]);
            }
            else
            {
                rockList[_currentIndex].StartHint();
            }
        }

        private void OnDownRock(NorthRock rock,int downCount)
        {
            // A tap hides any guide. While isNeedGuide is true, which holds only for the first
            // tap, the flag is cleared and the rock is locked for 0.8 s. After that the guide, a
            // hint and a second voice line are shown and the rock is unlocked.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (isNeedGuide)
            {
                isNeedGuide = false;
                rock.SetInteractable(false);
                ChineseCharacterUtility.Invoke(RefSObject, 0.8f, () =>
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                        rock.Rock.position + Vector3.up * 1.1f);
                    rockList[_currentIndex].HintOnce();
                    Audio.Voice.Play("z_0x5317.seg/audio/voice/vxzbei003.ogg");
                    rock.SetInteractable(true);
                });
            }
            rock.StopHint();
            // A downCount of 1 leaves the rock in place in state 1 and restarts its hint. Any
            // other count removes the rock, locks it, unbinds its TV button and sends the boy
            // onward.
            if (downCount == 1)
            {
                rock.SetRockState(1);
                rock.StartHint();
                return;
            }
            
            rock.Disapear();
            rock.SetInteractable(false);
            ChineseCharacterUtility.StartCor(RefSObject, BoyWalkPassThrough());
            UnbindTVButton(rock.gameObject);
        }
        
        /// <summary>
        /// After 0.5 s the boy either leaves, when at the last rock (_currentIndex &gt;=
        /// rockList.Count - 1), or walks to the removed rock's x and its z - 0.22, keeping his own
        /// height.
        /// </summary>
        private IEnumerator BoyWalkPassThrough()
        {
            yield return Coro.Wait(0.5f);
            if (_currentIndex >= rockList.Count -1 )
            {   
                boy.WalkToPos(BoyHidePoint.position,()=>{ Finish(); });
            }
            else
            {
                boy.WalkToPos(new Vector3(rockList[_currentIndex].Rock.position.x,boy.Boy.position.y,rockList[_currentIndex].Rock.position.z - 0.22f),
                              ()=>{
                                    // On arrival the old layer hides, the index advances and the
                                    // next SetLayer starts while the boy keeps walking.
                                    flipList[_currentIndex].MoveToHide();
                                    _currentIndex++;
                                    ChineseCharacterUtility.StartCor(RefSObject, SetLayer());
                                    // The boy stops 1.2 to the side of the next rock that faces
                                    // him and 1.2 nearer in z. Example: rock x 2 and boy x 0 give
                                    // offset -1.2 and target x 0.8; rock x -2 and boy x 0 give
                                    // target x -0.8.
                                    var offset = 1.2f;
                                    if(rockList[_currentIndex].Rock.position.x > boy.Boy.position.x)
                                    {
                                        offset = -offset;
                                    }
                                    boy.WalkToPos(new Vector3(rockList[_currentIndex].Rock.position.x+offset,boy.Boy.position.y,rockList[_currentIndex].Rock.position.z - 1.2f),
                                    ()=>{
                                        boy.PlayIdle();
                                        // The new rock is made tappable and bound for TV only
                                        // after this second walk, so it cannot be enabled before
                                        // the boy has arrived.
                                        rockList[_currentIndex].SetInteractable(true);
                                        BindTVButton(rockList[_currentIndex]);
                                    });
                                });
            }
        }

        /// <summary>
        /// Hides the boy and calls the callback stored by Init; it runs only from the last walk in
        /// BoyWalkPassThrough.
        /// </summary>
        private void Finish()
        {
            boy.Hide();
            _finish();
        }
        //绑定TVButton
        private void BindTVButton(NorthRock rock)
        {
            // Non-TV builds skip all binding.
            if (!_isTV)
                return;
            _isBindTVButton = true;
            // Each call adds a new RemoteControlItemConfig component to this object, mapping the
            // rock to its CenterObj anchor. The config is then registered for the default
            // manifest, the rock is added as a button and the rock is made the default selection.
            var itemConfig = gameObject.AddComponent<RemoteControlItemConfig>();
            var itemInfo = new RemoteControlItemConfigInfo();
            itemInfo.item = rock.gameObject;
            itemInfo.anchor = rock.CenterObj;
            itemConfig.configs.Add(itemInfo);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config",TVRemoteProxy.DefaultManifestName,itemConfig);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button",TVRemoteProxy.DefaultManifestName,rock.gameObject);
            SetDefaultButton(rock.gameObject);
        }

        /// <summary>
        /// Removes the item config registered for the default manifest; called from OnDispose.
        /// </summary>
        private void RemoveButtonConfig()
        {
            if(!_isTV)
                return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config",TVRemoteProxy.DefaultManifestName);
        }

        /// <summary>
        /// Removes every rock's object as a button in one message, not just the bound rock. It
        /// clears the bound flag, so it runs at most once per binding.
        /// </summary>
        private void UnbindTVButton()
        {
            if (!_isTV || !_isBindTVButton)
                return;
            _isBindTVButton = false;
            var objs = new List<GameObject>();
            for (var i = 0; i < rockList.Count; i++)
            {
                objs.Add(rockList[i].gameObject);
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons",TVRemoteProxy.DefaultManifestName,objs.ToArray());
        }
        /// <summary>
        /// Removes only the tapped rock's button and hides the remote-control cursor. The bound
        /// flag stays set, so OnDispose still sends the full removal.
        /// </summary>
        private void UnbindTVButton(GameObject itemObj)
        {
            if (!_isTV || !_isBindTVButton)
                return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",TVRemoteProxy.DefaultManifestName,itemObj);

            RemoteControlManager.IsShowCursor = false;
        }

        private void SetDefaultButton(GameObject itemObj)
        {
            if(!_isTV)
                return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",TVRemoteProxy.DefaultManifestName,itemObj);
        }
        
        /// <summary>
        /// Base disposal runs first, then the TV buttons and the item config are removed; both
        /// steps do nothing off TV.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            UnbindTVButton();
            RemoveButtonConfig();
        }
        
        protected WalkToNorthControl(Transform transform) : base(transform){}

        /// <summary>
        /// BoyHidePoint is looked up by its object name under this transform; it must exist before
        /// the last rock is cleared.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            BoyHidePoint = BaseView.FindObject("男孩消失点",transform).transform;
        }
    }
    /// <summary>
    /// Two page-item timing tables keyed by item index: the constructor fills the first set, and
    /// SetInteractionPageInfo swaps in the mini-game set.
    /// </summary>
    public class PageItemInfo_0x5317
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5317()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Fills keys 0 to 21. Dictionary.Add throws on an existing key, so calling this again on
        /// an instance that already has entries raises an exception; only SetInteractionPageInfo
        /// clears first.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.16f };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.17f };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(5, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(6, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.12f };
            pageItemInfoDic.Add(7, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.11f };
            pageItemInfoDic.Add(8, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(9, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(10, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.13f };
            pageItemInfoDic.Add(11, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.13f };
            pageItemInfoDic.Add(12, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(13, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(14, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.16f };
            pageItemInfoDic.Add(15, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.13f };
            pageItemInfoDic.Add(16, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.17f };
            pageItemInfoDic.Add(17, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.17f };
            pageItemInfoDic.Add(18, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.12f };
            pageItemInfoDic.Add(19, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(20, info);
            // Only item 21 also sets a 0.2 s linear disappear and a size range from 0 to 0.75576.
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.4f, disappearDuration = 0.2f,
                                      disappearTweenEase = Ease.Linear, sizeRange = new Vector2(0,0.75576f) };
            pageItemInfoDic.Add(21, info);
        }

        //互动小游戏的页面信息
        public void SetInteractionPageInfo()
        {
            // Clearing first lets this replace the constructor's 22 entries with keys 0 to 32.
            pageItemInfoDic.Clear();
            PageItemInfo info = null;
            
            // Keys 0 to 16 and key 23 add a 0.2 s linear disappear. Keys 11 and 21 set a disappear
            // delay instead of a show delay, and key 24 uses a linear show ease.
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear};
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f ,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear};
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.15f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(5, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.15f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(6, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.15f ,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear};
            pageItemInfoDic.Add(7, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f ,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear};
            pageItemInfoDic.Add(8, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f ,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear};
            pageItemInfoDic.Add(9, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.1f ,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear};
            pageItemInfoDic.Add(10, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, disappearDelay = 0.1f ,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear};
            pageItemInfoDic.Add(11, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.08f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(12, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.08f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(13, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.08f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(14, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.08f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(15, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.08f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(16, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(17, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.08f  };
            pageItemInfoDic.Add(18, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.08f };
            pageItemInfoDic.Add(19, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(20, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, disappearDelay = 0.15f };
            pageItemInfoDic.Add(21, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f};
            pageItemInfoDic.Add(22, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f,disappearDuration = 0.2f, disappearTweenEase = Ease.Linear};
            pageItemInfoDic.Add(23, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.25f, showTweenEase = Ease.Linear};
            pageItemInfoDic.Add(24, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.35f };
            pageItemInfoDic.Add(25, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(26, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(27, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(28, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(29, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(30, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(31, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(32, info);
        }
    }
}
