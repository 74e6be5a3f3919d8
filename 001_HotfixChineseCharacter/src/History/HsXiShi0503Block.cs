/*
 * Runs a combat round in which a combat prefab is loaded under the game prefab and each answer
 * item is bound to one of its end points. Right answers hide the item and run the CharacterMove
 * coroutine, which plays the combat attack and, on the last round, moves the camera before the
 * base round completes. Wrong answers play the enemy's attack and pass a callback that hides the
 * cast effect when the combat widget is done.
 */
using System;
using System.Collections;
using App;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 史溪1-2 -2
    /// 数量对打
    /// </summary>
    public class HsXiShi0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsXiShi0503Block";
        
        //主摄像机
        private Camera _sceneCamera;
        //相机终点
        private Transform _cameraEndPoint;
        //心月狐
        private Transform _dog;
        //心月狐动画机
        private Animator _dogAnima;
        //心月狐特效
        private GameObject _animaEffect;
        //战斗交互
        private CombatWidget _combat;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The combat prefab is loaded before base.Load, so _combat is in place before the base
            // load is awaited.
            var result = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            if (Destroyed)
            {
                return;
            }
            // If the prefab fails to load, _combat stays null and the loop in InitGameData skips
            // binding items.
            if (result != null && result.Result != null)
            {
                var combatView = UnityEngine.Object.Instantiate(result.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(combatView.transform);
                _combat.transform.localPosition = new Vector3(-2.08f, -0.23f, 1.51f);
                _combat.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Creating CombatItemWidget here is what makes the casts in InitGameData and
            // OnAnswerRight valid.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Each item is placed at the screen point that OnSetPos gives for its end point under
            // the scene camera; EndPoints needs at least Items.Length entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // base.OnAnswerRight is deferred to CharacterMove, so the round finishes only after
            // the attack plays out.
            _currentRoundCount++;
            CombatItemWidget item = (CombatItemWidget) itemBase;
            AddCoroutine(CharacterMove(item));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(() =>
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg");
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Waits on the combat widget's right-answer sequence, which is given the item's stored
            // end point and the camera transform, before the effect is hidden.
            yield return _combat.OnAnswerRight(item.EndPoint,_sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg");
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                // On the last round the base completion waits for this 1 s camera move; on other
                // rounds it runs at once.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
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
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dog = FindObjectInGame<Transform>("心月狐");
            _dogAnima = FindObjectInGame<Animator>("心月狐/心月狐_NOani_0 (1)");
            _animaEffect = FindObjectInGame("心月狐/精灵施法特效");
        }
    }
}
