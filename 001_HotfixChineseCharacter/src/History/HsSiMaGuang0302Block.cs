/*
 * Runs a round-based answer game around a combat prefab. Load instantiates the prefab under the
 * game prefab and wraps it in a CombatWidget. InitGameData then places each item from the widget's
 * matching end point. A right answer hides the item, counts the round and starts ShootRoutine,
 * which waits for the combat hit. On the last round it moves the camera before calling
 * base.OnAnswerRight; on other rounds it calls base.OnAnswerRight directly. A wrong answer plays
 * the "Attack" trigger and the combat widget's wrong-answer sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.SubAppSys;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using Ease = DG.Tweening.Ease;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0302Block : HsGameBaseBlock
    {
        private CombatWidget _combat;

        public const string NAME = "HsSiMaGuang0302Block";

        private Camera _targetCamera;
        private Animator _mouseAnima;
        private Transform _cameraEndPoint;
        protected override void InitData()
        {
        
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
       
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _mouseAnima = FindObjectInGame<Animator>("强盗");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        protected override async UniTask Load()
        {
            var combat =await AppCore.Res.LoadAsync<GameObject>(
                "historystory.seg/prefab/combat.prefab", Token);
            // The block can be destroyed while the prefab loads, so this returns before touching
            // the view or running the base load.
            if (Destroyed) return;
            // If the load fails, _combat stays null and the InitGameData loop leaves the items
            // where they are.
            if (combat != null && combat.Result != null)
            {
                var go = Object.Instantiate(combat.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(go.transform);
                _combat.transform.localPosition=new Vector3(0.44f, -0.115f, -1.48f);
                _combat.transform.localEulerAngles=new Vector3(0f, 180f, 0f);
                _combat.transform.localScale = Vector3.one * 1.25f;
                _combat.SetAttackEffects(null);
            }
            // SuppressCancellationThrow makes a cancelled base load return quietly instead of
            // throwing out of Load.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The _combat check is part of the loop condition. EndPoints is indexed by item, so it
            // needs at least Items.Length entries.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i],_targetCamera );
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // The round is counted before the coroutine starts, so ShootRoutine sees the updated
            // count. With RoundCount 3, the third right answer makes the count 3 and takes the
            // final branch.
            _currentRoundCount++;
            AddCoroutine(ShootRoutine((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _mouseAnima.SetTrigger("Attack");
            _combat.OnAnswerWrong(null,"historystory.seg/audio/sound/hdty03001.ogg",0.5f);
        }

        private IEnumerator ShootRoutine(CombatItemWidget item)
        {
            _mouseAnima.SetTrigger("Attack");
            // Control stays here until the combat widget's right-answer routine has finished.
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform,"historystory.seg/audio/sound/hdty03001.ogg",0.5f);
            if (_currentRoundCount == RoundCount)
            {
                _mouseAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                // SetLink ties the one-second camera tween to the camera object. If that object is
                // destroyed, the tween is killed and the OnComplete call to base.OnAnswerRight
                // never runs.
                _targetCamera.transform
                    .DOMove(_cameraEndPoint.position, 1)
                    .SetLink(_targetCamera.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                     
                    });
                // yield break stops the escape animation and a second base.OnAnswerRight from
                // running after the final round.
                yield break;
            }
          
            _combat.PlayCharacterEscapeHappy();
            
            base.OnAnswerRight(item);
       
        }
        
    }
}
