/*
 * Drives a lifting platform whose Y scale shrinks as its world height rises. Child transforms can
 * be fetched by index.
 */
using UnityEngine;

namespace Hotfix
{
	public class GarageLiftingPlatformWidget : BaseWidget
	{
		public const string AB = "vehicleworld/prefab/garage/garageliftingplatform.prefab";
		
		private Transform _platform;
		private Vector3 _platformScale;

		protected override void Initialize()
		{
			base.Initialize();
			// Reads _platform, so InitFinder must already have found it. The starting X and Z
			// scale are kept for UpdatePlatform.
			_platformScale = _platform.localScale;
		}

		public Transform GetPoint(int index)
		{
			return transform.GetChild(index);
		}

		public void UpdatePlatform()
		{
			// Y scale is 1 - 0.02 × world Y. At y 10 it is 0.8, and at y -5 it is 1.1.
			_platformScale.y = -0.02f * _platform.position.y + 1;
			_platform.localScale = _platformScale;
		}

		protected override void InitFinder()
		{
			base.InitFinder();

			_platform = FindObject("车库场景-升降台/平台", transform).transform;
		}

		protected GarageLiftingPlatformWidget(Transform transform) : base(transform)
		{
		}
	}
}
