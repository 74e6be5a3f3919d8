/*
 * Runs a park fishing spot: it wires a rod widget and a clickable water area, keeps swimming fish
 * shadows, restores previously caught goods from HomelandProxy storage, and turns each completed
 * catch into a spawned, animated item that is then saved. Control enters at InitFurniture, which
 * relies on InitFinder having already located the seats, rod, FishArea and effect holders.
 * ClickWarter sets isCatching and throws the rod, and CheckGetObj then draws a goods type, spawns
 * the item at the hook, plays its reveal, and clears isCatching. Seated sprites are counted across
 * PutSprite and RevertSpriteByDrag, and that count plus isCatching decide when the rod goes idle.
 * Draw limits come from shared counters and the _isIgnoreRubbish flag.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using Log = XPI.Log;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkNormalFishingWidget : HlParkBuildingBaseWidget
    {
        /// <summary>
        /// Created in InitFurniture on the _fishRod node and given the ripple effect; it drives the
        /// throwing, catch, idle and auto-fishing states.
        /// </summary>
        public HlParkFishRodWidget  FishRodWidget { get; private set; }
        /// <summary>
        /// Null until the first FishShadowSwimming call, which fills it with three clones of the
        /// shadow prefab; PlayClickTip and CancelClickTip return early while it is null.
        /// </summary>
        private HlParkFishShadowWidget[]                _fishShadowWidget;
        private HlParkFishAreaClickWidget               _fishAreaClickWidget;
        /// <summary>
        /// Bag of non-fish goods types used by GetCurrentType: each draw removes one entry, and the
        /// bag is refilled only when it is empty.
        /// </summary>
        private List<NormalFishingGoodsType>            _types;
        /// <summary>
        /// Items enter through GetFishingGoods and the local-storage restore, and leave through
        /// RemoveFishingItem, which also disposes them; UpdateFishingItem looks items up here by
        /// transform.
        /// </summary>
        private List<HlParkFishingItemBaseWidget>       _getFishBaseItemWidgets; //保存已钓到的物品实例

        /// <summary>
        /// Its Count is compared with _maxDecorationNum to stop decorations from being drawn, and
        /// it includes restored decorations as well as new catches.
        /// </summary>
        public List<HlParkDecorationItemWidget>         getDecorationItemWidgets;
        public List<HlParkFishRubbishItemWidget>        getFishRubbishItemWidget;
        /// <summary>
        /// Running index handed to each new decoration's InitObj; it is incremented for restored
        /// and caught decorations alike and is not decremented when one is removed.
        /// </summary>
        private int                                     _getDecorationNum = 0;
        /// <summary>
        /// Cap on live decorations: at 20 or more, decorations are purged from the draw bag and are
        /// not added back on refill.
        /// </summary>
        private int                                     _maxDecorationNum = 20; //认为够多，一定要多
        /// <summary>
        /// Running index handed to each fish's InitObj, incremented once per created fish.
        /// </summary>
        private int                                     _getFishNum;
        /// <summary>
        /// Counts rubbish from new catches only; restored rubbish passes a saved name and is
        /// skipped. Reaching 5 sets _isIgnoreRubbish.
        /// </summary>
        private int                                     _getRubbishNum;
        /// <summary>
        /// Set during the free phase in InitFurniture or once five rubbish items exist; no shown
        /// code sets it back to false, so from then on rubbish is left out of every draw.
        /// </summary>
        private bool                                    _isIgnoreRubbish = false;

        private HomelandProxy                           _homelandProxy;
        private HomelandDayNightProxy                   _homelandDayNightProxy;

        /// <summary>
        /// Word bag for cards, refilled from the default download word list whenever it is empty.
        /// </summary>
        private List<string>                            _learnedWord;
        private System.Random                           _random;

        /// <summary>
        /// Lets ShowShadow and ForceHideShadow run their loops only on a real change of state.
        /// </summary>
        private bool                                    _isInShowShadow; //正在展示状态
        /// <summary>
        /// True from ClickWarter until CheckGetObj finishes; while it is set, ShowShadow does
        /// nothing and removing the last sprite does not idle the rod.
        /// </summary>
        public bool                                     isCatching;      //真正上钩状态 

        /// <summary>
        /// Inactive template loaded once; ShowTempFishShadow clones it each time a shadow is
        /// released.
        /// </summary>
        private Transform                               _tempShadow;     //阴影缓存
        /// <summary>
        /// Landing points paired by index with _spriteSitParent; a sprite that is forced off a seat
        /// is sent to the matching point.
        /// </summary>
        private Transform[]                             _spriteFallPoint;
        /// <summary>
        /// Two seats indexed by posState; whether a seat has a child tells whether it is occupied.
        /// </summary>
        private Transform[]                             _spriteSitParent;
        private Transform                               _fishRodPos;
        private Transform                               _fishRod;
        /// <summary>
        /// Its children become _movePosParentTfs in InitFinder, in child order.
        /// </summary>
        private Transform                               _movePosParents; //影子区移动点位父节点
        private GameObject                              _corrugationEffect;

        //喷泉特效
        private GameObject                              _sprayEffect;
        /// <summary>
        /// Swim points passed to every shadow; the first one also sets the height of released
        /// shadows.
        /// </summary>
        private Transform[]                             _movePosParentTfs;
        public  GameObject                              SpriteSitCheck { get; private set; }
        /// <summary>
        /// Number of occupied seats (0–2); it rises only when an empty seat is filled and falls on
        /// drag removal.
        /// </summary>
        private int                                     _currentSitCount;
        public int CurrentSitCount => _currentSitCount;
        public  Transform                               FishArea { get; private set; }

        //-------------------初始化表现
        protected HlParkNormalFishingWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// The steps below need FishArea, _fishRod, _corrugationEffect and SpriteSitCheck to be set
        /// already, which InitFinder does.
        /// </summary>
        public override async UniTask InitFurniture(ParkAreaType parkAreaType, bool isLock, bool isNewGet = false)
        {
            // Checked before any draw, so a player who has not finished the free checkpoint never
            // catches rubbish.
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsFinishFreeCheckpoint())
            {
                Log.Info("处于免费阶段 不钓辣鸡");
                _isIgnoreRubbish = true;
            }

            _tag = BaseView.FindObject("标签", transform);
            AddTagInteractive();

            // Registers this instance on ParkProxy so other park code can reach the fishing spot.
            ParkProxy.normalFishingWidget = this;
            FishRodWidget = AddWidget<HlParkFishRodWidget>(_fishRod);
            FishRodWidget.InitFishRod(this, _corrugationEffect);

            // The click area is given this widget so that taps on the water can reach ClickWarter.
            _fishAreaClickWidget = AddWidget<HlParkFishAreaClickWidget>(FishArea);
            _fishAreaClickWidget.InitFishArea(this);

            _random = new System.Random();
            // ??= keeps a proxy already cached by an earlier init or by GetTargetWord.
            _homelandProxy      ??= AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            _homelandDayNightProxy       ??= AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");

            ParkProxy.AddToolMissionFurniture(this);
            _checkBoxCollider = SpriteSitCheck.GetComponent<BoxCollider>();
            _getFishBaseItemWidgets ??= new List<HlParkFishingItemBaseWidget>();

            getDecorationItemWidgets  ??= new List<HlParkDecorationItemWidget>();
            getFishRubbishItemWidget  ??= new List<HlParkFishRubbishItemWidget>();
            // Each saved entry is restored by an async void call; the restores run without being
            // awaited, so init continues while the prefabs are still loading.
            var localStorageData = _homelandProxy.GetFishingGoodsDatas();
            if (null != localStorageData && localStorageData.Count > 0)
            {
                for (int i = 0; i < localStorageData.Count; i++)
                {
                    GenerateLocalStorageFishingGoods(localStorageData[i]);
                }
            }

            // On the first visit only the guide window is shown, and auto-fishing and shadows
            // start later from PutSprite; on later visits they start at once.
            if (_homelandProxy.IsFirstClickFishShadow())
            {
                await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();
            }
            else
            {
                FishRodWidget.SetAutoFishing();
                FishShadowSwimming();
            }

            // The base init runs last, after the rod, the click area and the restores have been
            // started.
            await base.InitFurniture(parkAreaType, isLock, isNewGet).SuppressCancellationThrow();
        }

        //还原本地缓存的钓鱼物
        async void GenerateLocalStorageFishingGoods(HParkFishingGoodsData data)
        {
            // The parent is chosen by substring of the enum name: names containing "Fish" are
            // checked first and go under FishPutPos/parentName, "Decoration_" under
            // DecorationPutPos, "Rubbish" under RubbishPutPos, and anything else is a direct child
            // of FishArea.
            Transform parentTf = FishArea;
            if (data.goodsType.ToString().Contains("Fish"))
            {
                parentTf = FishArea.Find("FishPutPos");
                parentTf = parentTf.Find(data.parentName);
                // Only the fish branch checks for a missing saved parent; such an entry is logged
                // and skipped.
                if (parentTf == null)
                {
                    Log.Info("父节点" + data.parentName + "未找到 为旧的脏数据 不管了");
                    return;
                }
            }
            else if (data.goodsType.ToString().Contains("Decoration_"))
            {
                parentTf = FishArea.Find("DecorationPutPos");
                parentTf = parentTf.Find(data.parentName);
            }
            else if (data.goodsType.ToString().Contains("Rubbish"))
            {
                parentTf = FishArea.Find("RubbishPutPos");
                parentTf = parentTf.Find(data.parentName);
            }
            else
            {
                parentTf = parentTf.Find(data.parentName);
            }

            // The saved goodsName is passed on so the restored object keeps its stored name;
            // RemoveFishingItem and UpdateFishingItem later match that item to its data through
            // GetData.
            HlParkFishingItemBaseWidget getObj = null;
            switch (data.goodsType)
            {
                case NormalFishingGoodsType.Decoration_GuideBoard_2:
                case NormalFishingGoodsType.Decoration_GuideBoard_3:
                case NormalFishingGoodsType.Decoration_FlowerPot_1:
                case NormalFishingGoodsType.Decoration_FlowerPot_2:
                case NormalFishingGoodsType.Decoration_FlowerPot_3:
                case NormalFishingGoodsType.Decoration_GuideBoard_1:
                    getObj = (await GenerateDecorationObj(parentTf, data.goodsType, data.goodsName).SuppressCancellationThrow()).Result;
                    break;
                case NormalFishingGoodsType.Rubbish_2:
                case NormalFishingGoodsType.Rubbish_3:
                case NormalFishingGoodsType.Rubbish_1:
                    getObj = (await GenerateRubbishObj(parentTf, data.goodsType, data.goodsName).SuppressCancellationThrow()).Result;
                    break;
                default:
                    // Any type that is not a decoration or rubbish is rebuilt as a fish.
                    getObj = (await GetFishObj(parentTf, data.goodsName).SuppressCancellationThrow()).Result;
                    break;
            }

            // getObj is null when the load failed or the widget was disposed mid-load. Otherwise
            // the saved world position, Euler angles and local scale are applied before
            // ReinitInGround, and the item is tracked again.
            if (null != getObj)
            {
                getObj.transform.position    = data.goodsPos;
                getObj.transform.eulerAngles = data.goodsEulerAngles;
                getObj.transform.localScale  = data.goodsScale;
                getObj.ReinitInGround();
                _getFishBaseItemWidgets.Add(getObj);
            }
        }

        //-------------------精灵互动
        public override void PutSprite(HlParkSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);

            // Filling an empty seat adds one sprite. On an occupied seat the current occupant,
            // found by its node name, is force-reverted to that seat's fall point, so the count
            // stays the same.
            if (_spriteSitParent[posState].childCount == 0)
            {
                _currentSitCount++; //不替换
            }
            else
            {
                AppCore.Facade.SendNotification("hlparkspritecmds_revert_sprite_by_force", _spriteSitParent[posState].GetChild(0)
                   .name, _spriteFallPoint[posState].position, false);
            }

            // Parenting the sprite to the seat and zeroing its local transform snaps it into the
            // seat pose.
            sprite.transform.SetParent(_spriteSitParent[posState]);
            sprite.transform.localPosition  = Vector3.zero;
            sprite.transform.localEulerAngles = Vector3.zero;
            sprite.transform.localScale       = Vector3.one;
            ReadToolName();
            //触发钓鱼精灵开启自动钓鱼
            if (_homelandProxy.IsFirstClickFishShadow())
            {
                // During the first-visit guide, InitFurniture skipped auto-fishing and the
                // shadows, so placing a sprite starts them and marks the guide as waiting for a
                // shadow click.
                Log.Info("放置精灵且首次放置 提前设置引导状态标志");
                ParkProxy.isInGuideClickFishShadow = true;
                FishRodWidget.SetAutoFishing();
                FishShadowSwimming();
            }
        }

        //通过拖拽挪走精灵
        public override void RevertSpriteByDrag(string spriteParentName)
        {
            // The seat is matched by name and must still hold a child, and only the first match
            // lowers the count.
            base.RevertSpriteByDrag(spriteParentName);
            for (int i = 0; i < _spriteSitParent.Length; i++)
            {
                if (_spriteSitParent[i].childCount != 0 && _spriteSitParent[i].name.Equals(spriteParentName))
                {
                    _currentSitCount--;
                    break;
                }
            }

            // While any sprite is still seated, fishing carries on unchanged.
            if (_currentSitCount != 0)
            {
                return;
            }

            // With no catch running, the rod idles at once; during a catch, CheckAndSetFishRod
            // keeps polling until the catch ends.
            if (!isCatching)
            {
                FishRodWidget.SetNoSpriteIdle();
                CancelClickTip();
            }
            else
            {
                CheckAndSetFishRod();
            }
            // If the guide is still pending, the shadows are hidden because no sprite is left to
            // fish.
            if (_homelandProxy.IsFirstClickFishShadow())
            {
                ForceHideShadow();
            }
        }

        //-------------------阴影游动
        private void ShowShadow()
        {
            // Shadows stay hidden during a catch; CheckGetObj calls FishShadowSwimming again once
            // the catch has finished.
            if (isCatching)
            {
                return;
            }

            if (_isInShowShadow)
            {
                return;
            }

            _isInShowShadow = true;
            for (int i = 0; i < _fishShadowWidget.Length; i++)
            {
                _fishShadowWidget[i].SetShowFishShadow();
            }
        }

        private void ForceHideShadow()
        {
            // Skips DirectHide when the shadows are already hidden, which keeps repeat calls from
            // catches and drag removal harmless.
            if (!_isInShowShadow)
            {
                return;
            }
            _isInShowShadow = false;
            for (int i = 0; i < _fishShadowWidget.Length; i++)
            {
                _fishShadowWidget[i].DirectHide();
            }
        }

        /// <summary>
        /// 检查精灵坐下情况
        /// </summary> 
        private void CheckAndSetFishRod()
        {
            // A dummy 0.1 s tween serves as a timer. Each completion checks again and starts
            // another tween until no catch is running and no sprite is seated. SetLink ties the
            // tween to this gameObject, so polling stops when the object is destroyed.
            DOTween.To(() =>
            {
                return 0;
            }, x => { }, 1, 0.1f).OnComplete(() =>
            {
                if (!isCatching && CurrentSitCount == 0)
                {
                    FishRodWidget.SetNoSpriteIdle();
                    CancelClickTip();
                }
                else
                {
                    CheckAndSetFishRod();
                }
            }).SetLink(gameObject);
        }

        public void ClickWarter(Vector3 worldPos)
        {
            // Set before the throw so that shadows and drag removal see the catch as already
            // running.
            isCatching = true;
            CancelClickTip();
            FishRodWidget.SetThrowing(worldPos + Vector3.up * 0.15f); //体验调整增加个偏移量
        }
        /// <summary>
        /// 检查获取物品类型并 生成相对应的物品再翻译动画到对应点
        /// </summary>
        public async void CheckGetObj(string getObj, Transform hookTf)
        {
            // A catch counts only when the name matches a shadow clone (the names end in _0.._2)
            // and that shadow is showing. The "空" value skips the lookup.
            bool isGet = false;
            if (getObj != "空")
            {
                for (int i = 0; i < _fishShadowWidget.Length; i++)
                {
                    if (_fishShadowWidget[i].transform.name == getObj)
                    {
                        if (!_fishShadowWidget[i].IsShowShadow)
                        { 
                            break;
                        }
                        isGet = true;
                        break;
                    }
                }
            }

            // The first guided click is a guaranteed catch: getObj is set to "空" and isGet to
            // true, so a Fish comes up, and the guide is marked complete and the camera is
            // unlocked.
            if (_homelandProxy.IsFirstClickFishShadow())
            {
                ParkProxy.isInGuideClickFishShadow = false;
                AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "引导-准备点击鱼影 CheckGetObj");
                _homelandProxy.CompleteFirstClickFishShadow();
                getObj = "空";
                isGet = true;
                AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy").ShowOtherFalseCheckIsNight();
            }

            if (isGet)
            {
                //触发二级小任务
                if (ParkProxy.CheckTargetMissionTypeSprite(toolName, true))
                {
                    ParkProxy.SendInteractive(toolName, true);
                }
                else
                {
                    ParkProxy.SendInteractive(toolName, false); 
                }

                NormalFishingGoodsType curType;
                // "空" comes only from the guide override here, which gives a plain fish; otherwise
                // GetCurGoodsType draws at random.
                if (getObj == "空")
                {
                    curType = NormalFishingGoodsType.Fish;
                }
                else
                {
                    curType = GetCurGoodsType();
                }

                var item = (await
                    GetFishingGoods(hookTf, curType)
                       .SuppressCancellationThrow()).Result; //使用后自动清理
                // On a failed spawn or disposal, isCatching is cleared so the next tap can throw
                // again, and the shadows are not restarted.
                if (null == item || IsDisposed)
                {
                    Log.Error($"=====钓到东西的类型：{curType}===但实例化物体为空");
                    isCatching = false;
                    return;
                }

                item.PlayAnimationReaction();
                ForceHideShadow();
                // Resulting motion: the item waits 0.8 s at local y -0.3, then rises to 0 over 0.4
                // s.
                item.transform.localPosition =
                    new Vector3(0, -0.3f,
                        0); //先将物体上移隐藏 因为鱼竿来回动画导致物体挤一下头，待物体生成无缝衔接 //上钩鱼位置校准
                item.transform.DOLocalMoveY(0, 0.4f).SetDelay(0.8f).SetEase(Ease.Linear).SetLink(item.gameObject);
                //延迟 延迟钓鱼反馈 （显示物体 给惊叹号动画时间）
                FishRodWidget.SetCatchObj();
                // Both branches wait 1.6 s before revealing: rubbish waits 1 s, plays a voice
                // line, then waits 0.6 s; other goods start the spray effect and wait 1.6 s at
                // once.
                if (item.GoodsType.ToString().Contains("Rubbish"))
                {
                    await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
                    if (IsDisposed)
                    {
                        return;
                    }

                    Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/vjld06036.ogg");

                    await UniTask.DelaySeconds(0.6f).SuppressCancellationThrow();
                    if (IsDisposed)
                    {
                        return;
                    }

                    item.ShowThisItem();
                }
                else
                {
                    if (curType == NormalFishingGoodsType.Fish)
                    {
                        // A fish is parented under the hook's FishPos node, so the spray is placed
                        // at that anchor rather than at the fish itself.
                        ShowSprayEffect(item.transform.parent);
                    }
                    else
                    {
                        ShowSprayEffect(item.transform);
                    }

                    await UniTask.DelaySeconds(1.6f).SuppressCancellationThrow();
                    if (IsDisposed)
                    {
                        return;
                    }

                    // ShowThisItem returns its reveal time in seconds, which is awaited; the
                    // rubbish branch ignores that value.
                    await UniTask.DelaySeconds(item.ShowThisItem()).SuppressCancellationThrow();
                }

                if (IsDisposed)
                {
                    return;
                }

                // FlyToPos likewise returns a duration; the catch counts as finished only after
                // the flight.
                await UniTask.DelaySeconds(item.FlyToPos()).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }

                isCatching = false;
                // Cards are left out of local storage, so they are not restored on the next init.
                if (item.GoodsType != NormalFishingGoodsType.Card)
                {
                    _homelandProxy.AddFishingGoodsWidgets(item.GetData()); //缓存添加的东西到本地 
                }

                // Restarts the shadows that ForceHideShadow hid at the start of the reveal.
                FishShadowSwimming();
            }
            else
            {
                // Waits 1.17 s for the empty-catch rod animation before another throw is allowed.
                FishRodWidget.SetNothingCatch(); //展示入水位置
                await UniTask.DelaySeconds(1.17f).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
 
                isCatching = false;
                //第二次进入 并且有精灵坐下情况
                if (_homelandProxy.IsFirstClickFishShadow() && CurrentSitCount != 0)
                {
                    PlayClickTip();
                }
            }
        }


        //鱼影游动
        private async void FishShadowSwimming()
        {
            // The shadow clones are created once; later calls only show the shadows again.
            if (_fishShadowWidget == null)
            {
                _fishShadowWidget = new HlParkFishShadowWidget[3];//代表可能的鱼影数量 
                // Loaded with the widget's Token; if the widget is disposed or the load fails, the
                // method returns without showing anything.
                var res = await AppCore.Res
                   .LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/鱼影.prefab",Token);
                if (IsDisposed || !res.IsLoaded)
                {
                    return;
                }

                for (int i = 0; i < _fishShadowWidget.Length; i++)
                {
                    _fishShadowWidget[i]
                        = AddWidget<HlParkFishShadowWidget>(Object.Instantiate(res.Result, FishArea).transform);
                    _fishShadowWidget[i].transform.name = _fishShadowWidget[i].transform.name + "_" + i;//因为其中i个物体会共用池子里的克隆体 所以必须有个标识区分克隆体 否则会点出其他物体
                    _fishShadowWidget[i].InitFishShadow(_movePosParentTfs);
                }
            }

            // ShowShadow still refuses while a catch is running or the shadows are already shown.
            ShowShadow();
        }

        private void PlayClickTip()
        {
            // The tap hint lives only on the first shadow clone.
            if (_fishShadowWidget == null)
            {
                return;
            }
            _fishShadowWidget[0].PlayClickTip();
        }
        private void CancelClickTip()
        {
            // Guards against the array not being created yet or its first slot not being filled
            // yet.
            if (_fishShadowWidget == null || _fishShadowWidget.Length < 1 || _fishShadowWidget[0] == null)
            {
                return;
            }
            _fishShadowWidget[0].CancelClickTip();
        }
        //抽取物品生成
       private async UniTask<HlParkFishingItemBaseWidget> GetFishingGoods(Transform hookTf, NormalFishingGoodsType curType)
        {
            // Each goods family spawns under its own named anchor on the hook (FlowerPotPos,
            // CardPos, RubbishPos, GuideBoardPos, FishPos); Fish and any other type fall into the
            // default.
            HlParkFishingItemBaseWidget item = null;
            switch (curType)
            {
                case NormalFishingGoodsType.Decoration_FlowerPot_1:
                case NormalFishingGoodsType.Decoration_FlowerPot_2:
                case NormalFishingGoodsType.Decoration_FlowerPot_3:
                    Transform     tf     = hookTf.Find("FlowerPotPos");
                    item = (await GenerateDecorationObj(tf, curType).SuppressCancellationThrow()).Result;
                    break;
                case NormalFishingGoodsType.Card:
                    Transform     tf1     = hookTf.Find("CardPos");
                    item          = (await GetCardObj(tf1).SuppressCancellationThrow()).Result;
                    break;
                case NormalFishingGoodsType.Rubbish_1:
                case NormalFishingGoodsType.Rubbish_2:
                case NormalFishingGoodsType.Rubbish_3:
                    Transform     tf2       = hookTf.Find("RubbishPos");
                    item   = (await GenerateRubbishObj(tf2, curType).SuppressCancellationThrow()).Result;
                    break;
                case NormalFishingGoodsType.Decoration_GuideBoard_1:
                case NormalFishingGoodsType.Decoration_GuideBoard_2:
                case NormalFishingGoodsType.Decoration_GuideBoard_3:
                    Transform     tf3     = hookTf.Find("GuideBoardPos");
                    item = (await GenerateDecorationObj(tf3, curType).SuppressCancellationThrow()).Result;
                    break;
                default:
                    Transform     tf4 = hookTf.Find("FishPos");
                    item          = (await GetFishObj(tf4).SuppressCancellationThrow()).Result;
                    break;
            }

            // A failed load is not added.
            if (null != item)
            {
                // Every catch, cards included, is tracked here, so RemoveFishingItem can later
                // dispose it.
                _getFishBaseItemWidgets.Add(item);
            }
            return item; 
        }

        //辣鸡随机
        private NormalFishingGoodsType GetCurGoodsType()
        {
            NormalFishingGoodsType curType;
            // Next(0, 10) returns 0–9: 0–4 gives Fish (50%), 8–9 gives Card (20%), and 5–7 (30%)
            // goes to decorations or rubbish.
            int randValue = _random.Next(0, 10);

            if (randValue < 5)
            {
                curType = NormalFishingGoodsType.Fish;
            }
            else if (randValue > 7)
            {
                curType = NormalFishingGoodsType.Card;
            }
            else
            {
                // When decorations are capped and rubbish is ignored, nothing is left for the bag,
                // so a coin flip picks Fish or Card. Example: randValue 6, 20 decorations, rubbish
                // ignored, Next(0, 2) = 1 → Card.
                if (getDecorationItemWidgets.Count >= _maxDecorationNum && _isIgnoreRubbish)
                {
                    curType = _random.Next(0, 2) == 0
                        ? NormalFishingGoodsType.Fish
                        : NormalFishingGoodsType.Card;
                }
                else
                {
                    curType = GetCurrentType();
                }
            }

            return curType;
        }

        private NormalFishingGoodsType GetCurrentType()
        {
            // The bag is created on first use and kept between draws.
            if (_types == null)
            {
                _types = new List<NormalFishingGoodsType>();
            }

            // Purges rubbish entries that were put into the bag before _isIgnoreRubbish became
            // true.
            if (_isIgnoreRubbish)
            {
                _types.Remove(NormalFishingGoodsType.Rubbish_1);
                _types.Remove(NormalFishingGoodsType.Rubbish_2);
                _types.Remove(NormalFishingGoodsType.Rubbish_3);
            }

            // Purges decorations once the cap is reached, even when they were bagged earlier.
            if (getDecorationItemWidgets.Count >= _maxDecorationNum)
            {
                _types.Remove(NormalFishingGoodsType.Decoration_FlowerPot_1);
                _types.Remove(NormalFishingGoodsType.Decoration_FlowerPot_2);
                _types.Remove(NormalFishingGoodsType.Decoration_FlowerPot_3);
                _types.Remove(NormalFishingGoodsType.Decoration_GuideBoard_1);
                _types.Remove(NormalFishingGoodsType.Decoration_GuideBoard_2);
                _types.Remove(NormalFishingGoodsType.Decoration_GuideBoard_3);
            }

            // Refills only when the bag is empty. Example: below the cap with rubbish allowed, it
            // receives 6 decorations and 3 rubbish, so each of the 9 types comes up once per 9
            // draws from this method.
            if (_types.Count == 0)
            {
                if (getDecorationItemWidgets.Count < _maxDecorationNum)
                {
                    _types.Add(NormalFishingGoodsType.Decoration_FlowerPot_1);
                    _types.Add(NormalFishingGoodsType.Decoration_FlowerPot_2);
                    _types.Add(NormalFishingGoodsType.Decoration_FlowerPot_3);
                    _types.Add(NormalFishingGoodsType.Decoration_GuideBoard_1);
                    _types.Add(NormalFishingGoodsType.Decoration_GuideBoard_2);
                    _types.Add(NormalFishingGoodsType.Decoration_GuideBoard_3);
                }

                if (!_isIgnoreRubbish)
                {
                    _types.Add(NormalFishingGoodsType.Rubbish_1);
                    _types.Add(NormalFishingGoodsType.Rubbish_2);
                    _types.Add(NormalFishingGoodsType.Rubbish_3);
                }
            }

            // Reached only when decorations are capped and rubbish is ignored at once;
            // GetCurGoodsType normally catches that case first.
            if (_types.Count == 0)
            {
                return NormalFishingGoodsType.Fish;
            }

            // ChineseCharacterUtility.OutOfOrder is applied to the bag, then the first entry is
            // taken and removed so it is not drawn again before the next refill.
            ChineseCharacterUtility.OutOfOrder(_types);
            NormalFishingGoodsType curType = _types[0];
            _types.RemoveAt(0);
            return curType;
        }

        //移除钓上来的物品
        public void RemoveFishingItem(GameObject obj)
        {
            // Nothing is tracked yet, so there is nothing to remove.
            if (_getFishBaseItemWidgets == null || _getFishBaseItemWidgets.Count == 0)
            {
                return;
            }

            // Decorations are recognised by "Obstacle" anywhere in the object name, ignoring case,
            // which matches the obstacle_ prefab names; every match is removed, lowering the count
            // checked against the decoration cap.
            if (obj.name.IndexOf("Obstacle", StringComparison.OrdinalIgnoreCase) >= 0) //装饰物需要从管理数据移除
            {
                for (int i = getDecorationItemWidgets.Count - 1; i >= 0; i--)
                {
                    if (getDecorationItemWidgets[i].gameObject == obj)
                    {
                        getDecorationItemWidgets.RemoveAt(i);
                    }
                }
            }
            else if (obj.name.IndexOf("Rubbish", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // Only the first matching rubbish entry is removed. A smaller rubbish count does
                // not clear _isIgnoreRubbish.
                for (int i = 0; i < getFishRubbishItemWidget.Count; i++)
                {
                    if (getFishRubbishItemWidget[i].gameObject == obj)
                    {
                        getFishRubbishItemWidget.RemoveAt(i);
                        break;
                    }
                }
            }

            // The backward loop lets RemoveAt run inside the loop; each match is dropped from
            // storage, disposed, and untracked.
            for (int i = _getFishBaseItemWidgets.Count - 1; i >= 0; i--)
            {
                if (_getFishBaseItemWidgets[i].gameObject == obj)
                {
                    _homelandProxy.RemoveFishingGoodsWidgets(_getFishBaseItemWidgets[i].GetData());
                    _getFishBaseItemWidgets[i]
                        .Dispose(false);
                    _getFishBaseItemWidgets.RemoveAt(i);
                }
            }
        }

        public void UpdateFishingItem(Transform tf)
        {
            if (_getFishBaseItemWidgets == null || _getFishBaseItemWidgets.Count == 0)
            {
                return;
            }

            // Writes the new transform of a moved item into its stored data so that the next
            // restore uses it.
            for (int i = _getFishBaseItemWidgets.Count - 1; i >= 0; i--)
            {
                if (_getFishBaseItemWidgets[i].transform == tf)
                {
                    _homelandProxy.UpdateFishingGoodsDatas(_getFishBaseItemWidgets[i].GetData(), tf);
                }
            }
        }

        //显示临时钓鱼影子
        public void ShowTempFishShadow(Vector3 putPos)
        {
            // On first use the template is loaded synchronously, placed on the first swim point,
            // named, and left inactive.
            if (_tempShadow == null)
            {
                XPI.Res.IRes<GameObject> res = AppCore.Res.Load<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/鱼影.prefab");
                _tempShadow = Object.Instantiate(res.Result, FishArea).transform;
                _tempShadow.position = _movePosParentTfs[0].position;
                _tempShadow.gameObject.SetActive(false);
                _tempShadow.name = "放生鱼影缓存";
            }

            if (_tempShadow != null)
            {
                // Each release gets its own clone and widget; y comes from the template, so it
                // sits at the swim height, while x and z come from the drop point.
                HlParkFishShadowWidget shadow = AddWidget<HlParkFishShadowWidget>(Object.Instantiate(_tempShadow.gameObject, FishArea).transform);
                Vector3 pos = _tempShadow.position;
                pos.x = putPos.x;
                pos.z = putPos.z;
                shadow.SetPutPos(pos); //重新赋值生成

                //随机寻找点通过 摆动减速运动回到出生点
                float dis = 0f;
                // Picks the swim point farthest from the drop point. Example: distances 2, 5 and 3
                // give curI = 1. With no swim points, index 0 is used.
                float tempDis;
                int curI = 0;
                for (int i = 0; i < _movePosParentTfs.Length; i++)
                {
                    tempDis = Vector3.Distance(pos, _movePosParentTfs[i].position);
                    if (dis < tempDis)
                    {
                        dis = tempDis;
                        curI = i;
                    }
                }

                shadow.MoveToPutPos(_movePosParentTfs[curI].position);
            }
        }

        private void ShowSprayEffect(Transform curItemTf)
        {
            // A dummy 0.95 s tween delays the spray. The item's position is read when the delay
            // ends, and hiding then showing the holder restarts the effect.
            DOTween.To(() => {
                return 0;
            }, x => { }, 1, 0.95f).OnComplete(() =>
            {
                // Only x and z follow the item; the holder keeps its own height on the water.
                _sprayEffect.transform.position = new Vector3(curItemTf.position.x, _sprayEffect.transform.position.y,
                    curItemTf.position.z);
                App.Main.EffectManager.HideHolders(_sprayEffect.name, _sprayEffect);
                App.Main.EffectManager.ShowHolders(_sprayEffect.name,_sprayEffect);
            }).SetLink(gameObject);
        }



       /// <summary>
       /// 生成物品
       /// </summary>
       /// <returns></returns>
       private async UniTask<HlParkFishingItemBaseWidget> GenerateDecorationObj(Transform parent,NormalFishingGoodsType type,string name = null)
       {
           // Any type outside the six decorations leaves res null, so the method returns null.
           XPI.Res.IRes<GameObject> res = null;
           switch (type)
           {
               case NormalFishingGoodsType.Decoration_GuideBoard_1:
                   res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/obstacle_guideboard_1.prefab",Token);
                   break;
               case NormalFishingGoodsType.Decoration_GuideBoard_2:
                   res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/obstacle_guideboard_2.prefab",Token);
                   break;
               case NormalFishingGoodsType.Decoration_GuideBoard_3:
                   res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/obstacle_guideboard_3.prefab",Token);
                   break;
               case NormalFishingGoodsType.Decoration_FlowerPot_1:
                   res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/obstacle_flowerpot_1.prefab", Token);
                   break;
               case NormalFishingGoodsType.Decoration_FlowerPot_2:
                   res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/obstacle_flowerpot_2.prefab",Token);
                   break;
               case NormalFishingGoodsType.Decoration_FlowerPot_3:
                   res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/obstacle_flowerpot_3.prefab",Token);
                   break;
           }
            
           
           if (IsDisposed || null == res || !res.IsLoaded)
           {
               return null;
           }
           
           var obj = Object.Instantiate(res.Result, parent);
           // New catches are named from the prefab name and a timestamp from
           // ChineseCharacterUtility.ConvertDateTimeInt; restored items keep their saved name.
           if(string.IsNullOrEmpty(name))
           {
               obj.name = $"{res.Result.name}_{ChineseCharacterUtility.ConvertDateTimeInt(DateTime.Now)}";
           }
           else
           {
               obj.name = name;
           }

           // The index is taken before the increment, so the first decoration gets 0. Restored
           // decorations also count toward the cap.
           var tempItem = AddWidget<HlParkDecorationItemWidget>(obj.transform);
           tempItem.InitObj(this,type,FishArea,_getDecorationNum);
           _getDecorationNum++;
           getDecorationItemWidgets.Add(tempItem);
           return tempItem;
       }
       
        /// <summary>
        /// 抽取后显示数据
        /// </summary>
        /// <returns></returns>
        private async UniTask<HlParkFishingItemBaseWidget> GetFishObj(Transform parent, string name = null)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/fish.prefab", Token);
            // Returns null when the widget is disposed during the load or the load fails.
            if (IsDisposed || !res.IsLoaded)
            {
                return null;
            }

            var obj = Object.Instantiate(res.Result, parent);
            if (string.IsNullOrEmpty(name))
            {
               obj.name = $"{res.Result.name}_{ChineseCharacterUtility.ConvertDateTimeInt(DateTime.Now)}";
            }
            else
            {
                obj.name = name;
            }
            // Fish always get the Fish type, whatever shadow was clicked.
            var fishItem = AddWidget<HlParkFishItemWidget>(obj.transform);
            fishItem.InitObj(this,NormalFishingGoodsType.Fish,FishArea,_getFishNum);
            _getFishNum++;
            return fishItem;
        }

        /// <summary>
        /// 抽取卡片
        /// </summary>
        /// <returns></returns>
        private async UniTask<HlParkFishingItemBaseWidget> GetCardObj(Transform parent)
        {
            // Cards keep the instance name given by Instantiate and are never restored, so they do
            // not need a unique name.
            var res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/card.prefab", Token);
            if (IsDisposed || !res.IsLoaded)
            {
                return null;
            }

            //生成卡片物体
            var obj = Object.Instantiate(res.Result, parent);
            var cardItem = AddWidget<HlParkCardItemWidget>(obj.transform);
            cardItem.InitObj(this,NormalFishingGoodsType.Card,FishArea);
            // Each card takes a word from the bag, so words do not repeat until the bag has been
            // emptied and refilled.
            cardItem.SetWord(GetTargetWord());
            return cardItem;
        }

        /// <summary>
        /// 生成物品
        /// </summary>
        /// <returns></returns>
        private async UniTask<HlParkFishingItemBaseWidget> GenerateRubbishObj(Transform parent,NormalFishingGoodsType type,string name = null)
        {
            // Types other than the three rubbish kinds leave res null and return null.
            XPI.Res.IRes<GameObject> res = null;
            switch (type)
            {
                case NormalFishingGoodsType.Rubbish_1:
                    res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/rubbish_1.prefab",Token);
                    break;
                case NormalFishingGoodsType.Rubbish_2:
                    res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/rubbish_2.prefab",Token);
                    break;
                case NormalFishingGoodsType.Rubbish_3:
                    res = await AppCore.Res.LoadAsync<GameObject>("homelandpark.seg/prefab/交互道具/钓鱼/rubbish_3.prefab",Token);
                    break;
            }
            if (IsDisposed || null == res || !res.IsLoaded)
            {
                return null;
            }
            var obj = Object.Instantiate(res.Result, parent);
            if (string.IsNullOrEmpty(name))
            {
                obj.name = $"{res.Result.name}_{ChineseCharacterUtility.ConvertDateTimeInt(DateTime.Now)}";
            }
            else
            {
                obj.name = name;
            }
            var tempItem = AddWidget<HlParkFishRubbishItemWidget>(obj.transform);
            tempItem.InitObj(this,type,FishArea,_getRubbishNum);
            
            
            // Only rubbish from a new catch raises _getRubbishNum, because restored items pass a
            // saved name.
            if (string.IsNullOrEmpty(name))
            {  //说明不是缓存恢复
                _getRubbishNum++;
                if (_getRubbishNum >= 5)
                {
                    _isIgnoreRubbish = true;
                }
            }

            getFishRubbishItemWidget.Add(tempItem);
            
            // Restored items count through the list size. Example: 3 restored plus 2 new catches
            // gives a list Count of 5, which sets _isIgnoreRubbish.
            if (_getRubbishNum >= 5 || getFishRubbishItemWidget.Count >= 5)
            {
                _isIgnoreRubbish = true;
            }

            return tempItem;
        }

        private string GetTargetWord()
        {
            // Fetched here as well because a card can be drawn before InitFurniture has cached the
            // proxy.
            _homelandProxy ??= AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            if (null == _learnedWord || _learnedWord.Count == 0)
            {
                _learnedWord = new List<string>(_homelandProxy.GetDefaultDownloadWordLists());
            }

            // UnityEngine.Random.Range with ints excludes the upper bound, so the index stays in
            // range; the chosen word is then removed from the bag.
            string targetWord = _learnedWord[UnityEngine.Random.Range(0, _learnedWord.Count)];
            _learnedWord.Remove(targetWord);
            return targetWord;
        }

        //-------------------初始化表现
        protected override void InitFinder()
        {
            // Every node used by InitFurniture and the fishing flow is looked up here under this
            // furniture's transform.
            base.InitFinder();
            SpriteSitCheck = BaseView.FindObject("正常/检测区", transform);
            // Seat index 0 and 1 pair each fall point with its sit parent; PutSprite addresses
            // both by posState.
            _spriteFallPoint = new Transform[2];
            _spriteFallPoint[0] = BaseView.FindObject("正常/普通钓鱼点/钓鱼椅子_落地点位_0", transform).transform;
            _spriteFallPoint[1] = BaseView.FindObject("正常/普通钓鱼点/钓鱼椅子_落地点位_1", transform).transform;
            _spriteSitParent = new Transform[2];
            _spriteSitParent[0] = BaseView.FindObject("正常/普通钓鱼点/钓鱼椅子_精灵节点_0", transform).transform;
            _spriteSitParent[1] = BaseView.FindObject("正常/普通钓鱼点/钓鱼椅子_精灵节点_1", transform).transform;

            _fishRod = BaseView.FindObject("正常/普通钓鱼点/普通鱼竿", transform).transform;
            FishArea = BaseView.FindObject("FishArea", transform).transform;

            // Swim points are read from FishArea's MovePosParent, whose child count sets the size
            // of _movePosParentTfs.
            _movePosParents = FishArea.Find("MovePosParent");
            _corrugationEffect = BaseView.FindObject("CorrugationEffect_Holder", FishArea);
            
            // The single spray holder is moved and restarted by ShowSprayEffect for every catch
            // that is not rubbish.
            _sprayEffect = BaseView.FindObject("SprayEffect_Holder", FishArea);
            
            int childCount = _movePosParents.childCount;
            _movePosParentTfs = new Transform[childCount];
            for (int i = 0; i < childCount; i++)
            {
                _movePosParentTfs[i] = _movePosParents.GetChild(i);
            }

        }
    }
}
