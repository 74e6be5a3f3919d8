/*
 * Renders decal stamps into a square render texture through an orthographic camera. Each stamp's
 * UV pair becomes a position in front of the camera, so the camera's view of the stamps is the
 * decal texture. Init sets up the camera, the texture, the list and the cap, and must come before
 * any stamping. The three stamping paths share the same placement math and the same oldest-first
 * cap. GetDecalPng copies the current result into a new Texture2D.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Rendering;

namespace Hotfix.VehicleWorld
{
	public class GetDecalTextrueWidget : BaseWidget
	{
		public Camera cam;
		public Transform camTrans;

		public const string AB = "vehicleworld/prefab/getdecaltextrue.prefab";
		
		/// <summary>
		/// Created by the first Init and kept across later Init calls. OnDispose releases it.
		/// </summary>
		private RenderTexture _decalRT;
		private float _orthographicSize = 0f;
		private Vector3 _decalCamPos;
		/// <summary>
		/// Stamps in creation order. Index 0 is the oldest and the first destroyed when the cap is
		/// reached.
		/// </summary>
		private List<Transform> _decalList;
		private int _limitCount;
		
		public void Init()
		{
			_decalCamPos = camTrans.position;
			_orthographicSize = cam.orthographicSize;
			var configData = AppCore.Facade.GetProxy<GlobalConfigProxy>();
			if (null == _decalRT)
			{
				// Width and height come from the same config value, so the texture is square. This
				// lets one orthographic size map both UV axes.
				_decalRT = new RenderTexture(configData.CarDecorationTexSize, configData.CarDecorationTexSize, 24);
				_decalRT.autoGenerateMips = false;
			}
			// Each Init starts a fresh list, so earlier stamps are no longer tracked.
			_decalList = new List<Transform>();
			_limitCount = configData.CarDecalCountLimit;
			cam.targetTexture = _decalRT;
			cam.enabled = true;
		}

		public Texture GetRenderTex()
		{
			return _decalRT;
		}

		public Transform GenerateStampOnUV(GameObject pre, GameProxy.DecalInfo data)
		{
			// The helper widget only sets the decal texture. It is removed after placement, and
			// the list tracks the bare Transform.
			var decal = Object.Instantiate(pre, camTrans).transform;
			var decalScript = AddWidget<DIYDecorationDecalWidget>(decal);
			decalScript.SetDecalTex(data.type);
			_decalCamPos = camTrans.position;
			// UV (0,0) maps to the lower-left corner of the camera's 2×size square. For example,
			// with size 5 and the camera at (0,0,-10), uv (0.5, 0.25) gives x = -5 + 5 = 0 and y =
			// -5 + 2.5 = -2.5. Z is set one unit ahead along the camera's forward.
			var realPos = _decalCamPos - Vector3.one * _orthographicSize;
			realPos.x += data.uvX * _orthographicSize * 2;
			realPos.y += data.uvY * _orthographicSize * 2;
			realPos.z = (_decalCamPos + camTrans.forward * 1).z;
			decal.position = realPos;
			decal.localEulerAngles = data.rot;
			decal.localScale = Vector3.one;
			decal.ChangeLayer(20);
			RemoveWidget(decalScript);
                
			// With a limit of 3 and three stamps listed, the oldest is destroyed before the new
			// one is added, so the count stays at 3.
			if (_decalList.Count >= _limitCount)
			{
				Object.Destroy(_decalList[0].gameObject);
				_decalList.RemoveAt(0);
			}
			// Before the new stamp is added, every listed stamp is shifted by camTrans.forward ×
			// 0.1 through Translate. This puts listed stamps at different depths from the newest
			// one.
			for (int i = 0; i < _decalList.Count; i++)
			{
				_decalList[i].Translate(camTrans.forward * 0.1f);
			}
			_decalList.Add(decal);
			return decal;
		}

		public async Task GenerateStampOnUVTask(GameObject pre, GameProxy.DecalInfo data)
		{
			var decal = Object.Instantiate(pre, camTrans).transform;
			var decalScript = AddWidget<DIYDecorationDecalWidget>(decal);
			// Unlike the synchronous overload, this waits for the texture to be set. It stops if
			// the widget was disposed during the wait, before touching the camera transform.
			await decalScript.SetDecalTex(data.type);
			if (IsDisposed)
			{
				return;
			}
			
			_decalCamPos = camTrans.position;
			var realPos = _decalCamPos - Vector3.one * _orthographicSize;
			realPos.x += data.uvX * _orthographicSize * 2;
			realPos.y += data.uvY * _orthographicSize * 2;
			realPos.z = (_decalCamPos + camTrans.forward * 1).z;
			decal.position = realPos;
			decal.localEulerAngles = data.rot;
			decal.localScale = Vector3.one;
			decal.ChangeLayer(20);
			RemoveWidget(decalScript);
			
			if (_decalList.Count >= _limitCount)
			{
				Object.Destroy(_decalList[0].gameObject);
				_decalList.RemoveAt(0);
			}
			for (int i = 0; i < _decalList.Count; i++)
			{
				_decalList[i].Translate(camTrans.forward * 0.1f);
			}
			_decalList.Add(decal);
		}

		public void GenerateStampOnUV(Transform decal, Vector2 uv)
		{
			_decalCamPos = camTrans.position;
			var realPos = _decalCamPos - Vector3.one * _orthographicSize;
			realPos.x += uv.x * _orthographicSize * 2;
			realPos.y += uv.y * _orthographicSize * 2;
			realPos.z = (camTrans.position + camTrans.forward * 1).z;
			decal.SetParent(camTrans);
			decal.position = realPos;
			decal.localScale = Vector3.one;
			decal.ChangeLayer(20);

			if (_decalList.Count >= _limitCount)
			{
				Object.Destroy(_decalList[0].gameObject);
				_decalList.RemoveAt(0);
			}
			for (int i = 0; i < _decalList.Count; i++)
			{
				_decalList[i].Translate(camTrans.forward * 0.1f);
			}
			_decalList.Add(decal);
		}
		
		/// <summary>
		/// Uses the same UV mapping as stamping, but at the camera's own z. Returns Vector3.zero
		/// when the camera transform is missing.
		/// </summary>
		public Vector3 GetHitPos(Vector2 uv)
		{
			if (null != camTrans)
			{
				_decalCamPos = camTrans.position;
				var realPos = _decalCamPos - Vector3.one * _orthographicSize;
				realPos.x += uv.x * _orthographicSize * 2;
				realPos.y += uv.y * _orthographicSize * 2;
				realPos.z = camTrans.position.z;

				return realPos;
			}

			return Vector3.zero;
		}

		/// <summary>
		/// Makes the decal texture active for ReadPixels, then restores the previously active
		/// texture. Each call returns a new Texture2D, which is also written out through
		/// TextureSaveTool when isSave is set.
		/// </summary>
		public Texture GetDecalPng(bool isSave, string path, string name)
		{
			var currentRt = RenderTexture.active;
			RenderTexture.active = _decalRT;
			Texture2D temp = new Texture2D(_decalRT.width, _decalRT.height, TextureFormat.ARGB32, false);
			temp.ReadPixels(new Rect(0, 0, _decalRT.width, _decalRT.height), 0, 0);
			temp.Apply();
			RenderTexture.active = currentRt;
			if (isSave)
			{
				TextureSaveTool.SaveTex(temp, path, name);
			}
			return temp;
		}

		public void RemoveDecal(Transform d)
		{
			var reducePos = false;
			// After d is found and removed, the later entries the loop visits are translated by
			// the same camTrans.forward × 0.1 step used when stamping.
			for (int i = 0; i < _decalList.Count; i++)
			{
				if (_decalList[i] == d)
				{
					_decalList.Remove(d);
					reducePos = true;
				}
				else
				{
					if (reducePos)
					{
						_decalList[i].Translate(camTrans.forward * 0.1f);
					}
				}
			}
		}
		
		protected override void OnDispose()
		{
			base.OnDispose();
			// The camera is unhooked and the render texture released before the object is
			// destroyed.
			cam.enabled = false;
			cam.targetTexture = null;
			if (null != _decalRT)
			{
				_decalRT.Release();
				Object.Destroy(_decalRT);
			}
			_decalRT = null;
			Object.Destroy(gameObject);
		}

		protected GetDecalTextrueWidget(Transform transform) : base(transform)
		{
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
			camTrans = FindObject("Camera", transform).transform;
			cam = camTrans.GetComponent<Camera>();
		}
	}
}
