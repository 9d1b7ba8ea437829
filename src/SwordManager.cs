/*
 * Shows, hides and moves sword models, cloned from "Prefab/SwordPrefab/s" plus a sword ID and
 * found again later by their "(Clone)" names. Showing a sword that differs from CurrentSword hides
 * the current one. Hiding destroys the clone and may spawn a BonusGem, with odds that depend on
 * the player's gem and gold counts from UserInfoManager.
 */
using UnityEngine;

public class SwordManager : MonoBehaviour {

    /// <summary>
    /// The initializer runs when the component is created, so UserInfoManager must be ready by
    /// then.
    /// </summary>
    public Sword CurrentSword = UserInfoManager.GetInstance.swordInfo;

    private static SwordManager instance = null;
    private static readonly object padlock = new object( );

    public static SwordManager GetInstance
    {
        get
        {
            lock ( padlock )
            {
                if ( instance == null )
                {
                    instance = new SwordManager();
                }

                return instance;
            }
        }
    }

    public void ShowSword( Sword Sword, Vector3 vPosition )
    {
        // For ID 7 this loads "Prefab/SwordPrefab/s7", and the clone is named "s7(Clone)", the
        // name RotateSword and the lookup methods here match.
        string szName = "s" + Sword.nSwordID;

        GameObject objSword = Instantiate( Resources.Load( "Prefab/SwordPrefab/" + szName ) as GameObject ) as GameObject;

        if ( objSword )
        {
            if ( objSword.transform.name == "s1(Clone)" )
            {
                // Both branches put the clone one unit toward the camera side, at z - 1 from
                // vPosition.
                objSword.transform.position = vPosition + new Vector3( 0, 0, -1 );
            }

            else
            {
                objSword.transform.position = vPosition + new Vector3( 0, 0, -1 );
            }

            // The current sword is hidden only when it differs from the one just shown.
            if ( Sword != CurrentSword )
            {
                HideSword( CurrentSword );
            }

        }
    }

    public void ShowStone( Vector3 vPosition )
    {
        // s9999 is one of the names RotateSword offsets downward in Start.
        string szName = "s9999";

        GameObject objSword = Instantiate( Resources.Load( "Prefab/SwordPrefab/" + szName ) as GameObject ) as GameObject;

        if ( objSword )
        {
            if ( objSword.transform.name == "s1(Clone)" )
            {
                objSword.transform.position = vPosition;
            }

            else
            {
                objSword.transform.position = vPosition;
            }
        }
    }

    public void HideSword( Sword Sword )
    {
        string szName = "s"
            + Sword.nSwordID 
            + "(Clone)";

        // GameObject.Find returns only the first active object with that name. With duplicate
        // clones only one is destroyed, and an inactive clone is not found at all.
        GameObject objSword = GameObject.Find(szName);
        if ( objSword )
        {
            Destroy( objSword );
            System.Random random = new System.Random();
            // The gem roll happens only when a sword was destroyed. Example: 3 gems and 500 gold
            // gives 15%, 3 gems and 2000 gold gives 6%, 5 gems gives 15% or 6% depending on gold,
            // and 6 or more gems gives 5%.
            if(UserInfoManager.GetInstance.nGem < 5 && UserInfoManager.GetInstance.userInfo.nGold < 1000)
            {
                if(random.NextDouble() < 0.15)
                {
                    Instantiate(Resources.Load("Prefab/BonusGem") as GameObject);
                }
            } 
            else if(UserInfoManager.GetInstance.nGem <= 5)
            {
                if(random.NextDouble() < 0.06)
                {
                    Instantiate(Resources.Load("Prefab/BonusGem") as GameObject);
                }
            }
            else
            {
                if(random.NextDouble() < 0.05)
                {
                    Instantiate(Resources.Load("Prefab/BonusGem") as GameObject);
                }
            }
        }
    }

    public void MoveSword( Sword Sword )
    {
        string szName = "s" 
            + Sword.nSwordID
            + "(Clone)";
        
        GameObject objSword = GameObject.Find( szName );
        if ( objSword )
        {
           // Each call moves the sword 0.7 units further left in parent space, so repeated calls
           // add up.
           objSword.transform.localPosition -= new Vector3( 0.7f, 0 );
        }
    }
    public void GetAwaySword(Sword Sword)
    {
        string szName = "s"
            + Sword.nSwordID
            + "(Clone)";

        GameObject objSword = GameObject.Find(szName);
        if( objSword )
        {
            // Moving 10000 units left puts the sword far outside the view while keeping it alive.
            // GetBackSword reverses this by the same amount, so the two calls must be paired.
            objSword.transform.localPosition -= new Vector3(10000, 0);
        }
    }
    public void GetBackSword(Sword Sword)
    {
        string szName = "s"
            + Sword.nSwordID
            + "(Clone)";

        GameObject objSword = GameObject.Find(szName);
        if( objSword )
        {
            objSword.transform.localPosition += new Vector3(10000, 0);
        }
    }
}
