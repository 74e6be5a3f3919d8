/*
 * Configures the generic premium-interaction proxy for this lesson by filling tables that the base
 * class declares. It sets a load path for each P001PrefabType, the two characters written on grid
 * cards, and step data for each prefab. Prefab tables are keyed by the enum member's ToString()
 * name, except _prefabLearnCharactersDic, which is keyed by the enum value itself.
 * SetStepProxyParameter walks every enum value and, case by case, adds step states, the action
 * that moves on to the next step, the book pages, the characters taught and the background track.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    //控制定制化互动组件
    public class PremiumInteraction_001_Proxy : PremiumInteractionBaseProxy<P001BookPageName, P001PrefabType>
    {
        /// <summary>
        /// new hides the base class's NAME, so code reading PremiumInteraction_001_Proxy.NAME gets
        /// this string.
        /// </summary>
        public new const string NAME = "PremiumInteraction_001_Proxy";
        
        public PremiumInteraction_001_Proxy() : base(NAME)
        {
        }
        
        //prefab动效资源加载路径
        protected override void SetLoadPrefabDic()
        {
            // Keys come from enum ToString(), the same form used as itemKey in
            // SetStepProxyParameter, so the two tables agree on names. Fourteen prefab types are
            // listed here, and SetStepProxyParameter has fourteen cases.
            _prefabLoadPathDic = new Dictionary<string, string>()
            {
                { P001PrefabType.Timeline_02_01.ToString(),"p_001.seg/prefab/timeline_02_01.prefab" },
                { P001PrefabType.GetCakeMaterialsGame.ToString(),"p_001.seg/prefab/getcakematerialsgame.prefab" },
                { P001PrefabType.Timeline_04_01.ToString(),"p_001.seg/prefab/timeline_04_01.prefab" },
                { P001PrefabType.MatchMaterialGame.ToString(),"p_001.seg/prefab/matchmaterialgame.prefab" },
                { P001PrefabType.Timeline_04_02.ToString(),"p_001.seg/prefab/timeline_04_02.prefab" },
                { P001PrefabType.Timeline_04_03.ToString(),"p_001.seg/prefab/timeline_04_03.prefab" },
                { P001PrefabType.Timeline_05_01.ToString(),"p_001.seg/prefab/timeline_05_01.prefab" },
                { P001PrefabType.DecorationCakeGame.ToString(),"p_001.seg/prefab/decorationcakegame.prefab" },
                { P001PrefabType.Timeline_07_01.ToString(),"p_001.seg/prefab/timeline_07_01.prefab" },
                { P001PrefabType.Timeline_07_02.ToString(),"p_001.seg/prefab/timeline_07_02.prefab" },
                { P001PrefabType.Timeline_08_01.ToString(),"p_001.seg/prefab/timeline_08_01.prefab" },
                { P001PrefabType.CompareSizeGame.ToString(),"p_001.seg/prefab/comparesizegame.prefab" },
                { P001PrefabType.Timeline_08_02.ToString(),"p_001.seg/prefab/timeline_08_02.prefab" },
                { P001PrefabType.Timeline_09_02.ToString(),"p_001.seg/prefab/timeline_09_02.prefab" },
            };
        }
        
        //设置需要绘制格子卡片动态生成的字
        protected override void SetWritePanelList()
        {
            // Two entries, "大" then "小", each with 0 and a voice clip path; the list keeps this
            // order.
            _writePanelList = new List<WriteCharacterInfo>()
            {
                new WriteCharacterInfo("大", 0,"p_001.seg/audio/voice/vhzjq05006.ogg"),
                new WriteCharacterInfo("小", 0,"p_001.seg/audio/voice/vhzjq05019.ogg")
            };
        }

        //初始化Step相关参数  
        protected override void SetStepProxyParameter()
        {
            // Enum.GetValues returns members sorted by value, so _prefabStepStates is filled in
            // enum order, not switch order. A member with no case adds nothing. Dictionary.Add
            // throws on a duplicate key, so running this twice on the same tables would throw.
            foreach (P001PrefabType item in Enum.GetValues(typeof(P001PrefabType)))
            {
                string itemKey = item.ToString();
                switch (item)
                {
                    case P001PrefabType.Timeline_02_01:
                        // _prefabStepStates is one flat list across all prefabs. Twelve cases add
                        // one state, while Timeline_04_02 and Timeline_07_01 add three each, so
                        // the fourteen cases give 18 states rather than one per prefab.
                        _prefabStepStates.Add(StepState.认);
                        
                        // 翻页 is used only here. Timeline_09_02 uses Null, and every other case
                        // uses 切镜头 or 写字.
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.翻页);

                        // MatchMaterialGame, Timeline_04_02, Timeline_04_03, Timeline_07_02,
                        // CompareSizeGame, Timeline_08_02 and Timeline_09_02 get no book page
                        // entry, so prefabUseBookPageDic has no key for them.
                        prefabUseBookPageDic.Add(itemKey,new List<P001BookPageName>()
                        {
                            P001BookPageName.BookPage_1
                        });
                        
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05001.ogg"
                        });
                        
                        break;
                    case P001PrefabType.GetCakeMaterialsGame:
                        _prefabStepStates.Add(StepState.认);
                        
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);

                        prefabUseBookPageDic.Add(itemKey,new List<P001BookPageName>()
                        {
                            P001BookPageName.BookPage_1
                        });
                        
                        // Only "大" is taught here; MatchMaterialGame, DecorationCakeGame and
                        // CompareSizeGame teach both characters.
                        _prefabLearnCharactersDic.Add(item,new List<string>()
                        {
                            "大"
                        });

                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05011.ogg"
                        });

                        break;
                    case P001PrefabType.Timeline_04_01:
                        _prefabStepStates.Add(StepState.认);
                        
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);

                        prefabUseBookPageDic.Add(itemKey,new List<P001BookPageName>()
                        {
                            P001BookPageName.BookPage_1
                        });
                        
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05002.ogg"
                        });
                        break;
                    case P001PrefabType.MatchMaterialGame:
                        // This game sets only state, action, characters and track, with no book
                        // page entry.
                        _prefabStepStates.Add(StepState.认);
                        
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);

                        _prefabLearnCharactersDic.Add(item,new List<string>()
                        {
                            "大","小"
                        });

                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05012.ogg"
                        });
                        break;
                    case P001PrefabType.Timeline_04_02:
                        // Three states are added in the order 认, 写, 读 and paired with the 写字
                        // action; Timeline_07_01 repeats this pattern.
                        _prefabStepStates.Add(StepState.认);
                        _prefabStepStates.Add(StepState.写);
                        _prefabStepStates.Add(StepState.读);
                        
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.写字);
                        
                       
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05003.ogg"
                        });
                        break;
                    case P001PrefabType.Timeline_04_03:
                        // 学 is used only here and in Timeline_07_02, and neither case adds a book
                        // page.
                        _prefabStepStates.Add(StepState.学);
                        
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);

                        
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05004.ogg"
                        });
                        break;
                    case P001PrefabType.Timeline_05_01:
                        _prefabStepStates.Add(StepState.认);
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);

                        // BookPage_3 is used only by this prefab; every other book page entry uses
                        // BookPage_1.
                        prefabUseBookPageDic.Add(itemKey,new List<P001BookPageName>()
                        {
                            P001BookPageName.BookPage_3
                        });
                        
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05010.ogg"
                        });
                        break;
                    case P001PrefabType.DecorationCakeGame:
                        // 练 is used only for DecorationCakeGame and CompareSizeGame.
                        _prefabStepStates.Add(StepState.练);
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);
  
                        prefabUseBookPageDic.Add(itemKey,new List<P001BookPageName>()
                        {
                            P001BookPageName.BookPage_1
                        });
                        
                        _prefabLearnCharactersDic.Add(item,new List<string>()
                        {
                            "大","小"
                        });
                        
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05013.ogg"
                        });
                        
                        break;
                    case P001PrefabType.Timeline_07_01:
                        // Same three states and 写字 action as Timeline_04_02, but this case also
                        // adds BookPage_1.
                        _prefabStepStates.Add(StepState.认);
                        _prefabStepStates.Add(StepState.写);
                        _prefabStepStates.Add(StepState.读);
                        
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.写字);
                        
                        prefabUseBookPageDic.Add(itemKey,new List<P001BookPageName>()
                        {
                            P001BookPageName.BookPage_1
                        });
                        
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05005.ogg"
                        });
                        break;
                    case P001PrefabType.Timeline_07_02:
                        _prefabStepStates.Add(StepState.学);
                        
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);

                        
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05006.ogg"
                        });
                        break;
                    case P001PrefabType.Timeline_08_01:
                        _prefabStepStates.Add(StepState.认);
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);
                        prefabUseBookPageDic.Add(itemKey,new List<P001BookPageName>()
                        {
                            P001BookPageName.BookPage_1
                        });
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05008.ogg"
                        });
                        break;
                    case P001PrefabType.CompareSizeGame:
                        // No book page entry, unlike DecorationCakeGame, the other 练 case.
                        _prefabStepStates.Add(StepState.练);
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);

                        
                        _prefabLearnCharactersDic.Add(item,new List<string>()
                        {
                            "大","小"
                        });
                        
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05016.ogg"
                        });
                        break;
                    case P001PrefabType.Timeline_08_02:
                        _prefabStepStates.Add(StepState.认);
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.切镜头);
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05009.ogg"
                        });
                        break;
                    case P001PrefabType.Timeline_09_02:
                        _prefabStepStates.Add(StepState.认);
                        // Timeline_09_02 is the only prefab whose next action is Null. It reuses
                        // the 05009 track that Timeline_08_02 also plays.
                        _changeNextActionDic.Add(itemKey,ChangeNextActionType.Null);
                        _bgAudioDic.Add(itemKey,new List<string>()
                        {
                            "p_001.seg/audio/bgmhzjq05009.ogg"
                        });
                        break;
                }
            }
        }
        
        protected override void OnRemoved()
        {
        }
    }
}
