/*
 * Shows a thought bubble above a park sprite in one of two forms: a tool bubble with a
 * table-driven label, or a bubble with a sprite portrait for a storage bucket. Each init method
 * sets the offset and the callback, loads the icon texture asynchronously, and only then creates
 * the proxy and the input control. A press opens a camera lock and starts input. On release the
 * widget closes the lock, ends the input and passes spriteId to the callback, unless the pointer
 * moved too far.
 */
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using System;
using TMPro;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{

    public class HlParkSpriteThinkPopWidget : HlSpriteThinkPopBaseWidget
    {
        public string spriteId;

        public string ToolName { get; private set; }
        private string _saveSpriteId;
        string _tagName;
        Action<string> _clickCallback;

        //存储标签文字Transform
        Transform[] _tagWord;

        HlParkProxy _parkProxy;

        HlParkInputControl _inputControl; //输入响应者

        /// <summary>
        /// 初始化，livetoy使用
        /// </summary>
        /// <returns></returns>
        public async UniTask InitThinkPop(string spId,string toolName, bool hasGetChangeTool, Action<string> clickCallback, string[]tagWords = null)
        {
            spriteId = spId;
            ToolName = toolName;
            _tagName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ParkToolGetMissionContent(ToolName);
            _clickCallback = clickCallback;
            // Resets display and click state so that a reused widget starts out clickable. The
            // base offset is (0, 0.8, -0.5), raised to y 1.0 for sprite id bo23 in any letter
            // case.
            _showScale = 1;
            _isCanClick = true;
            _offsetPos = new Vector3(0, 0.8f, -0.5f);
            if (spriteId.ToLower() == "bo23")
            {
                _offsetPos.y += 0.2f;
            }
            string toolTexName = toolName;

            //置顶语言
            TMP_Text lableText = FindObject("标签内容", transform).GetComponent<TMP_Text>();
            // Auto sizing lets the label text fit between 20 and 36 points.
            lableText.enableAutoSizing = true;
            lableText.fontSizeMin = 20;
            lableText.fontSizeMax = 36;
            lableText.text = _tagName;



            IRes<Texture> itemRes = await AppCore.Res.LoadAsync<Texture>("homelandpark.seg/texture/浮想框道具图标/" + toolTexName + "_浮想框.png", this.Token);
            // The await can outlast the widget, so a disposed widget stops here without touching
            // its child objects.
            if (this.IsDisposed)
            {
                return;
            }
            if (itemRes.IsLoaded)
            {
                // A MaterialPropertyBlock sets the texture on this renderer only and leaves the
                // shared material untouched. If loading failed, the icon keeps what it already
                // showed.
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                block.SetTexture("_MainTex", itemRes.Result);
                GameObject itemImage = FindObject("道具图标", transform);
                itemImage.GetComponent<MeshRenderer>().SetPropertyBlock(block);
            }


            // The proxy and input control are assigned only after the await. A click before the
            // load finishes, or after an early return on dispose, finds them null and is ignored.
            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
            _inputControl = new HlParkInputControl();
            _inputControl.SetInputCallback(transform.name, null, null, null, null);
        }
        /// <summary>
        /// 初始化，存储桶使用
        /// </summary>
        /// <returns></returns>
        public async UniTask InitSaveSpriteThinkPop(string spId, string saveSpriteId, Action<string> clickCallback)
        {
            spriteId = spId;
            _saveSpriteId = saveSpriteId;
            _clickCallback = clickCallback;
            _showScale = 1;
            _isCanClick = true;
            // Example: the base y of 0.9 becomes 1.15 for bo23 and 0.85 for t02, compared
            // case-insensitively through ToLower.
            _offsetPos = new Vector3(0.4f, 0.9f, -0.6f);
            if (spriteId.ToLower() == "bo23")
            {
                _offsetPos.y += 0.25f;
            }
            else if (spriteId.ToLower() == "t02")
            {
                _offsetPos.y -= 0.05f;
            }

            // The portrait file is named by the sprite name looked up for the stored sprite id,
            // not by the id itself.
            string toolTexName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteName(_saveSpriteId);
            
            IRes<Texture> itemRes = await AppCore.Res.LoadAsync<Texture>("storymapfloatingframeui.seg/ui/精灵全身照/" + toolTexName + ".png", this.Token);
            if (this.IsDisposed)
            {
                return;
            }
            if (itemRes.IsLoaded)
            {
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                block.SetTexture("_MainTex", itemRes.Result);
                GameObject itemImage = FindObject("道具图标", transform);
                itemImage.GetComponent<MeshRenderer>().SetPropertyBlock(block);
            }

            _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
            _inputControl = new HlParkInputControl();
            _inputControl.SetInputCallback(transform.name, null, null, null, null);
        }

        protected override void ClickDown(UnityEngine.EventSystems.PointerEventData data)
        {
            base.ClickDown(data);

            //不满足点击条件
            if (!_isCanClick || !CheckIsInputCanInteractive())
            {
                return;
            }

            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state",$"{this.transform} ClickDown");

            StartInput();
            _isClicking = true;
        }

        private bool CheckIsInputCanInteractive()
        {
            // Both stay null until an init method finishes its load, so clicks during that window
            // are refused.
            if (_parkProxy == null || _inputControl == null)
            {
                return false;
            }
            // At the input maximum, only a widget whose own input is already registered with the
            // proxy may continue.
            if (_parkProxy.CheckIsMaxInput())
            {
                if (_parkProxy.CheckIsContainTargetInput(_inputControl.InputName))
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        private void StartInput()
        {
            _inputControl.StartInput(transform);
        }
        private void EndInput()
        {
            _inputControl.EndInput();
        }
        protected override void ClickUp(UnityEngine.EventSystems.PointerEventData data)
        {
            base.ClickUp(data);

            if (!_isClicking)
            {
                return;
            }

            AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", $"{this.transform} ClickDown");

            // Clicking is switched off before the release is judged and is switched back on only
            // for an ignored release. After a successful click, the widget stays unclickable until
            // an init method runs again or SetIsCanClick(true) is called.
            _isCanClick = false;
            _isClicking = false;

            EndInput();

            if (CheckIsIgnoreClick(data.position))
            {
                SetIsCanClick(true);
                return;
            }

            // Both bubble forms report only spriteId; the stored sprite id and the tool name are
            // not passed to the callback.
            _clickCallback?.Invoke(spriteId);
        }

        protected HlParkSpriteThinkPopWidget(Transform transform) : base(transform)
        {
        }
    }
}
