/*
 * Runs a round-based healing game. A medicine prefab is loaded once and a copy is attached to each
 * answer item. A leg model with six wound points and a healing effect are moved under the UI
 * object. On a right answer the chosen medicine flies to the current round's wound, shakes,
 * vanishes and triggers the effect there, and the wound shrinks away. Only then do the round count
 * advance and the base right-answer handling run, so the next round waits for the whole animation.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;
using static Hotfix.Audio;
namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0104Block : HsGameBaseBlock
    {
        GameObject _itemPre;

        public const string NAME = "HsMengMu0104Block";

        Transform _effect;
        Transform[] _shangKou;
        Transform _leg;
        /// <summary>
        /// Scale the medicine shrinks to while it flies to a wound; for example, a medicine set to
        /// 1.4 in SetItem tweens down to 0.6.
        /// </summary>
        readonly float _scale = 0.6f;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var obj = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/草药.prefab", Token);
            // Returns early when Destroyed became true while the load was being awaited, so
            // nothing is set up on a torn-down block.
            if (Destroyed) return;

            // If loading fails, _itemPre stays null and AddItemWidget skips attaching a medicine,
            // leaving those widgets without one.
            if (obj != null && obj.Result != null)
            {
                _itemPre = obj.Result;
            }


            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsMengMu0104ItemWidget>(tran);

            if (_itemPre != null)
            {
                // Each item gets its own instance parented to its transform, and SetItem then
                // resets that instance's local pose.
                GameObject item = GameObject.Instantiate(_itemPre, tran);
                ((HsMengMu0104ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Reparenting with identity local values puts the effect at the UI object's origin;
            // its world position is set for each answer in OnAnswerRight.
            _effect.SetParent(_uiProfile.uiObj.transform);
            _effect.localPosition = Vector3.zero;
            _effect.localEulerAngles = Vector3.zero;
            _effect.localScale = Vector3.one;

            _leg.SetParent(_uiProfile.uiObj.transform);
            // The leg sits at local z 100, is scaled by 1.4 relative to the UI object and is made
            // visible here.
            _leg.localPosition = new Vector3(0, 0, 100);
            _leg.localEulerAngles = Vector3.zero;
            _leg.localScale = Vector3.one * 1.4f;
            _leg.gameObject.SetActive(true);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _effect = FindObjectInGame<Transform>("治疗特效");
            _leg = FindObjectInGame<Transform>("腿和伤口");

            // The first six children of the leg are the wound points and are indexed by round, so
            // the leg needs at least six children and the rounds must stay below six.
            _shangKou = new Transform[6];
            for (int i = 0; i < _shangKou.Length; i++)
            {
                _shangKou[i] = _leg.GetChild(i);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsMengMu0104ItemWidget item = (HsMengMu0104ItemWidget)itemBase;
            item.SpecialHide();

            // Scale and move both take one second; z is zeroed so the medicine travels to the
            // wound's x and y at world z 0.
            item.Medicine.DOScale(Vector3.one * _scale, 1)
                .SetLink(item.Medicine.gameObject);
            var pos = _shangKou[_currentRoundCount].position;
            pos.z = 0;
            item.Medicine.DOMove(pos, 1)
                .SetLink(item.Medicine.gameObject)
                .OnComplete(() =>
                {
                    Sound.PlayAsync("historystory.seg/audio/sound/qy0104001.ogg", Token);
                    item.Medicine.DOShakePosition(0.5f, new Vector3(30, 30), 10, 90, false, true)
                    .SetLink(item.Medicine.gameObject)
                    .OnComplete(() =>
                    {
                        item.Medicine.localScale = Vector3.zero;

                        _effect.position = pos;
                        // The effect is hidden and then played again, so that it starts afresh at
                        // this round's wound.
                        App.Main.EffectManager.HideHolders(_effect.name, _effect.gameObject);
                        App.Main.EffectManager.PlayHolders(_effect.name, _effect.gameObject);

                        // After 0.2 seconds the current wound shrinks out and the round count
                        // advances, and base.OnAnswerRight runs only after the counter has moved
                        // on.
                        AddTimeOut(() =>
                        {
                            _shangKou[_currentRoundCount].DOScale(0, 0.5f)
                                .SetLink(_leg.gameObject);
                            _currentRoundCount++;
                            base.OnAnswerRight(item);
                        }, 0.2f);
                    });
                });
        }
    }
}
