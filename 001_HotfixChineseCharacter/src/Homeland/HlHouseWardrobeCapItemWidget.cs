/*
 * Shows a wardrobe hat slot that cycles through every unlocked hat among its children. Init builds
 * the list from the table's default unlocks plus the player's unlocked wardrobe tools. A single
 * hat is simply shown. Two or more start an endless async loop that swings each hat in, wobbles
 * it, then slides it out and hides it before the next one. The loop rereads the disposal state
 * after every wait and stops as soon as the widget is disposed or its object is gone.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{ 
    /// <summary>
    /// 卧室 衣柜帽子
    /// </summary>
    public class HlHouseWardrobeCapItemWidget : HlHouseWardrobeItemBaseWidget
    {
        /// <summary>
        /// Resting X position, captured in Init before any tween runs, so each hat slides back to
        /// the same place.
        /// </summary>
        private float _oriLocalPositionX;
        
        public override void Init()
        {
            List<string> toolNames = 
                AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetHlWardrobeToolNormalUnlockTools();
            // Duplicate names are not removed, so a repeated name adds the same child twice and it
            // shows twice per cycle.
            toolNames.AddRange(AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetUnlockTools(HlToolType.衣柜道具, true));
            _unLockList = new List<GameObject>();
            _oriLocalPositionX = transform.localPosition.x;
            for (int index = 0; index < toolNames.Count; index++)
            {
                Transform tr = transform.Find(toolNames[index]);
                // Names with no matching child are skipped, so the list can be shorter than the
                // name list, or empty.
                if (tr != null)
                {
                    _unLockList.Add(tr.gameObject);
                }
            }

            if (_unLockList.Count == 1)
            {
                _unLockList[0].SetActive(true);
            }
            else
            {
                // With zero hats LoopShow returns at once and nothing is shown.
                LoopShow();
            }
            
        }

        protected override async void LoopShow()
        {
            // The Z angles in degrees: 15 is the entry tilt, and ±5 gives the wobble.
            Vector3 oriAngle = new Vector3(0, 0, -5);
            Vector3 destAngle = new Vector3(0, 0, 15);
            if (_unLockList.Count == 0)
            {
                return;
            }
            // Each hat takes 0.25 + 1.5 + 0.25 + 0.25 + 0.25 + 1.5 + 0.3 = 4.3 seconds, so three
            // hats repeat every 12.9 seconds.
            while (true)
            {
                for (int index = 0; index < _unLockList.Count; index++)
                {
                    _unLockList[index].SetActive(true);
                    // Kills tweens still running from the previous hat's exit so they don't fight
                    // the new move back.
                    transform.DOKill();
                    transform.DOLocalMoveX(_oriLocalPositionX, 0.5f).SetEase(Ease.InOutCubic).SetLink(gameObject);
                    // The tilt is set instantly to 15°, and the next rotate eases it down to 0.
                    transform.localEulerAngles = destAngle;
                    await UniTask.WaitForSeconds(0.25f).SuppressCancellationThrow();
                    // The await can end after the widget is torn down, so each wait is followed by
                    // this check before the transform is touched again.
                    if (IsDisposed || gameObject == null)
                    {
                        return;
                    }
                    transform.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutCubic).SetLink(gameObject);
                    await UniTask.WaitForSeconds(1.5f).SuppressCancellationThrow();
                    if (IsDisposed || gameObject == null)
                    {
                        return;
                    }
                    // Rotates to -5°, then +5°, then back to 0 in 0.25-second steps, a small
                    // wobble.
                    transform.DOLocalRotate(oriAngle, 0.25f).SetLink(gameObject);
                    await UniTask.WaitForSeconds(0.25f).SuppressCancellationThrow();
                    if (IsDisposed || gameObject == null)
                    {
                        return;
                    }
                    transform.DOLocalRotate(-oriAngle, 0.25f).SetLink(gameObject);
                    await UniTask.WaitForSeconds(0.25f).SuppressCancellationThrow();
                    if (IsDisposed || gameObject == null)
                    {
                        return;
                    }
                    transform.DOLocalRotate(Vector3.zero, 0.25f).SetLink(gameObject);
                    await UniTask.WaitForSeconds(0.25f).SuppressCancellationThrow();
                    if (IsDisposed || gameObject == null)
                    {
                        return;
                    }
                    await UniTask.WaitForSeconds(1.5f).SuppressCancellationThrow();
                    if (IsDisposed || gameObject == null)
                    {
                        return;
                    }
                    // Exit: a fast tilt to -15° while moving to local X 0.5 over 0.3 seconds,
                    // after which the hat is hidden.
                    transform.DOLocalRotate(-destAngle, 0.05f).SetEase(Ease.OutCubic).SetLink(gameObject);
                    transform.DOLocalMoveX(0.5f, 0.3f).SetLink(gameObject);
                    await UniTask.WaitForSeconds(0.3f).SuppressCancellationThrow();
                    if (IsDisposed || gameObject == null)
                    {
                        return;
                    }
                    _unLockList[index].SetActive(false);
                }
            }
        }

        protected HlHouseWardrobeCapItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
