/*
 * Runs a flower-collecting answer game. Each round, `InitItems` reorders the flower pool and
 * places one item widget over each of the first four flowers. A right answer shakes that flower,
 * then flies it along a three-point curve into the bag while shrinking it to the drop point's
 * scale. Collected flowers leave `_flowers`, so the pool shrinks by one each round. After the
 * final round, the flowers still left are hidden behind disappear effects, and the bag moves to
 * its display spot before the base right-answer handling runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsWuChenEn0103Block";
        private Camera _targetCamera;
        private Transform _downTran;
        private Transform _flowerAll;
        private Animator _bagAnim;
        private Transform _bagShowTran;
        /// <summary>
        /// The curve's middle point sits at 75% of the way from the flower to the drop point.
        /// </summary>
        private readonly float _scale = 0.75f;
        /// <summary>
        /// The middle point is raised by this many units along the drop point's up axis, which
        /// produces the arc.
        /// </summary>
        private readonly float _offestY = 2f;
        private readonly float _offestZ;
        private readonly Vector3 _outEffectOffset = new Vector3(0.12f,0,-0.28f);

        /// <summary>
        /// Holds the four flowers chosen this round, in widget order.
        /// </summary>
        private List<Transform> _currentFlowers = new List<Transform>();
        /// <summary>
        /// Reused buffer for the start, middle and end points of the flight curve.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _flowers = new List<Transform>();
        private GameObject[] _disappearEffects;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Creates the derived widget type so `InitItems` and `OnAnswerRight` can cast items to
            // it.
            Items[index] = AddWidget<HsWuChenEn0103ItemWidget>(tran);
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",Token);
            // Skips setup if the block was destroyed while the controller loaded.
            if(Destroyed) return;
            if (res != null)
            {
                // Wraps the loaded controller in an override controller before assigning it to the
                // bag.
                var aoc = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = aoc;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _downTran = this.FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagAnim = this.FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran = this.FindObjectInGame<Transform>("书包展示位置");
            _flowerAll = this.FindObjectInGame<Transform>("花");
            // The pool is collected once from the children of the flower root; later rounds draw
            // from and remove from this list.
            for (int i = 0; i < _flowerAll.childCount; i++)
            {
                _flowers.Add(_flowerAll.GetChild(i));
            }

            var bagEffectGo = this.FindObjectInGame<Transform>("消失特效");
            // Holds one disappear effect per child; the final round can show at most this many.
            _disappearEffects = new GameObject[bagEffectGo.childCount];
            for (int i = 0; i < bagEffectGo.childCount; i++)
            {
                _disappearEffects[i] = bagEffectGo.GetChild(i).gameObject;
            }
        }
        protected override void InitItems(List<string> words)
        {
            _currentFlowers.Clear();
            // Reorders the pool with `OutOfOrder`, then takes its first four entries. The pool
            // therefore needs at least four flowers left, and `Items` can have at most four
            // entries.
            _flowers.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentFlowers.Add(_flowers[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_currentFlowers[i].position, _targetCamera);
                ((HsWuChenEn0103ItemWidget)Items[i]).SetItem(_currentFlowers[i]);
            }
            base.InitItems(words);
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWuChenEn0103ItemWidget item = (HsWuChenEn0103ItemWidget) itemBase;
            item.SpecialHide();
            // The count rises immediately, before the flight, so the final-round check after
            // landing sees the updated value.
            _currentRoundCount++;
            // Removing the flower now keeps it from being chosen again and from being hidden at
            // the end.
            _flowers.Remove(item.FlowerTran);
            AddTimeOut(()=>
            {
                // At 1.2 seconds the bag plays Put; the shake ends at 0.4 seconds and the
                // 1.2-second flight lands at 1.6 seconds.
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 1.2f);
            item.FlowerTran.DOShakePosition(0.3f, new Vector3(0.2f, 0.2f, 0), 12, 90, false, true).SetDelay(0.1f).SetLink(item.FlowerTran.gameObject).OnComplete(() =>
            {
                // `GetPath` fills `_paths`, which the `DOPath` call below reads; its return value
                // is not needed here.
                GetPath(item.FlowerTran.position, _downTran.position);
                item.FlowerTran.DOScale(_downTran.lossyScale, 0.7f).SetDelay(0.5f).SetLink(item.FlowerTran.gameObject);
                item.FlowerTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10, null).OnStart(() =>
                {
                    item.FlowerTran.gameObject.SetLayer(0, true);
                }).SetLink(item.FlowerTran.gameObject).OnComplete(() =>
                {
                    // Parenting the flower to the bag makes it travel with the bag in the final
                    // display move.
                    item.FlowerTran.SetParent(_bagAnim.transform);
                    if (_currentRoundCount == RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            // Only the flowers still in the pool are hidden here. The first
                            // `_disappearEffects.Length` of them also get an effect at their spot.
                            for (int i = 0; i < _flowers.Count; i++)
                            {
                                if (i < _disappearEffects.Length)
                                {
                                    _disappearEffects[i].transform.position = _flowers[i].transform.position;
                                    _disappearEffects[i].SetActive(true);
                                }
                                _flowers[i].gameObject.SetActive(false);
                            }
                            _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnim.gameObject).OnComplete(() =>
                            {
                                _bagAnim.SetTrigger("Shake");
                                // The base handling runs only after the bag has arrived at its
                                // display position.
                                base.OnAnswerRight(item);
                            });
                        }, 1.6f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Worked example: start (0,0,0) and end (4,0,0) give a middle point of (3,0,0), which
            // is then lifted 2 units along the drop point's up axis.
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
