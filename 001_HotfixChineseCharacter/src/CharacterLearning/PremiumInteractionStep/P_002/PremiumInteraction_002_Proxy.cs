/*
 * Fills the base proxy's collections for interaction step 2. Each P002PrefabType is mapped to an
 * asset path, and 三 and 四 are listed for writing with voice clips. Each prefab also gets its step
 * states, next-action type and background music, and four games also get the character they
 * practise. OnRegistered additionally sets the offset used for combined writing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    /// <summary>
    /// 步骤2代码
    /// </summary>
    public class PremiumInteraction_002_Proxy : PremiumInteractionBaseProxy<P002BookPageName, P002PrefabType>
    {
        /// <summary>
        /// Passed to the base constructor.
        /// </summary>
        public const string NAME = "PremiumInteraction_002_Proxy";

        public PremiumInteraction_002_Proxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // Assigned after base.OnRegistered, so any value the base set there is replaced.
            _stepProxy.WritingCombineLocalPos = new Vector3(-15f, -10f, 0);
        }

        protected override void SetLoadPrefabDic()
        {
            // Keys are enum member names via ToString, so renaming a member changes its key.
            // Timeline prefabs load from p_002_tl.seg and game prefabs from p_002_game.seg, except
            // TimelineOpenGiftInteraction, which comes from the timeline bundle.
            _prefabLoadPathDic = new Dictionary<string, string>
            {
                { P002PrefabType.Timeline_01.ToString(), "p_002_tl.seg/prefab/timeline_01.prefab" },
                { P002PrefabType.Timeline_02.ToString(), "p_002_tl.seg/prefab/timeline_02.prefab" },
                { P002PrefabType.Timeline_03.ToString(), "p_002_tl.seg/prefab/timeline_03.prefab" },
                { P002PrefabType.Timeline_04.ToString(), "p_002_tl.seg/prefab/timeline_04.prefab" },
                { P002PrefabType.Timeline_05.ToString(), "p_002_tl.seg/prefab/timeline_05.prefab" },
                { P002PrefabType.Timeline_06.ToString(), "p_002_tl.seg/prefab/timeline_06.prefab" },
                { P002PrefabType.Timeline_07.ToString(), "p_002_tl.seg/prefab/timeline_07.prefab" },
                { P002PrefabType.Timeline_08.ToString(), "p_002_tl.seg/prefab/timeline_08.prefab" },
                { P002PrefabType.Timeline_09.ToString(), "p_002_tl.seg/prefab/timeline_09.prefab" },

                { P002PrefabType.CakeStackingGame.ToString(), "p_002_game.seg/prefab/cakestackinggame.prefab" },
                { P002PrefabType.PlaceCandlesGame.ToString(), "p_002_game.seg/prefab/placecandlesgame.prefab" },
                { P002PrefabType.CutTheCakeGame.ToString(), "p_002_game.seg/prefab/cutthecakegame.prefab" },
                { P002PrefabType.EatCakeGame.ToString(), "p_002_game.seg/prefab/eatcakegame.prefab" },
                { P002PrefabType.AssembleRailGame.ToString(), "p_002_game.seg/prefab/assemblerailgame.prefab" },
                { P002PrefabType.AssembleTrainGame.ToString(), "p_002_game.seg/prefab/assembletraingame.prefab" },
                { P002PrefabType.TimelineOpenGiftInteraction.ToString(), "p_002_tl.seg/prefab/timelineopengiftinteraction.prefab" },
            };
        }

        protected override void SetWritePanelList()
        {
            // Replaces the list with two entries, 三 then 四, each paired with its own voice clip.
            _writePanelList = new List<WriteCharacterInfo>
            {
                new WriteCharacterInfo("三", 0,"p_002.seg/audio/voice/vhzjq04063.ogg"),
                new WriteCharacterInfo("四", 0,"p_002.seg/audio/voice/vhzjq04064.ogg"),
            };
        }

        protected override void SetStepProxyParameter()
        {
            // Enum.GetValues returns members sorted by underlying value, so entries are appended
            // in enum order, not in case order. A member without a case adds nothing.
            foreach (P002PrefabType p in System.Enum.GetValues(typeof(P002PrefabType)))
            {
                string _pname = p.ToString();
                switch (p)
                {
                    case P002PrefabType.Timeline_01:
                        {
                            // _prefabStepStates is not one entry per prefab: Timeline_02 and
                            // Timeline_07 add three states each. An index into it therefore does
                            // not match a prefab's position in the enum.
                            _prefabStepStates.Add(StepState.认);
                            // Dictionary.Add throws on a duplicate key, so each member may be
                            // handled once, and running this twice on the same dictionaries would
                            // throw.
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04002.ogg" });
                            break;
                        }
                    case P002PrefabType.Timeline_02:
                        {
                            _prefabStepStates.Add(StepState.认);
                            _prefabStepStates.Add(StepState.写);
                            _prefabStepStates.Add(StepState.读);
                            // Paired with the 认, 写, 读 states above, this is one of the two prefabs
                            // whose next action is 写字.
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.写字);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04003.ogg" });
                            break;
                        }
                    case P002PrefabType.Timeline_03:
                        {
                            // The only state here is 学, and the same holds for Timeline_08.
                            _prefabStepStates.Add(StepState.学);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04004.ogg" });
                            break;
                        }
                    case P002PrefabType.PlaceCandlesGame:
                        {
                            _prefabStepStates.Add(StepState.练);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            // _prefabLearnCharactersDic is keyed by the enum value, unlike the
                            // string-keyed dictionaries. Only PlaceCandlesGame and
                            // CakeStackingGame (三) and the two Assemble games (四) get entries.
                            _prefabLearnCharactersDic.Add(p, new List<string> { "三" });
                            // Every game case shares the 05014 background track, while each
                            // timeline has its own.
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq05014.ogg" });
                            break;
                        }
                    case P002PrefabType.Timeline_04:
                        {
                            _prefabStepStates.Add(StepState.认);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04001.ogg" });
                            break;
                        }
                    case P002PrefabType.CakeStackingGame:
                        {
                            // Although it is a game, CakeStackingGame is marked 认, whereas
                            // PlaceCandlesGame and CutTheCakeGame use 练.
                            _prefabStepStates.Add(StepState.认);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _prefabLearnCharactersDic.Add(p, new List<string> { "三" });
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq05014.ogg" });
                            break;
                        }
                    case P002PrefabType.CutTheCakeGame:
                        {
                            // CutTheCakeGame practises but adds no learn-character entry.
                            _prefabStepStates.Add(StepState.练);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq05014.ogg" });
                            break;
                        }
                    case P002PrefabType.EatCakeGame:
                        {
                            _prefabStepStates.Add(StepState.认);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq05014.ogg" });
                            break;
                        }
                    case P002PrefabType.Timeline_05:
                        {
                            _prefabStepStates.Add(StepState.认);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04006.ogg" });
                            break;
                        }
                    case P002PrefabType.TimelineOpenGiftInteraction:
                        {
                            _prefabStepStates.Add(StepState.认);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04007.ogg" });
                            break;
                        }
                    case P002PrefabType.Timeline_06:
                        {
                            _prefabStepStates.Add(StepState.认);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04008.ogg" });
                            break;
                        }
                    case P002PrefabType.AssembleRailGame:
                        {
                            _prefabStepStates.Add(StepState.认);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            // The rail and train games both map to 四.
                            _prefabLearnCharactersDic.Add(p, new List<string> { "四" });
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq05014.ogg" });
                            break;
                        }
                    case P002PrefabType.Timeline_07:
                        {
                            _prefabStepStates.Add(StepState.认);
                            _prefabStepStates.Add(StepState.写);
                            _prefabStepStates.Add(StepState.读);
                            // Same three states and 写字 next action as Timeline_02.
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.写字);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04009.ogg" });
                            break;
                        }
                    case P002PrefabType.Timeline_08:
                        {
                            _prefabStepStates.Add(StepState.学);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04010.ogg" });
                            break;
                        }
                    case P002PrefabType.AssembleTrainGame:
                        {
                            // The second game tied to 四, marked 练 where AssembleRailGame uses 认.
                            _prefabStepStates.Add(StepState.练);
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.切镜头);
                            _prefabLearnCharactersDic.Add(p, new List<string> { "四" });
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq05014.ogg" });
                            break;
                        }
                    case P002PrefabType.Timeline_09:
                        {
                            _prefabStepStates.Add(StepState.认);
                            // Timeline_09 is the only prefab given the Null next-action type.
                            _changeNextActionDic.Add(_pname, ChangeNextActionType.Null);
                            _bgAudioDic.Add(_pname, new List<string> { "p_002.seg/audio/bgmhzjq04011.ogg" });
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Empty body: nothing runs here on removal, and base.OnRemoved is not called.
        /// </summary>
        protected override void OnRemoved()
        {
        }
    }
}
