/*
 * Runs a full-screen wiping interaction in which dragging paints a mask texture. When enough is
 * wiped, or on TV, the tip callback fires and the widget hides. Init stores the callback, picks
 * the high or low effect from the performance level, and loads asynchronously: the brush texture,
 * a DrawMask sized to the camera's pixel rect, a global shader texture and keyword, preloaded
 * effect holders and 3D drag handlers. StartDraw resets the mask, shows the effect and starts a 3
 * s timeout that ends the round with the same callback. On TV, the remote Enter key acts as a
 * pointer release.
 */
using System;
using Babybus.Evo.DrawMask;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class EraseWidget : BaseWidget
    {
        public UnityEngine.GameObject ShaderObj { get; private set; }
        public UnityEngine.GameObject Effect_Good { get; private set; }
        public UnityEngine.GameObject Effect_Normal { get; private set; }

        Shader _drawShader;
        Texture2D _bursh;
        /// <summary>
        /// Brush size passed to DrawMask.Draw for every stroke point.
        /// </summary>
        float _size = 512;
        /// <summary>
        /// Passed to the DrawMask constructor together with the camera's pixel width and height.
        /// </summary>
        int _downSample = 3;
        DrawMask _maskTexture;
        private Action _tipsCallBack;
        private Sequence _timeoutSeq;
        /// <summary>
        /// True while the scrub sound is playing, so continued dragging does not start overlapping
        /// copies.
        /// </summary>
        private bool _isPlaySound;
        
        /// <summary>
        /// Decided once in Init; it is true only at the Best overall level and selects Effect_Good
        /// over Effect_Normal in every branch.
        /// </summary>
        private bool _isGood;
        /// <summary>
        /// Anchor for the distance check that triggers the scrub sound; it is reset on pointer down
        /// and whenever the sound starts.
        /// </summary>
        Vector2 _startPos;
        
        public async void Init(UnityEngine.Camera camera ,System.Action callback)
        {
            _tipsCallBack = callback;
            _isGood = XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Best;
            // SuppressCancellationThrow turns a cancelled Token into a result instead of an
            // exception, so this async void method does not throw on cancellation.
            await Load(camera).SuppressCancellationThrow();
        }
        
        private async UniTask Load(UnityEngine.Camera camera)
        {
            var brushRes = await AppCore.Res.LoadAsync<Texture2D>("unittestingcommon.seg/texture/draw mask brush.png", Token, default(ReleasePolicy));
            _bursh = brushRes.Result;
            // Reuses the shader from ShaderObj's material to draw into the mask.
            _drawShader = ShaderObj.GetComponent<MeshRenderer>().material.shader;

            // The mask is sized from the camera's pixel rect, the same pixel units as the pointer
            // positions passed to Draw.
            int width = (int) camera.pixelRect.width;
            int height = (int) camera.pixelRect.height;
            _maskTexture = new DrawMask(width, height, _downSample);
            _maskTexture.Readable = true;
            _maskTexture.Init(_drawShader);
            _maskTexture.Reset();

            // Publishes the mask globally and enables _MASK_TEXTURE; OnDispose disables the
            // keyword again.
            Shader.SetGlobalTexture(DrawMaskConstants.MaskTexture, _maskTexture.InternalTexture);
            Shader.EnableKeyword("_MASK_TEXTURE");
            // Kept hidden until StartDraw.
            gameObject.SetActive(false);
            if (_isGood)
            {
                App.Main.EffectManager.PreloadHolders(Effect_Good.name, Effect_Good);
            }
            else
            {
                App.Main.EffectManager.PreloadHolders(Effect_Normal.name, Effect_Normal);
            }
            // Drag start, move and end are routed to OnPointerDown, OnDrag and OnPointerUp.
            gameObject.OnDrag3D(camera, OnPointerDown, OnDrag, OnPointerUp).SetUpdatePositionState(false);
        }
        
        public void StartDraw()
        {
            // Clears earlier strokes so each round starts from an empty mask.
            _maskTexture.Reset();
            TVButtonListenSwitch(true);
            gameObject.SetActive(true);
            if (_isGood)
            {
                App.Main.EffectManager.ShowHolders(Effect_Good.name, Effect_Good);
            }
            else
            {
                App.Main.EffectManager.ShowHolders(Effect_Normal.name, Effect_Normal);
            }
          
            // If the player has not finished within 3 s, the round ends anyway: callback, remote
            // listening off, effect hidden and widget hidden. Only a successful pointer release
            // kills this sequence first.
            _timeoutSeq = DOTween.Sequence().AppendInterval(3f).AppendCallback(() =>
            {
                _tipsCallBack?.Invoke();
                TVButtonListenSwitch(false);
                if (_isGood)
                {
                    App.Main.EffectManager.HideHolders(Effect_Good.name, Effect_Good);
                }
                else
                {
                    App.Main.EffectManager.HideHolders(Effect_Normal.name, Effect_Normal);
                }

                gameObject.SetActive(false);
            }).SetLink(gameObject);
        }
        
        public void OnPointerDown(DragEvent3D eventData)
        { 
            // Stores the anchor and then draws at once, so a tap without movement still stamps the
            // brush.
            _startPos = eventData.PointerEventData.position;
            OnDrag(eventData);
        }

        public void OnDrag(DragEvent3D eventData)
        { 
            Vector2 currentPos = eventData.PointerEventData.position;
            _maskTexture.Draw(_bursh, currentPos, _size);
            
            float distance = Vector2.Distance(_startPos, currentPos);
            // The sound starts once the pointer is more than 50 pixels from the anchor and no copy
            // is playing. For example, going from (100,100) to (131,140) is about 50.6 pixels, so
            // it plays and the anchor moves to (131,140).
            if (distance > 50 && !_isPlaySound)
            {
                _startPos = currentPos;
                _isPlaySound = true;
                var len = Audio.Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs026.ogg").Length;
                // Clears the flag after the clip's length, so a later stroke can play the sound
                // again.
                DOTween.Sequence().AppendInterval(len).AppendCallback(() =>
                {
                    _isPlaySound = false;
                }).SetLink(gameObject);
            }
        }

        public void OnPointerUp(DragEvent3D eventData)
        {
            _isPlaySound = false;
            var info = Audio.Sound.GetInfo("unittestingcatchgoblin.seg/audio/sound/sfxcgcs026.ogg");
            info?.Stop(false, true);
            // Ends the round when GetPercent reports at least 0.1, or on TV regardless of how much
            // was wiped. Otherwise the widget stays up for more strokes or the timeout.
            float percent = _maskTexture.GetPercent(0.95f);
            if (percent >= 0.1f || ChineseCharacterUtility.IsTV())
            {
                _timeoutSeq?.Kill();
                _tipsCallBack?.Invoke();
                TVButtonListenSwitch(false);
                gameObject.SetActive(false);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            TVButtonListenSwitch(false);
            Shader.DisableKeyword("_MASK_TEXTURE");
            // Disposes the mask and nulls the field.
            _maskTexture?.Dispose();
            _maskTexture = null;
        }

        private void OnClick()
        {
            // Remote Enter passes null as event data; OnPointerUp does not read that argument.
            OnPointerUp(null);
        }

        protected virtual void TVButtonListenSwitch(bool enable)
        {
            // Registers only on TV; elsewhere both enabling and disabling do nothing.
            if (ChineseCharacterUtility.IsTV())
            {
                if (enable)
                {
                    RemoteControlManager.Caster.Add("OnEnter", OnClick);
                }
                else
                {
                    RemoteControlManager.Caster.Remove("OnEnter", OnClick);
                }
            }
        }
        
        protected EraseWidget(UnityEngine.Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            ShaderObj = FindObject("ShaderObj", transform);
            Effect_Good = FindObject("泥巴砸屏幕特效", transform);
            Effect_Normal = FindObject("泥巴砸屏幕特效_低端", transform);
        }
    }
}
