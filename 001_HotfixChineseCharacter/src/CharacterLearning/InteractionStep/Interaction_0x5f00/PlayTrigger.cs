/*
 * Exposes the physics events of its object as public delegates that other code can assign.
 * Initialize subscribes OnTriggerStay to the object's trigger stay event, and OnDispose
 * unsubscribes it. Each handler only forwards its argument to the matching delegate and does
 * nothing when that delegate is null.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
public class PlayTrigger : BaseWidgetWithSObject
{
    public Action<UnityEngine.Collider> triggerEvent;
    public Action<Collider> triggerStayEvent;
    public Action<UnityEngine.Collider> triggerExitEvent;
    public Action<UnityEngine.Collision> collisionEvent;
    public Action<UnityEngine.Collision> collisionStayEvent;
    public Action<UnityEngine.Collision> collisionExitEvent;
    protected override void Initialize()
    {
        base.Initialize();
        // The method group is cast to Action<object> here and again in OnDispose, so both calls
        // name the same handler type.
        gameObject.HandleOnTriggerStayEvent((Action<object>)OnTriggerStay);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        gameObject.UnHandleOnTriggerStayEvent((Action<object>)OnTriggerStay);
    }
    
    public void OnTriggerEnter(UnityEngine.Collider other)
    {
        triggerEvent?.Invoke(other);
    }

    public void OnTriggerStay(object obj)
    {
        // The argument arrives as object and is cast with as, so anything that is not a Collider
        // reaches triggerStayEvent as null.
        triggerStayEvent?.Invoke(obj as Collider);
    }

    private void OnTriggerExit(UnityEngine.Collider other)
    {
        triggerExitEvent?.Invoke(other);
    }
    
    private void OnCollisionEnter(UnityEngine.Collision collision)
    {
        collisionEvent?.Invoke(collision);
    }
    
    private void OnCollisionStay(UnityEngine.Collision collision)
    {
        collisionStayEvent?.Invoke(collision);
    }
    
    private void OnCollisionExit(UnityEngine.Collision collision)
    {
        collisionExitEvent?.Invoke(collision);
    }

    protected PlayTrigger(UnityEngine.Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
    }

    public void FindOutside(UnityEngine.Transform outParent)
    {
    }
}
}
