/*
 * Card widget in the house scene. InitCard loads the card's face texture, then parents the card
 * and shows it. A press followed by a release opens the question card window at the card's
 * on-screen spot and freezes card motion, clicks and the camera. ResetCardByCloseQuestionPanel
 * lifts that freeze. ShowReplaceEffect followed by ResetCard plays the change effect and hides the
 * card for reuse. _toolType and _spritePath are kept from InitCard and handed to the window on
 * click.
 */
using System;
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;
using Renderer = UnityEngine.Renderer;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSceneCardWidget : HlHouseNormalClickToolBaseWidget
    {
        /// <summary>
        /// 卡片类型
        /// </summary>
        private SceneToolType _toolType;
        /// <summary>
        /// 图片地址
        /// </summary>
        private string _spritePath;
        /// <summary>
        /// 模型
        /// </summary>
        private GameObject _cardModel;
        /// <summary>
        /// 卡片变身特效
        /// </summary>
        private EffectPlayer _effectPlayer;
        /// <summary>
        /// 移动动作控制器
        /// </summary>
        private Animator _moveAnimator;
        
        /// <summary>
        /// 打开卡片时初始化界面
        /// </summary>
        /// <param name="toolType">卡片类型</param>
        /// <param name="spritePath">图片地址</param>
        public async void InitCard(SceneToolType toolType,string spritePath,Transform parent)
        {
            _toolType = toolType;
            _spritePath = spritePath;
            // 赋予卡面
            IRes<Texture> res = await AppCore.Res.LoadAsync<Texture>(_spritePath, Token);
            // If the widget was disposed during the await, or the load failed, nothing below runs
            // and this call neither moves nor activates the card.
            if (!IsDisposed && res.IsLoaded)
            {
                // A property block sets the texture on material slot 0 of the "模型/模型卡片2" renderer
                // without creating a separate material instance.
                var block = new MaterialPropertyBlock();
                block.SetTexture("_MainTex", res.Result);
                BaseView.FindObject("模型/模型卡片2", transform).GetComponent<MeshRenderer>().SetPropertyBlock(block, 0);
                
                transform.SetParent(parent);
                transform.localPosition = Vector3.zero;
                gameObject.SetActive(true);
            }
           
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            base.ClickDown(data);
            // _isClicking is inherited; ClickUp acts only on a release that follows an accepted
            // press.
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }

            // Cleared first so a repeated release cannot open the window twice.
            _isClicking = false;
            
            base.ClickUp(data);
            
            // An ignored tap, or a click mask that is already open, stops here after the click
            // state is reset.
            if(CheckIsIgnoreClick(data.position)||HouseProxy.hasOpenClickMask)
                return;
            
            // 打开交互遮罩
            AppCore.Facade.SendNotification("homelandcmds_show_click_mask");
            
            // The world position goes to screen space through the scene camera, then back to world
            // space through the UI camera; z is zeroed so the window sits on the UI plane at the
            // card's screen spot.
            Vector3 screenToWorldPoint =  HouseProxy.mainCamera.WorldToScreenPoint(transform.position);
            screenToWorldPoint = AppCore.UI.UICamera.ScreenToWorldPoint(screenToWorldPoint);
            screenToWorldPoint.z = 0;
            AppCore.UI.Show(UIs.FrmSceneQuestionCard,_toolType,_spritePath,screenToWorldPoint);
            
            // 暂停卡牌滚动
            _moveAnimator.SetBool("动效",false);
            
            AppCore.Facade.SendNotification("hlhousespritecmds_pause_sprite_move");
            
            // 暂时关闭交互
            SetIsCanClick(false);
            
            // 强制结束之前的输入
            HouseProxy.ForceEndAllInput();
            
            // The same lock text is sent again when unlocking in ResetCardByCloseQuestionPanel.
            AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state","触发字卡答题 锁定屏幕");
        }
        
        /// <summary>
        /// 显示变身效果
        /// </summary>
        public void ShowReplaceEffect()
        {
            
            // 变换层级
            _effectPlayer.transform.SetParent(transform);
            // Parented to the card and zeroed so it lands on the card's position, then moved to
            // the card's parent so that ResetCard deactivating the card does not also switch off
            // the playing effect.
            _effectPlayer.transform.localPosition = Vector3.zero;
            _effectPlayer.transform.SetParent(transform.parent);
            
            // 隐藏卡模型
            _cardModel.SetActive(false);
            
            _effectPlayer.Play("通用变身效果01_场景层");
        }
        
        /// <summary>
        /// 恢复卡牌至原始状态，通过关闭问题面板
        /// </summary>
        public void ResetCardByCloseQuestionPanel()
        {
            // Reverses the animator flag, click block and camera lock set by ClickUp; the card
            // model stays visible.
            _moveAnimator.SetBool("动效",true);
            SetIsCanClick(true);
            AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state","触发字卡答题 锁定屏幕");
        }
        
        /// <summary>
        /// 恢复卡牌到原始状态
        /// </summary>
        public void ResetCard()
        {
            _cardModel.SetActive(true);
            // The model is re-enabled so the next InitCard shows a complete card.
            gameObject.SetActive(false);;
        }

        protected HlHouseSceneCardWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _cardModel = BaseView.FindObject("模型",transform);
            _effectPlayer = BaseView.FindObject("EffectPlayer", transform).GetComponent<EffectPlayer>();
            _moveAnimator = BaseView.FindObject("模型/模型卡片2",transform).GetComponent<Animator>();
        }
    }
}
