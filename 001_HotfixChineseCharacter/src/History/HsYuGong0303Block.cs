/*
 * Runs a combat round for the character game. Load instantiates a combat prefab and wraps it in a
 * CombatWidget. InitGameData pins each answer item to one of the widget's end points. Every answer
 * triggers an attack animation and effect on the animated scene figure. A right answer hides the
 * item, counts the round and starts a coroutine that waits for the combat sequence before handing
 * back to the base handler, and on the last round the camera glides to its end point first.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0303Block : HsGameBaseBlock
    {
        private CombatWidget _combat;

        public const string NAME = "HsYuGong0303Block";
        private Camera _sceneCamera; 
        private Transform _cameraEndPoint;
        private Transform _dog;
        private Animator _dogAnima;

        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // If the block is destroyed while the prefab loads, nothing below runs, not even the
            // base load; if the prefab is missing, _combat stays null and the base load still
            // runs.
            var res2 = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);

            if (!Destroyed)
            {
                if (res2 != null && res2.Result != null)
                {
                    var obj = Object.Instantiate(res2.Result, _view.GamePrefab.transform);
                    _combat = AddWidget<CombatWidget>(obj.transform);
                    // Fixed placement relative to GamePrefab, turned 180 degrees about Y and
                    // scaled 1.5 times.
                    _combat.transform.localPosition = new Vector3(1.05f, -0.41f, -0.98f);
                    _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                    _combat.transform.localScale = Vector3.one * 1.5f;
                    _combat.SetAttackEffects(null);
                }

                // SuppressCancellationThrow turns a cancelled base load into a result flag instead
                // of an exception, so cancellation ends this method quietly.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items must be CombatItemWidget, since InitGameData and CharacterMove cast them back
            // to that type.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Item i goes to end point i, so EndPoints needs at least Items.Length entries; with
            // no combat widget the loop does nothing.
            for (var i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // Counted before the coroutine starts, so CharacterMove sees the new count: with
            // RoundCount 3, the third right answer makes it 3 and takes the final branch.
            _currentRoundCount++;

            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
            return;
        }
        
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name,_animaEffect);
            // The callback hides the attack effect once the combat widget finishes its
            // wrong-answer sequence.
            _combat.OnAnswerWrong(() =>
                {
                    App.Main.EffectManager.HideHolders(_animaEffect.name,_animaEffect);
                },
                "historystory.seg/audio/sound/hdty03001.ogg",
                0.5f);
        }

        System.Collections.IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name,_animaEffect);
            // Waits for the combat widget's right-answer sequence toward the item's end point
            // before going on.
            yield return _combat.OnAnswerRight(item.EndPoint,_sceneCamera.transform,"historystory.seg/audio/sound/hdty03001.ogg",0.5f);
            
            App.Main.EffectManager.HideHolders(_animaEffect.name,_animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                    _dogAnima.SetTrigger("累趴");
                    _combat.PlayCharacterHappy();
                    // The base handler runs only after the 1 second camera move completes; SetLink
                    // ties the tween to the camera object's lifetime.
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

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint (1)");
            _dog = FindObjectInGame<Transform>("子鼠");
            _dogAnima = FindObjectInGame<Animator>("子鼠/子鼠_NOani_0 (1)");
            _animaEffect = FindObjectInGame("子鼠/精灵施法特效");
        }
    
    }
}
