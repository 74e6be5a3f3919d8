/*
 * Runs a needle-grinding round. The pestle prefab is loaded before the base load, and each item
 * widget gets its own copy. On a right answer the item's pestle flies to a rub point parented to
 * the UI, shakes with dying strokes, and shrinks to needle size. It then either ends the game on
 * the last round or slides away and returns to its item.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    //铁杵成针：导学环节（磨针）、
    public class HsLiBai0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBai0103Block";
        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            // Turns off the base class's item-effect loading.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var coro = await AppCore.Res.LoadAsync<GameObject>(
                "hscharacterlibai.seg/prefab/item/铁杵.prefab", Token);
            
            // _itemPre is set before base.Load, so item widgets created during that load can clone
            // it. If it is missing, AddItemWidget adds the widget without a pestle.
            if (!Destroyed)
            {
                if (coro != null && coro.Result != null)
                {
                    _itemPre = coro.Result;
                }
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiBai0103ItemWidget>(tran);
            if (_itemPre != null)
            {
                var go = Object.Instantiate(_itemPre, tran);
                ((HsLiBai0103ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        private AnimationCurve _shakeCurve;
        protected override void InitGameData()
        {
            base.InitGameData();
            // Without ComplexData a constant-zero curve is used as the shake ease.
            _shakeCurve = AppCore.ComplexData != null ?  AppCore.ComplexData.GetCurve("李白_关卡1-3") : AnimationCurve.Constant(0, 1, 0);
            // The rub point moves under the UI object. Its scale is multiplied by the UI root's x
            // scale so a pestle tweened to it matches the UI size.
            _rubPoint.SetParent(_uiProfile.uiObj.transform);
            _rubPoint.localPosition = new Vector3(20, 8, 34);
            _rubPoint.localEulerAngles = new Vector3(10.132f, -5.717f, 11.4f);
            _rubPoint.localScale = new Vector3(530.6f, 317.8f, 530.6f) * AppCore.UI.UIRoot.transform.localScale.x;
        }

        private Vector3 _needleSize = new Vector3(100, 225, 100);
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsLiBai0103ItemWidget)itemBase;
            var needle = item.IronPestle;
            needle.SetParent(_view.GamePrefab.transform);
            needle.DORotate(_rubPoint.eulerAngles, 1).SetLink(needle.gameObject);
            needle.DOScale(_rubPoint.localScale, 1).SetLink(needle.gameObject);
            needle.DOMove(_rubPoint.position, 1).SetLink(needle.gameObject).OnComplete((() =>
            {
                item.RubEffect.SetActive(true);
                Audio.Sound.PlayAsync("hscharacterlibai.seg/audio/sound/lb0103001.ogg", Token);
                var seq = DOTween.Sequence();
                // Eight strokes of 0.4 s each, 3.2 s total, with amplitude 100 * (1 - i/8): 100,
                // 87.5 and so on down to 12.5. Each stroke goes +a, -2a, +a, so it ends where it
                // began.
                for (int i = 0; i < 8; i++)
                {
                    var moveVc = Vector3.right * 100 * (1 - i / 8f);
                    seq.Append(needle.DOBlendableLocalMoveBy(moveVc, 0.1f).SetEase(Ease.Linear));
                    seq.Append(needle.DOBlendableLocalMoveBy(moveVc * -2, 0.2f).SetEase(Ease.Linear));
                    seq.Append(needle.DOBlendableLocalMoveBy(moveVc, 0.1f).SetEase(Ease.Linear));
                }
                seq.SetLink(needle.gameObject);
                // The ease applies to the whole sequence, reshaping its timing by the loaded
                // curve.
                seq.SetEase(_shakeCurve).Play();

                // Shrinking to (100, 225, 100) starts 0.3 s into the shake and lasts 2 s.
                needle.DOScale(_needleSize, 2).SetDelay(0.3f).SetLink(needle.gameObject).OnComplete(() =>
                {
                    AddTimeOut(() =>
                    {
                        item.RubEffect.SetActive(false);
                        // Counts the round before checking. On the last round the needle stays at
                        // the rub point.
                        if (++_currentRoundCount >= RoundCount)
                        {
                            base.OnAnswerRight(item);
                            return;
                        }
                        // Otherwise it slides 1200 world units right over 1.2 s. It is then
                        // reparented to its item, so ShowItem's local reset restores it there.
                        needle.DOBlendableMoveBy(Vector3.right * 1200, 1.2f).SetLink(needle.gameObject).OnComplete((
                            () =>
                            {
                                needle.SetParent(item.transform);
                                base.OnAnswerRight(item);
                            }));
                    }, 0.8f);
                });
            }));
        }

        private Transform _rubPoint;
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _rubPoint = FindObjectInGame<Transform>("磨针Point");
        }
    }
}
