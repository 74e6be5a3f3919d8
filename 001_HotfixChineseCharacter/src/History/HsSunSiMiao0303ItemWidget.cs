/*
 * Holds the shovel animator and dig effect that the block attaches and places the shovel at a
 * fixed pose. It restores that pose when the item is shown again, because the block's tween moves
 * the shovel away on a right answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsSunSiMiao0303ItemWidget : HsGameItemBaseWidget
	{
		public Animator ToolAnima { get; private set; }
		public GameObject Effect { get; private set; }
		
		private Vector3 _oriPos;
		private Vector3 _oriAngle;

		protected HsSunSiMiao0303ItemWidget(Transform transform) : base(transform)
		{
		}

		public void SetItem(Transform tool,GameObject effect)
		{
			ToolAnima = tool.GetComponent<Animator>();
			tool.localPosition = new Vector3(-118f, -208f, 4f);
			tool.localEulerAngles = new Vector3(0f, 200f, 15);
			tool.localScale = Vector3.one * 350;
			_oriPos = ToolAnima.transform.localPosition;
			// Taken as world angles, and ShowItem restores them the same way.
			_oriAngle = ToolAnima.transform.eulerAngles;
			
			Effect = effect;
			Effect.SetActive(false);
			Effect.transform.localScale = Vector3.one * 0.4f;

			_shakeTran = tool;
		}

		public override void ShowItem()
		{
			ToolAnima.transform.localPosition = _oriPos;
			ToolAnima.transform.eulerAngles = _oriAngle;
			
			ToolAnima.gameObject.SetActive(true);
			base.ShowItem();
		}
	}
}
