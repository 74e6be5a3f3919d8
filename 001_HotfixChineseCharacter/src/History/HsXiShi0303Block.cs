/*
 * Runs a quiz round inside a combat scene. Load instantiates a combat prefab under the game prefab
 * and wraps it in a CombatWidget, then runs the base load. InitGameData places each answer item at
 * the matching combat end point. A right answer hides the item, counts the round and starts
 * CharacterMove. That coroutine plays the attack trigger and effect, waits for the combat's
 * right-answer sequence, and only then hands the item to base.OnAnswerRight. A wrong answer plays
 * the same trigger and effect, and the effect is hidden in the combat's wrong-answer callback.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.History;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0303Block : HsGameBaseBlock
    {
        private CombatWidget _combat;

        public const string NAME = "HsXiShi0303Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _dog;
        private Animator _dogAnima;
        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            // Set after base.InitData so that any value the base assigns is overwritten for this
            // block.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var block = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // The block can be destroyed while the load is awaited; returning here also skips
            // base.Load.
            if (Destroyed)
            {
                return;
            }
            // If the prefab fails to load, _combat stays null; InitGameData then places nothing,
            // but the answer handlers use _combat without a null check.
            if (block != null && block.Result != null)
            {
                var go = Object.Instantiate(block.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(go.transform);

                _combat.transform.localPosition = new Vector3(0.49f, -0.41f, -4.56f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;

                _combat.SetAttackEffects(null);
            }
            // Cancellation of the base load through Token ends the await quietly instead of
            // throwing out of Load.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Checking _combat in the loop condition places no items when the prefab did not load.
            // Item i pairs with end point i, so EndPoints needs at least Items.Length entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();

            // The counter is raised before the coroutine starts, so CharacterMove's last-round
            // check sees this answer. For example, with RoundCount 3 the third right answer makes
            // it 3.
            _currentRoundCount++;

            // base.OnAnswerRight is not called here; CharacterMove calls it after the animations
            // finish.
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);

            _dogAnima.SetTrigger("Attack");

            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);

            _combat.OnAnswerWrong(() =>
            {
                EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");

            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);

            // The spell effect stays visible until the combat's right-answer routine has finished.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);

            EffectManager.HideHolders(_animaEffect.name, _animaEffect);

            // On the last round the camera tweens to _cameraEndPoint for 1 second, and the base
            // handler runs only when that move completes.
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("战斗累趴");

                _combat.PlayCharacterHappy();

                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();

                // Earlier rounds skip the camera move and finish at once.
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dog = FindObjectInGame<Transform>("亢金龙");
            _dogAnima = FindObjectInGame<Animator>("亢金龙/亢金龙_NOani_0 (1)");
            _animaEffect = FindObjectInGame("亢金龙/精灵施法特效");
        }
    }
}
