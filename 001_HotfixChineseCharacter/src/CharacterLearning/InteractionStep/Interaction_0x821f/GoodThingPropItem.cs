/*
 * A reward prop whose touch effect depends on goodType, which PropMapManager parses from the
 * object's name. The three effect objects are found outside, under RowingDragonBoats, and are
 * shared by every such prop, so each touch moves one of them to this prop and restarts it.
 */
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
public class GoodThingPropItem : PropItemBase
{
    public GameObject StarEffect { get; private set; }
    public GameObject CornEffect { get; private set; }
    public GameObject BaloonEffect { get; private set; }

    public Transform Trans { get; private set; }
    public Collider Coll { get; private set; }

    public int goodType;
    public int starIndex = 1;

    protected GoodThingPropItem(Transform transform) : base(transform) { }
    protected override void InitFinder()
    {
        base.InitFinder();

        Trans = transform;
        Coll = gameObject.GetComponent<Collider>();
    }
    public void FindOutside(Transform outParent)
    {
        StarEffect = BaseView.FindObject("RowingDragonBoats/[道具特效]/星星消失", outParent);
        CornEffect = BaseView.FindObject("RowingDragonBoats/[道具特效]/玉米消失", outParent);
        BaloonEffect = BaseView.FindObject("RowingDragonBoats/[道具特效]/气球破开特效", outParent);
    }
    /// <summary>
    /// goodType up to 4 picks the star effect, 5 to 7 the balloon, anything higher the corn; for
    /// example goodType 6 plays the balloon effect. Switching the effect off before moving it and
    /// on again restarts it even if it is still showing for an earlier prop.
    /// </summary>
    public void PlayGetTouch()
    {
        if (goodType <= 4)
        {
            StarEffect.SetActive(false);
            // Positioned at the prop's first child, which must exist.
            StarEffect.transform.position = Trans.GetChild(0).transform.position;
            StarEffect.SetActive(true);
        }else if (goodType <= 7)
        {
            BaloonEffect.SetActive(false);
            BaloonEffect.transform.position = Trans.GetChild(0).transform.position;
            BaloonEffect.SetActive(true);
        }
        else
        {
            CornEffect.SetActive(false);
            CornEffect.transform.position = Trans.GetChild(0).transform.position;
            CornEffect.SetActive(true);
        }
    }
}
}
