/*
 * Shows a word card in the park scene whose texture is loaded at init, and turns a tap on it into
 * a question panel placed over the card. Opening the panel freezes the scene: card animation,
 * sprite movement, clicking, input and camera are stopped or locked, and
 * ResetCardByCloseQuestionPanel undoes those steps when the panel closes. ShowReplaceEffect and
 * ResetCard hide the card and ready it for reuse.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using App.Main.Effects;
using static XPI.Res;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkSceneCardWidget : HlParkNormalClickToolBaseWidget
    {
        private SceneToolType _toolType;

        private string _spritePath;
        
        private GameObject _cardModel;

        private EffectPlayer _effectPlayer;

        private Animator _moveAnimator;
        
        
        /// <summary>
        /// async void, so callers cannot await it, and the card is parented and activated only
        /// after the texture has arrived. The IsDisposed check covers a widget torn down during the
        /// load; a failed load leaves its parent and active state as they were.
        /// </summary>
        public async void InitCard(SceneToolType toolType, string spritePath, Transform parent)
        {
            _toolType = toolType;
            _spritePath = spritePath;
            
            IRes<Texture> texture = await AppCore.Res.LoadAsync<Texture>(spritePath, Token);
            if (!IsDisposed && texture.IsLoaded)
            {
                // A property block sets _MainTex on this renderer without creating a separate
                // material instance.
                MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
                propertyBlock.SetTexture("_MainTex", texture.Result);
                BaseView.FindObject("模型/模型卡片2", transform).GetComponent<MeshRenderer>().SetPropertyBlock(propertyBlock);
                transform.SetParent(parent);
                transform.localPosition = Vector3.zero;
                gameObject.SetActive(true);
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()
                || ParkProxy.isInGuideClickFishShadow )
            {
                return;
            }
            base.ClickDown(data);
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }
            _isClicking = false;
            base.ClickUp(data);

            // The press and release still complete, but a tap rejected by the ignore check, made
            // during the fish-shadow guide or made while a click mask is already open, opens
            // nothing.
            if(CheckIsIgnoreClick(data.position) || ParkProxy.isInGuideClickFishShadow || ParkProxy.hasOpenClickMask)
                return;
            
            //打开点击遮罩
            AppCore.Facade.SendNotification("homelandparkcmds_show_click_mask");

            // The card's world position goes to screen space through the park camera and back into
            // UI space through the UI camera, with z flattened to 0, so the panel opens over the
            // card.
            Vector3 pos = ParkProxy.mainCamera.WorldToScreenPoint(transform.position);
            pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
            pos.z = 0;
            AppCore.UI.Show(UIs.FrmSceneQuestionCard, _toolType, _spritePath, pos);
            
            _moveAnimator.SetBool("动效", false);
            AppCore.Facade.SendNotification("hlparkspritecmds_pause_sprite_move");
            SetIsCanClick(false);
            ParkProxy.ForceEndAllInput();
            // The reason string matches the one passed on unlock in ResetCardByCloseQuestionPanel.
            AppCore.Facade.SendNotification("hlparkcameracmds_open_camera_lock_state", "触发字卡答题 锁定屏幕");
        }

        public void ShowReplaceEffect()
        {
            // Parenting the effect to the card and zeroing it places it on the card. Moving it
            // back to the card's parent keeps that world position, so the effect is no longer a
            // child of the card and is not hidden when ResetCard deactivates the card.
            _effectPlayer.transform.SetParent(transform);
            _effectPlayer.transform.localPosition = Vector3.zero;
            _effectPlayer.transform.SetParent(transform.parent);
            _cardModel.SetActive(false);
            _effectPlayer.Play("通用变身效果01_场景层");
        }

        public void ResetCardByCloseQuestionPanel()
        {
            _moveAnimator.SetBool("动效", true);
            SetIsCanClick(true);
            AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "触发字卡答题 锁定屏幕");
        }

        public void ResetCard()
        {
            _cardModel.SetActive(true);
            gameObject.SetActive(false);
        }

        protected HlParkSceneCardWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _cardModel = BaseView.FindObject("模型", transform);
            _effectPlayer = BaseView.FindObject("EffectPlayer", transform).GetComponent<EffectPlayer>();
            _moveAnimator = BaseView.FindObject("模型/模型卡片2", transform).GetComponent<Animator>();
        }
    }
}
