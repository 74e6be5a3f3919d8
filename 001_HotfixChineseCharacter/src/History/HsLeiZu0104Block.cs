/*
 * Drops the apple paired with each answer item into a basin along fixed fall points, then lifts a
 * replacement apple and arcs it into the next basket slot. The drop lasts distance / 7.5 seconds,
 * and the entry splash fires 0.2 seconds before the drop ends. The replacement appears, lifts and
 * starts its arc on 0.5 second delays. _currentIndex picks both the replacement apple and its
 * slot, and it advances only when the arc ends. On the final round the basket moves to a fixed
 * local position before the base OnAnswerRight runs.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0104Block : HsGameBaseBlock
    {
        private Vector3[] _path = new Vector3[4];
        private List<Transform> _endLists = new List<Transform>();
        private int _currentIndex;      //当前击中物体索引
        public const string NAME = "HsLeiZu0104Block";
        private Transform _penTransform;
        /// <summary>
        /// Holds three points, filled from the children of the fall path node, which must therefore
        /// have no more than three children.
        /// </summary>
        private Vector3[] _fallPointPos = new Vector3[3];
        private Transform _basket;

        private GameObject _inToWater;
        private GameObject _dragWater;

        private Transform[] _apples;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            //修改提示按钮位置
            RectTransform tip = _proxy.currentTipbutton.GetComponent<RectTransform>();
            // Centred anchors make the anchored position an offset from the parent's centre, 84
            // units up.
            tip.anchorMin = Vector2.one * 0.5f;
            tip.anchorMax = Vector2.one * 0.5f;
            tip.anchoredPosition3D = new Vector3(0, 84, 0);
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLeiZu0104ItemWidget>(tran);
            ((HsLeiZu0104ItemWidget)Items[index]).SetItem(FindObjectInGame<Transform>("Camera").GetChild(index));
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _penTransform = FindObjectInGame<Transform>("新汉字-盆/新汉字-盆水");
            _basket = FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子");
            _inToWater = FindObjectInGame("新汉字-盆/新汉字-盆水/入水特效1");
            // A single out-of-water effect that is moved under each replacement apple in turn.
            _dragWater = FindObjectInGame("苹果/新汉字-螺祖关卡1-苹果01/干净苹果出水1");

            var applePoint = FindObjectInGame<Transform>("苹果");
            _apples = new Transform[applePoint.childCount];
            for (int i = 0; i < _apples.Length; i++)
            {
                _apples[i] = applePoint.GetChild(i);
            }
            var endPoint = FindObjectInGame<Transform>("落点");
            for (int i = 0; i < endPoint.childCount; i++)
            {
                _endLists.Add(endPoint.GetChild(i));
            }
            var fallPoint = FindObjectInGame<Transform>("Camera/入水路径");
            for (int j = 0; j < fallPoint.childCount; j++)
            {
                _fallPointPos[j] = fallPoint.GetChild(j).position;
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsLeiZu0104ItemWidget)itemBase;
            

            var apple = item.Apple;
            // Drop time scales with distance: 6 units gives 0.8 seconds, with the splash at 0.6
            // seconds.
            float time = Vector3.Distance(apple.position, _penTransform.position)/7.5f;
            AddTimeOut(() => { EffectManager.PlayHolders(_inToWater.name,_inToWater); },time-0.2f);
            Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0104001.ogg", Token);
            apple.DOPath(_fallPointPos, time, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(apple.gameObject).OnComplete(() =>
            {
                apple.localScale = Vector3.zero;
                AddTimeOut(() => 
                {
                    // After 0.5 seconds the next apple appears, with the out-of-water effect at
                    // its local origin and both effects replayed.
                    _apples[_currentIndex].gameObject.SetActive(true);
                    _dragWater.transform.parent = _apples[_currentIndex];
                    _dragWater.transform.localPosition = Vector3.zero;
                    EffectManager.PlayHolders(_dragWater.name, _dragWater);
                    EffectManager.PlayHolders(_inToWater.name, _inToWater);
                }, 0.5f);
                Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0104002.ogg", Token);
                //补上苹果并上抬
                _apples[_currentIndex].DOLocalMoveY(0, 0.5f).SetDelay(0.5f).SetLink(_apples[_currentIndex].gameObject).OnComplete(() =>
                {
                    // SetPath fills _path with this apple's arc, which the path tween below reads.
                    SetPath(_apples[_currentIndex].position, _endLists[_currentIndex].position);
                    _apples[_currentIndex].DOScale(_endLists[_currentIndex].localScale, 1).SetDelay(0.5f).SetLink(_apples[_currentIndex].gameObject);
                    _apples[_currentIndex].DOPath(_path, 1, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.5f).SetLink(_apples[_currentIndex].gameObject).OnComplete(() =>
                    {
                        // Parenting to the basket carries the apple along when the basket moves on
                        // the final round.
                        _apples[_currentIndex].SetParent(_basket);
                        // The callbacks read _currentIndex when they run, so advancing it only
                        // here keeps them on the same apple and slot.
                        _currentIndex++;
                        _currentRoundCount++;
                        if (_currentRoundCount == RoundCount)
                        {
                            _basket.DOLocalMove(new Vector3(-5.04f, 0, -3.07f), 1).SetDelay(0.5f).SetLink(_basket.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                            return;
                        }
                        base.OnAnswerRight(item);
                    });
                });
            });
        }
        /// <summary>
        /// Builds a four-point curve. The first middle point is 60% along x and z, at start height
        /// plus 1. The second is 90% along x and z and 70% along y. For start (0,0,0) and end
        /// (10,-2,5) they are (6,1,3) and (9,-1.4,4.5).
        /// </summary>
        private void SetPath(Vector3 startPos, Vector3 endPos)
        {
            var middlePos1 = (endPos.x - startPos.x) * 0.6f + startPos.x;
            var middlePos2 = startPos.y+1f;
            var middlePos3 = (endPos.z - startPos.z) * 0.6f + startPos.z;

            var middlePos4 = (endPos.x - startPos.x) * 0.9f + startPos.x;
            var middlePos5 = (endPos.y - startPos.y) * 0.7f + startPos.y;
            var middlePos6 = (endPos.z - startPos.z) * 0.9f + startPos.z;

            _path[0] = startPos;
            _path[1] = new Vector3(middlePos1, middlePos2, middlePos3);
            _path[2] = new Vector3(middlePos4, middlePos5, middlePos6);
            _path[3] = endPos;
        }
    }
}
