/*
 * A combat-themed block that builds a CombatWidget from a prefab before base loading. Each answer
 * item is pinned to the screen position of its matching combat end point. A right answer counts
 * the round and runs CharacterMove, which waits on the combat's right-answer routine. On the final
 * round, CharacterMove turns the camera toward its end point before the base handler runs;
 * otherwise the base handler runs immediately. A wrong answer plays the attack and hides the cast
 * effect when the combat's wrong-answer sequence calls back.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using UnityEngine;
using DG.Tweening;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0504Block";
        private CombatWidget _combat;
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
            // The combat prefab is created before base.Load, so it exists when base loading
            // continues.
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            if (Destroyed)
            {
                return;
            }
            
            // If the prefab is missing, _combat stays null; InitGameData then places nothing,
            // but the answer handlers dereference it.
            if (res != null && res.Result != null)
            {
                GameObject createObj = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(createObj.transform);
                _combat.transform.localPosition = new Vector3(0.15f, -0.40f, -3.14f);
                _combat.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }
            
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as CombatItemWidget here; the casts in InitGameData and
            // OnAnswerRight rely on it.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            
            // Item i is paired with EndPoints[i], so EndPoints needs at least Items.Length
            // entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // The base handler is not called here; CharacterMove calls it after the combat
            // sequence, and the count is raised first so that its final-round check sees the new
            // value.
            _currentRoundCount++;
            AddCoroutine(CharacterMove(((CombatItemWidget)itemBase)));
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

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint (1)");
            _mouseAnima = FindObjectInGame<Animator>("辰龙/辰龙_NOani_0");
            _animaEffect = FindObjectInGame("辰龙/精灵施法特效");
        }
        
        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _mouseAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The coroutine waits on whatever the combat's right-answer routine returns before
            // hiding the cast effect.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);

            if (_currentRoundCount == RoundCount)
            {
                _mouseAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                // On the final round, the base handler is deferred until the 1s camera move
                // completes.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // On ordinary rounds, the base handler runs immediately after the escape
                // celebration starts.
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }
    }
}
