/*
 * Keeps an object's animation from going still. Each frame, if the SBAnimationController's
 * Animation has stopped and the NPCStatus is not Dead, it asks for Idle. PlayAnimation passes a
 * state on to the controller, fetching the controller again if the cached reference is missing.
 */
using UnityEngine;

public class AnimationStatus : MonoBehaviour {
    // 해당 object의 animation들과 상태를 연결시키는 스크립트
    SBAnimationController sbAnimController;
    NPCStatus npcStatus;

    void Awake( )
    {
        sbAnimController = GetComponent<SBAnimationController>( );
        // Update reads npcStatus without a null check, so an NPCStatus on the same object is a
        // precondition.
        npcStatus = GetComponent<NPCStatus>();
    }
	
	// Update is called once per frame
	void Update () {
        if ( sbAnimController && sbAnimController.animation )
        {
            // The Dead check stops Idle from replacing a finished death clip.
            if ( !sbAnimController.animation.isPlaying && npcStatus.CurrentStatus != NPCStatus.eNPCStatus.Dead )
            {
                Debug.Log( "idle 애니메이션" );
                PlayAnimation( AnimState.Idle );
            }
        }
	}

    public void PlayAnimation( AnimState eState )
    {
        if ( null == sbAnimController )
        {
            sbAnimController = GetComponent<SBAnimationController>();
        }

        if ( sbAnimController )
        {
            sbAnimController.PlayAnimation( eState );
        }
    }

}
