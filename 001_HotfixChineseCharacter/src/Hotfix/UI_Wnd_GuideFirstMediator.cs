/*
 * Plays the first-run guide's animations. Three guide items pop in and then fly along arcs to the
 * garage, and three split pieces slide onto or off the screen. Each sequence is a coroutine run by
 * a named scene area's runner and timed with Coro.Wait. OnRegistered hides the items so the pop-in
 * starts from inactive, and the splits are driven by the two listened notices.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix
{
    public class UI_Wnd_GuideFirstMediator : ViewMediator
    {
        // Mediator 的名字
        public new const string NAME = "UI_Wnd_GuideFirstMediator";

        private readonly UI_Wnd_GuideFirstView _view;

        public UI_Wnd_GuideFirstMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_GuideFirstView;
        }

        /// <summary>
        /// 注册 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRegistered()
        {
            for (int i = 0; i < _view.guideItems.Length; i++)
            {
                _view.guideItems[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 删掉 Mediator 时会被调用
        /// <para>只会调用一次</para>
        /// </summary>
        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// 注册监听 Notice
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "guidefirstcmds_play_splits",
                "guidefirstcmds_play_splits_out",
            };
        }

        /// <summary>
        /// 处理收到的 Notice
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "guidefirstcmds_play_splits":
                    PlaySplits();
                    break;
                case "guidefirstcmds_play_splits_out":
                    PlaySplitsOut();
                    break;
                default:
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        public void PlayGuideItems()
        {
            SArea area = SGlobal.CurrentScene.GetArea("MapArea");
            area.Coroutine.Add(area, PlayGuideItemsCor());
        }

        private IEnumerator PlayGuideItemsCor()
        {
            // The map mask stays up for the whole sequence and is hidden only after the completion
            // notice.
            SendNotification("mapcmds_show_mask");
            for (int i = 0; i < _view.guideItems.Length; i++)
            {
                // From() makes each item grow from scale 0 to its current scale over 0.5 s, with
                // an OutBack overshoot. All three items start together.
                _view.guideItems[i].DOScale(0, 0.5f).From().SetEase(Ease.OutBack);
                _view.guideItems[i].gameObject.SetActive(true);
            }

            yield return Coro.Wait(0.3f);
            // Waits for the Length of what Voice.Play returns plus 0.3 s, then moves on to the map
            // menu notice.
            yield return Coro.Wait(Audio.Voice.Play("$voice/vs6901006.ogg").Length + 0.3f);
            SendNotification("mapcmds_enter_map_menu_goto_btn");

            Vector3 ep = AppCore.Facade.GetProxy<MapProxy>("MapProxy").garagePos;
            // Items fly in reverse order, 0.2 s apart. With three items, the flights start at 0,
            // 0.2 and 0.4 s, and each lasts 0.6 s.
            for (int i = _view.guideItems.Length - 1; i >= 0; i--)
            {
                // 飞向车库位置的动画
                Vector3[] path = new Vector3[3];
                path[0] = _view.guideItems[i].position;
                path[2] = ep;
                // The control point is the midpoint lifted 200 units. From (0,0) to (400,0) it is
                // (200,200), so the CatmullRom path arcs upward.
                path[1] = path[0] + (path[2] - path[0]) * 0.5f + Vector3.up * 200f;
                Transform item = _view.guideItems[i];
                item.DOPath(path, 0.6f, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // Unity null check: skips hiding if the item was destroyed before its flight
                    // ended.
                    if (null != item)
                    {
                        item.gameObject.SetActive(false);
                    }
                });
                // Shrinks to 36% of the item's starting scale, in step with the 0.6 s path.
                item.DOScale(item.localScale * 0.36f, 0.6f);
                yield return Coro.Wait(0.2f);
            }

            // The loop ends at 0.6 s, but the last flight, started at 0.4 s, runs until 1.0 s.
            // This wait covers it before completion is announced.
            yield return Coro.Wait(0.6f);
            SendNotification("guidefirstcmds_play_guide_item_complete");
            SendNotification("mapcmds_hide_mask");
        }

        private void PlaySplits()
        {
            SArea area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            area.Coroutine.Add(area, PlaySplitsCor());
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903039.ogg");
        }

        private IEnumerator PlaySplitsCor()
        {
            // From() with a move-by offset starts each piece 1200 units away and slides it back
            // into place in 0.32 s, staggered 0.2 s apart. Piece 0 comes from above, piece 2 from
            // the right and piece 1 from the left, so at least three split children are needed.
            _view.splits[0].DOBlendableMoveBy(Vector3.up * 1200f, 0.32f).From().SetEase(Ease.Linear);
            _view.splits[0].gameObject.SetActive(true);
            yield return Coro.Wait(0.2f);
            _view.splits[2].DOBlendableMoveBy(Vector3.right * 1200f, 0.32f).From().SetEase(Ease.Linear);
            _view.splits[2].gameObject.SetActive(true);
            yield return Coro.Wait(0.2f);
            _view.splits[1].DOBlendableMoveBy(Vector3.right * -1200f, 0.32f).From().SetEase(Ease.Linear);
            _view.splits[1].gameObject.SetActive(true);
        }

        private void PlaySplitsOut()
        {
            SArea area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            area.Coroutine.Add(area, PlaySplitsOutCor());
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903040.ogg");
        }

        private IEnumerator PlaySplitsOutCor()
        {
            // Without From(), the pieces leave their places. Piece 0 moves up 1200, and pieces 2
            // and 1 move 1800 right and left, 0.05 s apart. They stay active after moving.
            _view.splits[0].DOBlendableMoveBy(Vector3.up * 1200f, 0.2f).SetEase(Ease.Linear);
            _view.splits[0].gameObject.SetActive(true);
            yield return Coro.Wait(0.05f);
            _view.splits[2].DOBlendableMoveBy(Vector3.right * 1800f, 0.3f).SetEase(Ease.Linear);
            _view.splits[2].gameObject.SetActive(true);
            yield return Coro.Wait(0.05f);
            _view.splits[1].DOBlendableMoveBy(Vector3.right * -1800f, 0.3f).SetEase(Ease.Linear);
            _view.splits[1].gameObject.SetActive(true);
        }
    }
}
