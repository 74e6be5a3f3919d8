/*
 * Runs a battle round built on a combat prefab that is loaded and wrapped in a CombatWidget, whose
 * end points give both the item positions and the attack targets. Load creates the prefab under
 * the game prefab, places it and only then runs the base load. Every item is a CombatItemWidget
 * that is placed at the screen position of its end point and given that point. A correct answer
 * plays the enemy attack and waits for the combat widget's right-answer coroutine. After the last
 * answer, the camera moves in and the base handler runs when the move ends. A wrong answer plays
 * the same attack with the combat widget's wrong-answer reaction.
 */
using System.Collections;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
/// <summary>
/// 指南针战斗游戏
/// </summary>
    public class HsZuChongZhi0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsZuChongZhi0503Block";

        private CombatWidget _combat;    
        // 摄像机
        private Camera _targetCamera;    
        // 斗木獬
        private Animator _animalAnim;
        private Transform _cameraEndPoint;

        // 斗木獬选项特效
        private GameObject _animaEffect;


        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        // 异步加载资源
        protected override async UniTask Load()
        {
            // 动画
            var controller = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // If the block was destroyed while the prefab loaded, neither the combat widget nor
            // the base load is set up.
            if (!Destroyed)
            {
                // When the prefab fails to load, _combat stays null while the base load still
                // runs, and InitGameData then places no items.
                if (controller != null && controller.Result != null)
                {
                    var obj = GameObject.Instantiate(controller.Result, _view.GamePrefab.transform);
                    _combat = AddWidget<CombatWidget>(obj.transform);
                    // The prefab is offset, turned 180° around y and scaled by 1.5 within the game
                    // prefab.
                    _combat.transform.localPosition = new Vector3(6.46f, -0.16f, -0.71f);
                    _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                    _combat.transform.localScale = Vector3.one * 1.5f;
                    _combat.SetAttackEffects(null);
                }

                await base.Load().SuppressCancellationThrow();
            }
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item is created as a CombatItemWidget, which is what the casts in InitGameData
            // and OnAnswerRight depend on.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        // 游戏数据初始化
        protected override void InitGameData()
        {
            base.InitGameData();
            // The loop stops at once when _combat is null, and otherwise needs EndPoints to have
            // at least as many entries as Items.
            for (var i = 0; _combat != null && i < Items.Length; i++)
            {
                // Each end point is mapped through the camera to a position for its item, and the
                // same world point is kept on the item for the attack.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        // 答对操作
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // The base handler is not called here; CharacterMove calls it once the attack has
            // played out.
            itemBase.SpecialHide();
            _currentRoundCount++;

            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        // 答错操作
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _animalAnim.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(() =>
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, 
            "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        // 人物移动
        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _animalAnim.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Yielding on the combat coroutine keeps the enemy's effect visible until the attack
            // sequence finishes.
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform, 
                "historystory.seg/audio/sound/hdty03001.ogg",
                0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);

            if (_currentRoundCount == RoundCount)
            {
                // 累趴
                _animalAnim.SetTrigger("累");
                _combat.PlayCharacterHappy();
                //控制摄像头抢大
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Earlier rounds call the base handler right away after starting the escape
                // animation.
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // 获取
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _animalAnim = FindObjectInGame<Animator>("斗木獬");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _animaEffect = FindObjectInGame("斗木獬/精灵施法特效");
        }
    }
}
