/*
 * Pairs an item widget with a 3D scene cart and a UI cart. It poses the UI cart at a fixed local
 * transform and stores the 3D cart's local pose. ShowItem restores that pose and re-shows the UI
 * cart after the block's answer animation has moved and hidden them.
 */
namespace Hotfix.ChineseCharacter.History
{

using UnityEngine;

public class HsWeiQing0402ItemWidget : HsGameItemBaseWidget
{

    public UnityEngine.Transform Car3dTran { get; private set; }
    public UnityEngine.Transform CarUITran { get; private set; }
    private UnityEngine.Vector3 _oriLoCar3dPos;
    private UnityEngine.Vector3 _oriLoCar3dEulerAngle;
    private UnityEngine.Vector3 _oriLoCar3dScale;

    protected HsWeiQing0402ItemWidget(UnityEngine.Transform transform) : base(transform)
    {

    }

    public void SetItem(UnityEngine.Transform car3dTran, UnityEngine.Transform carUITran)
    {
        Car3dTran = car3dTran;
        CarUITran = carUITran;
        
        // Fixed local pose and 91× scale that fit the UI cart into the item.
        carUITran.localPosition = new Vector3(0f, -59f, 100f);
        carUITran.localEulerAngles = new Vector3(22.708f, 212.821f, 13.981f);
        carUITran.localScale = UnityEngine.Vector3.one * 91f;
        
        // The 3D cart's pose is recorded here because OnAnswerRight moves, rotates and rescales
        // it.
        _oriLoCar3dPos = Car3dTran.localPosition;
        _oriLoCar3dEulerAngle = Car3dTran.localEulerAngles;
        _oriLoCar3dScale = Car3dTran.localScale;
        // The UI cart becomes the base's _shakeTran.
        _shakeTran = CarUITran;
    }

    public override void ShowItem()
    {
        Car3dTran.localPosition = _oriLoCar3dPos;
        Car3dTran.localEulerAngles = _oriLoCar3dEulerAngle;
        Car3dTran.localScale = _oriLoCar3dScale;
        CarUITran.gameObject.SetActive(true);
        base.ShowItem();
    }
}
}
