/*
 * Runs a cloth-matching game in rounds. Each round's target cloth comes in order from the children
 * of four colour parents and is copied into every answer item. On a right answer, the real target
 * cloth flies in from the chosen item's position. InitGameData fills the target list, InitItems
 * picks the target by the current round count, and OnAnswerRight advances that count only after
 * the flight ends.
 */
using System.Collections.Generic;
using App;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0404Block:HsGameBaseBlock
    {
        public const string NAME = "HsMengMu0404Block";

        //游戏资源
        private List<Transform> _targetClothList= new List<Transform>();
        private Transform[] _colorfulClothParentList;
        private Transform[] _clothTypeList;
        private Transform _targetCloth;
        private Vector3 _characterTargetPosition;
        private List<Transform> _otherClothList=new List<Transform>();
        private List<int> _testList = new List<int>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = Misc.UIs.FrmMengMu0404;
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _colorfulClothParentList = new Transform[4];
            _colorfulClothParentList[0] = this.FindObjectInUI<Transform>("红色布");
            _colorfulClothParentList[1] = this.FindObjectInUI<Transform>("紫色布");
            _colorfulClothParentList[2] = this.FindObjectInUI<Transform>("绿色布");
            _colorfulClothParentList[3] = this.FindObjectInUI<Transform>("黄色布");
            _clothTypeList = new Transform[4];
            _clothTypeList[0] = this.FindObjectInUI<Transform>("布种类/红色布");
            _clothTypeList[1] = this.FindObjectInUI<Transform>("布种类/紫色布");
            _clothTypeList[2] = this.FindObjectInUI<Transform>("布种类/绿色布");
            _clothTypeList[3] = this.FindObjectInUI<Transform>("布种类/黄色布");
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsMengMu0404ItemWidget>(tran);
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Targets are listed parent by parent in child order, so round n uses the n-th child
            // across all four parents. Their total must be at least RoundCount.
            for (int i = _colorfulClothParentList.Length, j = 0; j < i; j++)
            {
                for (int k = 0; k < _colorfulClothParentList[j].childCount; k++)
                {
                    _targetClothList.Add(_colorfulClothParentList[j].GetChild(k));
                }
            }
        }

        /// <summary>
        /// Builds a colour-interleaved order by repeatedly picking a random colour with cloths left
        /// and appending its first remaining child. Each colour keeps its own child order. Results
        /// are appended to _targetClothList rather than replacing it.
        /// </summary>
        private void RandomTarget()
        {
            List<List<Transform>> tempClothList = new List<List<Transform>>();
            for (int i = 0; i < _colorfulClothParentList.Length; i++)
            {
                List<Transform> colorClothList = new List<Transform>();
                tempClothList.Add(colorClothList);
                for (int j = 0; j < _colorfulClothParentList[i].childCount; j++)
                {
                    colorClothList.Add(_colorfulClothParentList[i].GetChild(j));
                }
            }
            while (tempClothList.Count>0)
            {
                var index = Random.Range(0, tempClothList.Count);
                _targetClothList.Add(tempClothList[index][0]);
                tempClothList[index].RemoveAt(0);
                if (tempClothList[index].Count <= 0)
                {
                    tempClothList.Remove(tempClothList[index]);
                }
            }
        }

        /// <summary>
        /// Gathers the cloth types whose name is not contained in the target's name, then reorders
        /// them with OutOfOrder.
        /// </summary>
        private void GetOtherCloth()
        {
            _otherClothList.Clear();
            for (int i = 0; i < _clothTypeList.Length; i++)
            {
                if (!_targetCloth.name.Contains(_clothTypeList[i].name))
                {
                    _otherClothList.Add(_clothTypeList[i]);
                }
            }
            _otherClothList.OutOfOrder();
        }
        protected override void InitItems(List<string> words)
        {
            // The list is indexed by round count, so the count must stay below the list size.
            _targetCloth = _targetClothList[_currentRoundCount];
            GetOtherCloth();
            for (int i = 0; i < Items.Length; i++)
            {
                ((HsMengMu0404ItemWidget)Items[i]).SetCloth(_targetCloth);
            }
            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsMengMu0404ItemWidget)itemBase;
            Audio.Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0404001.ogg", Token);
            _targetCloth.gameObject.SetActive(true);
            item.ClothParent.gameObject.SetActive(false);
            // From() starts the target cloth at the chosen item's cloth and moves it back to its
            // own place in 0.8 s.
            _targetCloth.DOMove(item.ClothParent.position, 0.8f).From().SetLink(_targetCloth.gameObject)
                .OnComplete(() =>
                        {
                            // The round advances only after the flight ends, just before the base
                            // handling runs.
                            _currentRoundCount++;
                            base.OnAnswerRight(item);
                        });
        }
    }
}
