/*
 * Runs a fruit-basket round: Load fetches four fruit prefabs in a fixed order, and AddItemWidget
 * instantiates the prefab with the item's own index under that item. On a correct answer, the
 * item's fruit shrinks and flies toward the basket for the current round. It is then hidden, and a
 * copy of the matching scene fruit is placed in that basket. The baskets are the children of one
 * parent, each resolved through the same child path, and round n fills basket n.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;
using DG.Tweening;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsFengHuang0304Block";

        private Camera _sceneCamera;
        private GameObject _shanZhu;
        private GameObject _taoZi;
        private GameObject _juZi;
        private GameObject _pingGuo;
        private Transform[] _endPointLists;
        private GameObject[] _itemPres;

        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            // The path order fixes which item gets which fruit: item 0 gets 山竹, item 1 桃子, item 2
            // 橘子 and item 3 苹果.
            _itemPres = new GameObject[4];

            string[] pathArray = new string[]
            {
                "hscharacterfenghuang.seg/prefab/item/山竹.prefab",
                "hscharacterfenghuang.seg/prefab/item/桃子.prefab",
                "hscharacterfenghuang.seg/prefab/item/橘子.prefab",
                "hscharacterfenghuang.seg/prefab/item/苹果.prefab",
            };

            for (int i = 0; i < _itemPres.Length; i++)
            {
                using var res =
                await AppCore.Res.LoadAsync<GameObject>(pathArray[i], Token, ReleasePolicy.Never);

                // A load that finishes after destruction, or fails, leaves that slot null.
                if (!Destroyed)
                {
                    if (res != null && res.Result != null)
                        _itemPres[i] = res.Result;
                }
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsFengHuang0304ItemWidget>(tran);

            // _itemPres is null until Load has run; in that case the widget gets no fruit and no
            // Effect.
            if(_itemPres != null)
            {
                var item = Object.Instantiate(_itemPres[index], tran);
                (Items[index] as HsFengHuang0304ItemWidget).SetItem(item.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsFengHuang0304ItemWidget)itemBase;

            // The basket position is passed through OnSetPos with the scene camera, and then 40 is
            // added to y.
            var endPoint = OnSetPos(_endPointLists[_currentRoundCount].position, _sceneCamera);
            endPoint.y += 40;

            // Scale and move both take 0.5 s, so they finish together.
            item.Effect.DOScale(0.91f, 0.5f).SetLink(item.Effect.gameObject);

            item.Effect.DOMove(endPoint, 0.5f).SetLink(item.Effect.gameObject).OnComplete(() =>
            {
                item.Effect.gameObject.SetActive(false);

                Audio.Sound.PlayAsync("hscharacterfenghuang.seg/audio/sound/fhhd0304001.ogg",Token, false);

                GameObject newItem;
                // Unity names instances after their prefab plus "(Clone)", so Contains matches the
                // fruit name. Any name other than 山竹, 橘子 or 桃子 falls through to 苹果.
                if (item.Effect.name.Contains("山竹"))
                {
                    newItem = Object.Instantiate(_shanZhu);
                }
                else if (item.Effect.name.Contains("橘子"))
                {
                    newItem = Object.Instantiate(_juZi);
                }
                else if (item.Effect.name.Contains("桃子"))
                {
                    newItem = Object.Instantiate(_taoZi);
                }
                else
                {
                    newItem = Object.Instantiate(_pingGuo);
                }

                // The copy is reparented first and then given a local position, scale and rotation
                // of zero/one, so it sits at the basket's fruit anchor.
                newItem.transform.parent = _endPointLists[_currentRoundCount];
                newItem.transform.localScale = Vector3.one;
                // A zero-duration tween applies the zero local rotation right away.
                newItem.transform.DOLocalRotate(Vector3.zero, 0).SetLink(newItem);
                newItem.transform.localPosition = Vector3.zero;
                // Layer 0 is Unity's Default layer.
                newItem.layer = 0;
                newItem.SetActive(true);

                // The increment comes before base handling so the next answer targets the next
                // basket.
                _currentRoundCount++;
                base.OnAnswerRight(item);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");

            _shanZhu = FindObjectInGame("篮子/1/新汉字-仓颉关卡-篮子/水果1/山竹");
            _taoZi = FindObjectInGame("篮子/1/新汉字-仓颉关卡-篮子/水果1/桃子");
            _juZi = FindObjectInGame("篮子/1/新汉字-仓颉关卡-篮子/水果1/橘子");
            _pingGuo = FindObjectInGame("篮子/1/新汉字-仓颉关卡-篮子/水果1/苹果");

            // Six slots; child i of 篮子 supplies basket i through its 新汉字-仓颉关卡-篮子/水果1 child.
            _endPointLists = new Transform[6];

            Transform endPointParent = FindObjectInGame<Transform>("篮子");
            for (int i = 0; i < endPointParent.childCount; i++)
            {
                _endPointLists[i] = endPointParent.GetChild(i).Find("新汉字-仓颉关卡-篮子/水果1");
            }
        }
    }
}
