/*
 * Acts as the block for premium interaction 001. It registers its own proxy and listens for one
 * notice, which passes prop positions to the cake-materials game widget. On registration it loads
 * every prefab and book page this interaction declares. When a prefab instance arrives, the block
 * parses the GameObject name as a P001PrefabType and attaches the widget class for that type. The
 * audio, book page and learn-character hooks all read _interaction001Proxy, which OnRegistered
 * fetches from the facade by name, so those hooks rely on that lookup having run first.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    using Cysharp.Threading.Tasks;
    using PureMVC.Interfaces;
    using R.CharacterLearning.CharacterLearning.PremiumInteractionStep.P_001;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using XPI;
    using static Hotfix.Audio;
    public class PremiumInteraction_001_Block : PremiumInteractionBaseBlock
    {
        public const string NAME = "PremiumInteraction_001_Block";

        /// <summary>
        /// Stays null until OnRegistered assigns it; background-music, book-page and
        /// learn-character lookups all read it.
        /// </summary>
        private PremiumInteraction_001_Proxy _interaction001Proxy;//互动001的逻辑代理

        #region 构造函数
        public PremiumInteraction_001_Block(string mediatorName) : base(mediatorName) { }
        public PremiumInteraction_001_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }
        #endregion

        /// <summary>
        /// The base call fills the shared _registerProxies list first, then this block appends its
        /// own proxy to that same list and returns it.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            base.RegisterProxies();
            _registerProxies.Add(new PremiumInteraction_001_Proxy());
            return _registerProxies;
        }

        /// <summary>
        /// Registers no command types for this block; the caller receives null rather than a
        /// dictionary.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Adds the cake-materials position notice to whatever the base already listens for.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("getcakematerialsgamecmds_note_position");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                // Only forwards when a widget is current and its name equals the enum text
                // "GetCakeMaterialsGame"; args[0] must be a Vector3[], and the as-cast with ?.
                // skips any other widget class.
                case "getcakematerialsgamecmds_note_position":
                    if (_curWidget != null)
                    {
                        var getCakeMaterialsSelfStr = Enum.GetName(typeof(P001PrefabType), P001PrefabType.GetCakeMaterialsGame);
                        if (_curWidget.transform.name.Equals(getCakeMaterialsSelfStr))
                        {
                            (_curWidget as GetCakeMaterialsGameWidget)?.SetPropUIPos((Vector3[])args[0]);
                        }
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // Fetched by its string name from the facade, after the base registration has run.
            _interaction001Proxy = AppCore.Facade.GetProxy<PremiumInteraction_001_Proxy>("PremiumInteraction_001_Proxy");

            // Set before LoadAllAsset so the load below sees the new minimum.
            _loadPrefabMinNum = 2;//负载预制体资源时，最小加载数量
            // Prefab names and book page names are both taken from the step proxy, driven by the
            // P001 enums.
            LoadAllAsset(_stepProxy.GetAllPrefabNames<P001PrefabType>(), _stepProxy.GetAllBookPageNames<P001BookPageName>());
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the audio type is in place when the base runs.
            _audioType = typeof(p_001_seg.audio);
            base.GetAudioReady();
        }

        protected override void SetPremiumBgmInfo()
        {
            // Each call builds a new PremiumBgmAudio_001 and keeps only its dictionary.
            _premiumBgmInfos = new PremiumBgmAudio_001().bgmItemInfoDic;
        }

        protected override string GetCurPrefabBgmInfo(string prefabName)
        {
            return _interaction001Proxy.GetPremiumBgmList(prefabName);
        }

        protected override async UniTask LoadPrefabBgmAudio(string prefabName)
        {
            //根据预制体名字获取该预制体的背景音乐
            var playType = _interaction001Proxy.GetPremiumBgmList(prefabName);
            // No music entry for this prefab: log it and load nothing.
            if (playType == null)
            {
                Log.Info($"========{prefabName}:没加载到背景音========", Color.red);
                return;
            }
            // SuppressCancellationThrow makes a cancelled load simply end this method instead of
            // throwing.
            await LoadAudioClip(new List<string>() { playType }).SuppressCancellationThrow();
        }

        protected override List<string> GetPrefabBookPageNames(string prefabName)
        {
            var bookPageNames = new List<string>();
            // A prefab missing from the dictionary returns null, not an empty list, so callers
            // must tell the two apart.
            if (!_interaction001Proxy.prefabUseBookPageDic.ContainsKey(prefabName))
            {
                Log.Info("预制体：" + prefabName + "，没有设置书页图片", Color.red);
                return null;
            }
            var pageNames = _interaction001Proxy.prefabUseBookPageDic[prefabName];
            for (int i = 0; i < pageNames.Count; i++)
            {
                // Enum page values become their names, e.g. a value named Page1 becomes "Page1".
                bookPageNames.Add(pageNames[i].ToString());
            }
            return bookPageNames;
        }

        protected override void AddWidgetAndSetPageItems(GameObject obj)
        {
            // The GameObject name must exactly match a P001PrefabType member; Enum.Parse throws
            // otherwise.
            P001PrefabType type = Enum.Parse<P001PrefabType>(obj.name);

            // Shared by every timeline case; game cases use their own typed locals and only set
            // _curWidget.
            TimelineBaseWidget tlBaseWidget = null;
            switch (type)
            {
                case P001PrefabType.Timeline_02_01:
                    tlBaseWidget = AddWidget<TimelineBaseWidget>(obj.transform);
                    _curWidget = tlBaseWidget;
                    // Timeline_02_01 is the only case that sends page item settings, passing the
                    // twelve-entry table together with the widget's PageItems.
                    SendNotification("premiuminteractionstepcmds_page_items_configuration_complete",
                        new PageItemInfo_Timeline_02_01().pageItemInfoDic, _curWidget.PageItems);
                    break;

                case P001PrefabType.GetCakeMaterialsGame:
                    var getCakeMaterialsGame = AddWidget<GetCakeMaterialsGameWidget>(obj.transform);
                    getCakeMaterialsGame.LoadAndSetShadow(_shadowRT);
                    _curWidget = getCakeMaterialsGame;
                    break;

                case P001PrefabType.Timeline_04_01:
                    tlBaseWidget = AddWidget<P001_04_01_TLWidget>(obj.transform);
                    _curWidget = tlBaseWidget;
                    break;

                case P001PrefabType.MatchMaterialGame:
                    var matchMaterialsGame = AddWidget<MatchMaterialGameWidget>(obj.transform);
                    matchMaterialsGame.LoadAndSetShadow(_shadowRT);
                    _curWidget = matchMaterialsGame;
                    break;

                case P001PrefabType.Timeline_04_02:
                    tlBaseWidget = AddWidget<TimelineBaseWidget>(obj.transform);
                    _curWidget = tlBaseWidget;
                    // The dictionary indexer throws if this prefab name has no entry. Only when
                    // the next action is 写字 does the widget get the pair 8.8 and 9.15.
                    if (_stepProxy.ChangeNextActionDic[tlBaseWidget.transform.name] == ChangeNextActionType.写字)
                    {
                        tlBaseWidget.SetInitParameter(8.8f, 9.15f);
                    }
                    break;

                case P001PrefabType.Timeline_04_03:
                    tlBaseWidget = AddWidget<P001_04_03_TLWidget>(obj.transform);
                    _curWidget = tlBaseWidget;
                    break;

                case P001PrefabType.Timeline_05_01:
                    tlBaseWidget = AddWidget<TimelineBaseWidget >(obj.transform);
                    _curWidget = tlBaseWidget;
                    break;

                case P001PrefabType.DecorationCakeGame:
                    var decorationCakeGame = AddWidget<DecorationCakeGameWidget>(obj.transform);
                    _curWidget = decorationCakeGame;
                    break;

                case P001PrefabType.Timeline_07_01:
                    tlBaseWidget = AddWidget<TimelineBaseWidget>(obj.transform);
                    _curWidget = tlBaseWidget;
                    // Same check as Timeline_04_02, but with the pair 17 and 17.35.
                    if (_stepProxy.ChangeNextActionDic[tlBaseWidget.transform.name] == ChangeNextActionType.写字)
                    {
                        tlBaseWidget.SetInitParameter(17f, 17.35f);
                    }
                    break;
                case P001PrefabType.Timeline_07_02:
                    tlBaseWidget = AddWidget<P001_07_02_TLWidget>(obj.transform);
                    _curWidget = tlBaseWidget;
                    break;
                case P001PrefabType.Timeline_08_01:
                    tlBaseWidget = AddWidget<TimelineBaseWidget>(obj.transform);
                    _curWidget = tlBaseWidget;
                    break;
                case P001PrefabType.CompareSizeGame:
                    var compareSizeGame = AddWidget<CompareSizeGameWidget>(obj.transform);
                    _curWidget = compareSizeGame;
                    break;
                case P001PrefabType.Timeline_08_02:
                    tlBaseWidget = AddWidget<TimelineBaseWidget>(obj.transform);
                    _curWidget = tlBaseWidget;
                    break;
                case P001PrefabType.Timeline_09_02:
                    tlBaseWidget = AddWidget<TimelineBaseWidget>(obj.transform);
                    _curWidget = tlBaseWidget;
                    break;
            }
            XPI.Log.Info(string.Format("===========当前timeLine或互动是否是null:{0}", _curWidget == null), Color.magenta);
            // Reads _curWidget.transform, so a null current widget here would throw.
            XPI.Log.Info("===========当前timeLine或互动的名字:" + _curWidget.transform.name, Color.magenta);
            //当是互动时（互动的名字都以"Game"结尾）,才配置可学的角色
            if (obj.name.EndsWith("Game"))
            {
                (_curWidget as InteractionPremiumBaseWidget).LearnCharacters = _interaction001Proxy.GetInteractionLearnCharacters(type);
            }
        }
    }
    /// <summary>
    /// Holds the page item table for Timeline_02_01, filled once by the constructor, so each
    /// instance owns its own dictionary.
    /// </summary>
    public class PageItemInfo_Timeline_02_01
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_Timeline_02_01()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so calling this again on the same instance
        /// fails; the constructor already calls it once.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo itemInfo = null;
            // Key 0 is the only entry moved by position to an explicit endPos with no side. Keys 1
            // to 11 all scale in at the centre. All twelve entries have zero delay and duration.
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.位移,
                showDelay = 0,
                endPos = new Vector3(0,0.049f,0.002f),
                showDuration = 0
            };
            pageItemInfoDic.Add(0, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(1, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(2, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(3, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(4, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(5, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(6, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(7, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(8, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(9, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(10, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0,
                showDuration = 0
            };
            pageItemInfoDic.Add(11, itemInfo);
        }
    }


}
