/*
 * Wraps an answer item that carries an instantiated arrow: SetItem fixes the arrow's local pose
 * and makes it the shake target, and ShowItem re-shows the arrow that OnAnswerRight hides.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsHouYi0304ItemWidget : HsGameItemBaseWidget
{
    public Transform Arrow { get; private set; }

    protected HsHouYi0304ItemWidget(Transform transform) : base(transform)
    {
    }

    public void SetItem(Transform item)
    {
        Arrow = item;
        item.localPosition = new Vector3(-9, 10, 0);
        item.localEulerAngles = new Vector3(0, 0, -40+80);
        item.localScale = Vector3.one * 490;
        _shakeTran = item;
    }

    public override void ShowItem()
    {
        base.ShowItem();
        Arrow.gameObject.SetActive(true);
    }
}
}
