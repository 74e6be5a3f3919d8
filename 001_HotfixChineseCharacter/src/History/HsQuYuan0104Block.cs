/*
 * Runs a round-based game in which each correct answer sends a copy of a loaded prefab onto one of
 * the first six children of _leg. The first hit on a child halves its scale, and the second hit
 * hides it. Load fetches the prefab before the base load, so AddItemWidget can attach a copy to
 * each widget. InitGameData reparents the effect and _leg under the UI object. OnAnswerRight
 * chains a move, a shake, the effect and the round update before handing control back to the base
 * class.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsQuYuan0104Block";
        private readonly float _scale = 0.6f;
        private Transform _effect;
        private GameObject _itemPre;
        private Transform[] _shangKou;
        private Transform _leg;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // If the prefab fails to load, _itemPre stays null and the widgets are built without a
            // copy, which leaves EffectObj unset.
            IRes<GameObject> req = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/草药.prefab", Token);
            if (Destroyed)
                return;
            if (req != null && req.Result != null)
            {
                _itemPre = req.Result;
            }
            // Cancellation of the base load is swallowed instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _effect = FindObjectInGame<Transform>("治疗特效");
            _leg = FindObjectInGame<Transform>("腿和伤口");
            // The targets are the first six children of _leg in sibling order, so _leg needs at
            // least six children.
            _shangKou = new Transform[6];
            for (int i = 0; i < _shangKou.Length; i++)
            {
                _shangKou[i] = _leg.GetChild(i);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQuYuan0104ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject item = Object.Instantiate(_itemPre, tran);
                ((HsQuYuan0104ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _effect.SetParent(_uiProfile.uiObj.transform);
            _effect.localPosition = Vector3.zero;
            _effect.localEulerAngles = Vector3.zero;
            _effect.localScale = Vector3.one;

            _leg.SetParent(_uiProfile.uiObj.transform);
            _leg.localPosition = new Vector3(67, 0, 100);
            _leg.localEulerAngles = Vector3.zero;
            _leg.localScale = Vector3.one * 1.4f;
            _leg.gameObject.SetActive(true);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsQuYuan0104ItemWidget)itemBase;
            item.EffectObj.DOScale(Vector3.one * _scale, 1).SetLink(item.EffectObj.gameObject);
            // Each target takes two answers: rounds 0 and 1 use index 0, rounds 2 and 3 use index
            // 1, and so on, so six targets cover twelve rounds. The target position has its z set
            // to 0.
            var pos = _shangKou[_currentRoundCount / 2].position;
            pos.z = 0;
            item.EffectObj.DOMove(pos, 1f).SetLink(item.EffectObj.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/qy0104001.ogg",Token);
                item.EffectObj.DOShakePosition(0.5f, new Vector3(30,30,0.0f), 10).SetLink(item.EffectObj.gameObject).OnComplete(() =>
                {
                    item.EffectObj.localScale = Vector3.zero;
                    _effect.position = pos;
                    EffectManager.HideHolders(_effect.name, _effect.gameObject);
                    EffectManager.PlayHolders(_effect.name, _effect.gameObject);
                    AddTimeOut(() =>
                    {
                        _currentRoundCount++;
                        // After the increment, an odd count marks the first hit of a pair: count 1
                        // halves target 0. An even count marks the second hit: count 2 hides
                        // target 0, since 2 / 2 - 1 is 0.
                        if (_currentRoundCount % 2 == 0)
                        {
                            _shangKou[_currentRoundCount / 2 - 1].gameObject.SetActive(false);
                        }
                        else
                        {
                            _shangKou[_currentRoundCount / 2].DOScale(_shangKou[_currentRoundCount / 2].localScale * 0.5f,0.5f).SetLink(_leg.gameObject);
                        }
                        base.OnAnswerRight(item);
                    }, 0.2f);
                });
            });
        }
    }
}
