/*
 * Runs a combat round. Load instantiates a combat prefab under the game prefab before the base
 * load. Items are created as CombatItemWidget and placed at the combat widget's end points. Each
 * answer triggers the caster's attack and effect and drives the combat widget. After the last
 * right answer the caster plays "累趴", the character cheers and the camera moves to an end point
 * before the base class continues.
 */
using System;
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhuGeLiang0503Block";
        
        private CombatWidget _combat;
        private Camera _sceneCamera;
        private Animator _dogAnima;
        private Transform _cameraEndPoint;
        private GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
       }
        
        protected override async UniTask Load()
        {
            var prefab = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // If the block was destroyed while loading, this returns before base.Load. If the
            // prefab did not load, _combat stays null and base.Load still runs.
            if (Destroyed)
            {
                return;
            }
            if (prefab != null && prefab.Result != null)
            {
                var obj = UnityEngine.Object.Instantiate(prefab.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(obj.transform);
                _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item is created as CombatItemWidget, which the casts in InitGameData and
            // OnAnswerRight depend on.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The _combat check ends the loop at once when the prefab failed to load. Otherwise
            // EndPoints needs an entry for every item index.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            _currentRoundCount++;
            // The base OnAnswerRight call is deferred to the end of CharacterMove, after the
            // combat animation.
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }
        
        protected override  void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(()=>EffectManager.HideHolders(_animaEffect.name, _animaEffect), "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _dogAnima.SetTrigger("Attack");
            EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Waits on whatever _combat.OnAnswerRight returns before hiding the caster effect.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            EffectManager.HideHolders(_animaEffect.name, _animaEffect);

            // On the final round the base handler runs only after the 1 s camera move completes.
            // On other rounds it runs right after the escape animation starts.
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(delegate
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
            _dogAnima = FindObjectInGame<Animator>("霜降/霜降_NOani_0");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _animaEffect = FindObjectInGame("霜降/精灵施法特效");
        }
    }
}
