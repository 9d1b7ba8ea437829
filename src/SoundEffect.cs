/*
 * Plays skill and monster sound clips through the AudioSource on a prefab loaded from
 * "Prefab/SoundEffect". Two lazily created instances exist, each guarded by its own lock.
 * GetInstanceMonster and GetInstanceMonsterAttack share the second one.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {
    public AudioClip[ ] acSwordwhoosh;
    public AudioClip[ ] acMonsterAttack;
    public AudioClip acMonsterDeath;

    private static SoundEffect instance = null;
    private static readonly object padlock = new object( );

    /// <summary>
    /// A separate instance from the one behind GetInstance, so monster sounds come from a different
    /// AudioSource.
    /// </summary>
    private static SoundEffect instanceMonster = null;
    private static readonly object padlockMonster = new object();

    public static SoundEffect GetInstance
    {
        get
        {
            lock ( padlock )
            {
                if ( instance == null )
                {
                    // The prefab is loaded and cloned on first access and placed at z = -6. The
                    // instance is the SoundEffect component on that clone.
                    GameObject goSoundEffect = Instantiate(Resources.Load( "Prefab/SoundEffect" ) as GameObject) as GameObject;
                    goSoundEffect.transform.localPosition = new Vector3( 0, 0, -6 );
                    instance = goSoundEffect.GetComponent<SoundEffect>();
                }

                return instance;
            }
        }
    }

    public static SoundEffect GetInstanceMonster
    {
        get
        {
            lock ( padlockMonster )
            {
                if ( instanceMonster == null )
                {
                    GameObject goSoundEffect = Instantiate(Resources.Load("Prefab/SoundEffect") as GameObject) as GameObject;
                    goSoundEffect.transform.localPosition = new Vector3(0, 0, -6);
                    instanceMonster = goSoundEffect.GetComponent<SoundEffect>();
                }

                return instanceMonster;
            }
        }
    }

    /// <summary>
    /// Uses the same field and lock as GetInstanceMonster, so both properties return the same
    /// object.
    /// </summary>
    public static SoundEffect GetInstanceMonsterAttack
    {
        get
        {
            lock ( padlockMonster )
            {
                if ( instanceMonster == null )
                {
                    GameObject goSoundEffect = Instantiate(Resources.Load("Prefab/SoundEffect") as GameObject) as GameObject;
                    goSoundEffect.transform.localPosition = new Vector3(0, 0, -6);
                    instanceMonster = goSoundEffect.GetComponent<SoundEffect>();
                }

                return instanceMonster;

            }

        }
    }

    private void Awake()
    {
        
    }

	/// <summary>
	/// Random.Range with int arguments excludes the maximum, so this picks an index from 0 to 6,
	/// and acSwordwhoosh needs at least seven clips.
	/// </summary>
	public void Swordwhoosh( ) {
        // 스킬 사용 사운드
        GetComponent<AudioSource>().PlayOneShot( acSwordwhoosh[ Random.Range( 0, 7 ) ] );
	}

    /// <summary>
    /// The index runs from 0 to 2, so acMonsterAttack needs at least three clips.
    /// </summary>
    public void MonsterAttack( )
    {
        // 몬스터 공격 사운드
        GetComponent<AudioSource>().PlayOneShot(acMonsterAttack[ Random.Range(0, 3) ]);
    }
}
