/*
 * Builds and runs the park's scene tools and question cards for one building, storing placement
 * and counts in _buildingSceneToolData. InitSceneTool does nothing until the free checkpoint is
 * finished. It first rebuilds saved tools under the child points of _cardPointParent. If questions
 * remain, it fills a shuffled stack of skewer types not yet placed and a shuffled list of free
 * points, then spawns one card widget and places it. Each finished question turns the card into a
 * tool, appends it to the saved data, persists it, then disposes or re-deals the card. Drag ends
 * use up tool counts.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkSceneToolCardBlock : HomelandSceneToolCardBlock
    {
        /// <summary>
        /// Passed to the base constructor as this block's name.
        /// </summary>
        public const string NAME = "HlParkSceneToolCardBlock";

        //  パーク専用Proxy.
        private HlParkProxy             _parkProxy;

        // パーク字卡ウィジェット.
        private HlParkSceneCardWidget   _cardWidget;

        // パーク場景ツールウィジェット倉庫一覧.
        private List<HlParkSceneToolManagerWidget> _sceneToolManagerLists;

        // 出現できる字卡ツールのタイプスタック.
        private List<SceneToolType>     _stackSceneTools;

        // 出現できる字卡の生成位置インデックス.
        private List<int>               _cardBornAreaIndex;

        public HlParkSceneToolCardBlock() : base(NAME)
        {

        }


        /// <summary>
        /// Being async void, callers do not wait for it, so each await is followed by a Destroyed
        /// check that stops work on a block torn down mid-load. When the checkpoint gate returns
        /// early, no fields are set, which is why SetIsCanInteractive null-checks them.
        /// </summary>
        protected override async void InitSceneTool(HlBuildingType buildingType, UnityEngine.Transform transform)
        {
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsFinishFreeCheckpoint()) return;

            base.InitSceneTool(buildingType, transform);

            // Created before any await so both restored tools and tools made from cards have a
            // list to join.
            _sceneToolManagerLists = new List<HlParkSceneToolManagerWidget>();

            // 通常場景道具を表示する.
            if (_buildingSceneToolData.sceneToolDataLists.Count > 0)
            {
                // Saved tools are restored first so that InitSceneCardData can exclude their types
                // and points.
                await InitSceneToolData();

                if (Destroyed) return;
            }

            // パーク場景字卡管理を行う.
            if (_buildingSceneToolData.questionCount > 0)
            {
                await InitSceneCardData();

                if (Destroyed) return;
            }
        }

        /// <summary>
        /// Besides the base close, sprite movement resumes and the card returns to its unanswered
        /// state.
        /// </summary>
        public override void CloseQuestionPanelByCloseButton()
        {
            base.CloseQuestionPanelByCloseButton();

            AppCore.Facade.SendNotification("hlparkspritecmds_continue_sprite_move");

            _cardWidget.ResetCardByCloseQuestionPanel();
        }

        private async UniTask InitSceneCardData()
        {
            // 出現できる字卡リストを準備する.
            _stackSceneTools = new List<SceneToolType> {
            SceneToolType.字卡道具_玉米串,
            SceneToolType.字卡道具_牛肉串,
            SceneToolType.字卡道具_土豆串,
            SceneToolType.字卡道具_鸡翅串,
            SceneToolType.字卡道具_香肠串
            };

            // 出現するノードのインデックスが保持されているリストを準備する.
            _cardBornAreaIndex = new List<int>();
            // Fills indices 0 to childCount-1; with 6 child points the list is [0,1,2,3,4,5].
            for (int i = _cardPointParent.childCount, k = 0; k < i; k++)
            {
                _cardBornAreaIndex.Add(k);
            }

            // 生成している字カード/字道具を保存している引数を重复に生成されないようにする.
            for (int i = 0; i < _buildingSceneToolData.sceneToolDataLists.Count; i++)
            {
                // A type already placed leaves the stack, so it is never offered again; a saved
                // beef entry leaves four types.
                if (_stackSceneTools.Exists(x => x == _buildingSceneToolData.sceneToolDataLists[i].sceneToolType))
                {
                    _stackSceneTools.Remove(_buildingSceneToolData.sceneToolDataLists[i].sceneToolType);
                }

                for (int j = 0; j < _cardPointParent.childCount; j++)
                {
                    // Points match by child name, and only the first child with that name is freed
                    // from the list.
                    if (_cardPointParent.GetChild(j).name == _buildingSceneToolData.sceneToolDataLists[i].bornPointName)
                    {
                        _cardBornAreaIndex.Remove(j);
                        break;
                    }
                }
            }

            // リストをシャッフルする.
            ChineseCharacterUtility.OutOfOrder<SceneToolType>(_stackSceneTools);
            // After shuffling, taking the head of each list pairs a random type with a random free
            // point.
            ChineseCharacterUtility.OutOfOrder<int>(_cardBornAreaIndex);

            // リソースを読み込んで生成する.
            IRes<UnityEngine.GameObject> handle = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("homeland.seg/prefab/字卡道具/字卡模型.prefab", Token);

            // On failure or teardown _cardWidget stays null, and GenerateSceneCard is never
            // reached.
            if (Destroyed || !handle.IsLoaded) return;

            _cardWidget = AddWidget<HlParkSceneCardWidget>(UnityEngine.GameObject.Instantiate<UnityEngine.GameObject>(handle.Result, _cardPointParent).transform);

            // 最初に場景カードを生成する.
            GenerateSceneCard();
        }

        private void GenerateSceneCard()
        {
            // The head of both lists is consumed and removed, so each card dealt uses a type and a
            // point not used before in this session.
            SceneToolType   type = _stackSceneTools[0];

            UnityEngine.Transform transform = this._cardPointParent.GetChild(_cardBornAreaIndex[0]);

            _stackSceneTools.RemoveAt(0);
            _cardBornAreaIndex.RemoveAt(0);

            string  texturePath;

            // Any type outside the listed cases falls back to the sausage texture.
            switch (type)
            {
                case SceneToolType.字卡道具_玉米串:
                    texturePath = "homeland.seg/texture/拼字互动/道具/玉米串.png";
                    break;
                case SceneToolType.字卡道具_牛肉串:
                    texturePath = "homeland.seg/texture/拼字互动/道具/牛肉串.png";
                    break;
                case SceneToolType.字卡道具_土豆串:
                    texturePath = "homeland.seg/texture/拼字互动/道具/土豆串.png";
                    break;
                case SceneToolType.字卡道具_鸡翅串:
                    texturePath = "homeland.seg/texture/拼字互动/道具/鸡翅串.png";
                    break;
                case SceneToolType.字卡道具_香肠串:
                default:
                    texturePath = "homeland.seg/texture/拼字互动/道具/香肠串.png";
                    break;
            }
           
            XPI.Log.Info(string.Format("本轮字卡：{0}", type));//测试信息

            _cardWidget.InitCard(type, texturePath, transform);

            // Applies the block's current interactivity so a new card cannot be clicked while
            // interaction is off.
            _cardWidget.SetIsCanClick(_isCanInteractive);
        }

        /// <summary>
        /// Runs when a card's question is answered; sends the camera lock notification and resumes
        /// sprite movement before loading the tool prefab for that type.
        /// </summary>
        protected override async void FinishQuestionCard(SceneToolType sceneToolType)
        {
            base.FinishQuestionCard(sceneToolType);

            AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "触发字卡答题 锁定屏幕");

            AppCore.Facade.SendNotification("hlparkspritecmds_continue_sprite_move");

            XPI.Log.Info("触发场景变化字卡表现");

            IRes<UnityEngine.GameObject> handle = await AppCore.Res.LoadAsync<UnityEngine.GameObject>(GetPrefabPath(sceneToolType), Token);

            if(Destroyed || !handle.IsLoaded) return;

            // The tool is placed under the card's current parent, and that parent's name is passed
            // to InitTool with -1 as its number.
            HlParkSceneToolManagerWidget widget = AddWidget<HlParkSceneToolManagerWidget>(UnityEngine.GameObject.Instantiate<UnityEngine.GameObject>(handle.Result , _cardWidget.transform.parent).transform);

            _sceneToolManagerLists.Add(widget);

            widget.InitTool(BeginDragCallback, EndDragCallback, sceneToolType, _cardWidget.transform.parent.name, -1);

            _cardWidget.ShowReplaceEffect();

            widget.ShowTool();

            widget.SetIsCanInteractive(_isCanInteractive);

            // One question is used up; the new tool is appended with its point name and child
            // count, then the whole record is saved.
            _buildingSceneToolData.questionCount--;

            HlSceneToolData data = new HlSceneToolData(sceneToolType, widget.GetParentPointName(), widget.GetChildCount());

            _buildingSceneToolData.sceneToolDataLists.Add(data);

            _homelandProxy.UpdateBuildingSceneToolData(_buildingSceneToolData);

            // The card is reset only after a half-second pause, letting the replace effect and
            // tool appear first.
            await UniTask.DelaySeconds(0.5f);

            if (Destroyed) return;

            // With questionCount 2 the card is re-dealt after this answer and reaches 0 on the
            // next, when the card widget is disposed instead of reset.
            if (_buildingSceneToolData.questionCount == 0)
            {
                _cardWidget.Dispose(true);
                return;
            }

            _cardWidget.ResetCard();

            GenerateSceneCard();
        }

        /// <summary>
        /// Widgets are null-checked because they exist only after the matching init step has run.
        /// </summary>
        protected override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);

            if(_cardWidget != null) _cardWidget.SetIsCanClick(isCanInteractive);

            if(_sceneToolManagerLists != null)
            {
                for (int i = 0; i < _sceneToolManagerLists.Count; i++)
                {
                    _sceneToolManagerLists[i].SetIsCanInteractive(isCanInteractive);
                }
            }
        }

        /// <summary>
        /// For each saved entry, every child point whose name equals its bornPointName gets a
        /// loaded prefab instantiated under it, initialised with the saved number.
        /// </summary>
        private async UniTask InitSceneToolData()
        {
            // 生成する.
            await UniTask.CompletedTask;

            for (int i = 0; i < _buildingSceneToolData.sceneToolDataLists.Count; i++)
            {
                for (int k = 0; k < _cardPointParent.childCount; k++)
                {
                    if (_cardPointParent.GetChild(k).name == _buildingSceneToolData.sceneToolDataLists[i].bornPointName)
                    {
                        // リソースを読み込んで生成する.
                        IRes<UnityEngine.GameObject> handle = await AppCore.Res.LoadAsync<UnityEngine.GameObject>(GetPrefabPath(_buildingSceneToolData.sceneToolDataLists[i].sceneToolType), Token);

                        // A failed load or teardown abandons all remaining entries, not only this
                        // one.
                        if(Destroyed || !handle.IsLoaded) return;

                        HlParkSceneToolManagerWidget widget = AddWidget<HlParkSceneToolManagerWidget>(UnityEngine.GameObject.Instantiate<UnityEngine.GameObject>(handle.Result, _cardPointParent.GetChild(k)).transform);

                        _sceneToolManagerLists.Add(widget);

                        widget.InitTool(BeginDragCallback, EndDragCallback, _buildingSceneToolData.sceneToolDataLists[i].sceneToolType, _buildingSceneToolData.sceneToolDataLists[i].bornPointName, _buildingSceneToolData.sceneToolDataLists[i].number);

                        widget.ShowTool();

                        widget.SetIsCanInteractive(_isCanInteractive);
                    }
                }
            }
        }
      

        private void BeginDragCallback(SceneToolType sceneToolType)
        {

        }

        // コールバック関数：ドラッグ終了.
        private void EndDragCallback(SceneToolType sceneToolType, bool isSuccess)
        {
            // Only a successful drop counts; the first entry of that type loses one, so a number
            // of 3 becomes 2.
            if (isSuccess)
            {
                // 場景組立が成功したら、一致するオブジェクトの数を-1する.
                for (int i = 0; i < _buildingSceneToolData.sceneToolDataLists.Count; i++)
                {
                    if (_buildingSceneToolData.sceneToolDataLists[i].sceneToolType == sceneToolType)
                    {
                        _buildingSceneToolData.sceneToolDataLists[i].number--;

                        XPI.Log.Info(string.Format("{0}  当前数量：{1}", sceneToolType, _buildingSceneToolData.sceneToolDataLists[i].number));

                        if (_buildingSceneToolData.sceneToolDataLists[i].number <= 0)
                        {
                            XPI.Log.Info(string.Format("{0} 消耗结束 移除当前链表数据", sceneToolType));

                            // The entry is dropped once its number reaches 0 or below, and the
                            // break right after keeps the removal from skipping a later index.
                            _buildingSceneToolData.sceneToolDataLists.RemoveAt(i);
                        }

                        // Saved after every successful drop, whether or not the entry was removed.
                        _homelandProxy.UpdateBuildingSceneToolData(_buildingSceneToolData);
                        break;
                    }
                }

            }
        }
    }
}
