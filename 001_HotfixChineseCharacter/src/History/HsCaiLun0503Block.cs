/*
 * Runs a combat-themed answer round: Load instantiates a combat prefab under the game prefab and
 * wraps it in a CombatWidget, and InitGameData then places each item widget using the combat
 * widget's end points and the scene camera. A right answer starts the CharacterMove coroutine,
 * which fires the animator's attack trigger and effect, waits for the combat widget's right-answer
 * sequence, and only then hands over to the base class. On the last round, that hand-over waits
 * for a camera move. A wrong answer fires the same trigger and effect and hides the effect in the
 * combat widget's callback.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.History;
using U = UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0503Block : HsGameBaseBlock
    {
        /// <summary>
        /// Set only in Load when the prefab result is non-null; if it stays null, InitGameData
        /// places no items.
        /// </summary>
        private CombatWidget _combat;

        public const string NAME = "HsCaiLun0503Block";

        private U::Camera _sceneCamera;
        private U::Transform _dog;
        private U::Animator _dogAnima;
        private U::Transform _cameraEndPoint;
        private U::GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var resH = await AppCore.Res.LoadAsync<U::GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // The await can finish after the block is destroyed; in that case nothing is
            // instantiated and base.Load is skipped.
            if (!Destroyed)
            {
                if (resH != null && resH.Result != null)
                {
                    var combatT = U::Object.Instantiate(resH.Result, _view.GamePrefab.transform);
                    // The widget is created before the transform is set, so the fixed local
                    // position, rotation and 1.5x scale below are applied to the widget's own
                    // transform.
                    _combat = AddWidget<CombatWidget>(combatT.transform);
                    _combat.transform.localPosition = new U::Vector3(-2.08092f, -0.2299986f, 5.010044f);
                    _combat.transform.localEulerAngles = new U::Vector3(0, 180, 0);
                    _combat.transform.localScale = U::Vector3.one * 1.5f;
                    _combat.SetAttackEffects(null);
                }
                // SuppressCancellationThrow makes a cancelled base load return quietly instead of
                // throwing out of this method.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, U::Transform tran)
        {
            // Every item is a CombatItemWidget, which is what the casts in InitGameData and
            // OnAnswerRight rely on.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Items are paired with EndPoints by index, so EndPoints needs at least Items.Length
            // entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                // Each item also stores its end point, which CharacterMove later passes to the
                // combat widget.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The counter is raised before the coroutine starts, so the check in CharacterMove
            // sees the new value; for example, with RoundCount 3 the third right answer makes it 3
            // and takes the final-round branch.
            _currentRoundCount++;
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

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Hiding the effect and checking the round both wait until the combat widget's
            // right-answer enumerator has finished.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                // base.OnAnswerRight runs only when the one-second camera tween completes; SetLink
                // ties the tween to the camera's GameObject.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject)
                    .OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
            }
            else
            {
                // For rounds other than the last, the base handling runs at once, without a camera
                // move.
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<U::Camera>("Camera");
            _dog = FindObjectInGame<U::Transform>("秋分");
            _dogAnima = FindObjectInGame<U::Animator>("秋分/秋分_NOani_0");
            _cameraEndPoint = FindObjectInGame<U::Transform>("CameraEndPoint");
            _animaEffect = FindObjectInGame("秋分/精灵施法特效");
        }
    }
}
