/*
 * Runs a whip-the-horse answer round: each right answer flies the item's whip to a screen point
 * over the first horse, plays the strike animation, sound and hit effect, and then makes the horse
 * speed up. InitGameData relies on the transforms found in FindGameObject, and AddItemWidget
 * relies on the whip prefab found in InitData. Before the last round, the horse surges forward and
 * drifts back before the base handler advances. On the last round, the second horse moves to the
 * end point and the scrolling background stops.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using App;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsBoLe0404Block";

        /// <summary>
        /// The local X distance the first horse surges forward on a non-final right answer and then
        /// returns by, so its resting position stays the same between rounds.
        /// </summary>
        private readonly int _moveDistance = 3;

        private Animator _horceFistAnim;
        private GameObject _itemPrefab;
        private Camera _targetCamera;
        private Transform _endPoint;
        private Transform _horceFirst;
        private Transform _horceSecond;
        private Transform _whipTran;
        private GameObject _horceFirstRunEffect;
        private GameObject _horceFirstQuickEffect;
        private GameObject _hitEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _endPoint = this.FindObjectInGame<Transform>("终点");
            _horceFirst = this.FindObjectInGame<Transform>("马1");
            _horceSecond = this.FindObjectInGame<Transform>("马2");
            _whipTran = this.FindObjectInGame<Transform>("鞭子位置");
            _horceFirstRunEffect = FindObjectInGame("马1/马奔跑特效");
            _horceFirstQuickEffect = FindObjectInGame("马1/马加速特效");
            _hitEffect = FindObjectInGame("鞭子位置/马鞭抽马特效");
        }
        protected override void InitData()
        {
            base.InitData();
            _itemPrefab = FindObjectInGame("马鞭");
        }
        /// <summary>
        /// The world point in UI-camera space where every flying whip lands; it is computed once in
        /// InitGameData.
        /// </summary>
        Vector3 _whipPos;
        /// <summary>
        /// The end rotation and scale that the whip tweens to while it flies.
        /// </summary>
        private Vector3 _whipEuler = new Vector3(0f, -30f, 0f);
        private float _whipScale = 0.5f;
        private ZhanGuoChunQiu_Prairie1Widget _sceneWidget;
        protected override void InitGameData()
        {
            base.InitGameData();

            // In these two enter methods, every item gets SetRightObjOrWrongObj before play
            // starts.
            if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 ||
               _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    Items[i].SetRightObjOrWrongObj();
                }
            }

            _horceFistAnim = _horceFirst.GetComponent<Animator>();
            // Projects the whip anchor from the scene camera to screen pixels and then into the UI
            // camera's world. The z is reset because ScreenToWorldPoint reads the screen point's
            // z, which is scene-camera depth, as a distance.
            _whipPos = AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_whipTran.position));
            _whipPos.z = 0;
            _horceFistAnim.SetTrigger("Run");
            _horceSecond.GetComponent<Animator>().SetTrigger("Run");

            _sceneWidget = AddWidget<ZhanGuoChunQiu_Prairie1Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            // Each item gets its own clone of the whip prefab, parented under the item's
            // transform.
            Items[index] = AddWidget<HsBoLe0404ItemWidget>(tran);
            (Items[index] as HsBoLe0404ItemWidget).SetProp(GameObject.Instantiate(_itemPrefab, tran).transform);
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The count is raised before the coroutine starts, so WhipPlay's check sees the round
            // just answered. For example, with RoundCount 3, the third right answer makes it 3 and
            // takes the final branch.
            _currentRoundCount++;
            AddCoroutine(WhipPlay(item as HsBoLe0404ItemWidget));
        }
        IEnumerator WhipPlay(HsBoLe0404ItemWidget item)
        {
            // The whip's animator is enabled only for the strike and is disabled again once the
            // whip is hidden.
            item.PropAni.enabled = true;
            item.Prop.DOScale(_whipScale, 0.5f);
            item.Prop.DORotate(_whipEuler, 0.5f);
            item.Prop.DOMove(_whipPos, 0.5f);
            // Waits for the three 0.5 s fly tweens to finish before the strike sound and
            // animation.
            yield return Coro.Wait(0.5f);
            Audio.Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0404002.ogg", Token);
            item.PropAni.SetTrigger("Play");
            yield return Coro.Wait(0.5f);
            // Hiding and then showing makes each strike show the hit effect anew.
            EffectManager.HideHolders(_hitEffect.name, _hitEffect);
            EffectManager.ShowHolders(_hitEffect.name, _hitEffect);
            yield return Coro.Wait(0.5f);
            // Zero scale hides the whip without deactivating it; the item widget's ShowItem
            // restores the recorded scale.
            item.Prop.localScale = Vector3.zero;
            item.PropAni.enabled = false;

            // This sound is looked up by the same path and stopped in both branches below.
            Audio.Sound.Play("hscharacterbole.seg/audio/sound/bl0404001.ogg", true);
            // Speed tweens from 0 to 1 over 1 s while the run effect is swapped for the fast-run
            // effect.
            DOTween.To(() => 0f, x => _horceFistAnim.SetFloat("Speed", x), 1f, 1f);
            EffectManager.HideHolders(_horceFirstRunEffect.name, _horceFirstRunEffect);
            EffectManager.ShowHolders(_horceFirstQuickEffect.name, _horceFirstQuickEffect);
            if (_currentRoundCount < RoundCount)
            {
                // The tween reads the current localPosition, so the surge and return cancel out.
                // For example, x 2 moves to 5 over 2.2 s and then back to 2 over 1 s.
                _horceFirst.DOLocalMoveX(_horceFirst.localPosition.x + _moveDistance, 2.2f).SetEase(Ease.OutCubic);
                yield return Coro.Wait(2.2f);

                // The ?. skips Stop when GetInfo returns null.
                Audio.Sound.GetInfo("hscharacterbole.seg/audio/sound/bl0404001.ogg")?.Stop(false, true);
                EffectManager.HideHolders(_horceFirstQuickEffect.name, _horceFirstQuickEffect);
                EffectManager.ShowHolders(_horceFirstRunEffect.name, _horceFirstRunEffect);
                DOTween.To(() => 1f, x => _horceFistAnim.SetFloat("Speed", x), 0f, 1f);
                _horceFirst.DOLocalMoveX(_horceFirst.localPosition.x - _moveDistance, 1f).SetEase(Ease.OutCubic);
                yield return Coro.Wait(1f);
                // The base handler runs only after the horse is back at its start.
                base.OnAnswerRight(item);
            }
            else
            {
                // Final round: Speed eases from 1 to 0 over 4 s while the second horse moves to
                // the end point in the same time.
                DOTween.To(() => 1f, x => _horceFistAnim.SetFloat("Speed", x), 0f, 4f);
                _horceSecond.DOMove(_endPoint.position, 4f);
                yield return Coro.Wait(4f);

                Audio.Sound.GetInfo("hscharacterbole.seg/audio/sound/bl0404001.ogg")?.Stop(false, true);
                EffectManager.HideHolders(_horceFirstQuickEffect.name, _horceFirstQuickEffect);
                EffectManager.ShowHolders(_horceFirstRunEffect.name, _horceFirstRunEffect);
                // Stops the background movement started in InitGameData.
                _sceneWidget.backgroundAutoMoveCtrl.OnStop(null,1f);
                // Here the base handler runs before the show-off, and 0.5 s later the run effect
                // is hidden and the ShowOff trigger fires.
                base.OnAnswerRight(item);
                yield return Coro.Wait(0.5f);
                EffectManager.HideHolders(_horceFirstRunEffect.name, _horceFirstRunEffect);
                _horceFistAnim.SetTrigger("ShowOff");

            }
        }
    }
}
