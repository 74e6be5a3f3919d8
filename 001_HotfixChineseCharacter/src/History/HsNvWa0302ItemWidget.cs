/*
 * Holds one item's tool and dust effect for the digging round, giving the tool a fixed pose under
 * its item and restoring that pose whenever the item is shown again.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

public class HsNvWa0302ItemWidget : HsGameItemBaseWidget
{
    public Animator ToolAnim { get; private set; }
    public GameObject Effect { get; private set; }

    private Vector3 _oriPos;

    protected HsNvWa0302ItemWidget(Transform transform) : base(transform)
    {
    }

    public void SetItem(Transform tool, GameObject effect)
    {
        tool.localPosition = new Vector3(-118, -208, 4);
        tool.localEulerAngles = new Vector3(0, 200, 15);
        tool.localScale = Vector3.one * 350;
        ToolAnim = tool.GetComponent<Animator>();
        Effect = effect;
        Effect.transform.localScale = Vector3.one * 0.4f;
        Effect.SetActive(false);
        
        // Read after the pose is set, so ShowItem can bring the tool back from where the block's
        // slide-out left it.
        _oriPos = ToolAnim.transform.localPosition;
        _shakeTran = tool;
    }
    
    public override void ShowItem()
    {
        ToolAnim.transform.localPosition = _oriPos;
        
        base.ShowItem();
    }
}
}
