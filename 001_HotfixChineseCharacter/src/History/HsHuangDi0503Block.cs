/*
 * Runs a battle stage: a combat prefab is loaded and attached, the answer items are combat items
 * anchored to its end points, and each answer plays the attack trigger on the animator under "火鼠"
 * together with its spell effect. Load fetches and places the combat widget before running the
 * base load, and InitGameData then puts item i over end point i as seen through the scene camera.
 * A right answer advances the round counter at once and runs CharacterMove, which waits for the
 * combat widget's own sequence before deciding whether the stage ends. A wrong answer lets the
 * combat widget play its failure sequence and hides the spell effect when it calls back.
 */
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0503Block : HsGameBaseBlock
    {
        // 内部控件
        private CombatWidget _combat;

        //名称
        public const string NAME = "HsHuangDi0503Block";

        // 主摄像机
        private Camera _sceneCamera;
        // 摄像机终点坐标
        private Transform _cameraEndPoint;
        // 狗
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
            var combatRes = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // The block can be destroyed during the await; returning here avoids building the
            // combat object afterwards.
            if (Destroyed)
                return;
            if (combatRes != null && combatRes.Result != null)
            {
                // Instantiated under the game prefab, so the local position, 180-degree turn and
                // 1.5x scale below are relative to it.
                var combatObj = Object.Instantiate(combatRes.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(combatObj.transform);
                // 位置
                _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                // 设置武器特效
                _combat.SetAttackEffects("historystory.seg/effect/石头攻击特效/石头攻击特效.prefab");
            }
            // If the combat prefab failed to load, _combat stays null; InitGameData then places
            // nothing, but the answer handlers use _combat without a null check.
            await base.Load();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            // Each slot becomes a CombatItemWidget, which InitGameData and CharacterMove cast back
            // to.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // EndPoints needs at least Items.Length entries, since item i uses end point i.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The counter advances before the animation, so CharacterMove already sees the updated
            // count when it checks for the last round.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The callback runs when the combat widget finishes its wrong-answer sequence, so the
            // spell effect shown above lasts that long.
            _combat.OnAnswerWrong(() => {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // The coroutine pauses until the combat widget's right-answer sequence toward this
            // item's end point has finished.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                // On the last round base handling waits for the 1s camera move; otherwise it runs
                // straight after the escape animation.
                _dogAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() => {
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
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dog = FindObjectInGame<Transform>("火鼠");
            _dogAnima = FindObjectInGame<Animator>("火鼠/火鼠_NOani_0 (1)");
            _animaEffect = FindObjectInGame("火鼠/精灵施法特效");
        }
    }
}
