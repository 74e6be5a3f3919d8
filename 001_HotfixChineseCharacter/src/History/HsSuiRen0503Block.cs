/*
 * Runs a combat round in which each correct answer plays an attack against a combat prefab. Load
 * instantiates the prefab under the game prefab before running the base load. InitGameData places
 * each item at the prefab's matching end point. A correct answer raises the dog's attack animation
 * and effect, then waits for the combat widget's right-answer routine. It finishes either with a
 * camera move on the final round or with an escape animation otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History {
    public class HsSuiRen0503Block : HsGameBaseBlock {
        private CombatWidget _combat;
        public const string NAME = "HsSuiRen0503Block";

        protected override void InitData() {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load() {
            // The combat prefab is set up before base.Load. If the block is destroyed during this
            // await, base.Load is not run at all.
            var asset = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            if (!Destroyed) {
                if (asset != null && asset.Result != null) {
                    var root = UnityEngine.Object.Instantiate(asset.Result, _view.GamePrefab.transform);
                    _combat = this.AddWidget<CombatWidget>(root.transform);
                    _combat.transform.localPosition = new Vector3(0.44f, -0.38f, 4.8f);
                    _combat.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    _combat.transform.localScale = Vector3.one * 1.5f;
                    _combat.SetAttackEffects(null);
                }
                await base.Load().SuppressCancellationThrow();

            }
        }

        private Transform _cameraEndPoint;
        private Animator _dogAnima;
        private Camera _sceneCamera;
        private GameObject _animaEffect;

        /// <summary>
        /// Every item slot holds a CombatItemWidget, which the casts in InitGameData and
        /// OnAnswerRight depend on.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran) {
            Items[index] = this.AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData() {
            base.InitGameData();
            // If the combat prefab failed to load, the loop does not run and items keep their
            // default positions. Otherwise EndPoints must have at least Items.Length entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase) {
            itemBase.SpecialHide();
            _currentRoundCount++;
            // base.OnAnswerRight is not called here. CharacterMove calls it after the attack
            // animation ends.
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item) {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The spell effect is hidden from the callback passed to the combat widget rather than
            // right away.
            _combat.OnAnswerWrong(() => { EffectManager.HideHolders(_animaEffect.name, _animaEffect); } ,"historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item) {
            _dogAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The coroutine waits on whatever the combat widget's right-answer routine returns
            // before hiding the effect and checking the round.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount) {
                _dogAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                // On the final round, the round only finishes once the camera reaches the end
                // point.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject)
                    .OnComplete(() => base.OnAnswerRight(item));
            } else {
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject() {
            base.FindGameObject();
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint (1)");
            _dogAnima = this.FindObjectInGame<Animator>("小暑/小暑_NOani_0");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _animaEffect = FindObjectInGame("小暑/精灵施法特效");
        }
  

    }
}
