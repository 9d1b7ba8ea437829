/*
 * Keeps one weapon instance attached to a hand transform, taking prefabs from the list on the
 * scene object named WeaponGroup. Start spawns the first entry when a hand is set. Every frame,
 * Update maps the WeaponIndex string to a list position, destroys the held instance and spawns
 * that prefab as a new child of the hand. currentweapon is the state these steps share.
 */
using UnityEngine;

public class weaponControl : MonoBehaviour {

	/// <summary>
	/// Compared by exact, case-sensitive name; any other value, including null, falls to the first
	/// entry.
	/// </summary>
	public string WeaponIndex;

	/// <summary>
	/// Update looks this up only while it is null, but Start replaces it whenever weaponHand is
	/// set.
	/// </summary>
	public WeaponGroup weaponGroup;
	public Transform weaponHand;

	/// <summary>
	/// The instance currently parented to weaponHand; null until the first spawn.
	/// </summary>
	Transform currentweapon;

	// Use this for initialization
	void Start () {
		
		// Without a hand nothing is looked up or spawned here.
		if(weaponHand != null)
		{
			weaponGroup = GameObject.Find("WeaponGroup").GetComponent<WeaponGroup>();
			currentweapon = Instantiate(weaponGroup.weapons[0], weaponHand.position, weaponHand.rotation) as Transform;
			currentweapon.parent = weaponHand;
		}
	
	}
	
	// Update is called once per frame
	void Update () {

		// Needs an active object named WeaponGroup with that component; otherwise Find returns
		// null and the chained call throws.
		if(weaponGroup == null)
		{
			weaponGroup = GameObject.Find("WeaponGroup").GetComponent<WeaponGroup>();
		}

		// While a weapon is held, the switch runs every frame, so the instance is destroyed and
		// respawned each frame even when WeaponIndex is unchanged.
		if(currentweapon != null) //NULL CHECK
		{
			// Each name maps to a fixed position, e.g. Staff02 gives weapons[5] and Dagger04 gives
			// weapons[15], so every case needs at least sixteen entries.
			switch(WeaponIndex)
			{
			case "Axe01":

				removeCurrentWeapon (); 

				currentweapon = Instantiate(weaponGroup.weapons[0], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Axe02":
				
				removeCurrentWeapon (); 	
				
				currentweapon = Instantiate(weaponGroup.weapons[1], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Sword01":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[2], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Hammer01":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[3], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Staff01":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[4], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Staff02":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[5], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Staff03":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[6], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Staff04":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[7], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Blunt01":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[8], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Blunt02":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[9], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Blunt03":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[10], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Blunt04":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[11], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Dagger01":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[12], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Dagger02":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[13], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Dagger03":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[14], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			case "Dagger04":
				
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[15], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;

			// Unknown names get weapons[0], the same prefab as Axe01.
			default:
				removeCurrentWeapon (); 
				
				currentweapon = Instantiate(weaponGroup.weapons[0], weaponHand.position, weaponHand.rotation) as Transform;
				currentweapon.parent = weaponHand;
				break;
			}

		} else if(weaponHand != null) //If the character spawns in witout a weapon
		{
			// Spawns the first entry when nothing is held, e.g. when weaponHand was unset during
			// Start.
			currentweapon = Instantiate(weaponGroup.weapons[0], weaponHand.position, weaponHand.rotation) as Transform;
			currentweapon.parent = weaponHand;
		}


	}


	void removeCurrentWeapon()
	{
		// Unparenting takes the old instance off the hand at once, because Destroy removes it only
		// after the current frame's updates.
		currentweapon.parent = null;
		Destroy (currentweapon.transform.gameObject);
	}
}
