/*
 * Places stickers on a wardrobe model: it casts a ray from a screen point, records each placement
 * in the sprite's sticker list and replays that list through the decal painters. Init loads one
 * shared decal material, gives it to every painter, waits 0.26 s and then calls LoadSticker to
 * redraw the saved stickers. DoDecal adds a record and either draws it at once or, when the list
 * grows past _maxDecalCount, drops the oldest one through RemoveSticker, which clears all painters
 * and replays the rest. _decalModule picks ray-based Decal or normal-based DecalNormalLine, both
 * for new stickers and for replay. SaveStickerTexture stores a PNG of a render texture in the data
 * and hands the data to HomelandProxy.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using DecalPainting;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 衣柜-贴纸
    /// </summary>
    public class HlWardrobeDecalWidget : BaseWidget
    {
        /// <summary>
        /// 贴纸材质
        /// </summary>
        private Material _decalMaterial;

        /// <summary>
        /// 相机
        /// </summary>
        private Camera _camera;

        /// <summary>
        /// 衣柜部件data
        /// </summary>
        private SpriteWardrobeData _spriteWardrobeData;

        /// <summary>
        /// 贴纸渲染器
        /// </summary>
        private BaseDecalPainter[] _decalPainters;

        /// <summary>
        /// 贴纸渲染器对应的渲染模型
        /// </summary>
        private SkinnedMeshRenderer[] _decalUsedRendererList;

        /// <summary>
        /// 当前贴纸名
        /// </summary>
        private string _textureName;

        /// <summary>
        /// 是否是平行射线
        /// </summary>
        private bool _isOrthographic;

        /// <summary>
        /// 贴纸数量上限
        /// </summary>
        private int _maxDecalCount = 1;

        /// <summary>
        /// Fetched in Init; it supplies the camera and the asset loader that LoadSticker uses to
        /// find sprites by sticker name.
        /// </summary>
        private HlWardrobeProxy _wardrobeProxy;

        /// <summary>
        /// 射线
        /// </summary>
        private Ray _ray;

        /// <summary>
        /// 射线击中信息集
        /// </summary>
        private RaycastHit[] _hitInfos;

        /// <summary>
        /// 取消请求令牌环
        /// </summary>
        private UnitTesting.TokenRing _tokenRing;

        /// <summary>
        /// 手账页面撕碎 贴纸特效
        /// </summary>
        private List<EffectPlayer> _stickerEffectLists;

        /// <summary>
        /// 贴纸模式  0 射线 1 法线
        /// </summary>
        private int _decalModule;

        protected HlWardrobeDecalWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // Created once for the widget and disposed in OnDispose, which can cancel the delay
            // that Init awaits on the ring's "Init" token.
            _tokenRing = UnitTesting.TokenRing.Create();
        }

        public async UniTask Init(SpriteWardrobeData spriteWardrobeData, BaseDecalPainter[] decalPainters,
                                  SkinnedMeshRenderer[] decalUsedRendererList)
        {
            // The limit stays at its initial 1 only on the Low performance level; any other level
            // allows 5 stickers.
            if (XPI.Sys.Perf.Overall != XPI.Sys.PerfLevel.Low)
            {
                _maxDecalCount = 5;
            }

            // Cleared before the awaits so that DoDecal and LoadSticker, which both return on null
            // data, do nothing while the material loads; the new data is set only after the load,
            // and only if the widget was not disposed meanwhile.
            _spriteWardrobeData = null;
            _decalPainters = decalPainters;
            _decalUsedRendererList = decalUsedRendererList;
            _wardrobeProxy = AppCore.Facade.GetProxy<HlWardrobeProxy>(HlWardrobeProxy.NAME);
            if (_camera == null) _camera = _wardrobeProxy.mainCamera;
            _isOrthographic = _camera.orthographic;

            // Loaded only on the first Init and reused afterwards; every painter gets this same
            // material, so one SetTexture call changes the texture all painters draw with.
            if (_decalMaterial == null)
            {
                _decalMaterial = await AppCore.Facade.GetProxy<HlWardrobeProxy>(HlWardrobeProxy.NAME)
                    .WardrobeAssetsLoader.LoadDecalMaterial();
            }

            if (IsDisposed) return;
            _spriteWardrobeData = spriteWardrobeData;
            for (int i = 0; i < _decalPainters.Length; i++)
            {
                BaseDecalPainter painter = _decalPainters[i];
                if (painter != null)
                {
                    painter.Painter = _decalMaterial;
                }
            }

            
            // The 0.26 s wait can be cancelled through the ring's token; the IsDisposed check
            // after it stops the replay if the widget went away during the wait.
            CancellationToken cancellation = _tokenRing.GetToken("Init");
            await UniTask.WaitForSeconds(0.26f, cancellationToken: cancellation);
            if (IsDisposed) return;
            await LoadSticker();
        }

        public void SetTexture(Texture2D texture)
        {
            // Does nothing before the material has loaded; otherwise it keeps the texture name,
            // which DoDecal stores as stickerName so LoadSticker can fetch the same sprite later.
            if (_decalMaterial == null) return;
            _textureName = texture.name;
            _decalMaterial.SetTexture("_MainTex", texture);
        }

        /// <summary>
        /// 处理贴纸
        /// </summary>
        /// <param name="imageScreenPos"> ui坐标</param>
        /// <param name="spriteWidget"> 绘制模型对象</param>
        public void DoDecal(Vector2 imageScreenPos, HlWardrobeSpriteWidget spriteWidget)
        {
            if (_spriteWardrobeData == null) return;
            _spriteWardrobeData.stickerData ??= new List<SpriteWardrobeStickerData>();
            Ray ray = _camera.ScreenPointToRay(imageScreenPos); //将Input.mousePosition 修改成创建的虚拟屏幕坐标

            // RaycastAll returns hits in no guaranteed order, so they are sorted by distance to
            // walk them nearest first.
            _hitInfos = Physics.RaycastAll(ray, 1000);
            Array.Sort(_hitInfos, (a, b) => a.distance.CompareTo(b.distance));
            Vector3 hitPoint = Vector3.zero;
            Vector3 hitPointNormal = Vector3.zero;
            bool isDecal = false;

            // A hit on the hat object anywhere along the ray, not only the nearest one, cancels
            // the placement.
            for (int i = 0; i < _hitInfos.Length; i++)
            {
                if (_hitInfos[i].transform.name.Contains("衣柜_帽子_帽子"))
                {
                    Log.Info("放置到帽子上 不贴 跳出");
                    return;
                }
            }
            // Takes the nearest hit whose name holds neither "Head(Clone)" nor the sticker
            // object's marker and that has no BoxCollider; BoxCollider hits are passed over so the
            // surface behind them is used. Example: hits [Head(Clone) at 2, box at 3, body at 4]
            // give the body point and normal.
            for (int i = 0; i < _hitInfos.Length; i++)
            {
              
                Log.Info("检测到碰撞对象：" + _hitInfos[i].transform.name);
                
                if (!_hitInfos[i].transform.name.Contains("Head(Clone)") && !_hitInfos[i].transform.name.Contains("衣柜_贴贴纸_贴纸"))  
                {
                    if (_hitInfos[i].transform.GetComponent<BoxCollider>() != null)
                    {
                        Log.Info("放置到BoxCollider 不做判断");
                        continue;
                    }
                    
                    if (_hitInfos[i].transform.name.Contains("衣柜_帽子_帽子"))
                    {
                        Log.Info("放置到帽子上 不贴 跳出");
                        break;
                    }
                    isDecal = true;
                    hitPoint = _hitInfos[i].point;
                    hitPointNormal = _hitInfos[i].normal;
                    Log.Info(
                        $"检测碰撞模型：{_hitInfos[0].transform.name} hisPoint:{hitPoint} hitPointNormal:{hitPointNormal}",
                        Color.magenta);
                    break;
                }
            }

            if (!isDecal)
            {
                Log.Info("衣柜 没有贴在 模型上", Color.magenta);
                return;
            }

            //创建收集部件
            HlSpriteStickerItemWidget temp = spriteWidget.HlSpriteDecalControl.SpawnStickerWidget(hitPoint, _textureName);

            // The screen point is projected 6 units in front of the camera; an orthographic camera
            // sets origin one unit behind that point along its forward axis, so the ray runs
            // parallel to the view, while a perspective camera uses its own position.
            Vector3 afterScreenPosition = ScreenToWorldPos(imageScreenPos);
            Vector3 origin = _isOrthographic
                ? afterScreenPosition - _camera.transform.forward
                : _camera.transform.position;
            // The record keeps the inputs of both modes (point/origin and
            // spawnPoint/spawnPointNormal), so a replay works in whichever mode is active at load
            // time.
            _spriteWardrobeData.stickerData.Add(new SpriteWardrobeStickerData()
            {
                stickerPositions = imageScreenPos,
                spawnPointNormal = hitPointNormal,
                spawnPoint = hitPoint,
                stickerName = _textureName,
                id = temp.instanceID,
                point = afterScreenPosition,
                origin = origin
            });

            Log.Info($"衣柜Set【{_spriteWardrobeData.spriteID}】【{imageScreenPos}】【{temp.instanceID}】 【{_textureName}】", Color.green);
            PlayStickerEffect(hitPoint);
            //贴纸贴图数量+1  超过上限移除部件 以及部件贴纸数据
            if (_spriteWardrobeData.stickerData.Count > _maxDecalCount)
            {
                SpriteWardrobeStickerData data = _spriteWardrobeData.stickerData[0];
                RemoveSticker(data.stickerName, data.id);
                spriteWidget.HlSpriteDecalControl.RemoveStickerItem(data.id);
                Log.Info($"满了 移除旧贴纸数据  name：{data.stickerName} id:{data.id}",
                    Color.green);
                return;
            }

            // Within the limit only the new sticker is drawn, on top of what the painters already
            // hold.
            if (_decalModule == 0)
            {
                Decal(afterScreenPosition, origin);
            }
            else
            {
                DecalNormalLine(hitPoint, hitPointNormal);
            }
        }

        /// <summary>
        /// 播放贴纸成功特效
        /// </summary>
        /// <param name="pos"></param>
        private void PlayStickerEffect(Vector3 pos)
        {
            // Effect players are pooled: an inactive one is reused, otherwise a new prefab
            // instance is made; each shown effect is hidden after 1.5 s by a scene timeout, which
            // frees it for reuse.
            _stickerEffectLists ??= new List<EffectPlayer>();
            for (int i = 0; i < _stickerEffectLists.Count; i++)
            {
                if (_stickerEffectLists[i].gameObject.activeInHierarchy == false)
                {
                    Audio.Sound.Play("homelandwardrobe.seg/audio/sound/sfxcgjld01184.ogg");
                    EffectPlayer temp = _stickerEffectLists[i];
                    temp.gameObject.SetActive(true);
                    temp.transform.position = pos;
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { temp.gameObject.SetActive(false); },
                        1.5f);
                    return;
                }
            }

            // For a new instance the EffectPlayer comes from the prefab's first child and is added
            // to the pool before it plays.
            Transform tempTrans =
                UnityEngine.Object.Instantiate<GameObject>(AppCore.Res.Load<GameObject>("homelandwardrobe.seg/prefab/贴纸特效.prefab")
                    .Result).transform;
            EffectPlayer effectPlayer = tempTrans.GetChild(0).
                GetComponent<EffectPlayer>();
            _stickerEffectLists.Add(effectPlayer);
            effectPlayer.transform.position = pos;
            effectPlayer.Play("贴纸闪亮特效");
            Audio.Sound.Play("homelandwardrobe.seg/audio/sound/sfxcgjld01184.ogg");
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { effectPlayer.gameObject.SetActive(false); },
                1.5f);
        }


        /// <summary>
        /// 贴纸  射线式  以origin点为基准向point方向绘制
        /// </summary>
        /// <param name="point"></param>
        /// <param name="origin"></param>
        private void Decal(Vector3 point, Vector3 origin)
        {
            // Draws with every non-null painter; index i of _decalPainters must match index i of
            // _decalUsedRendererList, whose material gets _Transitions set to 1 after the draw.
            for (int i = 0; i < _decalPainters.Length; i++)
            {
                BaseDecalPainter painter = _decalPainters[i];
                if (painter != null)
                {
                    // 动作 结束时，记录当前帧的状态，便于动作过程中算法优化
                    painter.Record();

                    // 动作过程中，持续调用 Push 或 Draw 添加贴纸
                    painter.Draw(origin, point, 1000, Vector3.up,
                        _isOrthographic); // 这里第三个参数控制贴纸的大小。动作过程中可以持续调用绘制多个贴纸。

                    _decalUsedRendererList[i].material.SetFloat("_Transitions", 1);
                }
            }
        }
        
        
        /// <summary>
        ///  法线式 向hitPoint 法线方向 绘制
        /// </summary>
        /// <param name="hitPoint"></param>
        /// <param name="hitPointNormal"></param>
        private void DecalNormalLine(Vector3 hitPoint, Vector3 hitPointNormal)
        {
            // Draws at hitPoint along the surface normal at size 1.2; a zero normal falls back to
            // a ray along the camera's forward axis through hitPoint, as in orthographic ray mode.
            for (int i = 0; i < _decalPainters.Length; i++)
            {
                BaseDecalPainter painter = _decalPainters[i];
                if (painter != null)
                {
                    // 动作 结束时，记录当前帧的状态，便于动作过程中算法优化
                    painter.Record();
                    // 动作过程中，持续调用 Push 或 Draw 添加贴纸
                    if (hitPointNormal != Vector3.zero)
                    {
                        painter.Draw(hitPoint, hitPointNormal, 1.2f, Vector3.up,
                            0); // 这里第三个参数控制贴纸的大小。动作过程中可以持续调用绘制多个贴纸。
                    }
                    else
                    {
                        Log.Error("法线为0 检查一下");
                        painter.Draw(hitPoint - _camera.transform.forward, hitPoint, Vector3.up,
                            true);
                    }

                    _decalUsedRendererList[i].material.SetFloat("_Transitions", 1);
                }
            }
        }

        /// <summary>
        /// 清除贴纸
        /// </summary>
        private void ClearDecal()
        {
            // Wipes only what the painters have drawn; stickerData is left as it is, so callers
            // replay it afterwards.
            for (int i = 0; i < _decalPainters.Length; i++)
            {
                BaseDecalPainter painter = _decalPainters[i];
                if (painter != null)
                {
                    painter.Clear();
                }
            }
        }

        /// <summary>
        /// Removes the first record that matches both id and name; when none matches the list stays
        /// the same, but the painters are still cleared and everything is redrawn. The redraw is
        /// not awaited, so it finishes after this method returns.
        /// </summary>
        public void RemoveSticker(string name, int id)
        {
            // Requires that Init has set the data and that its stickerData list exists.
            List<SpriteWardrobeStickerData> temp = _spriteWardrobeData.stickerData;
            for (int i = 0; i < temp.Count; i++)
            {
                SpriteWardrobeStickerData t = temp[i];
                if (t.id.Equals(id)
                    && t.stickerName.Equals(name))
                {
                    _spriteWardrobeData.stickerData.RemoveAt(i);
                    break;
                }
            }

            ClearDecal();
            LoadSticker().Forget();
        }

        /// <summary>
        /// 加载贴纸
        /// </summary>
        public async UniTask LoadSticker()
        {
            // Returns without drawing when there is no data, no list or an empty list, or when the
            // widget is disposed.
            if (_spriteWardrobeData == null) return;
            List<SpriteWardrobeStickerData> infos = _spriteWardrobeData.stickerData;

            if (infos == null) return;
            if (infos.Count <= 0) return;
            if (IsDisposed) return;
            // Records are replayed oldest first; each one awaits its sprite and puts it on the
            // shared material before drawing, so every draw uses its own texture. The mode is the
            // current _decalModule, not the mode the sticker was placed with.
            for (int i = 0; i < infos.Count; i++)
            {
                Log.Info(
                    $"衣柜Load【{_spriteWardrobeData.spriteID}】【{infos[i].stickerPositions}】【{infos[i].id}】【{infos[i].stickerName}】",
                    Color.green);
                
                UnityEngine.Sprite sprite = await _wardrobeProxy.WardrobeAssetsLoader.GetToolSprite(infos[i].stickerName);
                SetTexture(sprite.texture);
                if (_decalModule == 0)
                {
                    Decal(infos[i].point, infos[i].origin);
                }
                else
                {
                    DecalNormalLine(infos[i].spawnPoint, infos[i].spawnPointNormal);
                }
            }
        }

        /// <summary>
        /// z sets the distance from the camera; for a perspective camera a pixel such as (100, 200)
        /// maps to the point 6 units along that pixel's view ray.
        /// </summary>
        public Vector3 ScreenToWorldPos(Vector3 screenPosition)
        {
            screenPosition.z = 6F;
            return _camera.ScreenToWorldPoint(screenPosition);
        }

        /// <summary>
        /// Needs both the data and the render texture; only the first painter is checked and
        /// recorded. The PNG bytes replace stickerTextureBytes, and the whole data object is then
        /// passed to HomelandProxy.
        /// </summary>
        public void SaveStickerTexture(RenderTexture renderTexture)
        {
            if (_spriteWardrobeData == null) return;
            if (renderTexture == null) return;

            if (_decalPainters.Length != 0 && _decalPainters[0] != null)
            {
                BaseDecalPainter painter = _decalPainters[0];
                Texture2D RenderTextureToTexture2D = ConvertRenderTextureToTexture2D(renderTexture);
                if (RenderTextureToTexture2D == null) return;
                painter.Record();

                _spriteWardrobeData.stickerTextureBytes = RenderTextureToTexture2D.EncodeToPNG();
                AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).SetSpriteWardrobeData(_spriteWardrobeData);
            }
        }

        Texture2D ConvertRenderTextureToTexture2D(RenderTexture renderTexture)
        {
            // ReadPixels copies from RenderTexture.active, so the target is made active first and
            // reset to null afterwards; Apply uploads the copied pixels.
            RenderTexture.active = renderTexture;
            int width = renderTexture.width;
            int height = renderTexture.height;

            Texture2D texture2D = new Texture2D(width, height);
            texture2D.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            texture2D.Apply();
            RenderTexture.active = null;
            return texture2D;
        }

        /// <summary>
        /// 切换贴纸模式 
        /// </summary>
        public void ChangeDecalModule()
        {
            // Toggles between 0 (ray) and 1 (normal); the choice affects later DoDecal calls and
            // replays.
            if (_decalModule == 0)
            {
                _decalModule = 1;
                Log.Info("当前贴纸模式：法线式", Color.red);
            }
            else
            {
                _decalModule = 0;
                Log.Info("当前贴纸模式：射线式", Color.red);
            }
        }

        protected override void OnDispose()
        {
            // Disposing the ring can cancel the wait that is still pending in Init.
            _tokenRing?.Dispose();
        }
    }
}
