/*
 * Sets up a wardrobe sprite in the homeland scene and applies dress-up tools to it. Init saves the
 * transform's original parent and position, takes the camera from the shared HlWardrobeProxy and
 * registers this transform there as the current sprite. It then runs the base init, loads this
 * sprite's wardrobe data and passes it to the decal control. The overridden LoadWardrobeData
 * prepares the decal painter, spawns sticker widgets and loads the head accessory prefab with its
 * PartsArea and PartsPos children. ShowDecorative applies a head tool: it shows a subtitle at a
 * position from GetSubtitlePos, plays an effect and a sound, and records the tool. After each
 * await the code checks IsDisposed and stops if the widget was disposed meanwhile.
 */
using App.Main;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 衣柜 精灵Widget 脚本类
    /// </summary>
    public class HlWardrobeSpriteWidget : HlInteractiveSpriteBaseWidget
    {
        // 动画定时器
        private ITimeHandler _aniTimeHandler;

        // 换装 代理类
        private HlWardrobeProxy _wardrobeProxy;

        // 取消令牌
        private UnitTesting.TokenRing _tokenRing;

        [System.Obsolete("初始化时机有点奇怪，改成用HlSpriteDecalControl")]
        private HlSpriteDecalControl _hlSpriteDecalControl;

        /// <summary>
        /// Creates the decal control on first access from the current SpriteId and
        /// _stickerPropertyName, so a read before Init sets SpriteId binds it to whatever SpriteId
        /// held then.
        /// </summary>
        public HlSpriteDecalControl HlSpriteDecalControl
        {
            get
            {
                if (_hlSpriteDecalControl == null)
                    _hlSpriteDecalControl = new HlSpriteDecalControl(this, SpriteId, _stickerPropertyName);
                return _hlSpriteDecalControl;
            }
        }

        protected HlWardrobeSpriteWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 初始化 精灵数据
        /// </summary>
        /// <param name="spriteId"> 精灵Id </param>
        /// <param name="decalWidget"> 贴花控件对应的Widget </param>
        /// <param name="normalAnimationType"> 播放的动画类型 </param>
        /// <param name="isNeedReadName"> 是否需要播报精灵名字 </param>
        public async UniTask Init(string spriteId, HlWardrobeDecalWidget decalWidget, bool isNeedReadName, 
            SpriteAnimationType normalAnimationType)
        {
            // Replaces any ring left by an earlier Init, disposing the old one first.
            _tokenRing?.Dispose();
            _tokenRing = UnitTesting.TokenRing.Create();
            SpriteId = spriteId;
            // The parent and local position are captured here, before the base init runs.
            _oriParent = transform.parent;
            _oriPos = transform.localPosition;
            _wardrobeProxy = AppCore.Facade.GetProxy<HlWardrobeProxy>("HlWardrobeProxy");
            _mainCamera = _wardrobeProxy.mainCamera;
            // Writes to shared proxy state: the proxy now points at this sprite's transform.
            _wardrobeProxy.currentSpriteTf = transform;

            // On low overall performance the texture size drops to 1024; otherwise _textureSize
            // keeps its existing value, which InitDecalPainter later uses.
            if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low)
                _textureSize = 1024;

            // SuppressCancellationThrow turns a cancelled base init into a normal return. The
            // IsDisposed check then ends Init if the widget was disposed during the await.
            await base.NormalInitData(transform, false, false, normalAnimationType).SuppressCancellationThrow();
            if (IsDisposed)
                return;

            // Stores the lookup result both on the wardrobe proxy and in this widget's field.
            _spriteWardrobeData = _wardrobeProxy.spriteWardrobeData = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetSpriteWardrobeData(SpriteId);
            if (isNeedReadName)
                AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadSpriteNameName(SpriteId);

            await HlSpriteDecalControl.InitDecalWidget(decalWidget, _spriteWardrobeData);
            if (IsDisposed)
                return;
            Log.Info("成功初始化场景精灵" + spriteId);
            // Runs last; if no head accessory widget exists yet, CheckPos returns without doing
            // anything.
            CheckPos();
        }

        protected async override UniTask LoadWardrobeData()
        {
            // Reloads the wardrobe data itself; with no HomelandProxy it does nothing.
            var proxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            if (proxy == null) { return; }
            _spriteWardrobeData = proxy.GetSpriteWardrobeData(SpriteId);
            Log.Info($"衣柜 精灵名称【{_spriteWardrobeData.spriteID}】", Color.green);
            Log.Info($"衣柜 精灵贴图是否空【{_spriteWardrobeData.stickerTextureBytes == null}】", Color.green);

            var stickerData = _spriteWardrobeData.stickerData;
            if (stickerData != null)
            {
                for (int i = 0; i < stickerData.Count; i++)
                {
                    var itemData = stickerData[i];
                    Log.Info($"衣柜 贴纸名称【{itemData.stickerName}】 贴纸坐标【{itemData.stickerPositions}】", Color.green);
                }
            }

            // The painter is initialised with _textureSize before any sticker widget is spawned.
            await HlSpriteDecalControl.InitDecalPainter(_textureSize);

            SpawnStickerItemWidget();

            // A disposal during the painter await stops the method here, before the head prefab is
            // loaded.
            if (IsDisposed) { return; }

            await LoadSpriteWardrobeHeadPrefab().SuppressCancellationThrow();
        }

        /// <summary>
        /// 生成贴纸
        /// </summary>
        void SpawnStickerItemWidget()
        {
            // 如果没有贴纸
            if (_spriteWardrobeData.stickerData == null || _spriteWardrobeData.stickerData.Count <= 0)
            {
                return;
            }
            // Each sticker is spawned at its spawnPoint, and the new widget's instanceID is
            // written back into that entry's id.
            var list = _spriteWardrobeData.stickerData;
            for (var j = 0; j < list.Count; j++)
            {
                var stickerData = list[j];
                var widget = HlSpriteDecalControl.SpawnStickerWidget(stickerData.spawnPoint, stickerData.stickerName);
                stickerData.id = widget.instanceID; // 绑定一下Id
            }
        }

        /// <summary>
        /// 加载小软萌 配件prefab
        /// </summary>
        protected override async UniTask LoadSpriteWardrobeHeadPrefab()
        {
            // The token is keyed by this method's name and used only by the two resource loads
            // below, not by the head prefab load.
            var token = _tokenRing.GetToken(nameof(LoadSpriteWardrobeHeadPrefab), true);
            // On cancellation the tuple's object is null, so the check below ends the method.
            var (_, gameObject) = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadSpriteWardrobeHeadPrefab(SpriteId).SuppressCancellationThrow();
            if (IsDisposed || gameObject == null)
                return;
            // The array is replaced by one holding only the head widget, so
            // GetDecorativeItemWidget can find only DecoratePartType.头.
            _spriteDecorativeItemWidgets = new HlSpriteDecorativeItemWidget[1];
            var decorativeItemWidget = AddWidget<HlSpriteDecorativeItemWidget>(Object.Instantiate(gameObject, HeadTran).transform);
            decorativeItemWidget.spriteID = SpriteId;
            decorativeItemWidget.Init(transform, _spriteWardrobeData, DecoratePartType.头);
            _spriteDecorativeItemWidgets[0] = decorativeItemWidget;

            // PartsArea and PartsPos are added under the head widget with fixed names;
            // GetSubtitlePos looks up children under "PartsPos/".
            var res = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/spritedecorative/head/partsarea.prefab", token);
            if (IsDisposed || res == null)
                return;
            Object.Instantiate(res.Result, decorativeItemWidget.transform).gameObject.name = "PartsArea";
            var resPartsPos = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/spritedecorative/head/partspos.prefab", token);
            if (IsDisposed || resPartsPos == null)
                return;
            Object.Instantiate(resPartsPos.Result, decorativeItemWidget.transform).gameObject.name = "PartsPos";
        }

        /// <summary>
        /// 检测下帽子的位置 在U卡里面调整很不方便 做这个帮忙修正下位置
        /// </summary>
        public void CheckPos()
        {
            // A parent name containing "Head" or "head" is accepted. Any other parent is replaced
            // by HeadTran, and the widget is reset to local zero.
            if (_spriteDecorativeItemWidgets == null || _spriteDecorativeItemWidgets.Length == 0)
                return;
            // 检测节点
            if (!_spriteDecorativeItemWidgets[0].transform.parent.name.Contains("Head") && !_spriteDecorativeItemWidgets[0].transform.parent.name.Contains("head"))
            {
                Log.Error("帽子节点不属于head节点 重置点位");
                _spriteDecorativeItemWidgets[0].transform.SetParent(HeadTran);
                _spriteDecorativeItemWidgets[0].transform.localPosition = Vector3.zero;
            }
        }

        // 使用换装道具 导致 特效播放
        public void ShowDecorative(DecoratePartType decoratePartType, string toolName)
        {
            // Empty or null tool names are ignored.
            if (toolName.IsNullOrEmpty())
                return;

            if (_spriteDecorativeItemWidgets == null || _spriteDecorativeItemWidgets.Length < 0)
                return;

            // Only DecoratePartType.头 is acted on below; a widget found for any other part leaves
            // this method with no effect.
            var decorativeItemWidget = GetDecorativeItemWidget(decoratePartType);
            if (decorativeItemWidget == null)
                return;

            if (decoratePartType == DecoratePartType.头)
            {
                var show = decorativeItemWidget.ShowDecorative(toolName);
                if (show)
                {
                    // Only the capitalised "Head" is accepted here, unlike in CheckPos.
                    if (!decorativeItemWidget.transform.parent.name.Contains("Head"))
                    {
                        Log.Error("帽子节点不属于head节点 重置点位");
                        decorativeItemWidget.transform.SetParent(HeadTran);
                        decorativeItemWidget.transform.localPosition = Vector3.zero;
                    }

                    var v3 = GetSubtitlePos(decorativeItemWidget, toolName);
                    // The world position is converted with WordToUIPosition before it is sent with
                    // the notification.
                    AppCore.Facade.SendNotification("homelandwardrobecmds_show_subtitle", toolName, _wardrobeProxy.WordToUIPosition(v3));
                    // The effect name is a fixed prefix followed by the tool's position type from
                    // the wardrobe table.
                    _wardrobeProxy.effectPlayer.Play("精灵换装特效" + _wardrobeProxy.WardrobeTable.GetToolPosType(toolName));
                    // 将穿戴的装备Info 储存起来
                    _spriteWardrobeData.AddWardrobeTool(DecoratePartType.头, toolName);

                    Audio.Sound.Play("homelandaudio.seg/homelandsupermarket/audio/sound/sfxcgjld07006.ogg", false);
                }
            }
        }

        /// <summary>
        /// 获取字幕UI位置
        /// </summary>
        /// <returns></returns>
        private Vector3 GetSubtitlePos(HlSpriteDecorativeItemWidget itemWidget, string toolName)
        {
            // Falls back to itemWidget.GetToolPos when the tool has no position type or PartsPos
            // has no child of that name. Otherwise it uses the child's world position raised 0.3
            // units; for example, a child at y 1.2 gives y 1.5.
            var subtitlePosKey = _wardrobeProxy.WardrobeTable.GetToolPosType(toolName);
            if (string.IsNullOrEmpty(subtitlePosKey))
                return itemWidget.GetToolPos(toolName);
            var subtitleTransform = itemWidget.transform.Find($"PartsPos/{subtitlePosKey}");
            if (subtitleTransform == null)
                return itemWidget.GetToolPos(toolName);
            return subtitleTransform.position + Vector3.up * 0.3f;
        }

        private HlSpriteDecorativeItemWidget GetDecorativeItemWidget(DecoratePartType decoratePartType)
        {
            // A linear search that returns the first widget for the part, or null if none matches;
            // the array must not be null.
            for (int i = 0; i < _spriteDecorativeItemWidgets.Length; i++)
            {
                var itemWidget = _spriteDecorativeItemWidgets[i];
                if (itemWidget.DecoratePartType == decoratePartType)
                    return itemWidget;
            }
            return null;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _tokenRing?.Dispose();
            // Tests the backing field so that disposal never creates a decal control through the
            // property.
            if (_hlSpriteDecalControl != null)
                HlSpriteDecalControl.Dispose(true);
        }
    }
}
