/*
 * Attaches the model of the equipped sword to the character's hand once at start. Start takes the
 * sword ID from the first inventory slot, and AddWeapon loads the matching prefab from Resources
 * and spawns it at the hand with an extra 90° yaw. AddWeapon then parents the sword to the hand,
 * adjusts its local pose per sword by matching the clone's name, and disables its RotateSword
 * component. goCurrentWeapon holds the spawned sword, which RemoveWeapon detaches and destroys.
 */
using UnityEngine;

public class PCWeaponManager : MonoBehaviour
{
    /// <summary>
    /// Hand the sword is parented to; if left unassigned, AddWeapon does nothing and no sword
    /// appears.
    /// </summary>
    public GameObject goWeaponHand;
    /// <summary>
    /// Sword spawned by AddWeapon; it stays null until a sword is spawned, and a second AddWeapon
    /// call replaces this reference while the earlier sword stays on the hand.
    /// </summary>
    GameObject goCurrentWeapon;

    void Awake()
    {
       
    }

	void Start ()
    {
        // Same inventory slot PCSatusManager reads for range and attack; e.g. ID 7 becomes "7",
        // loads "Prefab/SwordPrefab/s7" and later matches the "s7(Clone)" branch.
        AddWeapon(UserInfoManager.GetInstance.inventory[0].nSwordID.ToString());
    }

	void Update ()
    {
        
	}

    /// <summary>
    /// Adds vDirection in degrees to the object's world Euler angles; e.g. rotation (0, 30, 0) plus
    /// (0, 90, 0) returns (0, 120, 0).
    /// </summary>
    Quaternion Rotate(GameObject goObject, Vector3 vDirection)
    {
        Vector3 vEuler = goObject.transform.rotation.eulerAngles + vDirection;
        return Quaternion.Euler(vEuler);
    }

    void AddWeapon(string szWeaponID)
    {
        if (goWeaponHand != null)
        {
            //get the hand
            //add new weapon prefab to that hand (load it from the resources of the game)
            Vector3 vDirection = new Vector3(0f, 90f, 0f);

            // World angles of the hand plus 90° of yaw; e.g. hand at (10, 270, 0) gives (10, 360,
            // 0), the same as yaw 0.
            Vector3 vRotation = goWeaponHand.transform.rotation.eulerAngles + vDirection;
            // If no prefab exists at this path, Resources.Load returns null and Instantiate
            // throws; if the asset is not a GameObject, the cast yields null and the name checks
            // below fail.
            goCurrentWeapon = Instantiate(Resources.Load("Prefab/SwordPrefab/s" + szWeaponID), goWeaponHand.transform.position, Quaternion.Euler(vRotation)) as GameObject;
            // Assigning parent keeps the sword's world pose, so each branch below overwrites local
            // values to set the pose relative to the hand.
            goCurrentWeapon.transform.parent = goWeaponHand.transform;

            // Unity names a clone after its prefab plus "(Clone)", so matching relies on the
            // prefab object's name; renaming a prefab drops it out of this chain.
            if (goCurrentWeapon.name == "s1(Clone)")
            {
                // s1 only shrinks; its position and rotation stay as spawned at the hand.
                goCurrentWeapon.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            }

            else if (goCurrentWeapon.name == "s2(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                // Scale 30 is used only by s2 and s3.
                goCurrentWeapon.transform.localScale = new Vector3(30f, 30f, 30f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s3(Clone)")
            {
                // s3 keeps the shared rotation and scale 30 but sits slightly closer to the hand
                // origin than s2.
                goCurrentWeapon.transform.localPosition = new Vector3(-0.05f, 0.03f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(30f, 30f, 30f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s4(Clone)")
            {
                // s3, s4, s5, s21, s32 and s37 have their own position or rotation; the rest from
                // s2 on share one hand pose and differ only in scale.
                goCurrentWeapon.transform.localEulerAngles = new Vector3(39.71548f, 1.199998f, 224.85f);
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06623202f, -0.1825056f, 0.2045265f);
                // A local scale of one makes the sword take exactly the hand's own scale, as also
                // for s5, s32 and s37.
                goCurrentWeapon.transform.localScale = Vector3.one;
            }

            else if (goCurrentWeapon.name == "s5(Clone)")
            {
                // s5 is the one sword whose rotation and position both differ from the shared pose
                // and from s4.
                goCurrentWeapon.transform.localEulerAngles = new Vector3(286.4f, 334.7f, 94.4f);
                goCurrentWeapon.transform.localPosition = new Vector3(-0.07f, -0f, 0.11f);
                goCurrentWeapon.transform.localScale = Vector3.one;
            }

            else if (goCurrentWeapon.name == "s6(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                // Scale 0.8 is shared by s6, s9 to s14, s16, s18 to s27, s33, s35, s36 and s38 to
                // s40.
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s7(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                // Scale 1 with the shared pose is used by s7, s8, s15, s17, s28 to s31 and s34.
                goCurrentWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s8(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }
            
            else if (goCurrentWeapon.name == "s9(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s10(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s11(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s12(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s13(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s14(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s15(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                // s15 belongs to the scale-1 group, between s14 and s16, which use 0.8.
                goCurrentWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s16(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s17(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s18(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s19(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s20(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }
        
            else if (goCurrentWeapon.name == "s21(Clone)")
            {
                // s21 keeps the shared rotation and 0.8 scale but is moved to its own offset along
                // all three axes.
                goCurrentWeapon.transform.localPosition = new Vector3(0.1380322f, -0.169637f, 0.3971013f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s22(Clone)")
            {           
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s23(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s24(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s25(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s26(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s27(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s28(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                // s28 to s31 form a run of identical scale-1 branches.
                goCurrentWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s29(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s30(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s31(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s32(Clone)")
            {           
                // s32 uses its own rotation and position with unit scale, unlike the neighbouring
                // s31 and s33.
                goCurrentWeapon.transform.localPosition = new Vector3(-0.08962888f, -0.1592493f, 0.2061325f);
                goCurrentWeapon.transform.localScale = Vector3.one;
                goCurrentWeapon.transform.localEulerAngles = new Vector3(51.80001f, 96.20053f, 3.6f);
            }

            else if (goCurrentWeapon.name == "s33(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s34(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s35(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

             else if (goCurrentWeapon.name == "s36(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
             }

            else if (goCurrentWeapon.name == "s37(Clone)")
            {
                 // s37 has its own pose like s32, with the sword turned to a different set of
                 // angles.
                 goCurrentWeapon.transform.localPosition = new Vector3(-0.0769174f, -0.2269539f, 0.06440126f);
                 goCurrentWeapon.transform.localScale = Vector3.one;
                 goCurrentWeapon.transform.localEulerAngles = new Vector3(48.72001f, 85.30004f, 346.4f);
            }

            else if (goCurrentWeapon.name == "s38(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s39(Clone)")
            {
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            else if (goCurrentWeapon.name == "s40(Clone)")
            {
                // Last branch; a name outside s1 to s40 matches nothing and keeps its spawned pose
                // and scale, yet still reaches the RotateSword line.
                goCurrentWeapon.transform.localPosition = new Vector3(-0.06f, 0.05f, 0f);
                goCurrentWeapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                goCurrentWeapon.transform.localEulerAngles = new Vector3(65.09999f, 200.3672f, 180f);
            }

            // Every sword prefab must carry a RotateSword component, because the result is used
            // without a null check.
            goCurrentWeapon.GetComponent<RotateSword>().enabled = false;
        }
    }

    void RemoveWeapon()
    {
        // Detaching first takes the sword out of the hand's children at once, since Destroy only
        // removes the object at the end of the frame.
        goCurrentWeapon.transform.parent = null; // set the parent to nothing
        // Requires a spawned sword; if AddWeapon never ran successfully, goCurrentWeapon is null
        // and this call fails, and afterwards the field still refers to the destroyed object.
        Destroy(goCurrentWeapon.transform.gameObject);
    }
}
