/*
 * Holds a monster's animation state and drives its look each frame. Other components set
 * CurrentStatus and call ApplyNpcStatus to start the matching animation. Update advances the
 * animation and, while the status is Run, slides the monster toward negative x. Once the status is
 * Dead, Update returns at once.
 */
using UnityEngine;

public class NPCStatus : MonoBehaviour {

	public float fNPCSpeed;
	private SBAnimationController animController;
	
	public enum eNPCStatus { 
		Idle = 0, Attack01 = 1, Attack02 = 2,
		Damage = 3,
		Dead = 4,
		Run = 5, 
		Waiting = 6, 
		Ready2Fight = 7, 
		Last = 8 
	};
	
	public eNPCStatus CurrentStatus;
	
	public bool bHitFXShow;
	
	// Use this for initialization
	
	void Awake(){
		animController = gameObject.GetComponent<SBAnimationController>();
		CurrentStatus = eNPCStatus.Idle;
	}
	
	void Start () {
		
		bHitFXShow = false;
		
		animController.PlayAnimation(AnimState.Idle, true, 0);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(CurrentStatus == eNPCStatus.Dead)	return;
		
		
		if(animController != null && animController.animCharacter != null)
		{
			animController.UpdateAnimation();
		}
		
		if(CurrentStatus == eNPCStatus.Run){
			// Moves left at fNPCSpeed units per second, so with speed 2 and a 0.5 s frame the
			// monster moves 1 unit.
			transform.position += new Vector3(Time.deltaTime * (fNPCSpeed * (-1)), 0, 0);
		}	
	}
	
	
	/// <summary>
	/// Maps CurrentStatus to an animation; Idle and Last fall through to the final Idle branch.
	/// </summary>
	public void ApplyNpcStatus() {
		if(CurrentStatus == eNPCStatus.Run) {
			animController.PlayAnimation(AnimState.Run, true, 0.1f);
		}
		else if(CurrentStatus == eNPCStatus.Waiting) {
			animController.PlayAnimation(AnimState.Idle, true, 0.1f);	
		}
		else if(CurrentStatus == eNPCStatus.Ready2Fight) {
			animController.PlayAnimation(AnimState.Idle, true, 0.1f);
		}
		else if(CurrentStatus == eNPCStatus.Dead) {
			
			animController.PlayAnimation(AnimState.Dead, false, 0.1f);
		}
		
		else if(CurrentStatus == eNPCStatus.Damage) {
			animController.PlayAnimation(AnimState.Damage, false, 0.3f);
		}
		else if(CurrentStatus == eNPCStatus.Attack01) {
			
			// Plays a swing sound, then chooses Attack01 or Attack02 with roughly even odds.
			System.Random random = new System.Random();
			SoundEffect.GetInstanceMonster.Swordwhoosh();
			if(random.NextDouble() > 0.5)			
				animController.PlayAnimation(AnimState.Attack01, false, 0.2f);
			else 
				animController.PlayAnimation(AnimState.Attack02, false, 0.2f);	
		}
		else {
			animController.PlayAnimation(AnimState.Idle, true, 0.1f);	
		}
	}
	
	/// <summary>
	/// Spawns the given particle effect at the monster's current position, using the enum value as
	/// the effect index.
	/// </summary>
	public void ShowStatusFX(GlobalVariable.ParticleType particle) {
		EffectManager.GetInstance.CreateEffect((int)particle, 
                                        particle, 
                                        1f,
                                        1f, 
                                        1,
                                        10,
                                        gameObject.transform.position);	
	}   
}
