/*
 * Runs the three-row ranking panel shown at the end of a candy round. Init binds the rank bar's
 * children and hides them, SetRank assigns each ranked player to a row and a starting slot, and
 * PlayIn reveals the decoration and the rows. StartShow spins every row's reels and counts
 * completions in _doneCount. The last completion starts PlayRanking, which slides the rows into
 * their final order, highlights row 0, shows the first-place effect and then invokes the callback
 * given to StartShow. PlayOut slides the whole bar away.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandySettlementUiWidget : BaseWidget
    {
        public GameObject SettlementBg { get; private set; }
        public GameObject RankBar { get; private set; }


        public const string AB = "homelandcandysprite.seg/prefab/hlcandysettlementui.prefab";


        HlCandySettlementUiItemWidget[] _items;
        GameObject _decorationObj;

        /// <summary>
        /// Ranked players keyed by the score shown on their row; StartShow passes each key to
        /// PlayNumbers.
        /// </summary>
        Dictionary<int, HlCandyPlayerBallWidget> _ranks;

        System.Action _showCallback;
        int _doneCount;

        Image _decorationImg;

        /// <summary>
        /// Row indexes in reveal order: slots 0 and 1 hold AI rows, and slot 2 holds the row of the
        /// non-AI entry.
        /// </summary>
        int[] _randomIndexes;

        GameObject _rankOneEffect;
        /// <summary>
        /// Child lookups run once and expect the rank bar to hold the decoration at 0, the three
        /// rows at 1 to 3 and the first-place effect at 4; RankBar is set by InitFinder.
        /// </summary>
        public void Init()
        {


            if (null == _items)
            {
                _decorationObj = RankBar.transform.GetChild(0).gameObject;
                _decorationImg = _decorationObj.GetComponent<Image>();


                _items = new HlCandySettlementUiItemWidget[3];

                for (int i = 0; i < _items.Length; i++)
                {
                    _items[i] = AddWidget<HlCandySettlementUiItemWidget>(RankBar.transform.GetChild(i + 1));
                }

                _randomIndexes = new int[3];
                _rankOneEffect = RankBar.transform.GetChild(4).gameObject;
            }

            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].gameObject.SetActive(false);
            }
            _decorationObj.SetActive(false);
        }

        /// <summary>
        /// Entries are taken in the dictionary's value order, one per row, so there can be at most
        /// three. The non-AI entry goes to the bottom slot (sibling 3) and is revealed last, while
        /// AI entries fill siblings 1 and 2.
        /// </summary>
        public void SetRank(Dictionary<int, HlCandyPlayerBallWidget> ranks, string playerSpriteId)
        {
            _ranks = ranks;

            bool hasMe = false;

            // Range(0, 2) on ints yields 0 or 1. It only decides the order when the player's entry
            // comes first; for example, 1 puts AI row 1 in slot 1 and AI row 2 in slot 0.
            int rootRandomIndex = Random.Range(0, 2);


            List<HlCandyPlayerBallWidget> values = new List<HlCandyPlayerBallWidget>(ranks.Values);
            for (int i = 0; i < values.Count; i++)
            {

                if (!values[i].isAi)
                {
                    _items[i].Init(values[i].spriteId, true);
                    _items[i].SetIndex(3);


                    if (i == 0)
                    {
                        hasMe = true;
                    }

                    _randomIndexes[2] = i;
                }
                else
                {
                    _items[i].Init(values[i].spriteId, false);
                    if (hasMe)
                    {
                        _randomIndexes[rootRandomIndex] = i;
                        _items[i].SetIndex(rootRandomIndex + 1);
                        rootRandomIndex = rootRandomIndex == 0 ? 1 : 0;
                    }
                    else
                    {
                        // When the player's entry is not first, an AI in row 0 takes slot 1 and
                        // any other AI takes slot 0, overwriting the random start.
                        rootRandomIndex = i == 0 ? 1 : 0;
                        _randomIndexes[rootRandomIndex] = i;
                        _items[i].SetIndex(rootRandomIndex + 1);
                    }
                }
            }


            // Positions follow the sibling indexes just set, so the revealed layout can differ
            // from the final ranking.
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].UpdatePosition();
            }
        }

        public void PlayIn()
        {
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, InCor());
        }

        /// <summary>
        /// The decoration eases in from 0.6 alpha, 15 units lower and 0.9 scale. After that, rows
        /// appear in _randomIndexes order 0.1 s apart, each unfolding from zero height and fading
        /// in. Rows after the first also start offset by one row spacing.
        /// </summary>
        IEnumerator InCor()
        {
            _decorationObj.SetActive(true);
            _decorationImg.DOFade(0.6f, 0.3f).From().SetLink(_decorationImg.gameObject);
            _decorationObj.transform.DOBlendableMoveBy(Vector3.up * -15, 0.3f).From().SetEase(Ease.Linear).SetLink(_decorationObj);
            _decorationObj.transform.DOScale(0.9f, 0.3f).From().SetEase(Ease.Linear).SetLink(_decorationObj);

            yield return Coro.Wait(0.3f);
            for (int i = 0; i < _randomIndexes.Length; i++)
            {
                _items[_randomIndexes[i]].gameObject.SetActive(true);
                _items[_randomIndexes[i]].UpdateImg();
                _items[_randomIndexes[i]].item.DOScale(new Vector3(1, 0, 1), 0.3f).From().SetEase(Ease.Linear).SetLink(_items[_randomIndexes[i]].item.gameObject);
                _items[_randomIndexes[i]].FadeFrom();
                if (i != 0)
                {
                    _items[_randomIndexes[i]].item.DOBlendableMoveBy(-Vector3.up * _items[0].step, 0.3f).From().SetEase(Ease.Linear)
                        .SetLink(_items[_randomIndexes[i]].item.gameObject);
                }
                yield return Coro.Wait(0.1f);
            }


        }

        /// <summary>
        /// d is the slide duration; the bar moves 3000 units to the left.
        /// </summary>
        public void PlayOut(float d)
        {
            RankBar.transform.DOBlendableMoveBy(Vector3.right * -3000, d).SetLink(RankBar);
        }


        /// <summary>
        /// Each row plays the entry whose sprite id and AI flag both match it. The row index is
        /// passed as rank, so row 0 spins longest.
        /// </summary>
        public void StartShow(System.Action callback)
        {
            _doneCount = 0;
            _showCallback = callback;
            for (int i = 0; i < _items.Length; i++)
            {
                foreach (KeyValuePair<int, HlCandyPlayerBallWidget> item in _ranks)
                {
                    if (item.Value.spriteId.Equals(_items[i].currentId) && item.Value.isAi == !_items[i].IsMe)
                    {
                        _items[i].PlayNumbers(item.Key, i, OnNumberDone);
                    }
                }
            }
        }

        /// <summary>
        /// Once all three rows' score reels have reported, the counter resets and the ranking
        /// sequence starts.
        /// </summary>
        private void OnNumberDone()
        {
            _doneCount++;

            if (_doneCount >= _items.Length)
            {
                _doneCount = 0;
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayRanking(OnRankingDone));
            }
        }

        /// <summary>
        /// Row i slides to position i, so row 0 ends on top, and a 0.1 s wait follows only the rows
        /// that actually moved. Sibling indexes are then set to match before the top row switches
        /// to its highlight bar.
        /// </summary>
        IEnumerator PlayRanking(System.Action callback)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                if (_items[i].MoveToIndexPos(i))
                {
                    yield return Coro.Wait(0.1f);
                }
            }

            yield return Coro.Wait(1f);

            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].SetIndex(i + 1);
            }

            _items[0].ShowHightLight();

            App.Main.EffectManager.ShowHolders("第一名面板_Holder", _rankOneEffect);

            yield return Coro.Wait(1f);

            callback.Invoke();
        }

        private void OnRankingDone()
        {
            _showCallback.Invoke();
        }

        protected HlCandySettlementUiWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            SettlementBg = BaseView.FindObject("SettlementBg", transform);
            RankBar = BaseView.FindObject("RankBar", transform);
        }
    }
}
