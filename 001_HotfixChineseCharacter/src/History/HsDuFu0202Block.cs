/*
 * Runs a round-based combat level. Each item is placed at one of the loaded combat widget's end
 * points. A correct answer plays an animator attack and effect and hands the item's end point to
 * the combat widget, while a wrong answer plays the attack and effect with the combat widget's
 * wrong-answer sequence. Load builds the combat widget before the base load, and InitGameData
 * aligns the items with its end points. The round counter is advanced before the CharacterMove
 * coroutine starts, and that coroutine waits for the combat animation before choosing the ending.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsDuFu0202Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private CombatWidget _combat;

        private Animator _mouseAnima;
        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                var obj = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(obj.transform);
                _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                _combat.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera (1)");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _mouseAnima = FindObjectInGame<Animator>("箕水豹_NOani_0");
            _animaEffect = FindObjectInGame("箕水豹_NOani_0/精灵施法特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // The _combat check is part of the loop condition, so no item is moved when the combat
            // prefab did not load. Otherwise EndPoints needs at least Items.Length entries, with
            // item i taking EndPoints[i].
            for(int i = 0; _combat != null && i < Items.Length; i++)
            {
                // Each item's position is its end point passed through OnSetPos with this block's
                // camera. The same end point is stored on the item for CharacterMove to use later.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                (Items[i] as CombatItemWidget).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The counter advances here, before the coroutine runs, so the check in CharacterMove
            // already counts this answer.
            _currentRoundCount++;
            AddCoroutine(CharacterMove(itemBase as CombatItemWidget));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _mouseAnima.SetTrigger("Attack");
            // The effect is shown with its object name as key and is hidden with the same key once
            // the combat widget's wrong-answer sequence calls back.
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(() =>
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _mouseAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The coroutine pauses until the combat widget's right-answer sequence finishes, so
            // the effect stays on for its whole length.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            // With RoundCount 2, the first answer arrives with count 1 and takes the escape
            // branch; the second arrives with 2 and plays the finale.
            if (_currentRoundCount == RoundCount)
            {
                // 全部正确
                _mouseAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    // On the last round the base handler waits for the 1 second camera move; other
                    // rounds call it at once.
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
