/*
 * Runs a combat round in which a loaded combat prefab supplies one end point for each answer item
 * and plays the attack animations. Load builds that prefab under the game prefab before base
 * loading. InitGameData places each CombatItemWidget at its end point, projected through the
 * camera. Every answer triggers the enemy's attack and spell effect and hands the rest to
 * CombatWidget. On the final right answer the enemy collapses and the camera moves to its end
 * point before base.OnAnswerRight runs.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiZhi0503Block";

        #region 字段定义
        
        
        private CombatWidget _combat;
        private Camera _targetCamera;
        private Animator _animalAnim;
        private Transform _cameraEndPoint;
        private GameObject _maoTuEffect;
        
        #endregion
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _animalAnim =this.FindObjectInGame<Animator>("未羊");
            _cameraEndPoint =this.FindObjectInGame<Transform>("CameraEndPoint");
            _maoTuEffect = FindObjectInGame("未羊/精灵施法特效");
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var com=await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // A destroyed block returns here, so base.Load is never run for it.
            if(Destroyed) return;
            // If the prefab fails to load, _combat stays null; InitGameData then places nothing,
            // but the answer handlers use _combat without a null check, so the combat rig is
            // required.
            if (com is not null&& com.Result != null)
            {
                var prefab = com.Result;
                var go = Object.Instantiate(prefab, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(go.transform);
                // Fixed placement of the combat rig: turned 180° about y and scaled 1.5 times.
                _combat.transform.localPosition = new Vector3(34.96f, -0.41f, 5.72f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one*1.5f;
                _combat.SetAttackEffects(null);
            }
           // Base loading runs after the combat setup, and any cancellation during it is
           // suppressed.
           await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as CombatItemWidget so that the casts in InitGameData and
            // OnAnswerRight succeed.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        
        protected override void InitGameData()
        {
            base.InitGameData();
            // Does nothing without a combat rig. Otherwise EndPoints needs at least Items.Length
            // entries, and each item remembers its end point for the attack.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _targetCamera);
                (Items[i] as CombatItemWidget).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            _currentRoundCount++;
            // The round count goes up at once, but base.OnAnswerRight is deferred to
            // CharacterMove.
            AddCoroutine(CharacterMove(itemBase as CombatItemWidget));
        }
    
        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _animalAnim.SetTrigger("Attack");
            EffectManager.PlayHolders(_maoTuEffect.name,_maoTuEffect);
            // The spell effect stays visible until the combat widget's answer sequence has been
            // yielded through.
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform,"historystory.seg/audio/sound/hdty03001.ogg",0.5f);
            EffectManager.HideHolders(_maoTuEffect.name,_maoTuEffect);
            // The final answer waits for the camera's 1 s move before it calls base. Earlier
            // answers call it right after the escape animation starts.
            if (_currentRoundCount == RoundCount)
            {
                _animalAnim.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
               _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.gameObject).OnComplete(()=>base.OnAnswerRight(item));
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                base.OnAnswerRight(item);
            }
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _animalAnim.SetTrigger("Attack");
            EffectManager.PlayHolders(_maoTuEffect.name,_maoTuEffect);
            // The spell effect is hidden through the combat widget's callback, not on a timer.
            _combat.OnAnswerWrong(()=>EffectManager.HideHolders(_maoTuEffect.name,_maoTuEffect),"historystory.seg/audio/sound/hdty03001.ogg",0.5f);
        }
    }
}
