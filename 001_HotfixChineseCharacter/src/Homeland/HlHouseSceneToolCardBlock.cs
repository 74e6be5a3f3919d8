/*
 * Sets up a building's word-card questions and the scene tools they unlock, once the free
 * checkpoint is finished. InitSceneTool first rebuilds tools saved in _buildingSceneToolData and
 * then, if questions remain, loads one card widget and shows a card drawn from the card types and
 * born points that no saved tool uses. FinishQuestionCard turns the answered card into a tool at
 * the card's point, saves the change and, after a short delay, shows the next card or disposes the
 * card. EndDragCallback uses up saved tool counts on successful drags. SetIsCanInteractive passes
 * the interactive flag to the card and to every spawned tool.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
	/// <summary>
    /// 油漆桶高度场景变化字卡
	/// </summary>
	public class HlHouseSceneToolCardBlock : HomelandSceneToolCardBlock
	{
		/// <summary>
		/// Passed to the base constructor as this block's name.
		/// </summary>
		public const string NAME = "HlHouseSceneToolCardBlock";

        /// <summary>
        /// 本轮题目道具牌组
        /// </summary>
        private HlHouseSceneCardWidget _cardWidget;
        /// <summary>
        /// 场景中摆开的场景道具
        /// </summary>
        private List<HlHouseSceneToolManagerWidget> _houseSceneToolManagerLists;
        /// <summary>
        /// 未生成的道具类型集合
        /// </summary>
        private List<SceneToolType> _stackSceneTools;
        /// <summary>
        /// 未生成的生成点index
        /// </summary>
        private List<int> _cardBornAreaIndex;
        /// <summary>
        /// HlHouseProxy
        /// </summary>
        private HlHouseProxy _houseProxy;

        public HlHouseSceneToolCardBlock() : base(NAME)
		{
			
		}

        protected override async void InitSceneTool(HlBuildingType buildingType, Transform transform)
        {
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsFinishFreeCheckpoint())
            {
                base.InitSceneTool(buildingType, transform);

                _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
                _houseSceneToolManagerLists = new List<HlHouseSceneToolManagerWidget>();

                // DestroyImmediate takes the points out of the hierarchy at once, so the
                // childCount and name lookups that follow no longer see them; saved tools on those
                // points then find no match and are not rebuilt.
                if (_houseProxy.isCloseGarden)
                {
                    UnityEngine.Object.DestroyImmediate(_cardPointParent.Find("花园点位1").gameObject);
                    UnityEngine.Object.DestroyImmediate(_cardPointParent.Find("花园点位2").gameObject);
                    UnityEngine.Object.DestroyImmediate(_cardPointParent.Find("花园点位3").gameObject);
                }

                if (_buildingSceneToolData.sceneToolDataLists.Count > 0)
                {
                    await InitSceneToolData();
                    // The block can be torn down while assets load, so each await is followed by a
                    // Destroyed check before any more setup.
                    if (Destroyed) return;
                }

                if (_buildingSceneToolData.questionCount > 0)
                {
                    await InitSceneCardData();
                    if (Destroyed) return;
                }
            }
        }

        public override void CloseQuestionPanelByCloseButton()
        {
            base.CloseQuestionPanelByCloseButton();
            AppCore.Facade.SendNotification("hlhousespritecmds_continue_sprite_move");
            _cardWidget.ResetCardByCloseQuestionPanel();
        }

        private async UniTask InitSceneCardData()
        {
            // Each of the five card types appears once; types already used by saved tools are
            // removed below.
            _stackSceneTools = new List<SceneToolType>
            {
                SceneToolType.字卡道具_菠萝,
                SceneToolType.字卡道具_哈密瓜,
                SceneToolType.字卡道具_鱼,
                SceneToolType.字卡道具_芝士,
                SceneToolType.字卡道具_虾,
            };
            _cardBornAreaIndex = new List<int>();
            // Builds indices from the last child down, e.g. 6 children give [5, 4, 3, 2, 1, 0].
            for (var j = _cardPointParent.childCount; j > 0; j--)
            {
                _cardBornAreaIndex.Add(j - 1);
            }

            for (int i = 0; i < _buildingSceneToolData.sceneToolDataLists.Count; i++)
            {
                // Each type is in the list at most once, so one Remove fully excludes a type used
                // by a saved tool.
                if (_stackSceneTools.Exists(x => x == _buildingSceneToolData.sceneToolDataLists[i].sceneToolType))
                {
                    _stackSceneTools.Remove(_buildingSceneToolData.sceneToolDataLists[i].sceneToolType);
                }

                // Only the first child whose name matches the saved born point is excluded.
                for (var j = 0; j < _cardPointParent.childCount; j++)
                {
                    if (_cardPointParent.GetChild(j).name == _buildingSceneToolData.sceneToolDataLists[i].bornPointName)
                    {
                        _cardBornAreaIndex.Remove(j);
                        break;
                    }
                }
            }
            // Both lists are reordered by ChineseCharacterUtility.OutOfOrder before
            // GenerateSceneCard takes their front items.
            ChineseCharacterUtility.OutOfOrder(_stackSceneTools);
            ChineseCharacterUtility.OutOfOrder(_cardBornAreaIndex);

            IRes<GameObject> result = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/字卡道具/字卡模型.prefab", Token);

            if (Destroyed || !result.IsLoaded)
                return;

            // The card is added as a child after the index list was built, so its own child index
            // can never be picked as a born point.
            _cardWidget = AddWidget<HlHouseSceneCardWidget>(UnityEngine.Object.Instantiate(result.Result, _cardPointParent).transform);
            GenerateSceneCard();
        }

        private void GenerateSceneCard()
        {
            // Precondition: both lists are non-empty; otherwise indexing [0] throws.
            var sceneToolType = _stackSceneTools[0];
            var cardTransform = _cardPointParent.GetChild(_cardBornAreaIndex[0]);

            _stackSceneTools.RemoveAt(0);
            _cardBornAreaIndex.RemoveAt(0);

            string path;
            switch (sceneToolType)
            {
                case SceneToolType.字卡道具_鱼:
                    path = "homeland.seg/texture/拼字互动/道具/鱼.png";
                    break;
                case SceneToolType.字卡道具_虾:
                    path = "homeland.seg/texture/拼字互动/道具/虾.png";
                    break;
                case SceneToolType.字卡道具_芝士:
                    path = "homeland.seg/texture/拼字互动/道具/芝士.png";
                    break;
                case SceneToolType.字卡道具_菠萝:
                    path = "homeland.seg/texture/拼字互动/道具/菠萝.png";
                    break;
                case SceneToolType.字卡道具_哈密瓜:
                    path = "homeland.seg/texture/拼字互动/道具/哈密瓜.png";
                    break;
                // Any other type falls back to the same texture path as the 字卡道具_虾 case.
                default:
                    path = "homeland.seg/texture/拼字互动/道具/虾.png";
                    break;
            }

            XPI.Log.Info($"本轮字卡：{sceneToolType}");
            _cardWidget.InitCard(sceneToolType, path, cardTransform);
            // The new card starts with the block's current interactive state.
            _cardWidget.SetIsCanClick(_isCanInteractive);
        }

        /// <summary>
        /// Whatever the card widget's parent is when this runs is used as the born point: the new
        /// tool is instantiated under it and saved under its name.
        /// </summary>
        protected override async void FinishQuestionCard(SceneToolType sceneToolType)
        {
            base.FinishQuestionCard(sceneToolType);
            AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", "触发字卡答题 锁定屏幕");
            AppCore.Facade.SendNotification("hlhousespritecmds_continue_sprite_move");
            XPI.Log.Info("触发场景变化字卡表现");
            IRes<GameObject> result = await AppCore.Res.LoadAsync<GameObject>(GetPrefabPath(sceneToolType), Token);

            if (Destroyed || !result.IsLoaded)
                return;
            
            var sceneToolManagerWidget = AddWidget<HlHouseSceneToolManagerWidget>(UnityEngine.Object.Instantiate(result.Result, _cardWidget.transform.parent).transform);
            _houseSceneToolManagerLists.Add(sceneToolManagerWidget);
            sceneToolManagerWidget.InitTool(BeginDragCallback, EndDragCallback,
                sceneToolType, _cardWidget.transform.parent.name);
            _cardWidget.ShowReplaceEffect();
            sceneToolManagerWidget.ShowTool();
            sceneToolManagerWidget.SetIsCanInteractive(_isCanInteractive);
            // The question count is decremented and the new tool entry added before
            // UpdateBuildingSceneToolData, so the saved data already includes this answer.
            _buildingSceneToolData.questionCount -= 1;
            HlSceneToolData sceneToolData = new HlSceneToolData(sceneToolType, sceneToolManagerWidget.GetParentPointName(),
                sceneToolManagerWidget.GetChildCount());
            _buildingSceneToolData.sceneToolDataLists.Add(sceneToolData);
            _homelandProxy.UpdateBuildingSceneToolData(_buildingSceneToolData);
            // This delay gets no Token, so Destroyed is checked again afterwards.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

            if (Destroyed)
                return;
            
            // With no questions left the card widget is disposed; otherwise it is reset and
            // refilled with the next type and point.
            if (_buildingSceneToolData.questionCount == 0)
            {
                _cardWidget.Dispose(true);
            }
            else
            {
                _cardWidget.ResetCard();
                GenerateSceneCard();
            }
        }

        protected override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);

            // Both checks are needed because this can run before InitSceneTool has created the
            // card or the list, or when the checkpoint gate skipped setup.
            if (_cardWidget != null)
            {
                _cardWidget.SetIsCanClick(isCanInteractive);
            }

            if (_houseSceneToolManagerLists != null)
            {
                for (int i = 0; i < _houseSceneToolManagerLists.Count; i++)
                {
                    _houseSceneToolManagerLists[i].SetIsCanInteractive(isCanInteractive);
                }
            }
        }

        private async UniTask InitSceneToolData()
        {
            await UniTask.CompletedTask;
            // Each saved entry is rebuilt under the first child whose name equals its
            // bornPointName, with its saved number; entries whose point no longer exists are
            // skipped.
            for (int i = 0; i < _buildingSceneToolData.sceneToolDataLists.Count; i++)
            {
                for (int j = 0; j < _cardPointParent.childCount; j++)
                {
                    if (_cardPointParent.GetChild(j).name == _buildingSceneToolData.sceneToolDataLists[i].bornPointName)
                    {
                        IRes<GameObject> result =
                            await AppCore.Res.LoadAsync<GameObject>(
                                GetPrefabPath(_buildingSceneToolData.sceneToolDataLists[i].sceneToolType), Token);

                        // Returning here leaves the later saved entries without a tool.
                        if (Destroyed || !result.IsLoaded)
                            return;

                        var sceneToolManagerWidget =
                            AddWidget<HlHouseSceneToolManagerWidget>(UnityEngine.Object.Instantiate(result.Result,
                                _cardPointParent.GetChild(j)).transform);
                        _houseSceneToolManagerLists.Add(sceneToolManagerWidget);
                        sceneToolManagerWidget.InitTool(BeginDragCallback, EndDragCallback,
                            _buildingSceneToolData.sceneToolDataLists[i].sceneToolType
                            , _buildingSceneToolData.sceneToolDataLists[i].bornPointName
                            , _buildingSceneToolData.sceneToolDataLists[i].number);
                        sceneToolManagerWidget.ShowTool();
                        sceneToolManagerWidget.SetIsCanInteractive(_isCanInteractive);
                    }
                }
            }
        }

        /// <summary>
        /// No action is needed when a drag starts; the method only fills the InitTool callback
        /// slot.
        /// </summary>
        private void BeginDragCallback(SceneToolType sceneToolType)
        {
        }

        /// <summary>
        /// Only successful drags count. The first entry of that type loses one use; e.g. number 1
        /// becomes 0 and the entry is removed. The break right after RemoveAt keeps the loop from
        /// using the shifted indices, and the data is saved on every successful drag.
        /// </summary>
        private void EndDragCallback(SceneToolType sceneToolType, bool isSuccess)
        {
            if (isSuccess)
            {
                for (int i = 0; i < _buildingSceneToolData.sceneToolDataLists.Count; i++)
                {
                    if (_buildingSceneToolData.sceneToolDataLists[i].sceneToolType == sceneToolType)
                    {
                        _buildingSceneToolData.sceneToolDataLists[i].number -= 1;
                        XPI.Log.Info($"{sceneToolType}  当前数量：{_buildingSceneToolData.sceneToolDataLists[i].number}");
                        if (_buildingSceneToolData.sceneToolDataLists[i].number <= 0)
                        {
                            XPI.Log.Info($"{sceneToolType} 消耗结束 移除当前链表数据");
                            _buildingSceneToolData.sceneToolDataLists.RemoveAt(i);
                        }
                        _homelandProxy.UpdateBuildingSceneToolData(_buildingSceneToolData);
                        break;
                    }
                }
            }
        }
    }
}
