/*
 * Gives an answer item an instantiated flower, splitting off its first child as a separate effect
 * object. The block flies that object while the flower is hidden, and ShowItem restores both.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History {

public class HsHuaTuo0305ItemWidget : HsGameItemBaseWidget
{
    private Vector3 _oriLoFlowerPos;
    private Vector3 _oriLoEffectPos;
    private Vector3 _oriLoFlowerScale;
    
    public Transform FlowerTran { get; private set; }
    public Transform FlowerEffectTran { get; private set; }

    protected HsHuaTuo0305ItemWidget(Transform transform) : base(transform)
    {

    }
    
    public void SetFlower(Transform flower)
    {
        FlowerTran = flower;
        FlowerEffectTran = flower.GetChild(0);
        // Moved to the flower's parent so that scaling the flower to zero doesn't hide it and it
        // can move on its own.
        FlowerEffectTran.SetParent(flower.parent);
        flower.localPosition = new Vector3(-83,126,0);
        flower.localEulerAngles = new Vector3(0,180,145);
        flower.localScale = Vector3.one * 294;
        
        _oriLoFlowerPos = FlowerTran.localPosition;
        _oriLoEffectPos = FlowerEffectTran.localPosition;
        _oriLoFlowerScale = FlowerTran.localScale;
        
        // Points the base widget's _shakeTran at the flower.
        _shakeTran = flower;
    }
    
    public override void ShowItem()
    {
        FlowerEffectTran.gameObject.SetActive(false);
        FlowerEffectTran.localPosition = _oriLoEffectPos;
        FlowerTran.localScale = _oriLoFlowerScale;
        
        base.ShowItem();
    }
}
}
