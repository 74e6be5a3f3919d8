/*
 * Runs a round in which each correct answer carries a copy of a loaded prefab onto one of six
 * child transforms of _hand and shrinks that child in two steps. Load fetches the prefab before
 * base.Load, and AddItemWidget instantiates it under each item transform. InitGameData reparents
 * _effect and _hand under the UI object. OnAnswerRight chains a move, a shake, the effect and the
 * wound scaling, then hands control to the base handler.
 */
using App.Main;
using UnityEngine;
using static XPI.Res;
using Cysharp.Threading.Tasks;
using static Hotfix.Audio;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsBiSheng0204Block";
        /// <summary>
        /// This is the scale the medicine shrinks to while it travels to the wound.
        /// </summary>
        private readonly float _scale = 0.6f;
        private Transform _effect;
        private Transform[] _shangKou;
        private Transform _hand;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The prefab loads before base.Load runs. A missing result leaves _itemPre null, and
            // AddItemWidget then attaches no copy.
            IRes<GameObject> miscRes = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/草药.prefab", Token);
            if (Destroyed) return;
            if (miscRes != null && miscRes.Result != null)
                _itemPre = miscRes.Result;
            await base.Load().SuppressCancellationThrow();
        }
        GameObject _itemPre;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _effect = FindObjectInGame<Transform>("治疗特效");
            _hand = FindObjectInGame<Transform>("手和伤口");
            _shangKou = new Transform[6];
            // The first six children of _hand are taken by index, so _hand needs at least six
            // children.
            for (int i = 0; i < _shangKou.Length; i++)
            {
                _shangKou[i] = _hand.GetChild(i);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBiSheng0204ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject item = GameObject.Instantiate(_itemPre, tran);
                ((HsBiSheng0204ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Reparenting under the UI object and resetting the local values places both
            // transforms relative to the UI. _hand sits at local z 251 with scale 1.4.
            _effect.SetParent(_uiProfile.uiObj.transform);
            _effect.localPosition = Vector3.zero;
            _effect.localEulerAngles = Vector3.zero;
            _effect.localScale = Vector3.one;
            _hand.SetParent(_uiProfile.uiObj.transform);
            _hand.localPosition = new Vector3(0, 0, 251);
            _hand.localEulerAngles = Vector3.zero;
            _hand.localScale = Vector3.one * 1.4f;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsBiSheng0204ItemWidget item = (HsBiSheng0204ItemWidget)itemBase;
            item.SpecialHide();
            // Two answers share one wound. Counts 0 and 1 use index 0, counts 2 and 3 use index 1,
            // and so on up to count 11, which uses index 5.
            Transform wound = _shangKou[_currentRoundCount / 2];
            Vector3 pos = wound.position;
            // Zeroing z keeps only the wound's x and y and moves the target onto the world z = 0
            // plane.
            pos.z = 0;
            item.Medicine.DOScale(Vector3.one * _scale, 1).SetLink(item.Medicine.gameObject);
            item.Medicine.DOMove(pos, 1).SetLink(item.Medicine.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("historystory.seg/audio/sound/qy0104001.ogg", Token);
                // The shake has strength 30 on x and y only, vibrato 10, randomness 90, no
                // snapping, and fades out over 0.5 s.
                item.Medicine.DOShakePosition(0.5f, new Vector3(30, 30, 0), 10, 90f, false, true).SetLink(item.Medicine.gameObject).OnComplete(() =>
                {
                    item.Medicine.localScale = Vector3.zero;
                    _effect.position = pos;
                    // Hiding the shared effect before playing it restarts the effect at the new
                    // position.
                    EffectManager.HideHolders(_effect.name, _effect.gameObject);
                    EffectManager.PlayHolders(_effect.name, _effect.gameObject);
                    AddTimeOut(() =>
                    {
                        // The parity uses the count from before this answer's increment: an even
                        // count halves the wound and the next odd count shrinks it to zero. For
                        // example, counts 4 then 5 finish index 2.
                        if (_currentRoundCount % 2 == 0)
                        {
                            wound.DOScale(wound.localScale * 0.5f, 0.5f).SetLink(wound.gameObject);
                        }
                        else
                        {
                            wound.DOScale(0, 0.5f).SetLink(wound.gameObject);
                        }
                        // The increment comes after both the wound choice and the parity test, so
                        // both of them see the same count.
                        _currentRoundCount++;
                        base.OnAnswerRight(item);
                    }, 0.2f);
                });
            });
        }
    }
}
