/*
 * Chooses the sprites for a candy mini-game, fixes its difficulty data and hands out both the
 * per-ball settings and the characters for each round, while tracking the candy widgets created
 * during play. ResetPlayerSprite fills a shared sprite stack whose first entry is the player's
 * sprite, and ResetAiSprite then takes AI sprites from the entries after it, so the player call
 * should come first. SetLevelData must run before GetChracters, which sizes its result from the
 * cached level data. AddCandy gives each candy widget a unique name that GetCandyWidget later
 * matches, and DestroyCandy empties that registry.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Homeland;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class HlCandySpriteProxy : BaseProxy
    {
        public const string NAME = "HlCandySpriteProxy";
        
        public int tryCount;

        public HlCandyLollipopLevelType lollipopLevelType;
        
        public HlToolDes currentToolEnum;

        private string _currentPlayerSpriteId;
        public string CurrentPlayerSpriteId => _currentPlayerSpriteId;

        private string[] _currentAiSpriteIds;
        
        private List<string> _stackSpriteId;

        private List<string> _characters;
        
        private HlCandyLevelData _currentLevelData;
        
        private List<HlCandyCandyItemWidget> _candyList;

        public float floor = 1.35f;
        
        public HlCandySpriteProxy() : base("HlCandySpriteProxy")
        {
        }

        public void ResetPlayerSprite()
        {
            // After this clear the list is always empty, so the block below always refetches the
            // collected sprites from GameProxy.
            if (_stackSpriteId != null && _stackSpriteId.Count > 0)
            {
                _stackSpriteId.Clear();
            }

            if (_stackSpriteId == null || _stackSpriteId.Count == 0)
            {
                _stackSpriteId = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetGotSprite();
                // The order OutOfOrder leaves is what decides which sprite ends up first, unless
                // the HomelandProxy sprite below takes the first slot.
                _stackSpriteId.OutOfOrder();

                // When HomelandProxy already holds a sprite, it is swapped into index 0 so the
                // player keeps it. Otherwise the new first entry is stored there for later calls.
                var checkCanRole = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetTempSuperMarketToCandySprite();
                if (checkCanRole != null)
                {
                    // Swap, not insert: the old first entry moves to where the stored sprite was,
                    // so the count stays the same. If the stored sprite is not in the list, the
                    // order is left unchanged.
                    for (var i = 0; i < _stackSpriteId.Count; i++)
                    {
                        if (_stackSpriteId[i] != checkCanRole) 
                            continue;
                        _stackSpriteId[i] = _stackSpriteId[0];
                        _stackSpriteId[0] = checkCanRole;
                        break;
                    }
                }
                else
                {
                    AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetTempSuperMarketToCandySprite(_stackSpriteId[0]);
                }
            }
            // With exactly one sprite this only logs, and the player still takes index 0.
            if(_stackSpriteId.Count < 2) XPI.Log.Info("可选择的精灵数目小于2", Color.red);
            _currentPlayerSpriteId = _stackSpriteId[0];
        }

        public string[] ResetAiSprite()
        {
            // The stack is only refetched when it holds fewer than two entries, so an existing
            // order from ResetPlayerSprite is kept.
            if (_stackSpriteId == null || _stackSpriteId.Count < 2)
            {
                _stackSpriteId = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetGotSprite();
                _stackSpriteId.OutOfOrder();
            }
            // Index 0 belongs to the player after ResetPlayerSprite. With three or more sprites
            // the two AIs take indexes 1 and 2; with two, the AIs are [0],[1]; with one, both AIs
            // and the player share [0].
            if (_stackSpriteId.Count < 2)
            {
                _currentAiSpriteIds = new []{_stackSpriteId[0], _stackSpriteId[0]};
            }else if (_stackSpriteId.Count < 3)
            {
                _currentAiSpriteIds = new []{_stackSpriteId[0],  _stackSpriteId[1]};
            }
            else
            {
                _currentAiSpriteIds = new[] {_stackSpriteId[1], _stackSpriteId[2]};
            }

            return _currentAiSpriteIds;
        }

        /// <summary>
        /// Returns the cached object as is when the requested type is already loaded. Otherwise it
        /// overwrites the same instance, so callers holding an earlier reference see the new
        /// values.
        /// </summary>
        public HlCandyLevelData SetLevelData(HlCandyLollipopLevelType levelType)
        {
            if (_currentLevelData == null)
            {
                _currentLevelData = new HlCandyLevelData();
            }
            else if (_currentLevelData.levelType == levelType)
            {
                return _currentLevelData;
            }

            // Indexes 0 to 2 of fallCandyRounds and fallCandyIntervals are written, so both arrays
            // must already have at least three slots.
            switch (levelType)
            {
                case HlCandyLollipopLevelType.简单:
                    _currentLevelData.levelType = HlCandyLollipopLevelType.简单;
                    _currentLevelData.fallCandyRounds[0] = 30;
                    _currentLevelData.fallCandyRounds[1] = 30;
                    _currentLevelData.fallCandyRounds[2] = 30;
                    _currentLevelData.fallCandyIntervals[0] = 7.0f;
                    _currentLevelData.fallCandyIntervals[1] = 7.0f;
                    _currentLevelData.fallCandyIntervals[2] = 7.0f;
                    _currentLevelData.fallObstacleInterval = 15;
                    _currentLevelData.goToCandyRate = 0.5f;
                    _currentLevelData.goToPlayerRate = 0.0f;
                    _currentLevelData.targetTime = 25;
                    break;
                case HlCandyLollipopLevelType.中等:
                    _currentLevelData.levelType = HlCandyLollipopLevelType.中等;
                    _currentLevelData.fallCandyRounds[0] = 30;
                    _currentLevelData.fallCandyRounds[1] = 30;
                    _currentLevelData.fallCandyRounds[2] = 40;
                    _currentLevelData.fallCandyIntervals[0] = 7.0f;
                    _currentLevelData.fallCandyIntervals[1] = 10.0f;
                    _currentLevelData.fallCandyIntervals[2] = 15.0f;
                    _currentLevelData.fallObstacleInterval = 15;
                    _currentLevelData.goToCandyRate = 0.8f;
                    _currentLevelData.goToPlayerRate = 0.4f;
                    _currentLevelData.targetTime = 30;
                    break;
                case HlCandyLollipopLevelType.困难:
                // Any unlisted type is treated as 困难, and levelType is stored as 困难, not as the
                // value passed in.
                default:
                    _currentLevelData.levelType = HlCandyLollipopLevelType.困难;
                    _currentLevelData.fallCandyRounds[0] = 30;
                    _currentLevelData.fallCandyRounds[1] = 40;
                    _currentLevelData.fallCandyRounds[2] = 50;
                    _currentLevelData.fallCandyIntervals[0] = 7.0f;
                    _currentLevelData.fallCandyIntervals[1] = 10.0f;
                    _currentLevelData.fallCandyIntervals[2] = 15.0f;
                    _currentLevelData.fallObstacleInterval = 10;
                    _currentLevelData.goToCandyRate = 1f;
                    _currentLevelData.goToPlayerRate = 0.4f;
                    _currentLevelData.targetTime = 30;
                    break;
            }
            return _currentLevelData;
        }

        public HlCandyLevelData GetCurrentLevelData()
        {
            return _currentLevelData;
        }

        /// <summary>
        /// Builds a new object on each call, so callers can change it freely. Acceleration rises
        /// and moveDuration falls from 球1 to 球4, and unlisted types fall back to 球5.
        /// </summary>
        public HlCandyBallData GetTargetBallData(HlCandyBallType ballType)
        {
            var hlBallData = new HlCandyBallData();
            switch (ballType)
            {
                case HlCandyBallType.球1:
                    hlBallData.type = HlCandyBallType.球1;
                    hlBallData.crushDistance = 5;
                    hlBallData.fallOutCandyCount = 15;
                    hlBallData.maxSpeed = 0.5f;
                    hlBallData.acceleration = 0.04f;
                    hlBallData.moveDuration = 20f;
                    hlBallData.idleDuration = 0f;
                    break;
                case HlCandyBallType.球2:
                    hlBallData.type = HlCandyBallType.球2;
                    hlBallData.crushDistance = 5;
                    hlBallData.fallOutCandyCount = 15;
                    hlBallData.maxSpeed = 0.5f;
                    hlBallData.acceleration = 0.05f;
                    hlBallData.moveDuration = 15f;
                    hlBallData.idleDuration = 0f;
                    break;
                case HlCandyBallType.球3:
                    hlBallData.type = HlCandyBallType.球3;
                    hlBallData.crushDistance = 5;
                    hlBallData.fallOutCandyCount = 10;
                    hlBallData.maxSpeed = 0.5f;
                    hlBallData.acceleration = 0.06f;
                    hlBallData.moveDuration = 10f;
                    hlBallData.idleDuration = 0f;
                    break;
                case HlCandyBallType.球4:
                    hlBallData.type = HlCandyBallType.球4;
                    hlBallData.crushDistance = 5;
                    hlBallData.fallOutCandyCount = 10;
                    hlBallData.maxSpeed = 0.5f;
                    hlBallData.acceleration = 0.08f;
                    hlBallData.moveDuration = 5f;
                    hlBallData.idleDuration = 0f;
                    break;
                case HlCandyBallType.球5:
                default:
                    hlBallData.type = HlCandyBallType.球5;
                    hlBallData.crushDistance = 5;
                    hlBallData.fallOutCandyCount = 5;
                    hlBallData.maxSpeed = 0.5f;
                    hlBallData.acceleration = 0.1f;
                    hlBallData.moveDuration = 5f;
                    hlBallData.idleDuration = 0f;
                    break;
            }
            
            return hlBallData;
        }

        /// <summary>
        /// Returns one character per entry in fallCandyRounds, so SetLevelData must have run first.
        /// </summary>
        public string[] GetChracters()
        {
            if (_characters == null)
            {
                _characters = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetDefaultDownloadWordLists();
            }
            // With the level data above this is 3 entries.
            var amount = _currentLevelData.fallCandyRounds.Length;
            var resultCharacters = new List<string>();
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            var segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            var character = "";
            // This local counter hides the public tryCount field, which is not changed here.
            var tryCount = 0;
            while (resultCharacters.Count < amount)
            {
                if (_characters.Count == 0)
                {
                    _characters = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetDefaultDownloadWordLists();
                }
                // Unity's integer Random.Range excludes the upper bound, so any index of the pool
                // can be drawn. Each draw is removed from the pool, so picks do not repeat until
                // it is refilled. After a refill, a character already chosen can come up again.
                character = _characters[Random.Range(0, _characters.Count)];
                _characters.Remove(character);
                // Only characters whose segment needs no update are accepted. The rest are
                // discarded, and the loop draws again.
                if (!segmentDownloadProxy.CheckNeedUpdateSegment(segmentProxy.GetTargetWordSegmentName(character), false))
                {
                    resultCharacters.Add(character);
                    XPI.Log.Info($"添加字：{character}", Color.green);
                }
                tryCount++;
                // If 1000 draws pass without enough usable characters, the rest are padded with
                // the fixed string "一". For example, with amount 3 and one accepted character, two
                // are appended.
                if (tryCount > 1000)
                {
                    var needAddCount = amount - resultCharacters.Count;
                    for (int i = 0; i < needAddCount; i++)
                    {
                        resultCharacters.Add("一");
                    }
                    break;
                }
            }

            return resultCharacters.ToArray();
        }

        public void AddCandy(HlCandyCandyItemWidget itemWidget)
        {
            if (_candyList == null)
            {
                _candyList = new List<HlCandyCandyItemWidget>();
            }
            // The current count is appended to the name, so the first candy named "candy" becomes
            // "candy0" and the second "candy1". GetCandyWidget must be given this suffixed name.
            itemWidget.candy.name += _candyList.Count;
            _candyList.Add(itemWidget);
        }
        
        /// <summary>
        /// AddCandy creates the list, so this must not run before any candy has been added. When
        /// nothing matches, it logs an error and returns null.
        /// </summary>
        public HlCandyCandyItemWidget GetCandyWidget(string targetName)
        {
            for (var i = 0; i < _candyList.Count; i++)
            {
                if (_candyList[i].candy.name != targetName) continue;
                return _candyList[i];
            }
            XPI.Log.Error("未找到目标糖果 检查生成或者检测对象！！" + targetName);
            return null;
        }

        public void DestroyCandy()
        {
            if (_candyList == null) return;
            // Walks backwards and disposes only widgets flagged isFree. Clear then drops every
            // entry, so the next AddCandy suffixes start again from 0.
            for (var i = _candyList.Count - 1;i >= 0;i--)
            {
                if(!_candyList[i].isFree) continue;
                _candyList[i].Dispose(true);
                _candyList[i] = null;
            }
            _candyList.Clear();
        }

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {

        }
    }
}
