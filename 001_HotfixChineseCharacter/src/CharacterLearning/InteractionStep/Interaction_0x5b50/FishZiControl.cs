/*
 * Drives one fish in a character-learning interaction. It finds the fish's meshes, animator,
 * NavMeshAgent and splash and ripple effects, jumps the fish out from a start transform, and then
 * steers it toward points given to SetTarget. Each frame it reports arrival near that point
 * through the callback given to InitFish. SetTarget does nothing while the jump runs. SetData must
 * run before a jump or Recycle, since both use oriParent.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50 {

using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using ILRuntime.Redstone;

public class FishZiControl : BaseWidgetWithSObject
{
    /// <summary>
    /// Eyes and body share one material, so a single texture assignment recolours the whole fish.
    /// </summary>
    public SkinnedMeshRenderer[] renderers;
    public Transform FishTrans { get; private set; }
    public Transform FishCenterPoint { get; private set; }
    public Animator Anim { get; private set; }
    public NavMeshAgent Agent { get; private set; }
    public GameObject SwimEffect { get; private set; }
    public GameObject JumpEffect { get; private set; }

    /// <summary>
    /// While true, Update compares the agent's position with targetPos. SetTarget sets it and
    /// StopSwim clears it.
    /// </summary>
    public bool isCheck = false;
    public bool isGuide = false;
    public bool isJumping = false;
    /// <summary>
    /// True when a navmesh raycast toward the target stops more than 0.1 units short of it.
    /// </summary>
    public bool isNeverGonnaReach = false;
    private Action<FishZiControl> _onReachTargetPos = null;
    private Material _mat = null;
    public Vector3 targetPos = new Vector3(0, 0, 0);
    public Transform oriParent;
    public FishZiControl SetData(Interaction_0x5b50_Widget widget)
    {
        oriParent = widget.OriParent.transform;
        return this;
    }

    protected FishZiControl(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();

        FishTrans = this.transform;
        FishCenterPoint = BaseView.FindObject("汉字新字教学@鱼_NOani_0", transform).transform;
        Anim = BaseView.FindObject("汉字新字教学@鱼_NOani_0", transform).GetComponent<Animator>();
        Agent = gameObject.GetComponent<NavMeshAgent>();
        SwimEffect = BaseView.FindObject("汉字新字教学@鱼_NOani_0/鱼_1/鱼_2/鱼_3/鱼_4/鱼_5/鱼_6/鱼_14/鱼_15/小鱼水波 (1)", transform);
        JumpEffect = BaseView.FindObject("水花2", transform);
    }

    protected override void Initialize()
    {
        base.Initialize();

        renderers = new SkinnedMeshRenderer[]
        {
            BaseView.FindObject("汉字新字教学@鱼_NOani_0/右眼", transform).GetComponent<SkinnedMeshRenderer>(),
            BaseView.FindObject("汉字新字教学@鱼_NOani_0/左眼", transform).GetComponent<SkinnedMeshRenderer>(),
            BaseView.FindObject("汉字新字教学@鱼_NOani_0/鱼", transform).GetComponent<SkinnedMeshRenderer>(),
        };
        // Reading material gives the first renderer its own instance, which all three renderers
        // then share.
        _mat = renderers[0].material;
        for(int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = _mat;
        }

        // Registers Update to run every frame for this object.
        gameObject.HandleUpdateEvent(Update);
    }

    public void Recycle()
    {
        FishTrans.SetParent(oriParent);
        FishTrans.localPosition = Vector3.zero;
        ChineseCharacterUtility.ChangeLayer(transform, 0);
        FishTrans.gameObject.SetActive(false);
        SwimEffect.SetActive(false);
        JumpEffect.SetActive(false);
    }

    public void InitFish(Texture tex, Action<FishZiControl> onReachTargetPos)
    {
        _mat.SetTexture("_MainTex", tex);
        _onReachTargetPos = onReachTargetPos;
    }

    public void JumpFromPosition(Transform startP, Action<FishZiControl> cb, Action<Transform> outCallback)
    {
        isJumping = true;
        FishTrans.position = startP.position;
        FishTrans.rotation = startP.rotation;
        // For a start at the origin facing +z, the path is (0,0,0), then (0,1.3,0.25), then
        // (0,0,0.5): an arc that peaks at the midpoint.
        Vector3[] path = new Vector3[3];
        path[0] = FishTrans.position;
        path[2] = path[0] + FishTrans.forward * 0.5f;
        path[1] = path[0] + (path[2] - path[0]) * 0.5f + Vector3.up * 1.3f;
        this.PlayJumpOut();
        // From() grows the fish from zero to its current scale while it travels the same 0.8 s
        // arc.
        FishTrans.DOScale(0, 0.8f).From().SetLink(FishTrans.gameObject);
        FishTrans.DOPath(path, 0.8f, PathType.CatmullRom).SetEase(Ease.InSine).SetLink(FishTrans.gameObject);

        ChineseCharacterUtility.StartCor(RefSObject, this.PlayJumpOutCor(cb, outCallback));
        Audio.Sound.Play("z_0x5b50.seg/audio/sound/sfxcgxzzi13203.ogg", loop: false);
    }
    /// <summary>
    /// Timeline after the jump starts: at 0.1 s the splash is handed to outCallback, at 0.8 s (the
    /// arc's end) it appears, and at 1.0 s swimming is enabled and cb runs.
    /// </summary>
    IEnumerator PlayJumpOutCor(Action<FishZiControl> cb, Action<Transform> outCallback)
    {
        yield return Coro.Wait(100 / 1000f);

        // Keeping world position leaves the splash where the fish left the water, not attached to
        // it.
        JumpEffect.transform.SetParent(oriParent, true);
        outCallback(JumpEffect.transform);
        JumpEffect.transform.localScale = new Vector3(2.4f, 2.4f, 2.4f);
        yield return Coro.Wait(700 / 1000f);

        JumpEffect.SetActive(true);
        yield return Coro.Wait(200 / 1000f);

        SwimEffect.SetActive(true);
        Agent.enabled = true;
        Agent.isStopped = false;
        isJumping = false;
        cb(this);
    }
    public void SetTarget(Vector3 pos)
    {
        if (isGuide)
            return;
        if (isJumping)
            return;
        NavMeshHit hit = new NavMeshHit();
        isCheck = true;
        targetPos = pos;

        Agent.Raycast(pos, out hit);
        isNeverGonnaReach = Vector3.Magnitude(targetPos - hit.position) > 0.1f;
        // Re-enabling the agent before setting isStopped and destination keeps the turn angle
        // below from coming out as 0, as the existing comment notes.
        Agent.enabled = true;//写在前面的原因是后面的Agent.isStopped = true导致下面Vector3.Angle值为0
        Agent.isStopped = false;
        Agent.destination = targetPos;
        // The target is flattened to the fish's height so only the horizontal turn counts.
        Vector3 tp = new Vector3(pos.x, FishTrans.position.y, pos.z);
        float angle = Vector3.Angle(FishTrans.forward, tp - FishTrans.position);
        // The turn runs at 120 degrees per second with a 0.3 s floor: 90° gives 0.75 s, 30° gives
        // 0.3 s.
        float duration = Mathf.Abs(angle) / 120f;
        if (duration < 0.3f)
            duration = 0.3f;

        FishTrans.DOBlendableRotateBy(Vector3.up * angle, duration).SetLink(FishTrans.gameObject);
        // For turns over 36°, the agent pauses 0.2 s so the fish turns before moving. The delayed
        // resume checks isCheck, so a StopSwim in between keeps it stopped.
        if (duration > 0.3f)
        {
            Agent.isStopped = true;
            ChineseCharacterUtility.Invoke(RefSObject, 0.2f, () =>
            {
                if(isCheck)
                {
                    Agent.destination = targetPos;
                    Agent.isStopped = false;
                }
            });
        }
    }

    public void Update()
    {
        // Squared horizontal distance of 0.1 or less, about 0.32 units, ignoring height. The
        // callback fires every frame inside that range until isCheck is cleared.
        if (isCheck && (targetPos.x - Agent.nextPosition.x) * (targetPos.x - Agent.nextPosition.x) + (targetPos.z - Agent.nextPosition.z) * (targetPos.z - Agent.nextPosition.z) <= 0.1f)
            _onReachTargetPos?.Invoke(this);
    }

    public void StopSwim()
    {
        // DOKill(false) stops running tweens without jumping them to their end values.
        FishTrans.DOKill(false);
        isCheck = false;
        if (Agent.enabled)
        {
            Agent.isStopped = true;
            Agent.enabled = false;
        }
        PlayIdle();
    }

    /// <summary>
    /// Unlike StopSwim, this keeps the agent enabled and arrival checks active.
    /// </summary>
    public void StopMove()
    {
        FishTrans.DOKill(false);
        if (Agent.enabled)
        {
            Agent.isStopped = true;
        }
    }

    public void MoveToPoint(Transform p, float d)
    {
        // Snaps the fish onto p with zero local offset and rotation.
        FishTrans.SetParent(p);
        FishTrans.localPosition = Vector3.zero;
        FishTrans.localEulerAngles = Vector3.zero;
    }

    public void FlyToCollect(Vector3 p, float d)
    {
        // Recycle puts the fish back on layer 0.
        ChineseCharacterUtility.ChangeLayer(transform, 13);
        FishTrans.DOMove(p, d).SetEase(Ease.Linear).SetLink(FishTrans.gameObject);
    }

    public void PlayJumpOut()
    {
        Anim.SetTrigger("JumpOut");
    }

    public void PlayIdle()
    {
        Anim.SetTrigger("Idle");
        // Going idle also hides the swim ripple.
        SwimEffect.SetActive(false);
    }

    public void PlaySwim()
    {
        Anim.SetTrigger("Swim");
    }
}

}
