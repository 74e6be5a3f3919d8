/*
 * Wraps one instantiated item: it keeps the item's transform as Effect and its child Animator. It
 * fixes a local pose and restores that pose each time the item is shown again.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsBinMaYong0404ItemWidget : HsGameItemBaseWidget
{
	private Vector3 _oriPos;

	private Vector3 _oriAngle;

	public Transform Effect { get; private set; }

	public Animator ToolAnim { get; private set; }

	protected HsBinMaYong0404ItemWidget(Transform transform)
		: base(transform)
	{
	}

	public void SetItem(Transform item)
	{
		Effect = item;
		ToolAnim = item.GetComponentInChildren<Animator>();
		Effect.localPosition = new Vector3(-53f, -87f, 0f);
		Effect.localEulerAngles = new Vector3(15f, 140f, 15f);
		Effect.localScale = Vector3.one * 420f;
		// The pose is read back after being set, so ShowItem restores exactly these values.
		_oriPos = Effect.localPosition;
		_oriAngle = Effect.localEulerAngles;
		_shakeTran = item;
	}

	public override void ShowItem()
	{
		// Undoes the spin and fly-off of the previous right answer before the base shows the item.
		Effect.localPosition = _oriPos;
		Effect.localEulerAngles = _oriAngle;
		base.ShowItem();
	}
}
}
