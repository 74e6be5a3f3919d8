/*
 * Builds a combat round on top of the shared history game block. Load instantiates the combat
 * prefab as a CombatWidget under the game prefab before running the base load, and InitGameData
 * places each answer item at the matching combat end point as seen through the scene camera. A
 * right answer hides the item, counts the round and starts the CharacterMove coroutine, while a
 * wrong answer shows the spell effect and lets the combat widget hide it again when its
 * wrong-answer sequence ends. FindGameObject supplies the camera, camera target, animator and
 * effect those handlers use.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuanZang0502Block : HsGameBaseBlock
    {
        /// <summary>
        /// Stays null if the prefab fails to load; InitGameData checks for that.
        /// </summary>
        private CombatWidget _combat;


        public const string NAME = "HsXuanZang0502Block";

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
            var prefab = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            if (Destroyed) return;
            if (prefab != null && prefab.Result != null)
            {
                // The combat widget is created before base.Load is awaited.
                var go = UnityEngine.Object.Instantiate(prefab.Result, parent: _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(go.transform);
                _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Each slot is filled with a CombatItemWidget, which lets InitGameData and
            // CharacterMove cast Items back to that type.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Items[i] is paired with EndPoints[i], so EndPoints needs at least Items.Length
            // entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The count is raised before the coroutine starts, so with RoundCount 3 the third
            // right answer reaches the final branch in CharacterMove.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _mouseAnima.SetTrigger("Attack");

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
            // Waits for the combat right-answer sequence, which receives the item's end point and
            // the camera transform, before the effect is hidden.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                _mouseAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                // On the last round base.OnAnswerRight runs only when the one-second camera move
                // finishes, and SetLink ties the tween to the camera object.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() => base.OnAnswerRight(item)); ;
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                // On earlier rounds the base handler runs right after the attack.
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint (1)");
            _mouseAnima = FindObjectInGame<Animator>("大雪/大雪_NOani_0");
            _animaEffect = FindObjectInGame("大雪/精灵施法特效");
        }
    }
}
