/*
 * Plays a combat-style round. Load instantiates a combat prefab before the base load, and each
 * item is a CombatItemWidget placed at the screen position of the matching combat end point. Each
 * answer triggers the dog's attack and its effect, plus the combat widget's right or wrong
 * animation. Right answers hold back the base handler until CharacterMove finishes, and on the
 * last round the camera first moves to its end point.
 */
using System.Collections;
using DG.Tweening;
using App.Main;
using Cysharp.Threading.Tasks;
using XPI.Impl;
using static XPI.Res;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0503Block : HsGameBaseBlock
    {
        private CombatWidget _combat;
        public const string NAME = "HsKuaFu0503Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _character;

        private Animator _dogAnima;
        
        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            // Turns off loading of the stay item effect for this block.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // 战斗实现;
            var task = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab",
                Token,
                ReleasePolicy.UntilLoadNext);
            // Checked after the await, so a block torn down during loading neither instantiates
            // the prefab nor runs the base load.
            if (Destroyed)
            {
                return;
            }
            if (task != null && task.Result != null)
            {
                var obj = Object.Instantiate(task.Result, _view.GamePrefab.transform);
                _combat = this.AddWidget<CombatWidget>(obj.transform);
                _combat.transform.localPosition = new Vector3(1.92f, -0.41f, 0.45f);
                // The prefab goes under the game prefab, offset, turned 180° about y and scaled
                // 1.5 times.
                _combat.transform.localEulerAngles = new Vector3(0, 180f, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }

            // The base load runs only after the combat widget has been set up.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item is created as a CombatItemWidget, which the casts in InitGameData and
            // OnAnswerRight rely on.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int index = 0; index < Items.Length; index++)
            {
                // Item i goes to end point i, so EndPoints needs at least as many entries as
                // Items; the end point is also stored on the item for CharacterMove.
                Items[index].transform.position = OnSetPos(_combat.EndPoints[index],_sceneCamera);
                ((CombatItemWidget) Items[index]).SetEndPoint(_combat.EndPoints[index]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // base.OnAnswerRight is not called here; CharacterMove calls it once the combat
            // animation ends.
            itemBase.SpecialHide();
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget) itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // 战斗界面显示效果;
            _combat.OnAnswerWrong(() =>
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }
        
        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Yielding on the combat widget's routine holds the round until its right-answer
            // animation finishes.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform,"historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            // Only the final round moves the camera, and base.OnAnswerRight then waits for that 1
            // s move to complete.
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("对站台累趴");
                _combat.PlayCharacterHappy();
            
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).SetLink(_sceneCamera.gameObject).OnComplete(
                    () =>
                    {
                        base.OnAnswerRight(item);
                    });
              
            }
            else
            {
                // Earlier rounds hand back to the base handler at once.
                _combat.PlayCharacterEscapeHappy();

                base.OnAnswerRight(item);
            }
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _dogAnima = this.FindObjectInGame<Animator>("处暑/处暑_NOani_0 (1)");
            _animaEffect = this.FindObjectInGame("处暑/精灵施法特效");
        }
    }
}
