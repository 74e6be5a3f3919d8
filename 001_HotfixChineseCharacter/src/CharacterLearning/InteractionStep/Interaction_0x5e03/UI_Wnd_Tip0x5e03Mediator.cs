/*
 * Shows a guide arrow for interaction 0x5e03 and animates it. On registration it caches the arrow
 * and the dot images from the view, hides the arrow's first child and places the arrow group at
 * data point 0. It then starts a looping tween in which the arrow drops and lights the dots as it
 * passes them. The change tip notice moves the whole group to another data point, and the hide
 * notice turns it off. Removal stops the tween and resets the arrow and the dots.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
public class UI_Wnd_Tip0x5e03Mediator : ViewMediator
{
    public const string NAME = "UI_Wnd_Tip0x5e03Mediator";
    readonly UI_Wnd_Tip0x5e03View _view;
    public RectTransform arrowUITF;
    public Transform dotsParentTF;
    private List<Image> _dotImages;

    public UI_Wnd_Tip0x5e03Mediator(object viewComponent) : base(NAME, viewComponent)
    {
        _view = viewComponent as UI_Wnd_Tip0x5e03View;
    }
    public override List<string> ListenNotices()
    {
        var notices = new List<string> ();
        notices.Add("interaction_0x5e03cmds_change_tip_data");
        notices.Add("interaction_0x5e03cmds_hide_tip");
        return notices;
    }

    public override void HandleNotices(string name, object[] args)
    {
        switch (name)
        {
            case "interaction_0x5e03cmds_change_tip_data":
                ChangeTipData((int)args[0]);
                break;
            case "interaction_0x5e03cmds_hide_tip":
                _view.ParentTrans.gameObject.SetActive(false);
                break;
        }
    }
    
    private void ChangeTipData(int num)
    {
        _view.ParentTrans.gameObject.SetActive(true);
        // num indexes the view's DataTrans list, so it must lie between 0 and count minus 1 or the
        // list throws ArgumentOutOfRangeException; both position and rotation are copied.
        _view.ParentTrans.position = _view.DataTrans[num].position;
        _view.ParentTrans.eulerAngles = _view.DataTrans[num].eulerAngles;
    }

    #region 功能

    /// <summary>
    /// Must run before MoveAnim, which reads arrowUITF and _dotImages.
    /// </summary>
    private void Init()
    {
        arrowUITF = _view.ArrowUITF;
        dotsParentTF = _view.DotsParentTF;
        _dotImages = new List<Image>();
        for (int i = 0; i < dotsParentTF.childCount; i++)
        {
            _dotImages.Add(dotsParentTF.GetChild(i).GetComponent<Image>());
        }
        arrowUITF.GetChild(0).gameObject.SetActive(false);
        ChangeTipData(0);
    }
    
    public void MoveAnim()
    {
        // i counts the dots already lit and is captured by the update callback, so each run of the
        // tween counts again from zero.
        int i = 0;
        arrowUITF.DOKill();
        arrowUITF.anchoredPosition = new Vector2(0, 140);
        for (int j = 0; j < _dotImages.Count; j++)
        {
            _dotImages[j].enabled = false;
        }
        // Over two seconds the arrow moves from y 140 to y -20. Each update enables at most one
        // dot, the next one whose y the arrow has passed, so a second dot passed in the same frame
        // lights on a later update. OnComplete calls MoveAnim again, which resets and repeats, and
        // SetLink ties the tween to the arrow's GameObject.
        arrowUITF.DOAnchorPosY(-20, 2).OnUpdate(() =>
        {
            if (i < _dotImages.Count && arrowUITF.anchoredPosition.y < _dotImages[i].GetComponent<RectTransform>().anchoredPosition.y)
            {
                _dotImages[i].enabled = true;
                i++;
            }
        }).OnComplete(MoveAnim).SetLink(arrowUITF.gameObject);
    }
    #endregion
    
    public override void OnInitData()
    {
    }

    public override void OnInitWidget()
    {
    }

    protected override void OnRegistered()
    {
        Init();
        MoveAnim();
    }
    
    protected override void OnRemoved()
    {
        // Kills the tween first so its OnComplete cannot restart the loop after the reset.
        arrowUITF.DOKill();
        arrowUITF.anchoredPosition = new Vector2(0, 140);
        for (int j = 0; j < _dotImages.Count; j++)
        {
            _dotImages[j].enabled = false;
        }
    }
}    
}
