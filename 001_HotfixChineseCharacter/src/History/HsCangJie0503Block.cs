/*
 * Runs a level where each right answer sends a fruit to the next landing spot. Load fetches four
 * fruit prefabs before the base loading, and AddItemWidget puts a clone of the same-index prefab
 * under each item widget. FindGameObject collects the landing points and four scene fruit
 * templates. On a right answer the widget's fruit grows and flies to the current landing point,
 * then is hidden and replaced there by a clone of the matching template. _currentRoundCount picks
 * the landing point and advances once per right answer.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsCangJie0503Block";
        /// <summary>
        /// Children of the landing-point parent in sibling order; entry n is used on the n-th right
        /// answer, so there must be at least as many entries as rounds.
        /// </summary>
        private List<Transform> _endFruitLists = new List<Transform>();
        private GameObject[] _itemPre;
        
        #region UI绑定成员变量

        #region UI自动生成代码
        // 此区域代码由工具自动生成。如需更改，重新生成即可。但请勿在此区域中添加其他代码。

        /// <summary>
        /// 游戏对应的摄像机对象
        /// </summary>
        private Camera _sceneCamera;

        /// <summary>
        /// 所有水果的终点
        /// </summary>
        private Transform _endFruitAll;

        /// <summary>
        /// 四棵树初始的时候，对应的水果实例原件
        /// </summary>
        private GameObject[] _initFruit; 

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _endFruitAll = this.FindObjectInGame<Transform>("水果落点");
            foreach (Transform tran in _endFruitAll)
            {
                _endFruitLists.Add(tran);
            }

            // Scene templates in the same order as the prefab paths in Load; OnGetInitFruit picks
            // among them by name.
            _initFruit = new GameObject[4];
            _initFruit[0] = FindObjectInGame("实例原件/山竹");
            _initFruit[1] = FindObjectInGame("实例原件/桃子");
            _initFruit[2] = FindObjectInGame("实例原件/橘子");
            _initFruit[3] = FindObjectInGame("实例原件/苹果");
        }
        #endregion

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            _itemPre = new GameObject[4];
            var path = new []
            {
                "hscharactercangjie.seg/prefab/item/山竹.prefab", "hscharactercangjie.seg/prefab/item/桃子.prefab",
                "hscharactercangjie.seg/prefab/item/橘子.prefab", "hscharactercangjie.seg/prefab/item/苹果.prefab"
            };
            for (var index = 0; index < path.Length; index++)
            {
                IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(path[index], Token);
                // If the block is destroyed during an await, Load stops here without running
                // base.Load.
                if(Destroyed)
                    return;
                // A failed load leaves its slot null.
                if (res != null && res.Result != null)
                    _itemPre[index] = res.Result;
            }

            // SuppressCancellationThrow turns a cancelled base load into a result rather than an
            // exception.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCangJie0503ItemWidget>(tran);
            if (_itemPre != null)
            {
                // Prefab index matches item index, so item 0 gets the first path in Load; the
                // clone is parented to the widget's transform.
                var obj = Object.Instantiate(_itemPre[index], tran);
                ((HsCangJie0503ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsCangJie0503ItemWidget)itemBase;
            item.SpecialHide();
            Audio.Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0503001.ogg", Token);
            // The flight target is the first child of the current landing point, mapped through
            // OnSetPos with the scene camera; the new clone later goes to the landing point
            // itself.
            var endPos = OnSetPos(_endFruitLists[_currentRoundCount].GetChild(0).position, _sceneCamera);
            // Scale and move both last 0.5 s so they end together.
            item.Fruits.DOScale(200, 0.5f).SetLink(item.Fruits.gameObject);
            item.Fruits.DOMove(endPos, 0.5f).SetLink(item.Fruits.gameObject).OnComplete(() =>
            {
                item.Fruits.localScale = Vector3.zero;
                // Instantiate adds "(Clone)" only to the root's name, so the Fruits child keeps
                // the plain name that the lookup compares.
                var fruit = Object.Instantiate(OnGetInitFruit(item.Fruits.gameObject.name));
                fruit.transform.SetParent(_view.GamePrefab.transform); 
                fruit.transform.position = _endFruitLists[_currentRoundCount].position;
                // The clone copies the template's active state, so it is switched on here.
                fruit.SetActive(true);
                // Advanced only after this landing point was used, so the next right answer takes
                // the next one.
                _currentRoundCount++;
                AddTimeOut(() =>
                {
                    base.OnAnswerRight(item);
                }, 0.5f);
            });
        }

        private GameObject OnGetInitFruit(string name)
        {
            GameObject fruit;
            // Any name outside the first three cases falls back to _initFruit[3].
            switch (name)
            {
                case "山竹":
                    fruit = _initFruit[0];
                    break;
                case "桃子":
                    fruit = _initFruit[1];
                    break;
                case "橘子":
                    fruit = _initFruit[2];
                    break;
                default:
                    fruit = _initFruit[3];
                    break;
            }

            return fruit;
        }
    }
}
