/*
 * Plays legacy Animation clips whose names match AnimState values, using crossfades. The
 * PlayAnimation overloads refuse to interrupt the clip already playing, or a Damage or attack
 * clip, unless Dead is requested. They refresh the Animation reference from animCharacter just
 * before blending and record the last state started in curAnimState. PlayEventAnimation uses that
 * record to skip repeat requests, and UpdateAnimation falls back to Idle once playback stops.
 */
using UnityEngine;

public class SBAnimationController : MonoBehaviour
{
    public GameObject animCharacter;
    /// <summary>
    /// Must be assigned before any PlayAnimation call, because GetClip runs on it before any
    /// refresh from animCharacter.
    /// </summary>
    public Animation animation = null;
    AnimState		curAnimState;
    bool			bCurAnimStart;
    int				iCurLoop;
    public AnimationState animAttach = null;

    /// <summary>
    /// If no clip is named after the state, it falls back to Waiting with a 0.3 s blend. If Waiting
    /// is missing too, the two-argument overload finds no clip and does nothing.
    /// </summary>
    public void PlayAnimation(AnimState state)
    {
        if (animation.GetClip(state.ToString()) != null)
        {
            PlayAnimation(state, 0.3f);
        }
        else
        {
            PlayAnimation(AnimState.Waiting, 0.3f);
        }
    }
    public void PlayAnimation(AnimState state, float fBlendTime)
    {
        if (animation.GetClip(state.ToString()) != null)
        {
            // Dead bypasses every guard. For example, while Attack01 plays, a request for Idle
            // returns here, but a request for Dead goes on to crossfade.
            if (animation.IsPlaying(state.ToString()) == true &&
                state != AnimState.Dead)
            {
                return;
            }
            else if (animation.IsPlaying(AnimState.Damage.ToString()) == true &&
                state != AnimState.Dead)
            {
                return;
            }

            else if (animation.IsPlaying(AnimState.Attack01.ToString()) == true &&
                state != AnimState.Dead)
            {
                return;
            }

            else if (animation.IsPlaying(AnimState.Attack02.ToString()) == true &&
                state != AnimState.Dead)
            {
                return;
            }

            else if (animation.IsPlaying(AnimState.Attack05.ToString()) == true &&
                state != AnimState.Dead)
            {
                return;
            }

            // The guards above checked the previous Animation reference. The refresh from
            // animCharacter happens only once a crossfade is going ahead.
            if (animCharacter)
            {
                animation = animCharacter.GetComponent<Animation>();
            }
            animation.CrossFade(state.ToString(), fBlendTime);
            // curAnimState changes only when a crossfade actually starts, so it holds the last
            // state started, not necessarily the one still playing.
            curAnimState = state;
        }
    }
    public void PlayAnimation(AnimState state, bool bLoop, float fBlendTime)
    {
        if (animation.GetClip(state.ToString()) != null)
        {
            
            if (animation.IsPlaying(state.ToString()) == true &&
                state != AnimState.Dead)
            {
                return;
            }
            else if (animation.IsPlaying(AnimState.Damage.ToString()) == true &&
                state != AnimState.Dead)
            {
                return;
            }

            else if (animation.IsPlaying(AnimState.Attack01.ToString()) == true &&
                state != AnimState.Dead)
            {
                return;
            }

            else if (animation.IsPlaying( AnimState.Attack02.ToString( ) ) == true &&
                state != AnimState.Dead)
            {
                return;
            }

            else if (animation.IsPlaying(AnimState.Attack05.ToString()) == true &&
                state != AnimState.Dead)
            {
                return;
            }

            if (animCharacter)
            {
                animation = animCharacter.GetComponent<Animation>();
            }
            // The wrap mode is reset on every call, to ClampForever unless bLoop is true. A
            // looping setting from an earlier call therefore does not carry over.
            animation.wrapMode = WrapMode.ClampForever;
            if (bLoop)
            {
                animation.wrapMode = WrapMode.Loop;
            }
            animation.CrossFade(state.ToString(), fBlendTime);
            curAnimState = state;
        }
    }
    public void ControlAnimation(AnimState state, float fSpeed)
    {
        if (animCharacter)
        {
            animation = animCharacter.GetComponent<Animation>();
        }
        animation.wrapMode = WrapMode.Loop;
        // The indexer needs a clip named after the state; the speed scales that state's playback
        // rate.
        animation[state.ToString()].speed = fSpeed;
    }
    public void UpdateAnimation()
    {
        if (animation.isPlaying == false)
        {
            // Only restarts when nothing is playing, and it uses the non-looping overload.
            PlayAnimation(AnimState.Idle, false, 0.3f);

        }
    }
    public void PlayEventAnimation(AnimState animState)
    {
        // The comparison is against the last state started, so a finished clip with the same state
        // is not replayed.
        if (curAnimState == animState)
        {
            return;
        }
        PlayAnimation(animState, false, 0.3f);
    }
}
