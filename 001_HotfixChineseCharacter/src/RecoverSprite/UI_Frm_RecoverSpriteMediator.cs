/*
 * Mediator for the recover-sprite window that subscribes to five notice names and turns each into
 * a view change: toggling the mask, showing or hiding the image frame, or forwarding to the
 * EnterButtonGroupWidget it creates in OnInitData. The two segmentcmds notices use that widget, so
 * they expect OnInitData to have run.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public class UI_Frm_RecoverSpriteMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_RecoverSpriteMediator";
        private readonly UI_Frm_RecoverSpriteView _view;
        
        private EnterButtonGroupWidget _enterButtonGroupWidget;
        
        public UI_Frm_RecoverSpriteMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_RecoverSpriteView;
        }

        /// <summary>
        /// HandleNotices acts only on these names.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("recoverspritecmds_show_imagine_box");
            notices.Add("recoverspritecmds_hide_imagine_box");
            notices.Add("recoverspritecmds_mask_switch");
            notices.Add("segmentcmds_show_sprite_island");
            notices.Add("segmentcmds_show_sprite_island_fly_out_effect");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Arguments are cast by position, so senders must pass matching types: a bool for the
            // mask, a Texture for the box, and a Camera plus a Vector3 for the fly-out.
            switch (name)
            {
                case "recoverspritecmds_mask_switch":
                    _view.Mask.SetActive((bool) args[0]);
                    break;
                case "recoverspritecmds_show_imagine_box":
                    ShowImagingBox((Texture) args[0]);
                    break;
                case "recoverspritecmds_hide_imagine_box":
                    HideImagingBox();
                    break;
                case "segmentcmds_show_sprite_island":
                    _enterButtonGroupWidget.Show();
                    break;
                case "segmentcmds_show_sprite_island_fly_out_effect":
                    _enterButtonGroupWidget.ShowSpriteTrailFlyOutEffect(args[0] as Camera,(Vector3)args[1]);
                    break;
            }
        }

        public override void OnInitData()
        {
            Init();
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

        private async void Init()
        {
            _enterButtonGroupWidget = AddWidget<EnterButtonGroupWidget>(_view.transform);
            _enterButtonGroupWidget.Init();
        }

        private void ShowImagingBox(Texture texture)
        {
            _view.Fu_xiang_nei_rong_RawImage.texture = texture;
            Transform tf = _view.Fu_xiang_kuang.transform;
            Vector3 scale = Vector3.one * 2;

            // Grows the frame to twice its size in 0.3 s, then pulses forever between 2 and 2.1
            // times, 0.8 s each way.
            tf.DOScale(scale, 0.3f).OnComplete(()=>
            {
                tf.DOScale(scale * 1.05f, 0.8f).SetEase(Ease.OutQuad).SetLoops(-1,LoopType.Yoyo).SetLink(tf.gameObject);
            }).SetLink(tf.gameObject);
        }

        private void HideImagingBox()
        {
            Transform tf = _view.Fu_xiang_kuang.transform;
            // DOKill is needed because the pulse loop never ends on its own; zero scale then hides
            // the frame until the next show.
            tf.DOKill();
            tf.localScale = Vector3.zero;
        }
    }
}
