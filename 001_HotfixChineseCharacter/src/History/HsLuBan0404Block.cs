/*
 * Runs a round-based answer game in which each correct answer lays two planks of a bridge.
 * FindGameObject collects the landing slots and the hidden planks in matching child order.
 * AddItemWidget gives each answer widget two copies of the wood prefab. OnAnswerRight flies both
 * copies to the positions that OnSetPos derives from the current and next slots and the camera. It
 * reveals the matching planks as they land and advances _currentRoundCount by two.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0404Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        public const string NAME = "HsLuBan0404Block";
        /// <summary>
        /// The flying wood scales to this value, down from the 117 it starts at in the widget.
        /// </summary>
        private readonly float _scale = 112;
        private Camera _targetCamera;
        private Transform[] _parts;
        private Transform[] _partsPos;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            IRes<GameObject> itemPre = await AppCore.Res.LoadAsync<GameObject>("hscharacterluban.seg/prefab/item/木头.prefab", Token);
            // If the block was destroyed during the await, base.Load is skipped.
            if (Destroyed)
                return;
            if (itemPre != null && itemPre.Result != null)
            {
                _itemPre = itemPre.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            Audio.Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0404002.ogg", Token, true);
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            Transform t = FindObjectInGame<Transform>("桥/POS");
            // Slots and planks are both read in child order, so _partsPos[i] must line up with
            // _parts[i].
            _partsPos = new Transform[t.childCount];
            for (int i = 0; i < t.childCount; i++)
            {
                _partsPos[i] = t.GetChild(i);
            }
            t = FindObjectInGame<Transform>("桥/新汉字-鲁班关卡-桥-木板");
            _parts = new Transform[t.childCount];
            for (int i = 0; i < t.childCount; i++)
            {
                _parts[i] = t.GetChild(i);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLuBan0404ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                ((HsLuBan0404ItemWidget)Items[index]).SetItem(item.transform);
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            //获取木头落点位置
            Vector3 targetPos1 = OnSetPos(_partsPos[_currentRoundCount].position, _targetCamera);
            // Each round uses two slots, the current one and the next. With _currentRoundCount at
            // 4, slots 4 and 5 are used and the count becomes 6.
            Vector3 targetPos2 = OnSetPos(_partsPos[_currentRoundCount + 1].position, _targetCamera);

            // The round is captured before the tweens start. The counter changes in the first
            // completion callback, but the second still needs the original index.
            int index = _currentRoundCount;
            HsLuBan0404ItemWidget item = (HsLuBan0404ItemWidget)itemBase;
            {
                item.Effect1.DORotate(_partsPos[index].eulerAngles, 1f).SetEase(Ease.Linear).SetLink(item.Effect1.gameObject);
                item.Effect1.DOScale(Vector3.one * _scale, 1f).SetLink(item.Effect1.gameObject);

                // Only this first plank's completion advances the round and calls
                // base.OnAnswerRight. Both move tweens last one second.
                item.Effect1.DOMove(targetPos1, 1).OnComplete(() =>
                {
                    //木桥铺开动画
                    Audio.Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0404001.ogg", Token);
                    _parts[index].gameObject.SetActive(true);
                    // Scaling to zero hides the flying copy now that the bridge plank is shown.
                    item.Effect1.localScale = Vector3.zero;
                    _currentRoundCount += 2;

                    base.OnAnswerRight(item);
                }).SetLink(item.Effect1.gameObject);
            }//第一块木头
            {
                // The second copy stays inactive until this point because ShowItem hides it.
                item.Effect2.gameObject.SetActive(true);
                item.Effect2.DORotate(_partsPos[index + 1].eulerAngles, 1f).SetEase(Ease.Linear).SetLink(item.Effect2.gameObject);
                item.Effect2.DOScale(Vector3.one * _scale, 1f).SetLink(item.Effect2.gameObject);

                item.Effect2.DOMove(targetPos2, 1).OnComplete(() =>
                {
                    //木桥铺开动画
                    Audio.Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0404001.ogg", Token);
                    // This callback only reveals the second plank and hides its copy. It neither
                    // moves the counter nor ends the round.
                    _parts[index + 1].gameObject.SetActive(true);
                    item.Effect2.localScale = Vector3.zero;
                }).SetLink(item.Effect2.gameObject);
            }//第二块木头
        }
    }
}
