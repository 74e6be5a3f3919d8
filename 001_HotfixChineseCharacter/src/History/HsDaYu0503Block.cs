/*
 * Runs a quiz round in which each answer plays the scene creature's attack trigger and spell
 * effect next to a reaction from a combat widget, and the final right answer also moves the scene
 * camera. Load builds the combat widget from a prefab before the base load runs. AddItemWidget
 * makes every item a CombatItemWidget, and InitGameData pins each item to one of the combat end
 * points. A right answer raises the shared round count and starts the CharacterMove coroutine,
 * which calls the base right-answer handling only after its animations end.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0503Block : HsGameBaseBlock
    {
        CombatWidget _combat;
        public const string NAME = "HsDaYu0503Block";

        Transform _cameraEndPoint;
        Transform _dog;
        Animator _dogAnima;
        Camera _sceneCamera;
        GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The load can be cancelled through Token, and the Destroyed check stops work if the
            // block was torn down while it waited.
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            if (Destroyed) return;

            // A null result leaves _combat null, and the InitGameData loop then skips all item
            // placement.
            GameObject go = res != null ? res.Result : null;
            if (go != null)
            {
                // The prefab goes under the game prefab, then gets a fixed local offset, a 180
                // degree turn around Y and a scale of 1.5.
                GameObject obj = Object.Instantiate(go, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(obj.transform);
                _combat.transform.localPosition = new Vector3(1.04f, -0.41f, -4f);
                _combat.transform.localEulerAngles = new Vector3(0, 180f, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }

            // Base loading runs only after the combat widget exists, and a cancellation there is
            // swallowed instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item must be a CombatItemWidget, because InitGameData and CharacterMove cast
            // Items entries to that type.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Item i moves to the position that OnSetPos derives from combat end point i with the
            // scene camera, and it keeps that end point for its right-answer sequence.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                // Expects at least Items.Length entries in _combat.EndPoints.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }
        /// <summary>
        /// 回答正确的逻辑
        /// </summary>
        /// <param name="itemBase"></param>
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The count rises before the coroutine starts, so CharacterMove compares the new
            // value. With RoundCount 3, the third right answer reaches 3 and takes the camera
            // path.
            _currentRoundCount++; ;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        /// <summary>
        /// 回答錯誤的逻辑
        /// </summary>
        /// <param name="item"></param>
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            // After the base wrong-answer handling, the creature attacks, and its spell effect
            // stays visible until the combat widget's callback hides it.
            base.OnAnswerWrong(item);

            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(() =>
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The coroutine waits here for the combat widget's whole right-answer sequence toward
            // the item's end point.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);

            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("战斗累趴");
                _combat.PlayCharacterHappy();

                // On the final round, the base handling waits for this one-second camera tween to
                // complete; SetLink ties the tween's lifetime to the camera object.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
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

        /// <summary>
        /// 找到游戏物体
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dog = FindObjectInGame<Transform>("亢金龙");
            _dogAnima = FindObjectInGame<Animator>("亢金龙/亢金龙_NOani_0 (1)");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _animaEffect = FindObjectInGame("亢金龙/精灵施法特效");
        }
    }
}
