/*
 * Sets up one cake object and moves it from a stick into the bowl stage. InitCake picks the cake's
 * texture, turns the cake on and enables a manual gravity step that FixUpdate applies on each
 * call. The first time the cake leaves a collider whose name contains the stick marker text,
 * OnTriggerExit detaches it, disables its box collider and renames its mesh to the marker that the
 * triggers in HlCakeSpriteWanBaseWidget look for. SetEnterWanState stops the gravity step, and
 * OnDispose unsubscribes and destroys the cake object.
 */
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class HlCakeSceneItemWidget : BaseWidget
	{
		/// <summary>
		/// Comes from MeshRenderer.material, which gives this renderer its own material instance,
		/// so setting a texture here does not change other cakes.
		/// </summary>
		private Material _cakeMat;
		private bool _hasFixUpdate;

		public const string AB = "homelandcakesprite.seg/prefab/hlcakesceneitem.prefab";

		public void InitCake( HlToolDes cakeType)
		{
			// The bowl widget reports the parent name of the collider that entered it; when that
			// collider is on CakeItemMesh, the parent is CakeItemAll and the name reported is this
			// one.
			CakeItemAll.name = transform.name;
			CakeItemAll.HandleOnTriggerExitEvent(OnTriggerExit);
			
			_cakeMat = CakeItemMesh.GetComponent<MeshRenderer>().material;
			_cakeMat.name = "新的甜甜圈材质球";
			// Each of the ten enum values loads the texture file of the same name; any other value
			// leaves the material's texture unchanged.
			switch (cakeType)
			{
				case HlToolDes.蛋糕店_甜甜圈_1:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_1.png").Result);
					break;
				case HlToolDes.蛋糕店_甜甜圈_2:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_2.png").Result);
					break;
				case HlToolDes.蛋糕店_甜甜圈_3:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_3.png").Result);
					break;
				case HlToolDes.蛋糕店_甜甜圈_4:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_4.png").Result);
					break;
				case HlToolDes.蛋糕店_甜甜圈_5:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_5.png").Result);
					break;
				case HlToolDes.蛋糕店_甜甜圈_6:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_6.png").Result);
					break;
				case HlToolDes.蛋糕店_甜甜圈_7:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_7.png").Result);
					break;
				case HlToolDes.蛋糕店_甜甜圈_8:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_8.png").Result);
					break;
				case HlToolDes.蛋糕店_甜甜圈_9:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_9.png").Result);
					break;
				case HlToolDes.蛋糕店_甜甜圈_10:
					_cakeMat.SetTexture("_MainTex",AppCore.Res.Load<Texture>("homelandcakesprite.seg/texture/蛋糕店_甜甜圈_10.png").Result);
					break;
			}
			
			
			CakeItemAll.SetActive(true);
			_hasFixUpdate = true;
		}

		protected override void OnDispose()
		{
			if (CakeItemAll != null)
			{
				CakeItemAll.UnHandleOnTriggerExitEvent(OnTriggerExit);
				Object.Destroy(CakeItemAll);
			}

			base.OnDispose();
		}
		
		private void OnTriggerExit(object b)
		{
			if (b == null || CakeItemMesh == null)
			{
				return;
			}

			// Once the mesh has the marker name, later exits return here, so the detach below runs
			// only once per cake.
			if (CakeItemMesh.name == "甜甜圈开始检测")
			{
				return;
			}
			
			if ((b as Collider).name.Contains("汉字主版本-家园-蛋糕店2级-棍子"))
			{
				Log.Info($"甜甜圈离开棍子：{transform.name}  父节点：{transform.parent.parent.parent}");
				// SetParent keeps the world position by default, so the cake stays where it is
				// while it moves three levels up the hierarchy.
				CakeItemAll.transform.SetParent(transform.parent.parent.parent);
				CakeItemAll.GetComponent<BoxCollider>().enabled = false;
				// This rename hands the cake to the bowl widget, whose triggers only react to
				// colliders whose name contains this text.
				CakeItemMesh.name = "甜甜圈开始检测";
				Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04007.ogg", false);
			}
		}

		public void FixUpdate()
		{
			if (!_hasFixUpdate)
			{
				return;
			}

			// Each call adds 9.8 times fixedDeltaTime to the downward velocity; with a 0.02 s
			// fixed step that is 0.196 per call.
			CakeItemAll_Rigidbody.velocity += Vector3.down * 9.8f * Time.fixedDeltaTime;
		}

		public void SetEnterWanState()
		{
			_hasFixUpdate = false;
		}

		public GameObject CakeItemAll { get; private set; }
		public Rigidbody CakeItemAll_Rigidbody { get; private set; }
		public GameObject CakeItemMesh { get; private set; }
		public MeshRenderer CakeItemMesh_MeshRenderer { get; private set; }

		protected HlCakeSceneItemWidget(Transform transform) : base(transform) { }

		protected override void InitFinder()
		{
			base.InitFinder();
			CakeItemAll = BaseView.FindObject("CakeItemAll",transform);
			CakeItemAll_Rigidbody = CakeItemAll.GetComponent<Rigidbody>();
			CakeItemMesh = BaseView.FindObject("CakeItemAll/CakeItemMesh",transform);
			CakeItemMesh_MeshRenderer = CakeItemMesh.GetComponent<MeshRenderer>();
		}
	}
}
