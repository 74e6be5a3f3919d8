/*
 * Builds a puzzle map from the characters held by the proxy. It looks up each character's
 * WordLibrary row, chooses four question types and four card strings based on how many characters
 * there are, and hands the card strings to the proxy. It then wraps each child of "交互道具" as a door
 * or bridge widget. InitMap must run first, because it fills _doorList, _bridgeList and _cardList,
 * which every later method reads. Card hits and guide requests are resolved by matching a
 * Transform by reference against the bound widgets. Each guide method keeps the widget it started
 * in guideCard or thinkBox, so the matching stop method can end it and clear the field.
 */
using System.Collections.Generic;
using App.Main.Effects;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 道具场景管理
    /// </summary>
    public class CharacterUsingMapManager : BaseWidget
    {
        /// <summary>
        /// 字库数据
        /// </summary>
        private WordLibrary[] _characterData;
        
        /// <summary>
        /// Fetched from the facade in InitMap; supplies the character strings and receives the
        /// built card lists through SetDataList.
        /// </summary>
        private CharacterUsingManagerProxy _proxy;
        
        private string[] _words;
        
        private List<CharacterUsingWoodenDoor> _doorList;
        
        private List<CharacterUsingWoodenBridge> _bridgeList;
        
        private List<CharacterUsingCharacterCard> _cardList;

        /// <summary>
        /// One PropType per child of "交互道具", read by child index in BindInteractiveProps; InitMap
        /// always builds it with four entries.
        /// </summary>
        private List<PropType> _questionsTypeList;

        /// <summary>
        /// Parallel to _cardWordList: entry k here is either a character's WORD or its first term,
        /// and entry k of _cardWordList is that same character's WORD.
        /// </summary>
        private List<string> _cardDataList;
        
        private List<string> _cardWordList;

        /// <summary>
        /// 注入特效播放
        /// </summary>
        private EffectPlayer _effectPlayer;
        
        /// <summary>
        /// 卡片引导索引
        /// </summary>
        public int cardGuideIndex = 0;
        
        /// <summary>
        /// 思考框引导索引
        /// </summary>
        public int thinkBoxGuideIndex = 0;
        
        /// <summary>
        /// 引导思考框
        /// </summary>
        public CharacterUsingThinkBox thinkBox;

        /// <summary>
        /// 引导卡片
        /// </summary>
        public CharacterUsingCharacterCard guideCard;
        
        protected CharacterUsingMapManager(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        public void InitMap()
        {
            _proxy = AppCore.Facade.GetProxy<CharacterUsingManagerProxy>("CharacterUsingManagerProxy");

            _words = _proxy.Characters;
            // This single player is handed to every door and bridge and is also used by
            // ShowInjectEnergyEffect, so it must be found before BindInteractiveProps runs.
            _effectPlayer = transform.Find("EffectPlayer").GetComponent<EffectPlayer>();
            _effectPlayer.Play("传送门特效");
            
            //获取字库数据
            _characterData = new WordLibrary[_words.Length];
            // Each character string is the lookup key, so _characterData[i] always belongs to
            // _words[i].
            for (int i = 0; i < _words.Length; i++)
            {
                var word = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.WordLibrary>(_words[i]);
                _characterData[i] = word;
            }
            
            // The number of characters picks the layout of the four slots. With one character,
            // every slot uses it and the fourth card text is its first term. With two characters,
            // slots 0–1 use the first character and slots 2–3 the second, each as WORD then
            // Terms[0]. Either way Terms must hold at least one entry.
            switch (_words.Length)
            {
                case 1:
                    _questionsTypeList = new List<PropType> {PropType.Character, PropType.SinglePhrase, PropType.Character, PropType.Sentence};
                    _cardDataList = new List<string> { 
                        _characterData[0].WORD, _characterData[0].WORD, _characterData[0].WORD,
                        _characterData[0].Terms[0]};
                    _cardWordList = new List<string>
                    {
                        _characterData[0].WORD, _characterData[0].WORD, _characterData[0].WORD, _characterData[0].WORD
                    };
                    break;
                case 2:
                    _questionsTypeList = new List<PropType> {PropType.SinglePhrase, PropType.Sentence, PropType.SinglePhrase, PropType.Sentence};
                    _cardDataList = new List<string> { 
                        _characterData[0].WORD, _characterData[0].Terms[0],
                        _characterData[1].WORD, _characterData[1].Terms[0] };
                    _cardWordList = new List<string>
                    {
                        _characterData[0].WORD, _characterData[0].WORD,
                        _characterData[1].WORD, _characterData[1].WORD
                    };
                    break;
            }
            
            // The two lists have to be complete before this call, since the proxy receives them
            // together.
            _proxy.SetDataList(_cardWordList, _cardDataList);

            // Binding reads _questionsTypeList and _characterData, so it has to come after both
            // are filled.
            BindInteractiveProps();
        }

        /// <summary>
        /// 绑定交互控件
        /// </summary>
        private void BindInteractiveProps()
        {
            var parent = transform.Find("交互道具");
            var dataIndex = 0;
            
            _doorList = new List<CharacterUsingWoodenDoor>();
            _bridgeList = new List<CharacterUsingWoodenBridge>();
            _cardList = new List<CharacterUsingCharacterCard>();
            for (int i = 0; i < parent.childCount; i++)
            {
                var use = parent.GetChild(i);
                // Child i takes question type i, so the child order under "交互道具" must match the
                // four-entry type list.
                var type = _questionsTypeList[i];

                // With two characters, dataIndex steps at i = 2 only: children 0 and 1 use
                // character 0, children 2 and 3 use character 1, matching the pairs built in
                // InitMap. With one character it stays 0.
                if (i != 0 && i % 2 == 0 && _words.Length == 2)
                {
                    dataIndex++;
                }
                
                // A child whose name contains neither marker gets no widget but still uses up its
                // question-type slot.
                if (use.name.Contains("木门"))
                {
                    BindWoodDoorWidget(_characterData[dataIndex], use,type);
                }
                else if (use.name.Contains("木桥"))
                {
                    BindWoodBridgeWidget(_characterData[dataIndex], use,type);
                }
            }
        }
        
        /// <summary>
        /// 绑定木门
        /// </summary>
        /// <param name="word">词语数据</param>
        /// <param name="door">木门控件组</param>
        /// <param name="type">问题类型</param>
        private void BindWoodDoorWidget(WordLibrary word,Transform door, PropType type)
        {
            var woodDoor = AddWidget<CharacterUsingWoodenDoor>(door);
            woodDoor.Init(word, type, _effectPlayer);
            _doorList.Add(woodDoor);
        }
        
        /// <summary>
        /// 绑定木桥
        /// </summary>
        /// <param name="word">词语数据</param>
        /// <param name="bridge">木桥控件组</param>
        /// <param name="type">问题类型</param>
        private void BindWoodBridgeWidget(WordLibrary word,Transform bridge, PropType type)
        {
            var woodBridge = AddWidget<CharacterUsingWoodenBridge>(bridge);
            woodBridge.Init(word, type, _effectPlayer);
            _bridgeList.Add(woodBridge);
        }

        /// <summary>
        /// 显示场景内道具
        /// </summary>
        public void ShowMapProp()
        {
            //显示通关问题思考框
            for (int i = 0; i < _doorList.Count; i++)
            {
                _doorList[i].ShowThinkBox();
            }

            for (int i = 0; i < _bridgeList.Count; i++)
            {
                _bridgeList[i].LoadThinkBox();
            }
        }
        
        /// <summary>
        /// 检查碰撞目标，执行事件
        /// </summary>
        /// <param name="card">卡片</param>
        /// <param name="other">碰撞目标</param>
        public void CheckFlyTarget(Transform card, Transform other)
        {
            // The name decides which list to search, and the widget is then found by comparing
            // transforms. A hit on an object that is not a bound widget finds nothing, and the
            // null-conditional call skips it.
            if (other.name.Contains("木门"))
            {
                CharacterUsingWoodenDoor door = null;
                
                for (int i = 0; i < _doorList.Count; i++)
                {
                    if (_doorList[i].transform == other.transform)
                    {
                        door = _doorList[i];
                        break;
                    }
                }
                
                door?.ColliderWithPlayer(card);
            }
            else if(other.name.Contains("木桥"))
            {
                CharacterUsingWoodenBridge bridge = null;
                
                for (int i = 0; i < _bridgeList.Count; i++)
                {
                    if (_bridgeList[i].transform == other.transform)
                    {
                        bridge = _bridgeList[i];
                        break;
                    }
                }
                
                bridge?.ColliderWithPlayer(card);
            }
        }
        
        /// <summary>
        /// Adds the card put on the maze for the next round, so a card's index is its round.
        /// </summary>
        /// <param name="card">卡片</param>
        public void AddCard(CharacterUsingCharacterCard card)
        {
            _cardList.Add(card);
        }
        
        /// <summary>
        /// 寻路卡片引导
        /// </summary>
        public void CardGuide()
        {
            // Cards are added one per round as they are put on the maze, so this guard returns early
            // while this round's card is not on the maze yet.
            if (_cardList == null || _cardList.Count <= cardGuideIndex) return;
            
            // Stored so StopCardGuide, and SKipEvent through it, can end this card's guide later.
            guideCard = _cardList[cardGuideIndex];
            guideCard.CharacterCardGuide();
        }
        
        /// <summary>
        /// 停止卡片引导
        /// </summary>
        public void StopCardGuide()
        {
            guideCard?.StopCharacterCardGuide();
            guideCard = null;
        }
        
        /// <summary>
        /// 思考框引导
        /// </summary>
        public void ThinkBoxGuide()
        {
            // Returns the thinkBoxGuideIndex-th child of "交互道具", or a bridge's "引导点" child. If
            // that child is missing, the result is null and the method returns.
            var tr = GetNearestGuidePoint(true);
            if (tr == null) return;
            // Climbs from a bridge's guide point back to the bridge itself, so the name test and
            // transform match below see the widget's own transform.
            if (tr.parent != null && tr.parent.name.Contains("木桥")) tr = tr.parent;
            
            if (tr.name.Contains("木门"))
            {  
                CharacterUsingWoodenDoor door = null;
                
                for (int i = 0; i < _doorList.Count; i++)
                {
                    if (_doorList[i].transform == tr.transform)
                    {
                        door = _doorList[i];
                        break;
                    }
                }

                if (door != null)
                {
                    // Kept so StopThinkGuide can end this think box's guide.
                    thinkBox = door.thinkBox;
                    thinkBox.CharacterThinkBoxGuide();
                }
            }
            else if (tr.name.Contains("木桥"))
            {
                CharacterUsingWoodenBridge bridge = null;
                
                for (int i = 0; i < _bridgeList.Count; i++)
                {
                    if (_bridgeList[i].transform == tr.transform)
                    {
                        bridge = _bridgeList[i];
                        break;
                    }
                }

                if (bridge != null)
                {
                    thinkBox = bridge.thinkBox;
                    thinkBox.CharacterThinkBoxGuide();
                }
            }
        }

        /// <summary>
        /// 停止思考框引导
        /// </summary>
        public void StopThinkGuide()
        {
            thinkBox?.StopCharacterThinkBoxGuide();
            thinkBox = null;
        }
        
        /// <summary>
        /// 获取最近的引导点
        /// </summary>
        /// <param name="findCard">查找目标（卡片/思考框）</param>
        public Transform GetNearestGuidePoint(bool findCard)
        {
            // The child is chosen purely by index, with no distance comparison. true reads "交互道具"
            // at thinkBoxGuideIndex; false reads "字卡" at cardGuideIndex.
            try
            {
                // 获取容器
                var container = transform.Find(findCard ? "交互道具" : "字卡");
                if (container == null) 
                {
                    Log.Error($"找不到容器: {(findCard ? "交互道具" : "字卡")}");
                    return null;
                }

                // 获取子物体数量
                int childCount = container.childCount;
            
                // 获取当前索引
                int targetIndex = findCard ? thinkBoxGuideIndex : cardGuideIndex;
            
                // 验证索引
                if (targetIndex < 0 || targetIndex >= childCount)
                {
                    // An index outside the children, for example 4 when there are four children,
                    // yields null, which ThinkBoxGuide treats as nothing to guide.
                    return null;
                }
            
                // 获取目标物体
                Transform targetTr = container.GetChild(targetIndex);
                
                // Bridges hand back their "引导点" child instead of themselves; Find gives null if it
                // is absent.
                if (targetTr.name.Contains("木桥"))
                {
                    targetTr = targetTr.Find("引导点");
                }
            
                return targetTr;
            }
            catch (System.Exception e)
            {
                // Any exception during lookup is logged and turned into a null result rather than
                // propagated.
                Log.Error($"GetNearestGuidePoint错误: {e}");
                return null;
            }
        }

        /// <summary>
        /// 播放能量注入特效
        /// </summary>
        /// <param name="tr"></param>
        public void ShowInjectEnergyEffect(Transform tr)
        {
            // The effect is chosen by the target's GameObject name appended to a fixed prefix.
            // Before InitMap, _effectPlayer is null and nothing plays.
            var name = "能量注入机关特效_" + tr.name;
            _effectPlayer?.Play(name);
        }

        /// <summary>
        /// 跳过事件
        /// </summary>
        public void SKipEvent()
        {
            // Nothing is skipped unless at least one door and one bridge were bound; both lists
            // exist only after InitMap.
            if (_doorList.Count <= 0 || _bridgeList.Count <= 0) return;
            
            foreach (var door in _doorList)
            {
                if (door != null && door.thinkBox != null)
                {
                    door.thinkBox.SkipStopThinkBox();
                }
            }

            foreach (var bridge in _bridgeList)
            {
                if (bridge != null && bridge.thinkBox != null)
                {
                    bridge.thinkBox.SkipStopThinkBox();
                }
            }
            
            // The card guide is stopped here too, which also clears guideCard.
            StopCardGuide();
        }
    }
}
