/*
 * Runs a combat-style answer mini-game: a combat prefab is loaded and placed in the scene, each
 * answer item is bound to one of its end points, and right or wrong answers are acted out through
 * the combat widget while a creature Animator and its spell effect play. Load must have produced
 * the widget before the answer handlers run. A right answer advances the round counter at once and
 * defers the base handler to a coroutine, which after the last round first moves the camera to its
 * end point.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System;
    using System.Collections;
    using App.Main;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using XPI.Impl;
    using static XPI.Res;
    using UnityEngine;
    using static Hotfix.Audio;

    public class HsHouYi0202Block : HsGameBaseBlock
    {
        private CombatWidget _combat;

        public const string NAME = "HsHouYi0202Block";

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;


        private Animator _mouseAnima;

        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var loadCombatTask = AppCore.Res.LoadAsync<GameObject>(
                "historystory.seg/prefab/combat.prefab",
                this.Token,
                ReleasePolicy.Stay
            );
            IRes<GameObject> combatRes = await loadCombatTask;
            // The block can be destroyed while the prefab loads, so nothing is instantiated after
            // that.
            if (this.Destroyed) {
                return;
            }
            // If loading fails, _combat stays null; InitGameData then places nothing, but the
            // answer handlers will throw on it.
            if (combatRes != null && combatRes.Result != null) {
                // The instance is parented under the game prefab, so the local position, 180
                // degree Y turn and 1.5 scale set below are relative to it.
                GameObject combatInst = UnityEngine.Object.Instantiate(
                    combatRes.Result,
                    this._view.GamePrefab.transform
                );

                this._combat = this.AddWidget<CombatWidget>(combatInst.transform);
                this._combat.transform.localPosition = new Vector3(1.92f, -0.41f, 5.46f);
                this._combat.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                this._combat.transform.localScale = Vector3.one * 1.5f;
                this._combat.SetAttackEffects(null);
            }

            // The base load runs after the combat widget exists; its cancellation is swallowed, so
            // this method returns normally when the token is cancelled.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as CombatItemWidget, which the casts in InitGameData and
            // OnAnswerRight rely on.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Item i is placed on screen over end point i and remembers that point, so EndPoints
            // needs at least as many entries as Items.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The counter is advanced before the coroutine starts, so CharacterMove sees the new
            // count when it checks for the last round.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _mouseAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The combat widget is given a callback that hides the spell effect again.
            _combat.OnAnswerWrong(delegate
            {
                EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _mouseAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Waits for the combat widget's right-answer sequence, given the item's end point and
            // the camera transform, before hiding the spell effect.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            // On the last round the base handler is held back until the camera reaches its end
            // point; otherwise the escape animation plays and the handler runs at once.
            if (_currentRoundCount == RoundCount)
            {
                _mouseAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f, false).SetLink(_sceneCamera.gameObject).OnComplete(delegate ()
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
            yield break;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _mouseAnima = this.FindObjectInGame<Animator>("天狗_NOani_0");
            _animaEffect = FindObjectInGame("天狗_NOani_0/精灵施法特效");
        }
    }
}
