/*
 * Runs a combat-style round game. A combat prefab is loaded at start, and its end points are used
 * to place each answer item and to aim each attack. A right answer raises the round counter, hides
 * the item, and starts a coroutine that plays the stone cast and its effect and waits for the
 * combat attack. The coroutine then either moves the camera and finishes on the last round or
 * plays an escape reaction. A wrong answer plays the same cast and hides the effect when the
 * combat's wrong-answer callback fires.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using App.Main;
using static Hotfix.AppCore;
using System.Collections;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0502Block : HsGameBaseBlock
    {
        private CombatWidget _combat;

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private Animator _stone;

        private GameObject _stoneEffect;

        public const string NAME = "HsYuGong0502Block";

        public HsYuGong0502Block()
        {
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // If the block is destroyed while the prefab loads, nothing is built and base.Load is
            // skipped.
            if (!Destroyed)
            {
                // If the load fails, _combat stays null, and the loop condition in InitGameData
                // allows for that.
                if (res != null && res.Result)
                {
                    GameObject obj = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                    _combat = AddWidget<CombatWidget>(obj.transform);
                    _combat.transform.localPosition = new Vector3(5.15f, -0.41f, 4.87f);
                    _combat.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    _combat.transform.localScale = Vector3.one * 1.5f;
                    _combat.SetAttackEffects("historystory.seg/effect/石头攻击特效/石头攻击特效.prefab");
                }
                // Base loading runs only after the combat widget exists. SuppressCancellationThrow
                // reports cancellation as a result instead of throwing.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item is created as a CombatItemWidget, so the casts in InitGameData and
            // OnAnswerRight hold.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                // Projects combat end point i through the scene camera to place item i. There must
                // be at least as many end points as items.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // Raised before the coroutine starts so that CharacterMove's last-round check already
            // counts this answer.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _stone.SetTrigger("施法");
            EffectManager.PlayHolders(_stoneEffect.name, _stoneEffect);
            _combat.OnAnswerWrong(delegate
            {
                EffectManager.HideHolders(_stoneEffect.name, _stoneEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _stone.SetTrigger("施法");
            EffectManager.PlayHolders(_stoneEffect.name, _stoneEffect);
            // Waits for the combat attack toward the item's end point before hiding the cast
            // effect.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            EffectManager.HideHolders(_stoneEffect.name, _stoneEffect);
            if (_currentRoundCount == RoundCount)
            {
                _combat.PlayCharacterHappy();
                // Only the last round moves the camera, and that delays the base handler until the
                // 1 s move completes.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(delegate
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

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint (1)");
            _stone = FindObjectInGame<Animator>("石头/汉字@石头鸡蛋_互动_击碎_1");
            _stoneEffect = FindObjectInGame("石头/石头施法");
        }
    }
}
