/*
 * Plays the reward sequence of the flower-throwing window once a settlement notice arrives. The
 * mascot is moved to the success anchor and the player-info prefab starts loading. A scene
 * coroutine then pops one flower per earned point and flies each one into the player-info widget,
 * and finally sends the end notice. OnInitData must run before the notice, because the coroutine
 * indexes the animator and flower objects it caches. The coroutine and the async loader share
 * _playerInfoWidget, and the coroutine waits until the loader has set it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using static Hotfix.Audio;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.ThrowFlowers
{
    public class UI_Wnd_ThrowFlowersMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_ThrowFlowersMediator";
        private readonly UI_Wnd_ThrowFlowersView _view;
        private PlayerInfoWidget _playerInfoWidget;
        private Animator _didaAnimator;
        /// <summary>
        /// Children of "Flowers" under Pao_hua, in child order. Flower i of the reward always uses
        /// child i, so there must be at least getSum children.
        /// </summary>
        private GameObject[] _flyFlowers;

        public UI_Wnd_ThrowFlowersMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ThrowFlowersView;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "_segmentsettlementcmds_show_sprite_result"
            };
        }
        
        /// <summary>
        /// args[0] is the player's original flower count and args[1] is the number earned. Both are
        /// unboxed as int, so any other boxed type throws.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "_segmentsettlementcmds_show_sprite_result":
                    ShowResult((int)args[0], (int)args[1]);
                    break;
            }
        }

        public override void OnInitData()
        {
            _didaAnimator = _view.Dida.GetComponent<Animator>();
            // The flower pool is read once here. Later calls index into this array instead of
            // searching the hierarchy again.
            Transform flowers = _view.Pao_hua.transform.Find("Flowers");
            _flyFlowers = new GameObject[flowers.childCount];
            for (var i = 0; i < _flyFlowers.Length; i++)
                _flyFlowers[i] = flowers.GetChild(i).gameObject;
        }

        public override void OnInitWidget()
        {
            
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        private void ShowResult(int oriSum, int getSum)
        {
            _view.Mask.SetActive(true);
            PlaySuccess(oriSum, getSum);
        }

        /// <summary>
        /// Reparents the mascot and resets its local transform, so it sits exactly on the chosen
        /// anchor and takes on that anchor's scale and rotation.
        /// </summary>
        private void SetDiDaPos(bool isSuccess)
        {
            Transform diDaTf = _didaAnimator.transform;
            diDaTf.SetParent(isSuccess ? _view.SuccessPoint.transform : _view.FailPoint.transform);
            diDaTf.localPosition = Vector3.zero;
            diDaTf.localEulerAngles = Vector3.zero;
            diDaTf.localScale = Vector3.one;
        }

        private void PlaySuccess(int oriSum, int getSum)
        {
            SetDiDaPos(true);
            // Loading starts before the coroutine runs, so the prefab is usually ready by the time
            // the coroutine reaches its polling loop after three seconds.
            LoadPlayerInfo();
            Sound.PlayAsync("throwflowers.seg/audio/sound/sfxcgty01023.ogg", Token);
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, SuccessStep(oriSum, getSum));
        }
        
        IEnumerator SuccessStep(int oriSum, int getSum)
        {
            _view.Dida.SetActive(true);
            _view.Pao_hua.SetActive(true);
            // Layout positions for getSum flowers. Only counts 1 to 6 have a layout.
            Vector3[] points = GetFlowerTargetPoints(getSum);
            for (int i = 0; i < getSum; i++)
            {
                Vector3 targetPos = points[i];
                Transform flowerTf = _flyFlowers[i].transform;
                GameObject flowerObj = flowerTf.gameObject;
                flowerTf.localScale = Vector3.zero;
                // Each flower starts after 1.233 s plus a 40 ms stagger, so the third flower (i =
                // 2) appears at 1.313 s.
                DOTween.Sequence().AppendInterval(1.233f + i * 0.04f)
                    .AppendCallback(() =>
                    {
                        flowerObj.SetActive(true);
                        // Random.Range with int arguments excludes the upper bound, so one of the
                        // first six Ease values is picked for each flower.
                        flowerTf.DOLocalMove(targetPos, 0.4f).SetEase((Ease)Random.Range(0, 6)).SetLink(flowerObj);
                        // The scale starts at zero (set above) and grows over 0.47 s, overlapping
                        // the 0.4 s move. The following steps alternate scale and z-rotation to
                        // make a wobble that settles at scale 300.
                        flowerTf.DOScale(Vector3.one * 225, 0.47f).SetEase(Ease.OutBack).SetLink(flowerObj);
                    })
                    .AppendInterval(0.4f)
                    .AppendCallback(() =>
                    {
                        flowerTf.DOScale(Vector3.one * 375, 0.23f).SetEase(Ease.OutBack).SetLink(flowerObj);
                        flowerTf.DOLocalRotate(Vector3.forward * 2.6f, 0.17f).SetLink(flowerObj);
                    })
                    .AppendInterval(0.17f)
                    .AppendCallback(() =>
                    {
                        flowerTf.DOLocalRotate(Vector3.zero, 0.17f).SetLink(flowerObj);
                    })
                    .AppendInterval(0.05f)
                    .AppendCallback(() =>
                    {
                        flowerTf.DOScale(Vector3.one * 243, 0.2f).SetLink(flowerObj);
                    })
                    .AppendInterval(0.12f)
                    .AppendCallback(() =>
                    {
                        flowerTf.DOLocalRotate(Vector3.forward * -2.2f, 0.17f).SetLink(flowerObj);
                    })
                    .AppendInterval(0.05f)
                    .AppendCallback(() =>
                    {
                        flowerTf.DOScale(Vector3.one * 309, 0.17f).SetLink(flowerObj);
                    })
                    .AppendInterval(0.12f)
                    .AppendCallback(() =>
                    {
                        flowerTf.DOLocalRotate(Vector3.forward, 0.2f).SetLink(flowerObj);
                    })
                    .AppendInterval(0.08f)
                    .AppendCallback(() =>
                    {
                        flowerTf.DOScale(Vector3.one * 300, 0.2f).SetLink(flowerObj);
                    })
                    .AppendInterval(0.12f)
                    .AppendCallback(() =>
                    {
                        flowerTf.DOLocalRotate(Vector3.forward * -3.74f, 0.2f).SetEase(Ease.Linear).SetLink(flowerObj);
                    })
                    .AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        flowerTf.DOLocalRotate(Vector3.forward * 0, 0.267f).SetLink(flowerObj);
                    })
                    .SetLink(flowerObj);
            }
            // The sequence starts with the coroutine. For the sixth flower, its last rotation
            // starts at 1.433 + 1.31 = 2.743 s and ends near 3.01 s.
            yield return Coro.Wait(3);
            
            // Polls once per frame until LoadPlayerInfo has assigned the widget.
            while (_playerInfoWidget == null)
            {
                yield return null;
            }
            
            _playerInfoWidget.gameObject.SetActive(true);
            // The widget first shows the original count. Each landing flower then calls
            // AddFlower(1).
            _playerInfoWidget.UpdateFlowerCount(oriSum);
            Vector3 target = _playerInfoWidget.GetFlowerPointPosition();
            // The target is lowered by 15 units and takes each flower's own z, so the flight stays
            // at the flower's depth.
            target.y -= 15;
            for (int i = 0; i < getSum; i++)
            {
                var flower = _flyFlowers[i];
                target.z = flower.transform.position.z;
                CurveMover.Move(flower, target, Vector3.up,0.5f, () =>
                {
                    flower.SetActive(false);
                    _playerInfoWidget.AddFlower(1);
                }, 0.5f);
                // Shrinks from about 300 to 90 over the same 0.5 s as the flight. The 0.1 s wait
                // below staggers the flights.
                flower.transform.DOScale(90, 0.5f).SetEase(Ease.Linear).SetLink(flower);
                yield return Coro.Wait(0.1f);
            }

            yield return Coro.Wait(1);
            // Sent one second after the last flight starts, which lets the 0.5 s flights finish
            // first.
            SendNotification("_segmentsettlementcmds_sprite_result_end");
        }

        /// <summary>
        /// Gives up if the mediator was destroyed during the await or nothing loaded. The instance
        /// is created inactive, and the coroutine activates it when its flowers fly in.
        /// </summary>
        async void LoadPlayerInfo()
        {
            var prefab = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/playerinfo.prefab", Token);
            if (Destroyed || prefab == null) return;
            GameObject obj = Object.Instantiate(prefab.Result, _view.PlayInfoPoint.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.SetActive(false);
            _playerInfoWidget = AddWidget<PlayerInfoWidget>(obj.transform);
        }

        /// <summary>
        /// Rows sit at y 520, 370 and 178. Odd counts put one flower at the centre of the top row,
        /// and even counts put a pair at ±125. Counts from 3 upward fill the lower rows with
        /// mirrored pairs. Any other count returns null.
        /// </summary>
        Vector3[] GetFlowerTargetPoints(int count)
        {
            switch (count)
            {
                case 1:
                    return new Vector3[] {new Vector3(0, 520, 0)};
                case 2:
                    return new Vector3[] {new Vector3(125, 520, 0), new Vector3(-125, 520, 0)};
                case 3:
                    return new Vector3[] {new Vector3(0, 520, 0), new Vector3(255, 370, 0), new Vector3(-255, 370, 0)};
                case 4:
                    return new Vector3[] {new Vector3(125, 520, 0), new Vector3(-125, 520, 0), new Vector3(275, 370, 0), new Vector3(-275, 370, 0)};
                case 5:
                    return new Vector3[] {new Vector3(0, 520, 0), new Vector3(255, 370, 0), new Vector3(-255, 370, 0), new Vector3(378, 178, 0), new Vector3(-378, 178, 0)};
                case 6:
                    return new Vector3[] {new Vector3(125, 520, 0), new Vector3(-125, 520, 0), new Vector3(275, 370, 0), new Vector3(-275, 370, 0), new Vector3(378, 178, 0), new Vector3(-378, 178, 0)};
            }
            return null;
        }
    }
}
