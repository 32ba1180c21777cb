using UnityEngine;

public class Portal : MonoBehaviour {

	public GameObject OtherPortal;
	/// <summary>
	/// Set on the destination portal so the exit from that portal, right after arrival, does not
	/// send the player straight back.
	/// </summary>
	private bool _isTeleporting; // When true a teleport has taken place

	void Start (){}

	void Update (){}

	// Detects when the player leaves this portal's collider.
	void OnTriggerExit (Collider other){
		
		// Checks to see if it is the player object.
		if (other.transform.tag.Equals("Player")) {

			// If this portal isn't teleporting, then causes the other portal object to teleport the player.
			if (!_isTeleporting) {
				
				// OtherPortal must hold a Portal component; otherwise this throws when the player
				// exits.
				OtherPortal.transform.GetComponent<Portal>().TeleportTo(other.gameObject);
			}
			
			// Sets the isTeleporting flag to false so the next exit collision can transport.
			_isTeleporting = false;
		}
	}


	// Function called as a command on the other portal's TeleportTo method.
	public void TeleportTo( GameObject other ) {

		// Sets the player's location to slightly under this portal's location.
		other.transform.position = transform.position - transform.up * 0.065f;
		
		// Redirects the object's velocity along this portal's up direction, keeping its speed.
		other.GetComponent<Rigidbody>().velocity = transform.up * other.GetComponent<Rigidbody>().velocity.magnitude;
		
		// Sets the bool flag indicating that teleporting is happening.
		_isTeleporting = true;

	}
}
