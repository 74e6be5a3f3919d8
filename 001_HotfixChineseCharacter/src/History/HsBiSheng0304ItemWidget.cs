/*
 * Keeps the item copy as Effect, gives it a fixed local pose and records that pose. ShowItem
 * restores the pose before the base shows the item, undoing the zero scale and the tweens from a
 * right answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsBiSheng0304ItemWidget : HsGameItemBaseWidget
{
    private Vector3 _oriAngle;

    private Vector3 _oriPos;

    private Vector3 _oriScale;

    protected HsBiSheng0304ItemWidget(Transform transform) : base(transform)
    {
    }

    public Transform Effect { get; private set; }

    public void SetItem(Transform item)
    {
        Effect = item;
        item.localPosition = new Vector3(-50, -49, 0);
        item.localEulerAngles = new Vector3(0, 180, 40);
        item.localScale = Vector3.one * 252;

        _oriPos = Effect.localPosition;
        _oriScale = Effect.localScale;
        _oriAngle = Effect.localEulerAngles;
        _shakeTran = item;
    }

    public override void ShowItem()
    {
        Effect.localPosition = _oriPos;
        Effect.localScale = _oriScale;
        Effect.localEulerAngles = _oriAngle;
        base.ShowItem();
    }
}
}
