/*
 * PCSatusManager and other callers write CurrentPCStatus, and this component turns it into
 * animation and movement each frame. bHitShowFx is a flag shared with PCSatusManager, which sets
 * and clears it to gate the blood effect.
 */
using UnityEngine;

/// <summary>
/// Plays the animation for CurrentPCStatus every frame (the death animation once) and moves the character while it runs.
/// </summary>
public class PCStatus : MonoBehaviour
{
    public float fPCSpeed;
    public bool bHitShowFx;
    bool bDead;

    public AnimState CurrentPCStatus;
    public SBAnimationController sbAnimationController;

	void Start ()
    {
        bDead = false;
        bHitShowFx = false;
        // Overrides any inspector value, so every character begins in Waiting.
        CurrentPCStatus = AnimState.Waiting;
        sbAnimationController = gameObject.GetComponent<SBAnimationController>();
    }

    void Awake()
    { 
        
    }

    public void ShowStatusFX(GlobalVariable.ParticleType particle)
    {
        // Spawns the effect at the character's position at the moment of the call; it does not
        // follow the character afterwards.
        EffectManager.GetInstance.CreateEffect((int)particle, particle, 1f, 1f, 1, 10, gameObject.transform.position);
    }
	
	void Update ()
    {
        if (CurrentPCStatus == AnimState.Dead)
        {
            // Latches after the first Dead frame so the non-looping death clip is started once
            // rather than restarted every frame.
            if (!bDead)
            {
                bDead = true;
                sbAnimationController.PlayAnimation(CurrentPCStatus, false, 0.1f);
            }
        }
        else
        {
            sbAnimationController.PlayAnimation(CurrentPCStatus);
        }

        if (CurrentPCStatus == AnimState.Run)
        {
            // Movement pauses while any of the three attack clips plays; e.g. fPCSpeed 2 moves the
            // character 2 units per second along +x.
            if(!sbAnimationController.animation.IsPlaying(AnimState.Attack01.ToString()) && !sbAnimationController.animation.IsPlaying(AnimState.Attack02.ToString()) && !sbAnimationController.animation.IsPlaying(AnimState.Attack05.ToString()))
                gameObject.transform.position += new Vector3((Time.deltaTime * fPCSpeed), 0f, 0);
        }
	}
}
