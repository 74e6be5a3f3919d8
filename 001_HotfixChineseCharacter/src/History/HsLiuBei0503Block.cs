/*
 * Runs a combat round built on a loaded combat prefab, with the enemy animator playing an attack
 * and a cast effect on every answer. Load instantiates the prefab before base.Load, and
 * InitGameData then lines each CombatItemWidget up with one of the combat widget's end points.
 * Right answers go through the CharacterMove coroutine, which waits for the combat widget's
 * sequence and only then calls base.OnAnswerRight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiuBei0503Block";
    
        private Camera _targetCamera;
        private Animator _maoTuAnim;
        private Transform _cameraEndPoint;
        
        private GameObject _animaEffect;
        
        private CombatWidget _combat;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The prefab is loaded before base.Load; if the block is destroyed during the load,
            // the method returns without calling base.Load.
            var go = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token).ToUniTask();
            if (Destroyed) return;
            if (go != null && go.Result != null) 
            {
                var o = Object.Instantiate(go.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(o.transform);
                // Fixed placement under GamePrefab: turned 180 degrees about Y and scaled up 1.5
                // times.
                _combat.transform.localPosition = new Vector3(2.33f, -0.4f,13.57f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every item is a CombatItemWidget, which the casts in InitGameData and OnAnswerRight
            // rely on.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _maoTuAnim = this.FindObjectInGame<Animator>("卯兔");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _animaEffect = FindObjectInGame("卯兔/精灵施法特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Skipped entirely when the prefab failed to load; otherwise item i is placed at the
            // screen position of end point i, so EndPoints needs at least Items.Length entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            _currentRoundCount++;
            // Completion is handed to CharacterMove instead of calling the base handler here.
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _maoTuAnim.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name,_animaEffect);
            // The cast effect stays on until the combat widget's callback hides it.
            _combat.OnAnswerWrong(() =>
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
   
            _maoTuAnim.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name,_animaEffect);
            // Yielding the combat widget's enumerator holds this coroutine until its right-answer
            // sequence finishes.
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            // On the last round the base handler runs only after the 1 second camera move to
            // CameraEndPoint; on other rounds it runs at once.
            if (_currentRoundCount == RoundCount)
            {
                _maoTuAnim.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.gameObject).OnComplete(()=> base.OnAnswerRight(item));
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }
    }
}
