/*
 * Base FSM state with empty hooks for Spine animation events and completed animations, for
 * subclasses to override.
 */
using UnityEngine;
using Spine;
public abstract class SpineBaseState : BaseState
{
    public virtual void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        
    }

    public virtual void OnAnimationComplete(TrackEntry entry)
    {
        
    }
}
