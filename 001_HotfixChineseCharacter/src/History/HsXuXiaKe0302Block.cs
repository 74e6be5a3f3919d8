/*
 * Runs a combat quiz in which each answer widget sits over one of the CombatWidget's end points. A
 * right answer plays an attack that resolves at that point; a wrong answer fires _mouseAnima's
 * Attack trigger and the widget's wrong-answer handling. Load creates the combat object before
 * awaiting the base load, and InitGameData binds items to end points. CharacterMove runs as a
 * coroutine that sequences each right answer and, on the last one, ends with the character happy
 * and the camera moved to its end point.
 */
using Animancer;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary> 
    ///  0302 逃逃逃
    /// </summary>
    public class HsXuXiaKe0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0302Block";
        private Camera _targetCamera;
        private Animator _mouseAnima;
        private CombatWidget _combat;
        private Transform _cameraEndPoint;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // If this load fails, _combat stays null while the base load still runs afterwards.
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                var gameObject = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(gameObject.transform); 
                _combat.transform.localPosition = new Vector3(35.05f, -0.41f, 5.81f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects("historystory.seg/effect/石头攻击特效/石头攻击特效.prefab");
            }
            await base.Load().SuppressCancellationThrow(); 
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The _combat check in the loop condition leaves the items unpositioned when the
            // combat prefab failed to load.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i],_targetCamera); 
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // Counting happens before the coroutine starts, so CharacterMove sees this answer:
            // with RoundCount 3, the third right answer gives 3 and takes the final branch.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _mouseAnima.SetTrigger("Attack");
            _combat.OnAnswerWrong(null,"historystory.seg/audio/sound/hdty03001.ogg",0.5f);
        }

        private IEnumerator CharacterMove(CombatItemWidget item)
        {
            _mouseAnima.SetTrigger("Attack");
            // The coroutine waits on what CombatWidget.OnAnswerRight returns before deciding how
            // the round ends.
            yield return _combat.OnAnswerRight(item.EndPoint, _targetCamera.transform,"historystory.seg/audio/sound/hdty03001.ogg",0.5f);
            if (_currentRoundCount == RoundCount)
            {
                _mouseAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy(); 
                // On the final round the base handler runs only after the camera move of 1
                // completes. Other rounds call it right after the escape animation starts.
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_targetCamera.gameObject).OnComplete(() =>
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
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _mouseAnima = FindObjectInGame<Animator>("强盗/汉字@强盗_互动_待机");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }
    }
}
