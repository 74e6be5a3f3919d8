/*
 * Looks up the tip window's objects for its mediator: the arrow, its dots, the arrow group and the
 * data points the group can move to. DataTrans holds the children of 数据 in sibling order, so tip
 * index n means the n-th child. InitMediator creates the mediator with this view.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
public class UI_Wnd_Tip0x5e03View : WindowView
{
    public const string AB = "z_0x5e03.seg/prefab/ui_wnd_tip0x5e03.prefab";
    public RectTransform ArrowUITF { get; private set; }
    public Transform DotsParentTF { get; private set; }
    public Transform ParentTrans { get; private set; }
    public List<Transform> DataTrans { get; private set; }
    
    protected override void InitMediator()
    {
        UI_Wnd_Tip0x5e03Mediator mediator = new UI_Wnd_Tip0x5e03Mediator(this);
        this.InitViewMediator(mediator);
    }

    protected override void InitFinder()
    {
        ArrowUITF = FindObject("箭头UI/Parent/箭头", transform).GetComponent<RectTransform>();
        DotsParentTF = FindObject("箭头UI/Parent/Dots", transform).transform;
        ParentTrans = FindObject("箭头UI", transform).transform;
        DataTrans = new List<Transform>();
        Transform dataParent = FindObject("数据", transform).transform;
        for (int i = 0; i < dataParent.childCount; i++)
        {
            DataTrans.Add(dataParent.GetChild(i));
        }
    }
}    
}
