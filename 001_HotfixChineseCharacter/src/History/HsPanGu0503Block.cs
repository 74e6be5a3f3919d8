/*
 * Runs a combat level in which the animator _dogAnima attacks through a combat prefab loaded into
 * the game view. Load creates the CombatWidget before the base load, and the items are
 * CombatItemWidgets that InitGameData places at the combat end points. A right answer plays the
 * attack and waits for the combat right-answer coroutine. The last round then moves the camera to
 * its end point before calling base.OnAnswerRight; earlier rounds call it at once. A wrong answer
 * plays the attack and lets the combat widget hide the effect through a callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 巨兽
    /// </summary>
    public class HsPanGu0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsPanGu0503Block";
        CombatWidget _combat;
        //关卡相机
        Camera _sceneCamera;
        Transform _cameraEndPoint;
        Transform _dog;
        Animator _dogAnima;
        //精灵施法特效
        GameObject _animaEffect;

        protected override void InitData()
        {
            base.InitData();
            // Turns off loading of the stay item effect, which _proxy holds for the base class.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var prefab = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // Stops if the block was destroyed while the prefab was loading, so nothing is added
            // to a removed view.
            if (Destroyed) return;
            if (prefab != null && prefab.Result != null)
            {
                var continenet = GameObject.Instantiate<GameObject>(prefab.Result, _view.GamePrefab.transform);
                _combat = AddWidget<CombatWidget>(continenet.transform);
                // Places, turns 180° about y and scales up the combat object inside the game
                // prefab.
                _combat.transform.localPosition = new Vector3(0.44f, -0.41f, -1.48f);
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects(null);
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _dog = this.FindObjectInGame<Transform>("戊狗");
            _dogAnima = this.FindObjectInGame<Animator>("戊狗/戊狗_NOani_0");
            _animaEffect = FindObjectInGame("戊狗/精灵施法特效");
        }

        /// <summary>
        /// Creates CombatItemWidget instances so that InitGameData and CharacterMove can cast Items
        /// to that type.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Skips placing items when the combat prefab failed to load. Otherwise item i uses
            // EndPoints[i], so there must be at least as many end points as items.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            _currentRoundCount += 1;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            _combat.OnAnswerWrong(()=> 
            {
                App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            }, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
        }

        IEnumerator CharacterMove(CombatItemWidget item) 
        {
            _dogAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
            // Waits until the combat coroutine for this item's end point has finished before
            // hiding the effect and checking the round.
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
            App.Main.EffectManager.HideHolders(_animaEffect.name, _animaEffect);
            if (_currentRoundCount == RoundCount)
            {
                _dogAnima.SetTrigger("累趴");
                _combat.PlayCharacterHappy();
                // On the last round, base.OnAnswerRight waits until the 1 s camera move ends.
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
    }
}
