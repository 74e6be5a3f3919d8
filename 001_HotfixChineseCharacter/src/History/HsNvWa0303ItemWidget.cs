/*
 * Wraps one stone for the stone-placing round, recording its starting local pose, keeping it at
 * zero scale while hidden and growing it back to its recorded scale over 0.3 s when shown.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsNvWa0303ItemWidget : HsGameItemBaseWidget
{
    public Transform Stone { get; private set; }
    private Vector3 _oriPos;
    private Vector3 _oriScale;
    private Quaternion _oriQua;
    protected HsNvWa0303ItemWidget(Transform transform) : base(transform)
    {
    }

    public void SetItem(Transform item)
    {
        Stone = item;
        _oriPos = Stone.localPosition;
        _oriScale = Stone.localScale;
        _oriQua = Stone.localRotation;
        // The pose is recorded first, so the stone starts invisible but ShowItem can still restore
        // its size.
        item.localScale = Vector3.zero;
        
        _shakeTran = item;
        _shakeVec3 = new Vector3(0.1f,0.1f,0);
    }

    public override void ShowItem()
    {
        Stone.localPosition = _oriPos;
        Stone.localRotation = _oriQua;
        Stone.DOScale(_oriScale, 0.3f).SetLink(Stone.gameObject);
        base.ShowItem();
    }

    public override void Hide()
    {
        base.Hide();
        if (Stone != null)
        {
            Stone.localScale = Vector3.zero;
        }
    }
}
}
