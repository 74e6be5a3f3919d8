/*
 * Wraps an instantiated model as EffectObj, places it at a fixed pose with scale 700, and restores
 * that pose on every ShowItem.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsQuYuan0302ItemWidget : HsGameItemBaseWidget
{
    public Transform EffectObj { get; private set; }
    private Vector3 _oriScle;
    private Vector3 _oriPos;

    protected HsQuYuan0302ItemWidget(Transform transform) : base(transform)
    {
        
    }

    public void SetItem(Transform item)
    {
        EffectObj = item;
        item.localPosition = new Vector3(-7.7f, -69, 0);
        item.localEulerAngles = new Vector3(0, 180, 0);
        item.localScale = Vector3.one * 700;
        _oriScle = item.localScale;
        _oriPos = item.localPosition;
        _shakeTran = item;
    }

    public override void ShowItem()
    {
        // This undoes the flight and the zero scale left by the block's right-answer tweens.
        EffectObj.localScale = _oriScle;
        EffectObj.localPosition = _oriPos;
        base.ShowItem();
    }
}
}
