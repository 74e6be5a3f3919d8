/*
 * A zongzi-type prop, created by PropMapManager for children whose name contains "粽子", that adds
 * three effect objects found by path under its own transform, each switched on or off by a
 * one-line method. Show replaces any running tween with an endless vertical bob.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
public class BubblePropItem : PropItemBase
{
    public GameObject BubbleEffect { get; private set; }
    public GameObject FlyEffect { get; private set; }
    public GameObject SmokeEffect { get; private set; }

    public Transform Trans { get; private set; }
    public Collider Coll { get; private set; }

    protected BubblePropItem(Transform transform) : base(transform) { }
    protected override void InitFinder()
    {
        base.InitFinder();
        BubbleEffect = BaseView.FindObject("泡泡破碎", transform);
        FlyEffect = BaseView.FindObject("新汉字-屈原关卡-粽子/粽子拖尾特效", transform);
        SmokeEffect = BaseView.FindObject("新汉字-屈原关卡-粽子/烟雾特效", transform);

        Trans = transform;
        Coll = gameObject.GetComponent<Collider>();
    }
    public void FindOutside(Transform outParent)
    {

    }

    public override void Show()
    {
        base.Show();
        // Completes and kills earlier tweens first so repeated Show calls do not stack bobbing
        // loops.
        Trans.DOKill(true);
        // Moves 0.15 up over 0.5 s and back, forever; SetLink ties the tween to the game object's
        // lifetime.
        Trans.DOBlendableLocalMoveBy(Vector3.up * 0.15f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetLink(gameObject);
    }

    public void ShowBubbleEffect()
    {
        BubbleEffect.SetActive(true);
    }
    public void ShowFlyEffect()
    {
        FlyEffect.SetActive(true);
    }
    public void HideFlyEffect()
    {
        FlyEffect.SetActive(false);
    }
    public void ShowSmokeEffect()
    {
        SmokeEffect.SetActive(true);
    }
}
}
