/*
 * Runs a combat round. Load instantiates the combat prefab under the game prefab and wraps it in a
 * CombatWidget, and only then runs the base load. Items are created as CombatItemWidget and placed
 * at the screen positions of the combat end points. A right answer runs CharacterMove, which waits
 * for the combat attack to finish before ending the round. On the last round, the camera move to
 * CameraEndPoint must also finish before the round ends.
 */
using System.Collections;

using App.Main;

using DG.Tweening;

using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsWeiQing0503Block";

        private CombatWidget _combat;

        private Camera _targetCamera;

        private Animator _chuShuAnim;

        private Transform _cameraEndPoint;

        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            // No stay item effect is loaded for this block.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async Cysharp.Threading.Tasks.UniTask Load()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // If the block was destroyed during the await, the base load is skipped entirely.
            if (!Destroyed)
            {
                // If the prefab fails to load, _combat stays null, and InitGameData then leaves
                // the items where they are.
                if (res != null && res.Result != null)
                {
                    GameObject combatGo = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                    _combat = AddWidget<CombatWidget>(combatGo.transform);
                    _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                    _combat.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    _combat.transform.localScale = Vector3.one * 1.5f;
                    _combat.SetAttackEffects(null);
                }
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as CombatItemWidget so the casts in InitGameData and OnAnswerRight
            // hold.
            base.Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The loop assumes _combat.EndPoints has at least as many entries as Items.
            for (int i = 0; _combat != null && i < base.Items.Length; i++)
            {
                // Each item is placed on screen where its end point projects through
                // _targetCamera, which must already be found.
                base.Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
                ((CombatItemWidget)base.Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The counter is bumped before the coroutine starts, so CharacterMove's final-round
            // check includes this answer.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _chuShuAnim.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(delegate
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _chuShuAnim.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The coroutine pauses here until the combat attack sequence toward the item's end
            // point has finished.
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                _chuShuAnim.SetTrigger("对站台累趴");
                _combat.PlayCharacterHappy();
                // On the last round, the base completion waits until the 1 s camera move ends.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_targetCamera.gameObject).OnComplete(delegate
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
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _chuShuAnim = FindObjectInGame<Animator>("处暑/处暑_NOani_0");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _animaEffect = FindObjectInGame("处暑/精灵施法特效");
        }
    }
}
