/*
 * Drives the player character in battle and keeps its state in the sibling PCStatus. Start looks
 * up the equipped sword's range and attack values and the character's base HP by matching the IDs
 * in the first inventory slot and the first user character. Each frame Update refreshes the HP bar
 * and casts a ray to find the nearest NPC: it sets Run while that NPC is farther than fRange on x,
 * and Ready2Fight once it is within range. The local epcStatus must be copied into
 * PcStatus.CurrentPCStatus whenever it changes, because PCStatus plays animations from that field.
 * Damage sets a hit flag that OnTriggerEnter turns into one blood effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PCSatusManager : MonoBehaviour
{
    public GameObject goBattleManager;

    public int nMaxPlayerHP;
    public int nCurrentPlayerHP;

    RaycastHit rayCastHit;
    public UISprite UISpriteForeground;

    /// <summary>
    /// Local copy of the animation state; every setter below also writes it into
    /// PcStatus.CurrentPCStatus so the two stay in step.
    /// </summary>
    public AnimState epcStatus;
    PCStatus PcStatus;

    float fRecentDamageTime;
    float fMinimumInterval;

    public float fRecentAttackTime;
    public float fAttackInterval;

    SBAnimationController PlayerAnimation;
    SBAnimationController NPCAnimation;

    public float fRange;
    public float nMaxAttack;
    public float nMinAttack;
    float fSearchingRange = 5f;

	void Start ()
    {
        // Scans the whole list, so if several entries share the ID the last one wins; with no
        // match the three values keep their serialized inspector values.
        for (int i = 0; i < GameDataManager.GetInstance.ListGameSword.Count; i++)
        {
            if (GameDataManager.GetInstance.ListGameSword[i].nSwordID == UserInfoManager.GetInstance.inventory[0].nSwordID)
            {       
                fRange = GameDataManager.GetInstance.ListGameSword[i].fRange;
                nMaxAttack = GameDataManager.GetInstance.ListGameSword[i].nMaxAtk;
                nMinAttack = GameDataManager.GetInstance.ListGameSword[i].nMinAtk;
            }
        }

        for (int i = 0; i < GameDataManager.GetInstance.ListPurchasableCharacters.Count; i++)
        {
            // If no character matches, nMaxPlayerHP keeps its serialized value; with 0 the player
            // starts at 0 HP and the first Update calls Dead.
            if (GameDataManager.GetInstance.ListPurchasableCharacters[i].nCharID == GameDataManager.GetInstance.ListUserCharacters[0].nCharID)
            {
                nMaxPlayerHP = GameDataManager.GetInstance.ListPurchasableCharacters[i].nBaseHP;
            }
        }

        nCurrentPlayerHP = nMaxPlayerHP;
        fMinimumInterval = 1f;
        
        fRecentDamageTime = 0f;
        PcStatus = gameObject.GetComponent<PCStatus>();
        // Copies whatever state PCStatus holds at this moment.
        epcStatus = gameObject.GetComponent<PCStatus>().CurrentPCStatus;
        PlayerAnimation = GetComponent<SBAnimationController>();
	}

    void Awake()
    {
        fAttackInterval = 3f;
        fRecentAttackTime = 0f;
    }

    public void PlayerGetDamage()
    {
        fRecentDamageTime = 0f;
        Debug.Log("주인공 트리거");
        Debug.Log(GetComponent<Collider>().gameObject.name.ToString());
        Damage();
    }

    public void PlayerHitEnermy()
    {
        Attack();
    }
    
    void Update ()
    {
        // Fraction of HP left for the bar, e.g. 30 of 120 HP gives 0.25.
        UISpriteForeground.fillAmount = (float)nCurrentPlayerHP / nMaxPlayerHP;
        fRecentDamageTime += Time.deltaTime;
        fRecentAttackTime += Time.deltaTime;

        // Placed after the timers so they keep running, and it keeps Dead from being called again
        // every frame.
        if (epcStatus == AnimState.Dead)
            return;

        // Hp Update
        if (nCurrentPlayerHP <= 0) // Dead
        {
            Dead();
        }

        else
        {
            Debug.DrawRay(gameObject.transform.position, new Vector3(50, 1f, 0));

            // The second argument is a direction: the ray points right and rises slightly,
            // wherever the player stands.
            if (Physics.Raycast(gameObject.transform.position, new Vector3(20, 1f, 0), out rayCastHit)) // 공격범위
            {
                if (rayCastHit.transform.GetComponent<NPCStatus>() == null)
                    return;

                if (rayCastHit.transform.GetComponent<NPCStatus>().CurrentStatus != NPCStatus.eNPCStatus.Dead)
                {
                    // Only the x distance counts; e.g. player at x 0, NPC at x 4 and fRange 2.5
                    // gives 4 > 2.5, so the player runs. The two range tests are complementary, so
                    // one of them fires for a living NPC.
                    if (Mathf.Abs(gameObject.transform.position.x - rayCastHit.transform.gameObject.transform.position.x) > fRange )
                    {
                        // 현재 거리 > 최대 사거리
                        Walk(); // 걷기
                        goBattleManager.GetComponent<BattleManager>().setEnemy(rayCastHit.transform.gameObject);
                    }
                }

                if (rayCastHit.transform.GetComponent<NPCStatus>().CurrentStatus != NPCStatus.eNPCStatus.Dead)
                {
                    if (Mathf.Abs(gameObject.transform.position.x - rayCastHit.transform.gameObject.transform.position.x) <= fRange )
                    {
                        ReadyToFight(); // 싸울준비
                    }
                }

            }
        }
    }

    /// <summary>
    /// Unity runs this as a coroutine, so the waits below delay only this handler.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider collider)
    {        
        // A dead player shows no more hits.
        if (PcStatus.CurrentPCStatus == AnimState.Dead )
            yield break;

        if (NPCAnimation == null)
        {
            // The first trigger only caches the enemy's animation controller; any failure, such as
            // no enemy yet, is swallowed and no effect is shown for this contact.
            try
            {
                NPCAnimation = GameObject.Find("BattleManager").GetComponent<BattleManager>().goEnemy.GetComponent<SBAnimationController>();
            }
            catch
            {

            }
            yield return true;
        }
        
        else if (PcStatus.bHitShowFx == true)
        {
            if(NPCAnimation.animation.IsPlaying(AnimState.Attack01.ToString()) || NPCAnimation.animation.IsPlaying(AnimState.Attack02.ToString()) || NPCAnimation.animation.IsPlaying(AnimState.Attack05.ToString()))
            {
             
                // Cleared before the wait so triggers arriving during the 0.2 s delay cannot spawn
                // a second effect for the same hit.
                PcStatus.bHitShowFx = false;

                if (NPCAnimation.animation.IsPlaying(AnimState.Attack01.ToString()))
                {
                    yield return new WaitForSeconds(0.2f);
                }
                else if (NPCAnimation.animation.IsPlaying(AnimState.Attack02.ToString()))
                {
                    yield return new WaitForSeconds(0.2f);
                }
                else if (NPCAnimation.animation.IsPlaying(AnimState.Attack05.ToString()))
                {
                    yield return new WaitForSeconds(0.2f);
                }

                PcStatus.ShowStatusFX(GlobalVariable.ParticleType.Blood);
            }
        }
        yield return true;
    }

    public void Walk()
    {
        epcStatus = AnimState.Run;
        PcStatus.CurrentPCStatus = epcStatus;
    }

    public void Attack()
    {
        SoundEffect.GetInstance.Swordwhoosh(); // 공격 효과음

        // Range(0, 10) returns 0 to 9, so 6 to 9 (40%) picks Attack02 and 0 to 5 (60%) picks
        // Attack05.
        if (UnityEngine.Random.Range(0, 10) > 5)
            epcStatus = AnimState.Attack02;
        else
            epcStatus = AnimState.Attack05;

        PcStatus.CurrentPCStatus = epcStatus;
    }

    public void Dead()
    {
        BattleManager battleManager = goBattleManager.GetComponent<BattleManager>();
        PcStatus.bHitShowFx = false; // Shot Fx Off

        // Set false here and back to true in Revive.
        battleManager.bNPCReady2fight = false;

        epcStatus = AnimState.Dead;
        PcStatus.CurrentPCStatus = epcStatus;
        
        Debug.Log("주인공 죽었다. 스테이지 종료, Lose처리한다. ");

        GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        battleManager.ShowLose();
    }

    public void Revive()
    {
        Debug.Log("revive 호출됨");

        BattleManager battleManager = goBattleManager.GetComponent<BattleManager>();
        // Restoring full HP and leaving Dead lets the next Update resume the range checks.
        nCurrentPlayerHP = nMaxPlayerHP;

        PcStatus.bHitShowFx = false; // Shot Fx Off

        battleManager.bNPCReady2fight = true;

        epcStatus = AnimState.Idle;
        PcStatus.CurrentPCStatus = epcStatus;

        Debug.Log("주인공 부활했다.");
        
        battleManager.HideLose();
    }

    public void Damage()
    {
        // Re-pushes the current state and arms the flag that OnTriggerEnter reads.
        PcStatus.CurrentPCStatus = epcStatus;
        PcStatus.bHitShowFx = true;
    }

    public void Waiting()
    {
        epcStatus = AnimState.Waiting;
        PcStatus.CurrentPCStatus = epcStatus;
    }

    public void ReadyToFight()
    {
        // Guard keeps the BattleManager calls below from repeating every frame while in range.
        if (epcStatus != AnimState.Ready2Fight)
        {
            epcStatus = AnimState.Ready2Fight;
            PcStatus.CurrentPCStatus = epcStatus;
            goBattleManager.GetComponent<BattleManager>().SetReadytoFight(gameObject);
            // Reads the field filled by the latest hit in Update, so this only targets the right
            // NPC when called from that path.
            goBattleManager.GetComponent<BattleManager>().setEnemy(rayCastHit.transform.gameObject);
            // Must follow setEnemy so goEnemy already holds the new target; the manager is found
            // by the object name "BattleManager".
            NPCAnimation = GameObject.Find("BattleManager").GetComponent<BattleManager>().goEnemy.GetComponent<SBAnimationController>();
        }
    }
}
