/*
 * Base pooled prop moved by a PassThroughItemControl_Widget that is assigned to pass from outside.
 * InitProp points pass at this transform and registers callbacks, Show switches on updating and
 * the collider, and Hide and the first callback both end in ResetItem, which stops pass and parks
 * the prop at local y -100.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
public class PropItemBase : ItemInPoolBaseWidget
{
    public Transform Trans { get; private set; }
    public Collider Coll { get; private set; }

    public PropType type;
    public PassThroughItemControl_Widget pass;

    protected PropItemBase(Transform transform) : base(transform) { }
    protected override void InitFinder()
    {
        base.InitFinder();
        Trans = transform;
        Coll = gameObject.GetComponent<Collider>();
    }
    public void FindOutside(Transform outParent)
    {

    }

    /// <summary>
    /// pass must already be set; it is switched off, the prop is moved to local y -100, and its
    /// tweens are completed and killed.
    /// </summary>
    public override void ResetItem()
    {
        base.ResetItem();
        pass.isUpdate = false;
        pass.isShowing = false;
        Trans.localPosition = new Vector3(0, -100, 0);
        Trans.DOKill(true);
    }
    /// <summary>
    /// Makes pass drive this transform; the first callback resets the item, the second only
    /// disables the collider. The callback argument is not stored.
    /// </summary>
    public void InitProp(Action<PropItemBase> onDoneJourney)
    {
        pass.moveTrans = Trans;
        pass.Init();
        pass.SetCallbacks(OnStart, OnStartHide);
    }
    private void OnStart(PassThroughItemControl_Widget item)
    {
        DoneJourney();
    }
    private void OnStartHide(PassThroughItemControl_Widget item)
    {
        Coll.enabled = false;
    }

    /// <summary>
    /// Starts at zero scale with updating and the collider on; nothing here scales it back up.
    /// </summary>
    public virtual void Show()
    {
        Trans.localScale = Vector3.zero;
        pass.isUpdate = true;
        Coll.enabled = true;
    }
    /// <summary>
    /// Snap hides at once; otherwise pass stops and the prop shrinks to zero over 0.3 s before
    /// resetting. The collider goes off first in both cases so the prop can no longer be hit.
    /// </summary>
    public void Hide(bool isSnap = true)
    {
        Coll.enabled = false;
        if (isSnap)
        {
            Trans.localScale = Vector3.zero;
            DoneJourney();
            return;
        }
        pass.isUpdate = false;
        Trans.DOScale(0f, 0.3f).SetLink(gameObject).OnComplete(() => { DoneJourney(); });
    }
    private void DoneJourney()
    {
        ResetItem();
    }


}
}
