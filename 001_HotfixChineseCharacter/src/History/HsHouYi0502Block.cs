/*
 * Builds a combat round: it loads a combat prefab under the game prefab, wraps it in a
 * CombatWidget and places each answer item at the screen spot of the matching combat end point. A
 * right answer hides the item, counts the round and starts CharacterMove. That coroutine plays the
 * monster's attack and effect and waits for the combat widget's hit routine. Then, on the last
 * round, it moves the camera before handing the item to the base handler. A wrong answer plays the
 * same attack and effect, and hides the effect when the combat widget's miss routine calls back.
 * _combat is created before base.Load is awaited, so anything base.Load runs can already use it.
 */
using System;
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHouYi0502Block : HsGameBaseBlock
    {
        private CombatWidget _combat;

        public const string NAME = "HsHouYi0502Block";
        
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _mouseAnima;
        private GameObject _dogEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token);
            // The block may be torn down while the prefab loads; returning here avoids
            // instantiating into a destroyed view and skips base.Load.
            if (Destroyed)
            {
                return;
            }
            // When the load fails, _combat stays null; InitGameData then places nothing, but the
            // answer handlers use _combat without a null check.
            if (res != null && res.Result != null)
            {
                GameObject sceneMB = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                
                _combat = AddWidget<CombatWidget>(sceneMB.transform);
                _combat.transform.localPosition = new Vector3(0.97f, -0.6f, -5.01f);
                // Turned 180 degrees around Y and scaled by 1.5, relative to the game prefab.
                _combat.transform.localEulerAngles = new Vector3(0, 180, 0);
                _combat.transform.localScale = Vector3.one * 1.5f;
                _combat.SetAttackEffects("hscharacterhouyi.seg/effect/水魔法攻击落下/水魔法攻击落下.prefab");
            }
            // If Token is cancelled during the base load, this returns quietly instead of
            // throwing.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items must hold CombatItemWidget, because InitGameData and CharacterMove cast them
            // to it.
            Items[index] = AddWidget<CombatItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Item i uses EndPoints[i], so the combat widget needs at least Items.Length end
            // points or this throws.
            for (int i = 0; _combat != null && i < Items.Length; i++)
            {
                // The same end point is stored on the item so CharacterMove can aim the hit at it.
                Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
                ((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // Counted before the coroutine starts, so its last-round check sees this answer;
            // base.OnAnswerRight waits until the animation ends.
            _currentRoundCount++;
            AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
        }

        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            _mouseAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_dogEffect.name, _dogEffect);
            _combat.OnAnswerWrong(() =>
            {
                App.Main.EffectManager.HideHolders(_dogEffect.name, _dogEffect);
            }, "hscharacterhouyi.seg/audio/sound/hy0502001.ogg");
        }

        IEnumerator CharacterMove(CombatItemWidget item)
        {
            _mouseAnima.SetTrigger("Attack");
            App.Main.EffectManager.PlayHolders(_dogEffect.name, _dogEffect);
            yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform, "hscharacterhouyi.seg/audio/sound/hy0502001.ogg");
            App.Main.EffectManager.HideHolders(_dogEffect.name, _dogEffect);
            // Equality picks the final branch, e.g. with RoundCount 3 the third right answer.
            if (_currentRoundCount == RoundCount)
            {
                _mouseAnima.SetTrigger("对战台累趴");
                _combat.PlayCharacterHappy();
                // The base handler runs only after the 1-second camera move completes; SetLink
                // kills the tween with the camera object.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
            }
            else
            {
                _combat.PlayCharacterEscapeHappy();
                // Earlier rounds finish at once, without moving the camera.
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _mouseAnima = this.FindObjectInGame<Animator>("怪物/立夏_NOani_0 (1)");
            _dogEffect = FindObjectInGame("怪物/水魔法攻击向上");
        }
    }
}
