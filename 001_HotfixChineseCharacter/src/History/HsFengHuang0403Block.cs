/*
 * Runs a four-choice round: four 羽毛 prefabs are loaded and one is attached to each answer item.
 * The correct word is placed on a random item, and that item gets a 羽毛 type whose basket still has
 * free slots. The other items get the remaining types in random order. A correct answer flies the
 * item to the next free slot of the matching basket and leaves a copy of its first child there.
 * The six slots found in FindGameObject limit how many rounds can be placed. After the last round
 * the camera moves to cep before the base answer handling runs.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Animations;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0403Block : HsGameBaseBlock
    {
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private GameObject[] _showItemLists;
        private List<Transform> _tempList;
        /// <summary>
        /// Basket types 1 to 4 that still have free slots; types are dropped lazily when their slot
        /// list is found empty.
        /// </summary>
        private List<int> _basketaALL;
        /// <summary>
        /// Free slots per basket type, consumed front to back in OnAnswerRight: two for types 1 and
        /// 4, one for types 2 and 3.
        /// </summary>
        private List<Transform> _type1s;
        private List<Transform> _type2s;
        private List<Transform> _type3s;
        private List<Transform> _type4s;
        private int _currentYuMao;
        public const string NAME = "HsFengHuang0403Block";

        public HsFengHuang0403Block()
        {
            _tempList = new List<Transform>(4);
            _basketaALL = new List<int>{1, 2, 3, 4};
            _type1s = new List<Transform>();
            _type2s = new List<Transform>();
            _type3s = new List<Transform>();
            _type4s = new List<Transform>();
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            _type1s.Add(FindObjectInGame<Transform>("篮子/1/新汉字-仓颉关卡-篮子/新汉字-百鸟朝凤-羽毛1-02"));
            _type1s.Add(FindObjectInGame<Transform>("篮子/1/新汉字-仓颉关卡-篮子/新汉字-百鸟朝凤-羽毛1-03"));
            _type2s.Add(FindObjectInGame<Transform>("篮子/2/新汉字-仓颉关卡-篮子/新汉字-百鸟朝凤-羽毛2-03"));
            _type3s.Add(FindObjectInGame<Transform>("篮子/3/新汉字-仓颉关卡-篮子/新汉字-百鸟朝凤-羽毛3-03"));
            _type4s.Add(FindObjectInGame<Transform>("篮子/4/新汉字-仓颉关卡-篮子/新汉字-百鸟朝凤-羽毛4-02"));
            _type4s.Add(FindObjectInGame<Transform>("篮子/4/新汉字-仓颉关卡-篮子/新汉字-百鸟朝凤-羽毛4-03"));
        }

        protected override async UniTask Load()
        {
            string[] PathS = new[]
            {
                "hscharacterfenghuang.seg/prefab/item/羽毛1.prefab", "hscharacterfenghuang.seg/prefab/item/羽毛2.prefab",
                "hscharacterfenghuang.seg/prefab/item/羽毛3.prefab", "hscharacterfenghuang.seg/prefab/item/羽毛4.prefab"
            };
            _showItemLists = new GameObject[4];
            // The index order matters: item i later receives the prefab from path i and is named
            // 羽毛{i+1}, which the type matching relies on. A failed load leaves that entry null.
            for (int i = 0; i < _showItemLists.Length; i++)
            {
                IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(PathS[i], Token);
                // Loading stops before the base load if the block was destroyed during an await.
                if (Destroyed)
                {
                    return;
                }
                if (res != null && res.Result != null)
                {
                    _showItemLists[i] = res.Result;
                }
            }
            await base.Load().SuppressCancellationThrow();

        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsFengHuang0403ItemWidget>(tran);
            if (_showItemLists != null)
            {
                GameObject targetItem = Object.Instantiate(_showItemLists[index], tran);
                targetItem.name = $"羽毛{index + 1}";
                // The prefab entry is replaced by its instance, so after this _showItemLists holds
                // the four item instances.
                _showItemLists[index] = targetItem;
                ((HsFengHuang0403ItemWidget)Items[index]).SetItem(targetItem.transform);
            }
        }

        protected override void InitItems(List<string> words)
        {
            // _tempList is rebuilt each round from all four instances; the chosen type and then
            // each wrong item's pick are removed from it.
            _tempList.Clear();
            for (int i = 0; i < _showItemLists.Length; i++)
            {
                _tempList.Add(_showItemLists[i].transform);
            }
            var index = Random.Range(0, Items.Length);
            Transform yuMaoAll = OnChooseCurrentYuMoao();
            // Moves the correct word to the randomly chosen item slot, so the item at that index
            // carries both the word and the chosen 羽毛 type.
            words.Remove(_currentWord.WORD);
            words.Insert(index, _currentWord.WORD);
            for (int i = 0; i < Items.Length; i++)
            {
                var flightAnimalsItemWidget = (HsFengHuang0403ItemWidget)Items[i];
                if (i == index)
                {
                    flightAnimalsItemWidget.yuMaoAll = yuMaoAll;
                    flightAnimalsItemWidget.yuMaoAll.position = Items[i].transform.position + Vector3.one;
                    flightAnimalsItemWidget.basketType = yuMaoAll.name;
                }
                else
                {
                    // With four items, three wrong items draw from the three remaining instances,
                    // and each draw is removed, so every type appears once.
                    flightAnimalsItemWidget.yuMaoAll = _tempList[Random.Range(0, _tempList.Count)];
                    flightAnimalsItemWidget.yuMaoAll.position = Items[i].transform.position + Vector3.one;
                    // basketType is the instance name, for example 羽毛3, which OnAnswerRight maps
                    // to a slot list.
                    flightAnimalsItemWidget.basketType = flightAnimalsItemWidget.yuMaoAll.name;
                    _tempList.Remove(flightAnimalsItemWidget.yuMaoAll);
                }
            }

            base.InitItems(words);
        }

        private Transform OnChooseCurrentYuMoao()
        {
            Transform yuMaoAll = null;
            // List.Remove is a no-op for types already removed, so these checks are repeated
            // safely every round. For example, after the single type 2 slot is used, the next call
            // drops 2.
            if (_type1s.Count == 0)
            {
                _basketaALL.Remove(1);
            }
            if (_type2s.Count == 0)
            {
                _basketaALL.Remove(2);
            }
            if (_type3s.Count == 0)
            {
                _basketaALL.Remove(3);
            }
            if (_type4s.Count == 0)
            {
                _basketaALL.Remove(4);
            }
            _currentYuMao = _basketaALL[Random.Range(0, _basketaALL.Count)];
            for (int i = 0; i < _tempList.Count; i++)
            {
                // Matches the instance names set in AddItemWidget, so 羽毛2 selects the second
                // instance.
                if (_tempList[i].name.Contains("羽毛"+_currentYuMao.ToString()))
                {
                    yuMaoAll = _tempList[i];
                    _tempList.Remove(_tempList[i]);
                    break;
                }
            }
            return yuMaoAll;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsFengHuang0403ItemWidget)itemBase;
            Transform trans;
            switch (item.basketType)
            {
                case "羽毛1":
                    trans = _type1s[0];
                    _type1s.RemoveAt(0);
                    break;

                case "羽毛2":
                    trans = _type2s[0];
                    _type2s.RemoveAt(0);
                    break;

                case "羽毛3":
                    trans = _type3s[0];
                    _type3s.RemoveAt(0);
                    break;

                // Any type other than 羽毛1 to 羽毛3, in practice 羽毛4, uses the type 4 slots.
                default:
                    trans = _type4s[0];
                    _type4s.RemoveAt(0);
                    break;
            }
            Vector3 pos = OnSetPos(trans.position, _targetCamera);

            item.currentTrans.DOScale(0.62f,0.6f).SetLink(item.currentTrans.gameObject);
            item.currentTrans.DORotate(new Vector3(0,0,-50),0.6f).SetLink(item.currentTrans.gameObject);
            item.currentTrans.DOMove(pos, 0.6f).SetLink(item.currentTrans.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterfenghuang.seg/audio/sound/fhhd0403001.ogg", Token);
                item.currentTrans.gameObject.SetActive(false);
                // The visible copy is the item's first child, given the slot's parent, local
                // position, scale and rotation, and moved to layer 0.
                GameObject yuMaoCopy = Object.Instantiate(item.currentTrans.GetChild(0).gameObject);
                yuMaoCopy.transform.parent = trans.parent;
                yuMaoCopy.transform.localPosition = trans.localPosition;
                yuMaoCopy.transform.localScale = trans.localScale;
                yuMaoCopy.transform.localRotation = trans.localRotation;
                yuMaoCopy.layer = 0;
                yuMaoCopy.SetActive(true);
                // The round counter only advances after the fly-in completes, so the last-round
                // camera move starts after the final copy is placed.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
                        .SetLink(_targetCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
