/*
 * Prepares decal painting on a wardrobe sprite's skinned meshes and tracks the sticker widgets
 * spawned on that sprite. InitDecalPainter has to complete first, because it creates the painter
 * and renderer lists. InitDecalWidget copies those lists into arrays, and SetDecalPainterIdleMesh
 * appends to them. When the sprite material loads, InitDecalPainter finishes by pointing each
 * decal renderer at the with-hair idle mesh. Later calls to SetDecalPainterIdleMesh swap the
 * painters' target mesh and the matching MeshColliders between cached with-hair and without-hair
 * idle meshes, while sticker widgets leave the tracking list through RemoveStickerItem or through
 * the callback each widget is given.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using DecalPainting;
using DG.Tweening;
using UnityEngine;
using Hotfix.ChineseCharacter.UnitTesting;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpriteDecalControl : ISubDisposable
    {
        /// <summary>
        /// InitDecalPainter fills this list and _decalUsedRendererList in pairs, one entry per
        /// decal renderer, and InitDecalWidget passes both on together.
        /// </summary>
        private List<BaseDecalPainter> _decalPainterList;
        private List<SkinnedMeshRenderer> _decalUsedRendererList;
        /// <summary>
        /// Created in the constructor and released in Dispose; nothing else in this class reads it.
        /// </summary>
        private TokenRing _tokenRing;
        private HlWardrobeSpriteWidget _holder;
        private string _spriteID;
        private string _stickerPropertyName;
        private MeshFilter _idleMesh;
        private MeshFilter _noHairIdleMesh;
        /// <summary>
        /// 0没有发型 1有发型
        /// </summary>
        private int _hairState = -1;
        /// <summary>
        /// Sticker widgets currently on the sprite; removal matches them by instanceID.
        /// </summary>
        private List<HlSpriteStickerItemWidget> _spriteStickerItemWidgets;
        
        public HlSpriteDecalControl(HlWardrobeSpriteWidget holder, string spriteId, string stickerPropertyName)
        {
            _tokenRing = TokenRing.Create();
            _spriteStickerItemWidgets = new List<HlSpriteStickerItemWidget>();
            _holder = holder;
            _spriteID = spriteId;
            _stickerPropertyName = stickerPropertyName;
        }

        /// <summary>
        /// Requires InitDecalPainter to have run, since it creates the lists copied here; renderers
        /// added to the lists after this call are not in the arrays the widget receives.
        /// </summary>
        public async UniTask InitDecalWidget(HlWardrobeDecalWidget decalWidget, SpriteWardrobeData  spriteWardrobeData)
        {
            await decalWidget.Init(spriteWardrobeData,_decalPainterList.ToArray(),_decalUsedRendererList.ToArray());
        }

        /// <summary>
        /// Rebuilds both lists from scratch. Each decal renderer under the holder then gets the
        /// sprite material's shader, a white color and a BaseDecalPainter with a square textureSize
        /// by textureSize target that writes to the sticker property.
        /// </summary>
        public async UniTask InitDecalPainter(int textureSize)
        {
            _decalPainterList = new List<BaseDecalPainter>();
            _decalUsedRendererList = new List<SkinnedMeshRenderer>();
            
            var proxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            var skinnedMeshRendererList = _holder.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            var mat = await proxy.GetSpriteMaterial();
            // With no sprite material the lists stay empty and no idle mesh is assigned, because
            // SetDecalPainterIdleMesh is only reached at the end of this method.
            if (mat == null)
            {
                return;
            }
            for (var i = 0; i < skinnedMeshRendererList.Length; i++)
            {
                var item = skinnedMeshRendererList[i];
                if (IsDecalSkinMesh(item))
                {
                    var go = item.gameObject;
                    // Reading .material gives this renderer its own material instance, so the
                    // shader and color change touches only this renderer.
                    item.material.shader = mat.shader;
                    item.material.color = Color.white;
                    // Reuses a painter already on the object so that running this again does not
                    // stack components.
                    var decalPainter = go.GetComponent<BaseDecalPainter>();
                    if (decalPainter == null)
                    {
                        decalPainter = go.AddComponent<BaseDecalPainter>();
                    }
                    // Only the first property-name slot is set; GetStickerTexture reads the
                    // texture back under the same name.
                    decalPainter.PropertyNames[0] = _stickerPropertyName;
                    decalPainter.ProjectionSize = 0.1f;
                    decalPainter.Width = textureSize;
                    decalPainter.Height = textureSize;
                    _decalPainterList.Add(decalPainter);
                    _decalUsedRendererList.Add(item);
                    _holder.LoadEyeMask(item);
                    _holder.LoadStickerTexture(item); 
                }
            }
            
            // _hairState starts at -1, so this first call never takes the early return and always
            // assigns the with-hair idle mesh.
            SetDecalPainterIdleMesh(true);
        }

        /// <summary>
        /// Points each decal renderer's painter and MeshCollider at the idle mesh for the requested
        /// hair state; a call that repeats the current state returns at once.
        /// </summary>
        public void SetDecalPainterIdleMesh(bool hasHair)
        {
            // Loads each variant's idle model once, instantiates it inactive under the holder so
            // it is never drawn, and caches its MeshFilter for later calls.
            MeshFilter GetIdleMesh()
            {
                var proxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
                if (hasHair)
                {
                    if (_idleMesh == null)
                    {
                        var idleMesh = proxy.LoadSpriteIdleMeshModel(_spriteID, true);
                        var idleModel = GameObject.Instantiate(idleMesh, _holder.transform);
                        idleModel.SetActive(false);
                        _idleMesh = idleModel.GetComponent<MeshFilter>();
                    }

                    return _idleMesh;
                }
                else
                {
                    if (_noHairIdleMesh == null)
                    {
                        var idleMesh = proxy.LoadSpriteIdleMeshModel(_spriteID, false);
                        var idleModel = GameObject.Instantiate(idleMesh, _holder.transform);
                        idleModel.SetActive(false);
                        _noHairIdleMesh = idleModel.GetComponent<MeshFilter>();
                    }

                    return _noHairIdleMesh;
                }
            }

            // Example: after InitDecalPainter _hairState is 1, so SetDecalPainterIdleMesh(true)
            // returns here; SetDecalPainterIdleMesh(false) sets it to 0, loads the no-hair model
            // on first use and retargets every decal renderer.
            if (_hairState == 0 && !hasHair)
            {
                return;
            }
            if (_hairState == 1 && hasHair)
            {
                return;
            }
            
            _hairState = hasHair ? 1 : 0;
            
            // Walks the holder's current renderers rather than the stored list, so decal renderers
            // that appeared after InitDecalPainter are also picked up and appended.
            var skinnedMeshRendererList = _holder.transform.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (var item in skinnedMeshRendererList)
            {
                if (IsDecalSkinMesh(item))
                {
                    var go = item.gameObject;
                    var decalPainter = go.GetComponent<BaseDecalPainter>();
                    if (decalPainter == null)
                    {
                        decalPainter = go.AddComponent<BaseDecalPainter>();
                    }
                    decalPainter.TargetMesh = GetIdleMesh().sharedMesh;

                    // Appends to the lists only when not already present, so each renderer appears
                    // in them once.
                    if (!_decalPainterList.Contains(decalPainter))
                    {
                        _decalPainterList.Add(decalPainter);
                    }
                    if (!_decalUsedRendererList.Contains(item))
                    {
                        _decalUsedRendererList.Add(item);
                    }
                    
                    // Keeps the MeshCollider shape equal to the painter's target mesh;
                    // GetComponent finding no MeshCollider would make this line throw, so each
                    // decal renderer's object needs one.
                    go.GetComponent<MeshCollider>().sharedMesh = GetIdleMesh().sharedMesh;
                    
                }
            }
        }

        /// <summary>
        /// Reads only the first tracked renderer's material and returns null when the list is
        /// missing or empty or when the sticker property does not hold a RenderTexture.
        /// </summary>
        public RenderTexture GetStickerTexture()
        {
            if (_decalUsedRendererList != null)
            {
                if (_decalUsedRendererList.Count > 0)
                {
                    // 获取目标材质
                    var material = _decalUsedRendererList[0].material;

                    var textureProperty = material.GetTexture(_stickerPropertyName) as RenderTexture;
                    if (textureProperty != null)
                    {
                        Debug.Log($"成功获取RenderTexture: {textureProperty.name}");
                        return textureProperty;
                    }

                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// A fresh empty GameObject hosts the widget; Init then names it, parents it under the
        /// sprite, offsets it from spawnPoint, and the widget is registered for later removal.
        /// </summary>
        public HlSpriteStickerItemWidget SpawnStickerWidget(Vector3 spawnPoint, string stickerName)
        {
            var widget = _holder.AddWidget<HlSpriteStickerItemWidget>(new GameObject().transform);

            widget.Init(spawnPoint,stickerName,_holder.Sprite.transform, OnRemoveStickerItemCallback);
            _spriteStickerItemWidgets.Add(widget);
            
            return widget;
        }

        /// <summary>
        /// Removes at most one widget, the first whose instanceID matches; an unknown id changes
        /// nothing.
        /// </summary>
        public void RemoveStickerItem(int instanceId)
        {
            for (int i = 0; i < _spriteStickerItemWidgets.Count; i++)
            {
                if (_spriteStickerItemWidgets[i].instanceID == instanceId)
                {
                    _spriteStickerItemWidgets[i].RemoveSelf(true);
                    _spriteStickerItemWidgets.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Handed to every spawned widget, which invokes it from its ClickUp; it does the same
        /// lookup and removal as RemoveStickerItem, keyed by that widget's instanceID.
        /// </summary>
        private void OnRemoveStickerItemCallback(HlSpriteStickerItemWidget item)
        {
            for (int i = 0; i < _spriteStickerItemWidgets.Count; i++)
            {
                if (_spriteStickerItemWidgets[i].instanceID == item.instanceID)
                {
                    _spriteStickerItemWidgets[i].RemoveSelf(true);
                    _spriteStickerItemWidgets.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Every renderer counts as a decal target except those whose GameObject name contains
        /// "biaoqing".
        /// </summary>
        private bool IsDecalSkinMesh(SkinnedMeshRenderer skinnedMeshRenderer)
        {
            if (skinnedMeshRenderer.gameObject.name.Contains("biaoqing"))
            {
                return false;
            }
            
            return true;
        }
        
        /// <summary>
        /// Releases the token ring created in the constructor.
        /// </summary>
        public void Dispose(bool destroyObject)
        {
            _tokenRing?.Dispose();
            
        }
    }
}
