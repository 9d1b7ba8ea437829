/*
 * Shows a tutorial pointer with a message over a target UI object, using a single instance found
 * in the scene or cloned from the "contents" prefab. Show reparents the pointer under the target,
 * cancels the target's scale, positions it, sets the label text and copies the target's layer.
 * Hide parks it far away. On some platforms Show is skipped above a player-level threshold.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

    static TutorialManager instance = null;
    public static TutorialManager GetInstance
    {
        get
        {
            if ( instance == null )
            {
                // A TutorialManager already in the scene takes priority. The prefab is cloned only
                // when none exists.
                instance = FindObjectOfType<TutorialManager>();
            }

            if ( instance == null )
            {
                GameObject prefab = Resources.Load( "contents" ) as GameObject;
                GameObject goContents = Instantiate( prefab ) as GameObject;
                instance = goContents.GetComponent<TutorialManager>();

                instance.name = "TutorialContents";
                // The new clone starts parked far off screen until Show places it.
                instance.transform.position = new Vector3( 99999, 99999, 99999 );
                instance.gameObject.layer = LayerMask.NameToLayer( "UI" );
            }

            return instance;
        }
    }

	// Use this for initialization
	void Start () { }
	
	// Update is called once per frame
	void Update () {
        // Find searches the whole scene for the first active object named "Spot". It turns that
        // object 200 degrees per second clockwise about Z, independent of frame rate.
        GameObject.Find( "Spot" ).transform.Rotate( 0, 0, -200 * Time.deltaTime );
	}

    public void Show( GameObject goTarget, string szMsg )
    {
        // Windows standalone players always show the tutorial. In the editor or a debug build it
        // shows up to level 200, and elsewhere up to level 6. For example, a release mobile build
        // at level 7 returns here.
        if (Application.platform != RuntimePlatform.WindowsPlayer)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Debug.isDebugBuild)
            {
                if (UserInfoManager.GetInstance.userInfo.nLevel > 200)
                    return;
            }
            else if (UserInfoManager.GetInstance.userInfo.nLevel > 6)
            {
                return;
            }
        }

        transform.parent = goTarget.transform;
        transform.localScale = Vector3.one;
        // Dividing by the target's scale cancels it. With a target x scale of 0.5, the local x
        // scale becomes 2 and the world size stays at 1.
        transform.localScale = new Vector3(
            transform.localScale.x * (1 / goTarget.transform.localScale.x),
            transform.localScale.y * (1 / goTarget.transform.localScale.y) );

        transform.localPosition = Vector3.one + new Vector3( 0, 0, -200 );
        // Subtracting Spot's local x and y moves the Spot child toward the target's origin. The z
        // of -200 keeps it in front of the target.
        transform.localPosition = transform.localPosition +
            new Vector3( -transform.Find( "Spot" ).localPosition.x, -transform.Find( "Spot" ).localPosition.y );

        // Sets the text of the first UILabel found on this object or its children.
        GetComponentInChildren<UILabel>().text = szMsg;

        gameObject.layer = goTarget.layer;
        // GetComponentInChildren<Transform> returns this object's own transform, and enumerating a
        // Transform yields only its direct children. Deeper descendants keep their old layer.
        foreach ( Transform child in GetComponentInChildren<Transform>( ) )
        {
            child.gameObject.layer = goTarget.layer;
        }

        // Turning the object off and on again runs OnDisable and OnEnable on it and its active
        // children after the move.
        gameObject.SetActive( false );
        gameObject.SetActive( true );
    }
    
    public void Hide()
    {
        // Parking the object far away, rather than deactivating it, keeps Update running.
        transform.localPosition = new Vector3( 999999, 999999, 999999 );
    }
}
