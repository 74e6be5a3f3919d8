/*
 * One mission slot: child 0 shows the tool icon, and children 1 and 2 stay hidden until the
 * mission is finished. Init wires the pointer handlers once and, on every call, sets the tool name
 * and callback and loads the icon. Releasing the pointer fires the callback once and then blocks
 * clicks until SetCanClick(true). Finish locks the slot so later SetCanClick calls change nothing.
 */
using System;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketMissionItem : BaseWidget
    {
        private bool _isCanClick;
        private SpriteRenderer _spriteRenderer;
        private string _toolBaseName = "homelandtool.seg/ui/supermarket/";
        private string _toolExName;
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;
        private Action<string> _clickCallback;
        
        private bool _hasInit;
        private bool _isFinish;

        protected HlSuperMarketMissionItem(Transform trans) : base(trans)
        {
        }

        public string ToolName => _toolExName;

        /// <summary>
        /// For toolName "x" the sprite is loaded from "homelandtool.seg/ui/supermarket/x.png"; its
        /// Result is read at once, with no wait.
        /// </summary>
        public void Init(string toolName, Action<string> callBack)
        {
            // Handlers are attached only once, so calling Init again does not add duplicate
            // pointer handlers.
            if (!_hasInit)
            {
                _spriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
                _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
                _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
                gameObject.HandleUGUIEvent(_clickDownData);
                gameObject.HandleUGUIEvent(_clickUpData);
            }

            _toolExName = toolName;
            _clickCallback = callBack;
            var res = AppCore.Res.Load<Sprite>(_toolBaseName + toolName + ".png");
            _spriteRenderer.sprite = res.Result;
            _spriteRenderer.gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            _isFinish = false;
            _isCanClick = true;
            
            _hasInit = true;
        }

        private void ClickDown(PointerEventData data)
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }

        /// <summary>
        /// Clicks are blocked before the callback runs, so a second release does nothing until
        /// someone calls SetCanClick(true).
        /// </summary>
        private void ClickUp(PointerEventData data)
        {
            if (_isCanClick)
            {
                SetCanClick(false);
                _clickCallback?.Invoke(_toolExName);
            }
        }

        public void SetCanClick(bool isCanClick)
        {
            if (_isFinish)
            {
                return;
            }
            _isCanClick = isCanClick;
        }

        /// <summary>
        /// Compares names only; it does not look at whether the slot is already finished.
        /// </summary>
        public bool IsFinish(string toolName)
        {
            return toolName == _toolExName;
        }

        public void Finish(bool isShowEffect = true)
        {
            if (isShowEffect)
            {
                EffectPlayer.Play("浮想框打钩效果");
                Audio.Sound.Play("homelandsupermarket.seg/audio/sound/sfxcgjld07004.ogg");
            }
            
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
            transform.ChangeLayer(gameObject.layer);
            // Must come before _isFinish is set, or the guard in SetCanClick would skip it and
            // leave the slot clickable.
            SetCanClick(false);
            _isFinish = true;
        }
    }
}
