/*
 * Adjusts and animates sword prefab instances, picked out by their clone names. Start runs once
 * per instance and applies a fixed scale, offset or rotation for the matching "sN(Clone)" name.
 * Update then spins every instance each frame, about one of three axis patterns chosen by name.
 * The names match because Unity appends "(Clone)" to instantiated objects, and SwordManager
 * instantiates prefabs named "s" plus a sword ID.
 */
using UnityEngine;

public class RotateSword : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Each block tests a different exact name, so at most one block applies to a given
        // instance. Names with no block keep the prefab's transform. Start runs after the
        // instantiating code has set the position, so these offsets are added to that placement
        // rather than replacing it.
        if ( name == "s32(Clone)" )
        {
            // The raw quaternion has only a Y component and w of zero, which is the direction of a
            // half turn about Y. Assigning rotation replaces the world rotation outright.
            transform.rotation = new Quaternion( 0, 180, 0, 0 );
            // Assigning localScale overwrites the prefab's scale rather than multiplying it.
            transform.localScale = new Vector3( 0.8f, 0.8f, 0.8f );
        }

        if ( name == "s1(Clone)" )
        {
            // This entry shifts localPosition, in parent space, while some others shift position,
            // in world space. The two differ only when the object has a scaled or rotated parent.
            transform.localPosition += new Vector3( 0, -0.1f, 0 );
            
        }

        if ( name == "s7(Clone)" )
        {
            transform.localPosition += new Vector3( 0, -0.35f, 0 );
        }

        if ( name == "s37(Clone)" )
        {
            transform.rotation = new Quaternion( 0, 180, 0, 0 );
            transform.localScale = new Vector3( 0.8f, 0.8f, 0.8f );
        }

        if ( name == "s3(Clone)" )
        {
            // The scale values here (40 and 30 below) are absolute, unlike the fractional values
            // used for most other entries.
            transform.position += new Vector3( 0, -0.2f, 0 );
            transform.localScale = new Vector3( 40, 40, 40 );
        }

        if ( name == "s2(Clone)" )
        {
            transform.position += new Vector3( 0, -0.3f, 0 );
            transform.localScale = new Vector3( 30, 30, 30 );
        }

        if ( name == "s13(Clone)" )
        {
            transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
            // Rotate defaults to local space, so the 45-degree Z tilt is applied after any
            // existing rotation.
            transform.Rotate( 0, 0, 45 );
        }

        if ( name == "s6(Clone)" )
        {
            transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
            transform.Rotate( 0, 0, 45 );
            transform.position += new Vector3( 0.23f, -0.23f, 0 );
        }

        if ( name == "s8(Clone)" )
        {
            transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
            transform.Rotate( 0, 0, 45 );
            transform.position += new Vector3( 0.23f, -0.23f, 0 );
        }

        if ( name == "s9(Clone)" )
        {
            transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
            transform.position += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s11(Clone)" )
        {
            transform.localScale = new Vector3( 0.9f, 0.9f, 0.9f );
        }

        if ( name == "s12(Clone)" )
        {
            transform.localScale = new Vector3( 0.85f, 0.85f, 0.85f );
            transform.position += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s31(Clone)" )
        {
            transform.localScale = new Vector3( 0.6f, 0.6f, 0.6f );
            transform.Rotate( 0, 0, 45 );
            transform.position += new Vector3( 0.3f, -0.4f, 0 );
        }

        if ( name == "s24(Clone)" )
        {
            transform.localScale = new Vector3( 0.75f, 0.75f, 0.75f );
            transform.position += new Vector3( 0, -0.4f, 0 );
        }

        if ( name == "s30(Clone)" )
        {
            transform.localScale = new Vector3( 0.75f, 0.75f, 0.75f );
            transform.position += new Vector3( 0, -0.4f, 0 );
        }

        if ( name == "s27(Clone)" )
        {
            transform.localScale = new Vector3( 0.75f, 0.75f, 0.75f );
            transform.position += new Vector3( 0, -0.4f, 0 );
        }

        if ( name == "s28(Clone)" )
        {
            transform.localScale = new Vector3( 1.3f, 1.3f, 1.3f );
            transform.position += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s10(Clone)" )
        {
            transform.localScale = new Vector3( 0.6f, 0.6f, 0.6f );
            transform.Rotate( 0, 0, 45 );
        }

        // The s9999 through s5555 group shares a single downward offset. SwordManager.ShowStone
        // instantiates s9999.
        if ( name == "s9999(Clone)" ||
            name == "s8888(Clone)" ||
            name == "s7777(Clone)" ||
            name == "s6666(Clone)" ||
            name == "s5555(Clone)" )
        {
            transform.position += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s20(Clone)" )
        {
            transform.localScale = new Vector3( 0.65f, 0.65f, 0.65f );
            transform.position += new Vector3( 0.4f, -0.4f, 0 );
            transform.Rotate( 0, 0, 45 );
        }

        if ( name == "s14(Clone)" )
        {
            transform.position += new Vector3( 0, -0.4f, 0 );
        }

        if ( name == "s15(Clone)" )
        {
            transform.position += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s17(Clone)" )
        {
            transform.position += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s18(Clone)" )
        {
            transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
            transform.Rotate( 0, 0, 45 );
            transform.localPosition += new Vector3( 0.3f, -0.3f, 0 );
        }

        if ( name == "s19(Clone)" )
        {
            transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
            transform.Rotate( 0, 0, 45 );
            transform.localPosition += new Vector3( 0.3f, -0.3f, 0 );
        }

        if ( name == "s21(Clone)" )
        {
            transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
            transform.Rotate( 0, 0, 45 );
        }

        if ( name == "s23(Clone)" )
        {
            transform.localPosition += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s33(Clone)" )
        {
            transform.localScale = new Vector3( 0.6f, 0.6f, 0.6f );
            transform.localPosition += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s34(Clone)" )
        {
            transform.localPosition += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s36(Clone)" )
        {
            transform.localPosition += new Vector3( 0, -0.2f, 0 );
        }

        if ( name == "s25(Clone)" )
        {
            transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
            transform.localPosition += new Vector3( 0, -0.35f, 0 );
        }

        if ( name == "s26(Clone)" )
        {
            transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
            transform.localPosition += new Vector3( 0, -0.35f, 0 );
            // This entry tilts by -45 degrees, the opposite direction to the +45 entries.
            transform.Rotate( 0, 0, -45 );
        }

        if ( name == "s38(Clone)" )
        {
            transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
            transform.localPosition += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s39(Clone)" )
        {
            transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
            transform.localPosition += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s40(Clone)" )
        {
            transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
            transform.localPosition += new Vector3( 0, -0.3f, 0 );
        }

        if ( name == "s35(Clone)" )
        {
            transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
            transform.localPosition += new Vector3( 0, -0.35f, 0 );
            transform.Rotate( 0, 0, -45 );
        }


	}
	
	// Update is called once per frame
	void Update () {

        // Rotation is a fixed amount per frame, not scaled by Time.deltaTime. At 60 frames per
        // second, 3 degrees per frame is 180 degrees per second, so the spin speed changes with
        // frame rate.
        if ( name == "s1(Clone)" ||
            name == "s4(Clone)" ||
            name == "s5(Clone)" )
        {
            // s1, s4 and s5 tumble about their local X axis.
            transform.Rotate( 3, 0, 0 );
        }

        else if ( name == "s13(Clone)" )
        {
            // s13 turns on all three axes at once, which makes it wobble.
            transform.Rotate( 2, 3, -1 );
        }
        
        else
        {
            // All other names, including any with no Start adjustment, turn about their local Y
            // axis.
            transform.Rotate( 0, 3, 0 );
        }

	}
}
