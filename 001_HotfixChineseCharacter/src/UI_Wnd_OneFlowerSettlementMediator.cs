/*
 * Plays a one-flower reward window. The mediator listens for SHOW_ONE_FLOWER_SETTLEMENT with a
 * Vector3 target and resets the view. It shows the flower with its appear effect, then tweens the
 * flower point to the target while shrinking it and fading the background. It sends
 * ONE_FLOWER_FLY_TO_TARGET when the flight lands and ONE_FLOWER_SETTLEMENT_FINISH 0.7 seconds
 * later, after hiding the background.
 */
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.Audio;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_OneFlowerSettlementMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_OneFlowerSettlementMediator";
        private readonly UI_Wnd_OneFlowerSettlementView _view;
        private Color _oriBgColor;
        private bool _isEffectReady = false;

        public UI_Wnd_OneFlowerSettlementMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_OneFlowerSettlementView;
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add(SegmentSettlementCmds.SHOW_ONE_FLOWER_SETTLEMENT);
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == SegmentSettlementCmds.SHOW_ONE_FLOWER_SETTLEMENT)
            {
                // args[0] must be a boxed Vector3; any other type makes the cast throw.
                PlayFlower((Vector3)args[0]);
                return;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            // The original background color is stored once here, because each playback fades its
            // alpha to 0 and the next one restores it.
            _oriBgColor = _view.Bg_Image.color;
        }

        private void PlayFlower(Vector3 flyEndPos)
        {
            // Moves the window to the end of its siblings so it draws over them, then resets every
            // part the previous run changed.
            _view.transform.SetAsLastSibling();
            _view.Bg_Image.color = _oriBgColor;
            _view.Bg.SetActive(true);
            _view.Flower.GetComponent<Animator>().enabled = true;
            _view.Taiyi.gameObject.SetActive(true);
            _view.Flower.gameObject.SetActive(true);
            _view.ShowEffect.SetActive(false);
            _view.TrailEffect.SetActive(false);
            _view.TrailFeedbackEffect.SetActive(false);
            //设置串
            if (!_isEffectReady)
            {
                // Parenting both effects under FlowerPoint makes them follow its move and scale;
                // the flag makes the reparenting happen only once.
                _view.ShowEffect.transform.SetParent(_view.FlowerPoint);
                _view.TrailEffect.transform.SetParent(_view.FlowerPoint);
                _isEffectReady = true;
            }
            _view.ShowEffect.SetActive(true);
            _view.ShowEffect.GetComponent<App.Main.EffectHolder>().Show();
            // Keeps the flight in the flower point's depth plane so only x and y change.
            flyEndPos.z = _view.FlowerPoint.position.z;

            // Timeline: a 2.5 s hold, then a 0.5 s move, shrink to 0.1 and fade run together
            // through Join, then 0.7 s before the finish notice, about 3.7 s in all. SetLink ties
            // the sequence to the view objects.
            DOTween.Sequence()
                .SetLink(_view.gameObject)
                .SetLink(_view.FlowerPoint.gameObject)
                .SetLink(_view.Bg)
                .AppendInterval(2.5f)
                .AppendCallback(() =>
                {
                    // The Animator is switched off before the tweens move the flower point;
                    // PlayFlower turns it back on at the start of each run.
                    _view.Flower.GetComponent<Animator>().enabled = false;
                    _view.TrailEffect.SetActive(true);
                    _view.TrailEffect.GetComponent<App.Main.EffectHolder>().Show();
                })
                .Append(_view.FlowerPoint.DOMove(flyEndPos, 0.5f))
                .Join(_view.FlowerPoint.DOScale(0.1f, 0.5f))
                .Join(_view.Bg_Image.DOFade(0, 0.5f))
                .AppendCallback(() =>
                {
                    SendNotification(SegmentSettlementCmds.ONE_FLOWER_FLY_TO_TARGET);
                    _view.Flower.gameObject.SetActive(false);
                    _view.Taiyi.gameObject.SetActive(false);
                    _view.TrailFeedbackEffect.transform.position = flyEndPos;
                    _view.TrailFeedbackEffect.SetActive(true);
                    _view.TrailFeedbackEffect.GetComponent<App.Main.EffectHolder>().Show();
                })
                .AppendInterval(0.7f)
                .AppendCallback(() =>
                {
                    _view.Bg.SetActive(false);
                    SendNotification(SegmentSettlementCmds.ONE_FLOWER_SETTLEMENT_FINISH);
                });

            Sound.PlayAsync("homelandcakesprite.seg/audio/sound/sfxcgty01022.ogg", Token);
        }

        protected override void OnRemoved()
        {
        }
    }
}
