/*
 * Runs a round-based quiz block in which each right answer flies a cloned prefab item onto one of
 * six wound children of a leg object, shakes it there, plays a sound and an effect, and then
 * shrinks that wound. Load fetches the prefab before base loading, AddItemWidget clones it under
 * every item widget, and FindGameObject collects the effect, the leg and its first six children
 * before InitGameData reparents the effect and leg under the UI root. The shared
 * _currentRoundCount picks which wound is used and is incremented just before base.OnAnswerRight,
 * so each round consumes the next child in order.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0104Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var medicine = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/草药.prefab", Token);
            // If the block was destroyed while the prefab was loading, neither the prefab nor the
            // base loading is used.
            if (!Destroyed)
            {
                // A failed or empty load leaves _itemPre null, and AddItemWidget then clones
                // nothing.
                if (medicine != null && medicine.Result != null)
                    _itemPre = medicine.Result;
                // Cancellation through Token during base loading ends this method quietly instead
                // of throwing.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSunBin0104ItemWidget>(tran);
            if (_itemPre)
            {
                var go = Object.Instantiate(_itemPre, tran);
                ((HsSunBin0104ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _effect = FindObjectInGame<Transform>("治疗特效");
            _leg = FindObjectInGame<Transform>("腿和伤口");

            // The leg must have at least six children; child i is the wound used in round i.
            _shangKou = new Transform[6];
            for (var i = 0; i < _shangKou.Length; i++)
            {
                _shangKou[i] = _leg.GetChild(i);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Effect and leg are parented to the UI profile root; the leg sits at local z 100 with
            // scale 1.4.
            _effect.SetParent(_uiProfile.uiObj.transform);
            _effect.localPosition = Vector3.zero;
            _effect.localEulerAngles = Vector3.zero;
            _effect.localScale = Vector3.one;

            _leg.SetParent(_uiProfile.uiObj.transform);
            _leg.localPosition = new Vector3(0, 0, 100);
            _leg.localEulerAngles = Vector3.zero;
            _leg.localScale = Vector3.one * 1.4f;
            _leg.gameObject.SetActive(true);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = ((HsSunBin0104ItemWidget)itemBase);
            // SetItem gives the item scale 1.4, so it shrinks from 1.4 to 0.6 over the same second
            // it flies to the wound.
            item.Medicine.DOScale(Vector3.one * _scale, 1).SetLink(item.Medicine.gameObject);

            var pos = _shangKou[_currentRoundCount].position;
            // The target z is forced to 0, so the item stays on the z=0 plane even though the leg
            // is offset to z 100.
            pos.z = 0;
            item.Medicine.DOMove(pos, 1).SetLink(item.Medicine.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/qy0104001.ogg", Token);
                // Shake lasts 0.5 s with strength 30 on x and y, vibrato 10 and randomness 90.
                item.Medicine.DOShakePosition(.5f, new Vector3(30, 30, 0), 10, 90).SetLink(item.Medicine.gameObject).OnComplete(() =>
                {
                    // The item is hidden by zero scale, not by deactivation; ShowItem restores the
                    // scale.
                    item.Medicine.localScale = Vector3.zero;
                    _effect.position = pos;

                    // Hiding before playing makes a second round restart the effect at the new
                    // position.
                    App.Main.EffectManager.HideHolders(_effect.name, _effect.gameObject);
                    App.Main.EffectManager.PlayHolders(_effect.name, _effect.gameObject);

                    AddTimeOut(() =>
                    {
                        // Order matters: the wound is read before the counter moves, so round 0
                        // shrinks child 0 and leaves the counter at 1 for the next answer.
                        _shangKou[_currentRoundCount].DOScale(0, .5f).SetLink(_leg.gameObject);
                        _currentRoundCount++;

                        base.OnAnswerRight(item);
                    }, .2f);
                });
            });
        }

        private readonly float _scale = .6f;
        public const string NAME = "HsSunBin0104Block";
        private GameObject _itemPre;

        private Transform _effect;
        private Transform[] _shangKou;
        private Transform _leg;
    }

    public class HsSunBin0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform Medicine { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;

        protected HsSunBin0104ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Puts the clone at the widget origin at scale 1.4 and records that pose as what ShowItem
        /// restores; the clone is also set as the base class's _shakeTran.
        /// </summary>
        public void SetItem(Transform item)
        {
            Medicine = item;
            item.localPosition = Vector3.zero;
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 1.4f;

            _oriScle = Medicine.localScale;
            _oriPos = Medicine.localPosition;

            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Undoes the move and zero scale left by OnAnswerRight before the base shows the item
            // again.
            Medicine.localPosition = _oriPos;
            Medicine.localScale = _oriScle;
            Medicine.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
