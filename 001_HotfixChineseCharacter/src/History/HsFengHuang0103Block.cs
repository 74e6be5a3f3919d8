/*
 * Plays a battle scene in which each correct answer is an attack toward an end point of a combat
 * prefab. Load places that prefab under the game prefab before the base load. InitGameData puts
 * each item at the screen position of the end point with the same index, and records that point on
 * the item. Right answers raise the round count at once and run the CharacterMove coroutine. That
 * coroutine waits for the combat widget's attack and then chooses between the final sequence and a
 * per-round reaction. Wrong answers play an attack, with the spell effect hidden again through a
 * callback.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0103Block : HsGameBaseBlock
    {
        private CombatWidget _combat;
        public const string NAME = nameof(HsFengHuang0103Block);
        private Transform _cameraEndPoint;
        private Transform _dog;
        private Animator _dogAnima;
        private Camera _sceneCamera;
        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            // The proxy is told not to load the item effects that stay on screen. No item effect
            // path is set in this block.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var combat = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            if (Destroyed)
                return;

            if (combat != null && combat.Result != null)
            {
                var go = Object.Instantiate(combat.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(go.transform);
                _combat.transform.localPosition = new Vector3(0.6f, -0.41f, 3.6f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                // Attack effects are set to null for this combat widget.
                _combat.SetAttackEffects(null);
            }
            // Here the combat prefab is loaded before base.Load, and base.Load runs only if the
            // block was not destroyed while the prefab was loading.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint (1)");
            _dog = FindObjectInGame<Transform>("鳌");
            _dogAnima = FindObjectInGame<Animator>("鳌/鳌_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _animaEffect = FindObjectInGame("鳌/精灵施法特效");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as CombatItemWidget so that the casts in InitGameData and
            // OnAnswerRight are valid.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The _combat check skips placement when the prefab did not load. EndPoints needs at
            // least as many entries as Items.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // Raised before the coroutine starts, unlike the flight-based blocks. With RoundCount
            // 2, the first right answer reaches CharacterMove with a count of 1 and takes the
            // escape branch, and the second reaches it with 2 and takes the final branch.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The spell effect started above is hidden by the callback that _combat.OnAnswerWrong
            // receives.
            _combat.OnAnswerWrong(() =>
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Yields the combat widget's right-answer routine, so the effect is hidden and the
            // round is judged only after the attack toward this item's end point finishes.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("战斗累趴");
                _combat.PlayCharacterHappy();
                // On the last round the base handling waits for the camera to reach the end point.
                // Earlier rounds hand over at once.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }
    }
}
