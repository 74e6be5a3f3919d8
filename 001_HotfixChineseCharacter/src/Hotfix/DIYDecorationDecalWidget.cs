/*
 * Turns a decoration item into a draggable sticker whose texture is chosen by its type.
 * InitItem(int) loads that type's texture onto the visible material. InitItem() prepares ten
 * cloned materials, one per decal texture, so BeginDrag can swap in the right one at once without
 * waiting on a load.
 */
using System;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using System.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

using ILRuntime.Redstone.UGUIProxies;
using Sirenix.Utilities;
using Action = System.Action;
using Behaviour = UnityEngine.Behaviour;

namespace Hotfix.VehicleWorld
{
	public class DIYDecorationDecalWidget : DIYDecorationItemBaseWidget
	{
		#region RefrerenceProperty
		#endregion

		#region Fields
		#endregion

		#region API Methods

		#endregion

		#region EngineMethodsAndOperation
		#endregion

		#region OtherCallbackMethods
		#endregion

		public new const string AB = "vehicleworld/prefab/diyworkshop/decoration/diydecorationdecal.prefab";

		public override void InitItem(int index)
		{
			base.InitItem(index);
			// Not awaited: InitItem(int) returns first, and the texture is applied once the load
			// finishes.
			SetDecalTex(type);
		}


		#region Methods
		public override async void SetType()
		{
			base.SetType();
		}
        public async Task SetDecalTex(int type)
        {
            var ires = await _resProxy.diyResManager.LoadAsync<Texture>(GetTexPath(type), releasePolicy: ReleasePolicy.Tick);
            if (!IsDisposed && null != ires && null != ires.Result)
            {
                // InitItem(int) can run before InitItem(), which normally calls InitRenderer, so
                // the renderers are fetched here when needed.
                if (_renderers == null)
                {
                    InitRenderer();
                }

                _renderers[0].material.mainTexture = ires.Result;
            }
        }

        public async Task InitCreatedMats()
        {
	        // Loads the ten textures one after another, index i serving as decal type i, and
	        // clones the first renderer's current material for each one; InitRenderer must have
	        // run first.
	        for (int i = 0; i < 10; i++)
	        {
		        var ires = await _resProxy.diyResManager.LoadAsync<Texture>(GetTexPath(i), releasePolicy: ReleasePolicy.Tick);
		        _allMats[i] = UnityEngine.Object.Instantiate(_renderers[0].material);
		        _allMats[i].mainTexture = ires.Result;
	        }
        }

        private Material[] _allMats = new Material[10];

        private string GetTexPath(int type)
        {
	        // Stays an empty path for a type outside the ten cases.
	        var path = "";
	        switch ((LoadAssetsDataProxy.DecalType)type)
	        {
		        case LoadAssetsDataProxy.DecalType.贴纸01:
			        path = "vehicleworld/textures/diy/decals/decal01.png";
			        break;
		        case LoadAssetsDataProxy.DecalType.贴纸02:
			        path = "vehicleworld/textures/diy/decals/decal02.png";
			        break;
		        case LoadAssetsDataProxy.DecalType.贴纸03:
			        path = "vehicleworld/textures/diy/decals/decal03.png";
			        break;
		        case LoadAssetsDataProxy.DecalType.贴纸04:
			        path = "vehicleworld/textures/diy/decals/decal04.png";

			        break;
		        case LoadAssetsDataProxy.DecalType.贴纸05:
			        path = "vehicleworld/textures/diy/decals/decal05.png";
			        break;
		        case LoadAssetsDataProxy.DecalType.贴纸06:
			        path = "vehicleworld/textures/diy/decals/decal06.png";
			        break;
		        case LoadAssetsDataProxy.DecalType.贴纸07:
			        path = "vehicleworld/textures/diy/decals/decal07.png";
			        break;
		        case LoadAssetsDataProxy.DecalType.贴纸08:
			        path = "vehicleworld/textures/diy/decals/decal08.png";
			        break;
		        case LoadAssetsDataProxy.DecalType.贴纸09:
			        path = "vehicleworld/textures/diy/decals/decal09.png";
			        break;
		        case LoadAssetsDataProxy.DecalType.贴纸10:
			        path = "vehicleworld/textures/diy/decals/decal10.png";
			        break;
	        }

	        return path;
        }

		#endregion

        private Material _mat;
	    protected override void InitRenderer()
	    {
		    base.InitRenderer();
		    // Caches the first renderer's material instance so SetRenderQueue can update it
		    // directly.
		    _mat = _renderers[0].material;
            _renderers[0].material = _mat; 
    }

	    public override void SetRenderQueue(int queue, Material[] commonMats)
	    {
		    base.SetRenderQueue(queue, commonMats);
		    _mat.renderQueue = queue;
	    }

	    public override async void InitItem()
	    {
		    base.InitItem();
		    await InitCreatedMats();
	    }

	    public override async void BeginDrag(int index, Vector2 screenPos)
	    {
		    base.BeginDrag(index, screenPos);
		    // Shows the preloaded material for this type at once, so type must lie from 0 to 9 and
		    // InitCreatedMats must have filled that slot; nothing is awaited before
		    // BeginDragCallBack.
		    _renderers[0].material = _allMats[type];
		    BeginDragCallBack();
	    }

	    protected override void SetRayPoint()
	    {
		    // The sticker's own transform serves as the ray point, instead of the child named
		    // rayPoint that the base class looks up.
		    rayPoint = transform;
	    }

	    protected DIYDecorationDecalWidget(Transform transform) : base(transform) { }
	}
}
