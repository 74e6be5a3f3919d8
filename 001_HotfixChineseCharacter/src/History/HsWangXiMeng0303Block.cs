/*
 * Runs a round-based game in which each correct answer sends a book piece into a bookcase. Load
 * fetches the book prefab before the base load, and AddItemWidget gives each item widget its own
 * copy of that prefab. FindGameObject gathers the bookcase's children into _parts, and
 * InitGameData then parents the bookcase to the UI object and poses it. OnAnswerRight indexes
 * _parts by _currentRoundCount, so the bookcase needs at least one child per round.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0303Block : HsGameBaseBlock
    {
        #region 生命周期、常量
        /// <summary>
        /// Book prefab from Load; it stays null if loading fails, and then AddItemWidget attaches
        /// no copy to the items.
        /// </summary>
        private GameObject _itemPre;
        public const string NAME = "HsWangXiMeng0303Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var itemResult = await AppCore.Res.LoadAsync<GameObject>("hscharacterwangximeng.seg/prefab/item/书.prefab", Token);
            if (Destroyed) return;
            if (itemResult != null && itemResult.Result != null)
            {
                _itemPre = itemResult.Result;
            }
            // The base load starts only once the prefab request has finished and _itemPre has been
            // set.
            await base.Load().SuppressCancellationThrow();
        }
        #endregion

        #region Part1.游戏资源加载
        UnityEngine.Transform[] _parts;
        UnityEngine.Transform _bookPart;
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWangXiMeng0303ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject effect = GameObject.Instantiate(_itemPre, tran);
                (Items[index] as HsWangXiMeng0303ItemWidget).SetItem(effect.transform);
            }
        }
        #endregion

        #region Part2.游戏功能实现
        protected override void InitGameData()
        {
            base.InitGameData();
            // Needs _bookPart from FindGameObject; the bookcase is reparented under the UI object
            // and placed with fixed local values.
            _bookPart.SetParent(_uiProfile.uiObj.transform);
            _bookPart.localPosition = new Vector3(0, -118, 344);
            _bookPart.localEulerAngles = new Vector3(0, 180, 0);
            _bookPart.localScale = 700 * Vector3.one;
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bookPart = FindObjectInGame<Transform>("新汉字-孔子关卡-书柜");
            _parts = new UnityEngine.Transform[_bookPart.childCount];
            for (int i = 0; i < _bookPart.childCount; i++)
            {
                _parts[i] = _bookPart.GetChild(i);
            }
        }
        #endregion

        #region Part3.游戏对外接口实现
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWangXiMeng0303ItemWidget item = itemBase as HsWangXiMeng0303ItemWidget;
            item.SpecialHide();
            item.Effect.gameObject.SetActive(false);
            _parts[_currentRoundCount].gameObject.SetActive(true);
            // From() makes the part start at the item's book position and tween back to its own
            // bookcase slot over 1 second.
            _parts[_currentRoundCount].DOMove(item.Effect.position, 1).SetLink(_parts[_currentRoundCount].gameObject).From().OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterwangximeng.seg/audio/sound/wxm0303001.ogg", base.Token);
                // The counter advances only when the tween finishes, so base.OnAnswerRight sees
                // the next round's index.
                ++_currentRoundCount;
                base.OnAnswerRight(item);
            });
        }
        #endregion
    }
}
