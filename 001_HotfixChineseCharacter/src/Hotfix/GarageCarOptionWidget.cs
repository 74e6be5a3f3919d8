/*
 * A selectable car option whose first child renders a texture for this option alone. The material
 * is cloned on first use so options don't share one, and disposal frees the clone unless this is
 * the add-new-car entry.
 */
using UnityEngine;

namespace Hotfix
{
	public class GarageCarOptionWidget : ObjBtnWidget
	{
		public string name;
		public bool isAddNewCar = false;
		
		private Material _mat;

		public void SetOptionTex(Texture tex, bool isReset = false)
		{
			// The renderer's material is copied once and assigned back, so later SetTexture calls
			// affect only this option. The renderer is also switched on here.
			if (null == _mat)
			{
				var render = transform.GetChild(0).GetComponent<Renderer>();
				_mat = new Material(render.material);
				render.material = _mat;
				render.enabled = true;
			}

			_mat.SetTexture("_MainTex", tex);
			if (isReset)
			{
				transform.GetChild(0).Reset();
			}
		}

		public Texture GetTex()
		{
			// Null until SetOptionTex has run at least once.
			if (null == _mat)
			{
				return null;
			}

			return _mat.mainTexture;
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			if (null != transform)
			{
				// The add-new-car entry keeps its texture and material, and other options destroy
				// both. A second child, if present, is destroyed in either case.
				if (!isAddNewCar)
				{
					if (null != _mat)
					{
						Object.Destroy(_mat.mainTexture);
						Object.Destroy(_mat);
						_mat = null;
					}
				}

				if (transform.childCount > 1)
				{
					Object.Destroy(transform.GetChild(1).gameObject);
				}
			}
		}

		protected GarageCarOptionWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}
	}
}
