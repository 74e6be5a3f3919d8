/*
 * Mediator that owns the sprite shown in the wardrobe scene and the decal widget used to put
 * stickers on it. When a sprite id is placed, a new sprite widget is spawned in place of the old
 * one. Decal and sticker notices go to the decal widget along with the current sprite, and other
 * notices switch the animation, the scene mask or the hair. The first sprite to finish loading
 * starts the music and sends HomelandWardrobeScene.READY, which the scene waits for before it
 * becomes ready. OnRegistered must run before notices arrive, because it creates the decal widget,
 * proxy reference and token ring that the handlers use.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Homeland.Args;
using Hotfix.ChineseCharacter.UnitTesting;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlWardrobeSpriteBlock : BlockMediator
    {
        public new const string NAME = "HlWardrobeSpriteBlock";
        private HomelandWardrobeSceneView _view;
        /// <summary>
        /// Last animation requested; PlayAnimation compares against it so that an unchanged type is
        /// not replayed.
        /// </summary>
        private SpriteAnimationType _spriteAnimationType;
        private HlWardrobeProxy _wardrobeProxy;
        /// <summary>
        /// Disposed in OnRemoved; GenerateSprite checks it after its await to tell whether the
        /// block was removed while loading.
        /// </summary>
        private TokenRing _tokenRing;
        private HlWardrobeSpriteWidget _currentSpriteWidget;
        private HlWardrobeDecalWidget _decalWidget;
        private int _spawnSpriteCount;
        /// <summary>
        /// Cleared after the first sprite loads, so the music, voice and READY happen once.
        /// </summary>
        private bool _isFirstSprite = true;

        public HlWardrobeSpriteBlock() : base(NAME) { }

        public override List<PureMVC.Interfaces.IProxy> RegisterProxies() => null;

        public override Dictionary<string, Type> RegisterCommandTypes() => null;

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("homelandwardrobecmds_put_sprite_success_scene");
            list.Add("homelandwardrobecmds_set_decal_sprite");
            list.Add("homelandwardrobecmds_do_decal");
            list.Add("homelandwardrobecmds_remove_sticker");
            list.Add("homelandwardrobecmds_save_sticker_texture");
            list.Add("homelandwardrobecmds_spawn_decorative");
            list.Add("homelandwardrobecmds_change_decal_module");
            list.Add("homelandwardrobecmds_change_to_sprite_animation");
            list.Add("homelandwardrobecmds_change_scene_mask");
            list.Add("homelandwardrobecmds_set_s00_hair_active");
            list.Add("homelandwardrobecmds_set_idle_mesh");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandwardrobecmds_set_idle_mesh":
                    // args[0] carries a SetIdleMeshArgs whose hasHair value is passed to the decal
                    // painter's idle mesh setter.
                    var setIdleMeshArgs = (SetIdleMeshArgs)args[0];
                    _currentSpriteWidget.HlSpriteDecalControl.SetDecalPainterIdleMesh(setIdleMeshArgs.hasHair);
                    break;
                case "homelandwardrobecmds_put_sprite_success_scene":
                    // Forget starts the async load without awaiting it, so HandleNotices returns
                    // before the sprite is ready.
                    GenerateSprite((string)args[0]).Forget();
                    break;
                case "homelandwardrobecmds_set_decal_sprite":
                    SetDecalTexture((Texture2D)args[0]);
                    break;
                case "homelandwardrobecmds_do_decal":
                    DoDecal((Vector2)args[0]);
                    break;
                case "homelandwardrobecmds_remove_sticker":
                    // args[0] is the sticker name and args[1] its id.
                    RemoveSticker((string)args[0], (int)args[1]);
                    break;
                case "homelandwardrobecmds_save_sticker_texture":
                    SaveStickerTexture();
                    break;
                case "homelandwardrobecmds_spawn_decorative":
                    var arg = (SpawnDecorativeArgs)args[0];
                    SpawnDecorative(arg.spriteDecorateType, arg.toolName);
                    break;
                case "homelandwardrobecmds_change_decal_module":
                    _decalWidget.ChangeDecalModule();
                    break;
                case "homelandwardrobecmds_change_to_sprite_animation":
                    PlayAnimation((SpriteAnimationType)args[0]);
                    break;
                case "homelandwardrobecmds_change_scene_mask":
                    _view.SceneMask.SetActive((bool)args[0]);
                    break;
                case "homelandwardrobecmds_set_s00_hair_active":
                    _currentSpriteWidget.SetHairActive((bool) args[0]);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandWardrobeSceneView;
            _decalWidget = AddWidget<HlWardrobeDecalWidget>(_view.ScenePoint.transform);
            _wardrobeProxy = AppCore.Facade.GetProxy<HlWardrobeProxy>("HlWardrobeProxy");
            _tokenRing = TokenRing.Create();
        }

        protected override void OnRemoved()
        {
            _tokenRing?.Dispose();
        }

        private async UniTaskVoid GenerateSprite(string spriteId)
        {
            SendNotification("homelandcmds_hide_sprite_bar", false);
            // A previous sprite is returned to the UI bar and its sticker texture is saved before
            // the widget is disposed and its object destroyed.
            if (_currentSpriteWidget is not null)
            {
                SendNotification("homelandcmds_reset_sprite_to_ui_bar", _currentSpriteWidget.SpriteId);
                _decalWidget.SaveStickerTexture(_currentSpriteWidget.HlSpriteDecalControl.GetStickerTexture());
                var deletedId = _currentSpriteWidget.SpriteId;
                var deletedWidget = _currentSpriteWidget.gameObject;
                _currentSpriteWidget.Dispose(false);
                _currentSpriteWidget = null;
                // DestroyImmediate removes the old object at once rather than at frame end, before
                // the new one is added.
                GameObject.DestroyImmediate(deletedWidget);
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ClearAssetsAdd(deletedId);
                // When replacing, the animation resets to 剧情战斗_展示, which the switch below
                // overrides for 帽子, 头饰 and 贴贴纸.
                _spriteAnimationType = SpriteAnimationType.剧情战斗_展示;
            }
            var spritePoint = new GameObject().transform;
            spritePoint.SetParent(_view.ScenePoint.transform);
            spritePoint.name = "SpritePoint";
            // The spawn point sits 0.1 units below the scene point and is turned 180 degrees about
            // the vertical axis.
            spritePoint.localPosition = Vector3.up * -0.1f;
            spritePoint.localEulerAngles = Vector3.up * 180;
            // The proxy stores the id lowercased, while the widget below gets it as passed.
            _wardrobeProxy.currentSpriteId = spriteId.ToLower();
            var decoratePartType = _wardrobeProxy.decorateType;
            switch (decoratePartType)
            {
                case SpriteDecorateType.帽子:
                case SpriteDecorateType.头饰:
                    _spriteAnimationType = SpriteAnimationType.通用_待机;
                    break;
                case SpriteDecorateType.贴贴纸:
                    _spriteAnimationType = SpriteAnimationType.衣橱_静止待机;
                    break;
            }
            _currentSpriteWidget = AddWidget<HlWardrobeSpriteWidget>(spritePoint);
            // The third argument is true for every sprite after the first.
            await _currentSpriteWidget.Init(spriteId, _decalWidget ,!_isFirstSprite, _spriteAnimationType);
            // If the block was removed during the await, the token ring is disposed and the
            // first-sprite steps are skipped.
            if (_tokenRing is not null && !_tokenRing.Disposed)
            {
                if (_isFirstSprite)
                {
                    _isFirstSprite = false;
                    SendNotification("audioplaymanagercmds_play_bgm", "homelandwardrobe.seg/audio/bgmcgjld01184.ogg", BgmAudioType.None);
                    // The voice plays only when the proxy's isFirstGuided flag is set.
                    if (AppCore.Facade.GetProxy<HlWardrobeProxy>("HlWardrobeProxy").isFirstGuided) 
                        Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01253.ogg", false);
                    AppCore.Caster.Send(HomelandWardrobeScene.READY);
                }
            }
        }

        private void PlayAnimation(SpriteAnimationType type)
        {
            // Nothing happens for a repeated type or before a sprite exists; in the latter case
            // the type is not stored either.
            if (_spriteAnimationType == type
                || _currentSpriteWidget is null)
                return;
            _spriteAnimationType = type;
            // Only these two types start playback, both with 0.25; any other type is stored
            // without playing.
            switch (_spriteAnimationType)
            {
                case SpriteAnimationType.通用_待机:
                    _currentSpriteWidget.PlayIdle(0.25f);
                    return;
                case SpriteAnimationType.衣橱_静止待机:
                    _currentSpriteWidget.PlayWardrobeIdle(0.25f);
                    return;
            }
        }


        private void SpawnDecorative(SpriteDecorateType type, string toolName)
        {
            // Maps the decorate type to an attachment point; with no current sprite nothing is
            // shown.
            var pointType = HlWardrobeProxy.SpriteDecorateTypeToDecoratePointType(type);
            _currentSpriteWidget?.ShowDecorative(pointType, toolName);
        }

        private void SetDecalTexture(Texture2D texture)
        {
            _decalWidget.SetTexture(texture);
        }

        private void DoDecal(Vector2 position)
        {
            // The decal widget receives the current sprite, which is null before any sprite has
            // loaded.
            _decalWidget.DoDecal(position, _currentSpriteWidget);
        }

        private void RemoveSticker(string name, int id)
        {
            _decalWidget.RemoveSticker(name, id);
        }
        
        private void SaveStickerTexture()
        {
            // With no sprite there is no sticker texture to save.
            if (_currentSpriteWidget is null)
                return;
            _decalWidget.SaveStickerTexture(_currentSpriteWidget.HlSpriteDecalControl.GetStickerTexture());
        }
    }
}
