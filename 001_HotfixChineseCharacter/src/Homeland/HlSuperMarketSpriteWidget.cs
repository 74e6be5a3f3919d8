/*
 * After NormalInitData completes, re-checks for disposal and a missing GameObject, then sets the
 * sprite's local position and rotation to zero. InitSprite sets SpriteId before this step.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class HlSuperMarketSpriteWidget : HlInteractiveSpriteBaseWidget
	{
		protected HlSuperMarketSpriteWidget(Transform transform) : base(transform)
		{
		}

		public async UniTask InitSprite(string spriteId)
		{
			SpriteId = spriteId;
			await NormalInitData(transform);
			if (IsDisposed || gameObject == null)
				return;
			_sprite.transform.localPosition = Vector3.zero;
			_sprite.transform.localEulerAngles = Vector3.zero;
		}
	}
}
