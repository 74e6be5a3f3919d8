/*
 * Turns each correct answer into an attack in a combat scene: a combat prefab is loaded and placed
 * in the game, and each answer item is pinned to one of its end points. A right answer plays the
 * animal's attack and effect and then yields until the combat widget's attack sequence ends. After
 * that, the last round plays the animal's tired animation and moves the camera before the base
 * handling, while earlier rounds play the character's escape celebration and continue at once. A
 * wrong answer plays the same attack through the combat widget's miss path.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0503Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsSiMaQian0503Block);

        private CombatWidget _combat;
        private Camera _targetCamera;
        private Animator _animalAnim;
        private Transform _cameraEndPoint;
        private GameObject _animaEffect;
        protected override void InitData()
        {
            base.InitData();
            // Turns off the proxy's isLoadStayItemEffect flag, since answer feedback here goes
            // through the combat widget.
            _proxy.isLoadStayItemEffect = false;
        }

        async protected override UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // If the block was destroyed during the prefab load, base.Load is skipped entirely.
            if (!Destroyed)
            {
                // A failed prefab load leaves _combat null, and InitGameData's loop guard then
                // skips item placement.
                if (res != null && res.Result != null)
                {
                    var combatObj = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
                    _combat = AddWidget<CombatWidget>(combatObj.transform);
                    _combat.transform.localPosition = new Vector3(60.70601f, -0.41f, 31.30376f);
                    _combat.transform.localEulerAngles = new Vector3(0, 348.594f, 0);
                    _combat.transform.localScale = Vector3.one * 1.5f;
                    // Attack effects are cleared by passing null before the combat widget is used.
                    _combat.SetAttackEffects(null);
                }
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as CombatItemWidget here; the casts in InitGameData and
            // OnAnswerRight depend on this.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                // Item i is shown at the screen position of end point i, so there must be at least
                // as many end points as items.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            _currentRoundCount++;
            // The base handler is deferred to the end of CharacterMove, after the attack sequence
            // finishes.
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);

            _animalAnim.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(() =>
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            },
            "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _animalAnim.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Waits for whatever the combat widget's right-answer routine yields before the effect
            // is hidden and the round is resolved.
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform,
                "historystory.seg/audio/sound/hdty03001.ogg",0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);

            if (_currentRoundCount == RoundCount)
            {
                _animalAnim.SetTrigger("丑牛累趴");
                _combat.PlayCharacterHappy();
                // On the last round, base.OnAnswerRight waits for the 1s camera move to complete.
                _targetCamera.transform.DOMove(_cameraEndPoint.position,1f).SetLink(_targetCamera.gameObject).OnComplete(()=> { base.OnAnswerRight(item); });
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _animalAnim = FindObjectInGame<Animator>("丑牛");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint (1)");
            _animaEffect = FindObjectInGame("丑牛/精灵施法特效");
        }
    }
}
