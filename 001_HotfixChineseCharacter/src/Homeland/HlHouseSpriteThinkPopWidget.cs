/*
 * Sets up a sprite's thought bubble in the home scene and turns presses on it into a callback that
 * carries the sprite id. Each of the two init methods fills the shared state (sprite id, callback,
 * scale, offset) and loads a texture onto the bubble's icon mesh. InitThinkPop shows a tool icon
 * with tag text, and InitSaveSpriteThinkPop shows a picture named after the saved sprite. Input is
 * accepted only after the load has finished and the house proxy and input control exist. A press
 * starts input on the control. The matching release ends it and invokes the callback, unless the
 * release is ignored.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using Ease = DG.Tweening.Ease;
using Object = UnityEngine.Object;
using Random = System.Random;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSpriteThinkPopWidget : HlSpriteThinkPopBaseWidget
    {
        /// <summary>
        /// This id is passed to the click callback. It is also compared in lower case with "bo23"
        /// and "t02" to shift the offset.
        /// </summary>
        public string spriteId;
        /// <summary>
        /// InitSaveSpriteThinkPop does not set this.
        /// </summary>
        public string ToolName { get; private set; }
        private string _saveSpriteId;
        private string _tagName;

        private Action<string> _clickCallback;
        private Transform[] _tagWord;
        /// <summary>
        /// When true, press and release send no camera lock notifications, and a release does not
        /// disable further clicks.
        /// </summary>
        private bool _isInGuide;
        
        private HlHouseProxy _houseProxy;
        private HlHouseInputControl _inputControl;

        private FridgeFoodType _fridgeFoodType;

        public async UniTask InitThinkPop(string spId, string toolName, bool hasGetChangeTool, Action<string> clickCallback, bool isInGuideState, FridgeFoodType type)
        {
            spriteId = spId;
            ToolName = toolName;
            _clickCallback = clickCallback;
            _isInGuide = isInGuideState;
            _fridgeFoodType = type;
            // The tag text is looked up from table data by tool name and is shown by SetThinkPop.
            _tagName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGetMissionContent(ToolName);
            _showScale = 1;
            _isCanClick = true;
            _offsetPos = new Vector3(0f, 0.8f, -0.5f);
            // Example: for "bo23" or "BO23", y goes from 0.8 to 1.0.
            if (spriteId.ToLower() == "bo23")
            {
                _offsetPos.y = _offsetPos.y + 0.2f;
            }
            await SetThinkPop(toolName, hasGetChangeTool);
        }

        private async UniTask SetThinkPop(string toolName, bool hasGetChangeTool)
        {
            var iconName = toolName;
            // Only when the change tool has been obtained do these five furniture types use their
            // HlToolDes variant name for the icon. Every other tool keeps toolName.
            if (hasGetChangeTool)
            {
                if (toolName == FurnitureType.厨房_家具_锅.ToString())
                {
                    iconName = HlToolDes.厨房_家具_锅_换皮.ToString();
                }
                else if (toolName == FurnitureType.客厅_家具_电视机.ToString())
                {
                    iconName = HlToolDes.客厅_家具_电视机_换皮.ToString();
                }
                else if (toolName == FurnitureType.客厅_反馈道具_音乐机.ToString())
                {
                    iconName = HlToolDes.客厅_反馈道具_音乐机_换皮.ToString();
                }
                else if (toolName == FurnitureType.厕所_家具_厕所.ToString())
                {
                    iconName = HlToolDes.厕所_家具_厕所_换皮.ToString();
                }
                else if (toolName == FurnitureType.卧室_家具_气球机.ToString())
                {
                    iconName = HlToolDes.卧室_家具_气球机_换皮.ToString();
                }
            }
            var tagWord = FindObject("标签内容", transform)?.GetComponent<TMPro.TMP_Text>();
            tagWord.enableAutoSizing = true;
            // Auto-sizing between 20 and 36 lets a long tag shrink to fit.
            tagWord.fontSizeMin = 20;
            tagWord.fontSizeMax = 36;
            tagWord.text = _tagName;
            // SuppressCancellationThrow reports a Token cancellation through isCanceled instead of
            // throwing, so a dispose during the load simply returns.
            var (isCanceled, res) = await AppCore.Res.LoadAsync<Texture>($"homelandspritehouse.seg/texture/浮想框道具图标/{iconName}_浮想框.png", Token).AsUniTask().SuppressCancellationThrow();
            // On any early return here, _houseProxy and _inputControl stay null, so presses are
            // rejected for the life of the bubble.
            if(IsDisposed || isCanceled || res == null || !res.IsLoaded) return;
            var prop = new MaterialPropertyBlock();
            if (IsDisposed) return;
            prop.SetTexture("_MainTex", res.Result);
            var iconIcon = FindObject("道具图标", transform);
            if (IsDisposed || iconIcon == null) return;
            iconIcon.GetComponent<MeshRenderer>().SetPropertyBlock(prop);
            if (IsDisposed) return;
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
            _inputControl = new HlHouseInputControl();
            // _houseProxy and _inputControl are set only after the icon loads, so a press before
            // loading completes is rejected.
            _inputControl.SetInputCallback(transform.name, null, null, null, null);
        }

        protected override void ClickDown(PointerEventData data)
        {
            base.ClickDown(data);

            // A press is ignored while clicking is disabled, or while the input check fails.
            if (!_isCanClick || !CheckIsInputCanInteractive()) return;

            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            if (!_isInGuide)
            {
                // This is paired with the close-lock notification that ClickUp sends outside guide
                // mode.
                AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", $"{transform} ClickDown");
            }
            StartInput();
            // Marks that the press was accepted, so ClickUp only ends input and unlocks the camera
            // after a matching StartInput.
            _isClicking = true;
        }

        /// <summary>
        /// 检查是否可以执行输入逻辑
        /// </summary>
        private bool CheckIsInputCanInteractive()
        {
            if (_houseProxy == null || _inputControl == null) return false;
            // Once the proxy's input limit is reached, only a bubble whose InputName the proxy
            // already holds can be pressed. Below the limit every bubble can.
            if (_houseProxy.CheckIsMaxInput()) // 输入达到最大，能操作有输入的指定食物
            {
                if (_houseProxy.CheckIsContainTargetInput(_inputControl.InputName))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else // 未达到最大输入，能正常操作
            {
                return true;
            }
        }

        /// <summary>
        /// 开始输入
        /// </summary>
        private void StartInput()
        {
            _inputControl.StartInput(transform);
        }
        
        /// <summary>
        /// 结束输入
        /// </summary>
        private void EndInput()
        {
            _inputControl.EndInput();
        }

        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            if(!_isClicking) return; // 未按下 不执行后续逻辑
            
            if (!_isInGuide)
            {
                AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", $"{transform} ClickDown");
                // Outside guide mode, clicking stays disabled after a release unless the release
                // is ignored below.
                _isCanClick = false;
            }
            EndInput();
            _isClicking = false;
            
            // An ignored release, judged by its screen position, turns clicking back on and skips
            // the callback.
            if (CheckIsIgnoreClick(data.position))
            {
                SetIsCanClick(true);
                return;
            }
            
            // The callback gets the sprite id, not the tool name.
            _clickCallback?.Invoke(spriteId);
        }


        /// <summary>
        /// 初始化从众精灵思维泡泡
        /// </summary>
        public async UniTask InitSaveSpriteThinkPop(string spId, string saveSpriteId, Action<string> clickCallback)
        {
            spriteId = spId;
            _saveSpriteId = saveSpriteId;
            _clickCallback = clickCallback;
            _showScale = 1;
            _isCanClick = true;
            _offsetPos = new Vector3(0.4f, 0.9f, -0.6f);
            // Example: "bo23" gives y = 0.9 + 0.25 = 1.15, and "t02" gives y = 0.85.
            if (spriteId.ToLower() == "bo23")
            {
                _offsetPos.y = _offsetPos.y + 0.25f;
            }
            else if (spriteId.ToLower() == "t02")
            {
                _offsetPos.y = _offsetPos.y - 0.05f;
            }

            var saveSpriteName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteName(_saveSpriteId);
            // Loads a picture named by the table's sprite name for _saveSpriteId. Unlike
            // SetThinkPop, cancellation is not suppressed here.
            var res = await AppCore.Res.LoadAsync<Texture>($"storymapfloatingframeui.seg/ui/精灵全身照/{saveSpriteName}.png", Token);
            // Returning here leaves the input control unset, so presses stay rejected.
            if(IsDisposed || !res.IsLoaded) return;
            var prop = new MaterialPropertyBlock();
            prop.SetTexture("_MainTex", res.Result);
            FindObject("道具图标", transform).GetComponent<MeshRenderer>().SetPropertyBlock(prop);
            // Same final setup as SetThinkPop. From here on, CheckIsInputCanInteractive can pass.
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
            _inputControl = new HlHouseInputControl();
            _inputControl.SetInputCallback(transform.name, null, null, null, null);
        }

        protected HlHouseSpriteThinkPopWidget(Transform transform) : base(transform)
        {
        }
    }
}
