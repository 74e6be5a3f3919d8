/*
 * Runs a combat-style round in which wrong and right answers play attack sequences on a combat
 * prefab. Load instantiates that prefab under the game prefab before the base load runs. Items are
 * created as CombatItemWidget, and each is placed at the screen position of a matching combat end
 * point. A right answer hides the item, counts the round and starts CharacterMove. That coroutine
 * waits for the combat sequence and then either finishes the round or, on the last round, moves
 * the camera first and then calls the base handler.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using System.Collections;

using Task = Cysharp.Threading.Tasks.UniTask;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKongZi0303Block : HsGameBaseBlock
    {
        private CombatWidget _combat;

        public const string NAME = "HsKongZi0303Block";

        #region GameObject

        private Transform _cameraEndPoint;
        private Transform _dog;
        private Animator _dogAnima;
        private Camera _sceneCamera;
        private GameObject _animaEffect;

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override async Task Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab",Token);
            // It returns without loading the base when the block was destroyed during the await.
            if(Destroyed) return;
            if(res != null && res.Result != null)
            {
                GameObject go = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(go.transform);
                // A fixed local placement is used, turned 180 degrees about y and scaled 1.5
                // times.
                _combat.transform.localPosition = new Vector3(-1.5f, -0.41f, 1.48f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }
            // Cancellation of the base load is suppressed so that it does not throw out of this
            // override.
            await base.Load().SuppressCancellationThrow();
        }
        /// <summary>
        /// Every Items slot holds a CombatItemWidget, and the casts in InitGameData and
        /// OnAnswerRight depend on that.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            var _item = AddWidget<CombatItemWidget>(tran);
            Items[index] = _item;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // The loop is skipped when the prefab failed to load. Otherwise item i is bound to
            // _combat.EndPoints[i], so EndPoints needs at least Items.Length entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i],_sceneCamera);
                ((CombatItemWidget) Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The count is raised before the coroutine starts, so its check against RoundCount
            // already sees this answer.
            _currentRoundCount++;
            // Base handling is deferred to CharacterMove so that it runs after the animations.
            AddCoroutine(CharacterMove((CombatItemWidget) itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The creature's effect is hidden in the callback passed to the combat sequence, once
            // that sequence reports back.
            _combat.OnAnswerWrong(()=>
            {
                EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dog = FindObjectInGame<Transform>("火鼠");
            _dogAnima = FindObjectInGame<Animator>("火鼠/火鼠_NOani_0 (1)");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _animaEffect = FindObjectInGame("火鼠/精灵施法特效");
        }

        /// <summary>
        /// 角色动作
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The coroutine waits here until the combat right-answer sequence has finished.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform,
                "historystory.seg/audio/sound/hdty03001.ogg");
            EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            // On the last round the camera takes 1s to reach _cameraEndPoint before the base
            // handler runs. Earlier rounds call it immediately.
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1)
                    .SetLink(_sceneCamera.gameObject)
                    .OnComplete(()=>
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
