/*
 * Runs a combat-style round: before the base load it loads a combat prefab under the game prefab
 * and wraps it in a CombatWidget. Items are built as CombatItemWidget and placed on screen over
 * the combat's matching end points. A correct answer starts a coroutine that plays the attack
 * animation and effect and waits for the combat's own sequence. On the last round it then moves
 * the camera before finishing; on earlier rounds it finishes at once. A wrong answer also attacks,
 * and the effect is hidden from the combat's callback. If the prefab fails to load, _combat stays
 * null and items are not positioned.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Log;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCheYin0504Block : HsGameBaseBlock
    {
        private CombatWidget _combat;
        public const string NAME = "HsCheYin0504Block";
        private Camera _targetCamera;
        private Animator _maoTuAnim;
        private Transform _cameraEndPoint;
        private GameObject _animaEffect;

        public HsCheYin0504Block()
        {
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _maoTuAnim = FindObjectInGame<Animator>("立冬/立冬_NOani_0");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _animaEffect = FindObjectInGame("立冬/精灵施法特效");
        }

        protected override void InitData()
        {
            base.InitData();
            // Turns off loading of the stay item effect for this block.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var loadRes = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token,
                ReleasePolicy.Preserve);
            // Stops if the block was destroyed during the await, before anything is instantiated.
            if (Destroyed) return;
            if (loadRes != null && loadRes.Result != null)
            {
                var combat = Object.Instantiate(loadRes.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(combat.transform);
                // Fixed placement, rotated 180 degrees about Y and scaled 1.5 times, relative to
                // the game prefab.
                _combat.transform.localPosition = new Vector3(9.14f, -0.41f, 3.75f);
                //旋转
                _combat.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }

            // A cancelled token ends the base load quietly instead of throwing.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items always hold CombatItemWidget instances, which the casts in InitGameData and
            // OnAnswerRight rely on.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Checks _combat on every pass, so nothing is positioned when the prefab failed to
            // load; EndPoints needs at least Items.Length entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // Counted before the coroutine starts, so its comparison with RoundCount includes this
            // answer.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _maoTuAnim.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(() => { EffectManager.HideHolders(_animaEffect.name, _animaEffect); },
                "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _maoTuAnim.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The coroutine waits on what the combat's right-answer call returns before the effect
            // is hidden.
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform,
                "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                _maoTuAnim.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                // On the last round the base OnAnswerRight runs only after the camera reaches the
                // end point, 1 s later.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_targetCamera.gameObject)
                    .OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }
    }
}
